/*
 * Edits the cover images of one material. CoverVMs is filled from a file dialog, trimmed by delete
 * buttons, reordered by dragging and given a default cover by a plain click. OK_Click then sends
 * the whole list to the server through IO.MaterialIO.UpdateMaterialCover and reports the result.
 * The mouse handlers share dragCover: a press records the cover under the mouse, a move while
 * pressed starts the drag and clears it, and a release marks the recorded cover as default.
 */
using Caliburn.Micro;
using MaterialClient.Common;
using log4net;
using MaterialClient.Models;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using BrineNix.Material.Control;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Input;
using System.Threading;
using System.ServiceModel;
using MaterialClient.Common.Utility;
using System.Windows.Controls;
using System.ComponentModel;
using MaterialClient.Common.Providers.Service;
using MaterialClient.Common.Providers;

namespace MaterialClient.ViewModels
{
    public class MaterialChangeCoverViewModel : PropertyChangedBase
    {
 
        /// <summary>
        /// Keeps the material whose id OK_Click sends along with the covers.
        /// </summary>
        public MaterialChangeCoverViewModel(MaterialViewModel vm) 
        {
            this.materialvm = vm;
        }

        private Window view;
        private MaterialClient.ServiceReference1.IMaterialUpload MaterialProxy;
        //展示框是否可以上传文件
        private bool CanUploadCover;
        //当前材料
        private MaterialViewModel materialvm;
        //是否删除正在写入的文件
        private bool isDeleteWriteFile = false;
        //是否取消
        private bool isCanle = false;
        /// <summary>
        /// Rebuilt on each OK_Click.
        /// </summary>
        private CoverFile coverFile;
        private bool canChange = true;
        private Thread uploadThread;
        private bool isUploading;
        private MaterialCoverViewMolde dragCover;

        private ObservableCollection<MaterialCoverViewMolde> covervms = new ObservableCollection<MaterialCoverViewMolde>();
        public ObservableCollection<MaterialCoverViewMolde> CoverVMs
        {
            get
            {
                return covervms;
            }
            set
            {
                covervms = value;
                NotifyOfPropertyChange(() => CoverVMs);
            }
        }

        //上传进度条展示
        private bool active;
        public bool IsActive
        {
            get
            {
                return active;
            }
            set
            {
                active = value;
                NotifyOfPropertyChange(() => IsActive);
            }
        }

        private string changetext;
        public string ChangeText
        {
            get
            {
                return changetext;
            }
            set
            {
                changetext = value;
                NotifyOfPropertyChange(() => ChangeText);
            }
        }

        private double changeProgress;
        public double ChangeProgress
        {
            get
            {
                return changeProgress;
            }
            set
            {
                changeProgress = value;
                NotifyOfPropertyChange(() => ChangeProgress);
            }
        }

        //移动次数，用于计算移动后文件下标
        private int mouvecount = 1;
        //拖拽GUID，用于拖拽识别
        private Guid dragDropGuid = Guid.NewGuid();
        public void Cover_MouseLeftButtonDown(object sender)
        {
            // The pressed element's DataContext is the cover; any other context gives null, so no
            // drag starts.
            dragCover = ((FrameworkElement)sender).DataContext as MaterialCoverViewMolde;
        }
        /// <summary>
        /// A click without a drag makes the cover the default one.
        /// </summary>
        public void Cover_MouseLeftButtonUp(object sender)
        {
            // Covers are compared by reference: only the recorded cover is set as default and
            // every other one is cleared. When dragCover is null, all of them are cleared.
            foreach (MaterialCoverViewMolde cover in CoverVMs)
            {
                cover.DefaultCover = cover == dragCover;
            }
            dragCover = null;
        }

        /// <summary>
        /// Drags the pressed cover; the view's drop hands it to MoveCover.
        /// </summary>
        public void Cover_MouseMove(object sender, object view, MouseEventArgs e)
        {
            if (dragCover != null && e.LeftButton == MouseButtonState.Pressed)
            {
                // DoDragDrop returns only after the drop ends; clearing dragCover then keeps
                // further moves from starting a second drag.
                DragDrop.DoDragDrop((DependencyObject)sender, new DataObject(dragCover), DragDropEffects.Move);
                dragCover = null;
            }
        }
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DeleteCover_Click(object sender, RoutedEventArgs e)
        {
            // A cover that is not in the list is ignored by Remove.
            CoverVMs.Remove(((FrameworkElement)sender).DataContext as MaterialCoverViewMolde);
        }

        public void MaterialChangeCover_Closing(object sender, CancelEventArgs e)
        {
        }
        /// <summary>
        /// 点击加号按钮
        /// </summary>
        public void CoverButton_Click()
        {
            // Multiselect lets several images be added in one pick.
            OpenFileDialog dlg = new OpenFileDialog { Filter = "封面文件(*.jpg,*.gif,*.png,*.bmp)|*.jpg;*.gif;*.png;*.bmp", Multiselect = true };
            if (dlg.ShowDialog() == true)
            {
                foreach (string fileName in dlg.FileNames)
                {
                    // Each file becomes a new cover with a fresh FileId; nothing checks for
                    // duplicates, so picking the same file twice adds it twice.
                    CoverVMs.Add(new MaterialCoverViewMolde { SrcFileName = fileName });
                }
            }
        }
        /// <summary>
        /// 确认添加
        /// </summary>
        /// <param name="sender"></param>
        public void OK_Click(object sender)
        {
            coverFile = new CoverFile();
            coverFile.MaterialId = materialvm.MaterialId;
            // SortNo is the cover's current position, so the order left by MoveCover is the order
            // sent. Example: covers a.jpg then b.png give SortNo 0 and 1, and the first gets
            // FileName a.jpg and FileExt .jpg. ServerFilePath carries the source path and
            // ServerFileName the Md5FileName.
            coverFile.Files = CoverVMs.Select((cover, index) => new MaterialFileModel { MaterialFileId = cover.FileId, FileName = Path.GetFileName(cover.SrcFileName), FileExt = Path.GetExtension(cover.SrcFileName), FileType = MaterialFileType.Cover, IsDefaultCover = cover.DefaultCover, ServerFilePath = cover.SrcFileName, ServerFileName = cover.Md5FileName, SortNo = index }).ToList();
            // The update is called directly on the calling thread, and its result picks the
            // success or failure text.
            ClientOptions rs = IO.MaterialIO.UpdateMaterialCover(coverFile);
            BrineNixMessageBox.Show(rs.IsSuccess() ? "修改成功" : "修改失败，请联系服务器管理员(错误：" + rs.GetErrorMessage() + ")", "", PromptBoxButton.OK);
        }
        /// <summary>
        /// 取消更改
        /// </summary>
        /// <param name="sender"></param>
        public void CanleChange_Click(object sender)
        {
            isCanle = true;
        }

        /// <summary>
        /// 移动展示图片：拖动的封面（request）移到放下处（index，超出末尾即最后）
        /// </summary>
        /// <param name="index"></param>
        /// <param name="request"></param>
        public void MoveCover(int index, MaterialCoverViewMolde request)
        {
            // Example: with four covers, dropping the first at index 7 gives Move(0, 3), which
            // makes it last; a cover not in the list is ignored.
            int from = CoverVMs.IndexOf(request);
            if (from >= 0)
                CoverVMs.Move(from, Math.Min(index, CoverVMs.Count - 1));
        }
    }
}
