/*
 * Holds one entry of the cover editor: its file id, source path, stored name, image, default and
 * delete flags, sort number and an optional link to a file view model. Only IsDelete, SrcFileName,
 * Source and DefaultCover raise change notifications. Bound views therefore do not see later
 * changes to FileId, IsOriginal, Md5FileName or SortNo.
 */
using Caliburn.Micro;
using MaterialClient.Common;
using MaterialClient.ViewModels.Selector;
using System;
using System.Windows;
using System.Windows.Media;

namespace MaterialClient.ViewModels
{
    public class MaterialCoverViewMolde : PropertyChangedBase
    {
        public MaterialCoverViewMolde()
        {
            // Each new entry gets a fresh id, which MaterialChangeCoverViewModel.OK_Click sends as
            // MaterialFileId.
            this.FileId = Guid.NewGuid();
            this.IsOriginal=false;
        }

        #region 属性

        //文件Id
        private Guid fileid;
        public Guid FileId
        {
            get
            {
                return fileid;
            }
            set
            {
                fileid = value;
            }
        }

        //是否删除展示图的标记
        private bool isdelete;
        public bool IsDelete
        {
            get { return isdelete; }
            set
            {
                isdelete = value;
                NotifyOfPropertyChange(() => IsDelete);
            }
        }

        //是否为原图
        private bool isOriginal;
        public bool IsOriginal
        {
            get { return isOriginal; }
            set
            {
                isOriginal = value;
            }
        }

        // 图片送定文件名称
        private string srcfilename;
        public string SrcFileName
        {
            get { return srcfilename; }
            set
            {
                srcfilename = value;
                NotifyOfPropertyChange(() => SrcFileName);
            }
        }

        private string md5FileName;
        /// <summary>
        /// OK_Click sends this as ServerFileName; covers added through CoverButton_Click leave it
        /// null.
        /// </summary>
        public string Md5FileName
        {
            get { return md5FileName; }
            set { md5FileName = value; }
        }

        /// <summary>
        /// 加载
        /// </summary>
        private ImageSource imgSource;
        public ImageSource Source
        {
            get { return imgSource; }
            set
            {
                imgSource = value;
                NotifyOfPropertyChange(() => Source);
            }
        }

        //是否设为默认封面的标记
        private bool defaultcover;
        /// <summary>
        /// Cover_MouseLeftButtonUp sets this on the clicked cover and clears it on the others;
        /// OK_Click sends it as IsDefaultCover.
        /// </summary>
        public bool DefaultCover
        {
            get { return defaultcover; }
            set
            {
                defaultcover = value;
                NotifyOfPropertyChange(() => DefaultCover);
            }
        }

        //封面的排序号
        int sortNo;
        /// <summary>
        /// OK_Click takes the order from the cover's list position, not from this value.
        /// </summary>
        public int SortNo
        {
            get { return sortNo; }
            set { sortNo = value; }
        }

        public MaterialFileViewModel OriginalVM;

        #endregion
    }
}
