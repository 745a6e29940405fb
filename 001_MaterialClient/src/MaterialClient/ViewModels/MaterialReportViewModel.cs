/*
 * Builds and sends a report about one material. The form offers the descriptions of the
 * ViolationType enum and collects an email and a remark. Submit_Click checks the email first. If
 * it is valid, an STA background thread sends the report, shows a message for the result code, and
 * closes the open MaterialReportView on the UI thread. IsEnabled and IsActive keep the submit
 * button off until the call has finished.
 */
using MaterialClient.Models;
using MaterialClient.Net;
using BrineNix.Material.Control;
using BrineNix.Material.Tools;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Caliburn.Micro;
using Help = BrineNix.Material.Common.Help;

namespace MaterialClient.ViewModels
{
    public class MaterialReportViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The reported material. Only its MaterialId and MaterialName are sent.
        /// </summary>
        readonly MaterialViewModel materialVm;
        readonly List<EnumDescription> violationTypeList;

        public MaterialReportViewModel(MaterialViewModel material)
        {
            materialVm = material;
            // One entry for each field of ViolationType, in the order GetFieldTexts returns them.
            violationTypeList = EnumDescription.GetFieldTexts(typeof(ViolationType)).ToList();
            // The view starts on the list's first entry, so a report always has a type.
            violationType = violationTypeList[0];
        }

        public List<EnumDescription> ViolationTypeList
        {
            get { return violationTypeList; }
        }
        EnumDescription violationType;
        public EnumDescription ViolationType
        {
            get { return violationType; }
            set
            {
                violationType = value;
                NotifyOfPropertyChange(() => ViolationType);
            }
        }
        string email;
        public string Email
        {
            get { return email; }
            set
            {
                email = value;
                NotifyOfPropertyChange(() => Email);
            }
        }
        string remark;
        public string Remark
        {
            get { return remark; }
            set
            {
                remark = value;
                NotifyOfPropertyChange(() => Remark);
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
                // IsActive is the inverse of IsEnabled, so both are notified.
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

        public void Submit_Click(object sender)
        {
            // Nothing is sent unless MetarnetRegex accepts the email.
            if (MetarnetRegex.IsEmail(Email))
            {
                // Disabled while the report is pending, so one click sends one report.
                IsEnabled = false;
                        var thread = new Thread(() =>
                        {
                    // The selected entry's EnumValue is cast back to ViolationType for the call.
                    var rs = IO.MaterialIO.SendViolationMaterial(materialVm.MaterialId, materialVm.MaterialName, Remark, (ViolationType)ViolationType.EnumValue, Email);
                    if (rs.IsSuccess())
                    {
                        BrineNixMessageBox.Show("举报信息提交成功，工作人员将在7个工作日内回复.谢谢合作", "", PromptBoxButton.OK);
                    }
                    else
                    {
                        // Codes -1 to -6 each get a fixed message. For example, -2 reports that
                        // the user has already reported today. Any other failure code shows the
                        // server's own error text.
                        switch (rs.Code)
                        {
                            case -1:
                                BrineNixMessageBox.Show("请先登录", "", PromptBoxButton.OK);
                                break;
                            case -2:
                                BrineNixMessageBox.Show("今天你已经举报过了，不能重复向平台提交投诉举报，谢谢", "", PromptBoxButton.OK);
                                break;
                            case -3:
                                BrineNixMessageBox.Show("参数错误", "", PromptBoxButton.OK);
                                break;
                            case -4:
                                BrineNixMessageBox.Show("邮箱错误", "", PromptBoxButton.OK);
                                break;
                            case -5:
                                BrineNixMessageBox.Show("版本号错误", "", PromptBoxButton.OK);
                                break;
                            case -6:
                                BrineNixMessageBox.Show("服务错误", "", PromptBoxButton.OK);
                                break;
                            default:
                                BrineNixMessageBox.Show("服务器出错:" + rs.GetErrorMessage(), "", PromptBoxButton.OK);
                                break;
                        }
                    }
                    // Re-enabled whatever the outcome, before the window closes.
                    IsEnabled = true;
                    // Closes the window on the UI thread that owns it. First throws
                    // InvalidOperationException if no MaterialReportView is open.
                    System.Windows.Application.Current.Dispatcher.Invoke(() => System.Windows.Application.Current.Windows.OfType<Views.MaterialReportView>().First().Close());

                });
                // A background thread does not keep the process running if the application exits
                // during the report.
                thread.IsBackground = true;
                // The message boxes are windows of this thread.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();

            }
            else
            {
                // An invalid email shows a message from the string table and leaves the form open.
                BrineNixMessageBox.Show(StringTable.aor(-1786572023), "", PromptBoxButton.OK);
            }
        }
    }
}
