/*
 * Edits a material's name, price and price cycle. The edits are stored directly in the
 * InfoUpdateRequest the form was given. OK_Click sends that request on a background thread. On
 * success it writes the values back into the parent MaterialViewModel and shows a result box on
 * the UI thread. IsEnabled and its inverse IsActive keep the button off while the call is pending.
 */
using BrineNix.Material.Control;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using Caliburn.Micro;
using MaterialClient.Models;
using MaterialClient.IO;
using System.Windows.Threading;

namespace MaterialClient.ViewModels
{
    public class MaterialInfoViewModel : PropertyChangedBase
    {
        InfoUpdateRequest model;
        MaterialViewModel par;
        public MaterialInfoViewModel(MaterialViewModel vm, InfoUpdateRequest materialInfo)
        {
            this.par = vm;
            // The request passed in is kept, and every property below reads and writes its members
            // rather than local fields.
            this.model = materialInfo;
        }

        public string MaterialName
        {
            get { return model.MaterialName; }
            set
            {
                model.MaterialName = value;
                NotifyOfPropertyChange(() => MaterialName);
            }
        }
        public decimal Price
        {
            get { return model.Price; }
            set
            {
                model.Price = value;
                NotifyOfPropertyChange(() => Price);
            }
        }
        /// <summary>
        /// 收费周期
        /// </summary>
        public int Period
        {
            get
            {
                // The price cycle enum is exposed as an int and cast back on set. For example, 1
                // is stored as (PriceCycleType)1.
                return (int)model.PriceType;
            }
            set
            {
                model.PriceType = (PriceCycleType)value;
                NotifyOfPropertyChange(() => Period);
            }
        }
        /// <summary>
        /// 收费类型
        /// </summary>
        public List<string> PeriodList
        {
            get
            {
                // The cycle names come from AddMaterialViewModel's static list, so both forms
                // offer the same entries.
                return AddMaterialViewModel.periodList;
            }
        }

        bool isEnabled = true;
        /// <summary>
        /// 禁用按钮
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                NotifyOfPropertyChange(() => IsEnabled);
                // IsActive is derived from isEnabled, so it is notified along with it.
                NotifyOfPropertyChange(() => IsActive);             
            }
        }
        /// <summary>
        /// 启用按钮
        /// </summary>
        public bool IsActive
        {
            get { return !isEnabled; }
        }
        public void OK_Click(object sender)
        {
            // Disabled until the update call has answered, so it runs once per click.
            IsEnabled = false;
            System.Threading.Thread thread;
            System.Threading.ThreadStart thrStart = delegate
            {
                // Runs on the worker thread, so the UI stays responsive while waiting for the
                // server.
                var rs = IO.MaterialIO.UpdateMaterialInfo(model);

                if (rs.IsSuccess() == false)
                {
                    // Work on the UI is queued on the application dispatcher, because this code
                    // runs on the worker thread.
                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        IsEnabled = true;
                        BrineNixMessageBox.Show("修改失败，请联系服务器管理员(错误：" + rs.GetErrorMessage() + ")");
                    }));
                    // Returning here leaves the parent material unchanged when the update fails.
                    return;
                }
                // The parent is changed before the success box appears, and this runs on the
                // worker thread.
                par.MaterialName = MaterialName;
                par.ChangeInfo(Price,(PriceCycleType)Period, MaterialName);                

                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    IsEnabled = true;
                    BrineNixMessageBox.Show("修改成功", "", PromptBoxButton.OK);

                }));
            };
            thread = new System.Threading.Thread(thrStart);
            // A background thread does not keep the process running if the application exits
            // during the call.
            thread.IsBackground = true;
            thread.Start();
        }

        public void ChangeInfo_Closing(object sender, CancelEventArgs e)
        {
        }

        public void Period_ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
