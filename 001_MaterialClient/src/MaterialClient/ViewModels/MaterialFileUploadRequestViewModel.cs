/*
 * Holds the details of one material file for upload or for display on the material-selection page.
 * The constructor gives each instance a new random MaterialFileId. Only DefaultCover and Source
 * raise change notifications, so a bound view only updates for those two. ToModel copies the
 * upload fields into a MaterialFileModel. It sends FileFullName as ServerFilePath and MD5FileName
 * as ServerFileName, and it leaves out the display-only fields.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Media;
using Caliburn.Micro;
using MaterialClient.Models;

namespace MaterialClient.ViewModels
{
    public class MaterialFileUploadRequestViewModel : PropertyChangedBase
    {

        /// <summary>
        /// Backing field for DefaultCover, the page's cover flag. It is separate from
        /// isDefaultCover, and neither one updates the other.
        /// </summary>
        bool defaultCover;
        /// <summary>
        /// Backing field for Source, the image shown for this file.
        /// </summary>
        ImageSource source;

        public MaterialFileUploadRequestViewModel()
        {
            // Every instance starts with its own new Guid, so two requests built in a row never
            // share an id unless the setter overwrites one.
            MaterialFileId = Guid.NewGuid();

        }

        /// <summary>
        /// The setter can replace the generated id. It raises no change notification, so a bound
        /// view keeps showing the old value.
        /// </summary>
        Guid materialFileId;
        /// <summary>
        /// 素材文件ID
        /// </summary>
        public Guid MaterialFileId
        {
            get { return materialFileId; }
            set { materialFileId = value; }
        }

        string fileName;
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        long fileSize;
        /// <summary>
        /// 文件大小
        /// </summary>
        public long FileSize
        {
            get { return fileSize; }
            set { fileSize = value; }
        }

        int fileWidth;
        /// <summary>
        /// 文件宽度
        /// </summary>
        public int FileWidth
        {
            get { return fileWidth; }
            set { fileWidth = value; }
        }

        int fileHeight;
        /// <summary>
        /// 文件高度
        /// </summary>
        public int FileHeight
        {
            get { return fileHeight; }
            set { fileHeight = value; }
        }

        MaterialFileType fileType;
        /// <summary>
        /// 文件类型
        /// </summary>
        public MaterialFileType FileType
        {
            get { return fileType; }
            set { fileType = value; }
        }

        string fileExt;
        /// <summary>
        /// 文件拓展名
        /// </summary>
        public string FileExt
        {
            get { return fileExt; }
            set { fileExt = value; }
        }

        string hashKey;
        /// <summary>
        /// 文件HASH
        /// </summary>
        public string HashKey
        {
            get { return hashKey; }
            set { hashKey = value; }
        }

        /// <summary>
        /// This is the cover flag that ToModel sends. Setting it does not change DefaultCover, and
        /// setting DefaultCover does not change it.
        /// </summary>
        bool isDefaultCover;
        /// <summary>
        /// 是否缺省封面
        /// </summary>
        public bool IsDefaultCover
        {
            get { return isDefaultCover; }
            set { isDefaultCover = value; }
        }

        #region 选择素材页面使用
        /// <summary>
        /// Index is only read by the selection page. ToModel does not copy it.
        /// </summary>
        int index;
        /// <summary>
        /// 缺省封面的索引
        /// </summary>
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// 封面图片（仅限缺省封面）
        /// </summary>
        public bool DefaultCover
        {
            get { return defaultCover; }
            set
            {
                // The value is stored before the notification fires, so listeners read the new
                // value.
                defaultCover = value;
                NotifyOfPropertyChange(() => DefaultCover);
            }
        }

        /// <summary>
        /// ToModel sends this value to the server as ServerFilePath, not as a file name.
        /// </summary>
        string fileFullName;
        /// <summary>
        /// 文件全路径名
        /// </summary>
        public string FileFullName
        {
            get { return fileFullName; }
            set { fileFullName = value; }
        }

        string showFilePath;
        /// <summary>
        /// 文件展示路径
        /// </summary>
        public string ShowFilePath
        {
            get { return showFilePath; }
            set { showFilePath = value; }
        }

        /// <summary>
        /// 文件类型
        /// </summary>
        public string ShowType
        {
            get { return showType; }
            set { showType = value; }
        }
        /// <summary>
        /// The backing field sits after its property. C# field order has no effect here.
        /// </summary>
        string showType;

        string warning;
        /// <summary>
        /// 警告
        /// </summary>
        public string Warning
        {
            get { return warning; }
            set { warning = value; }
        }

        /// <summary>
        /// ToModel sends this value as ServerFileName.
        /// </summary>
        string md5FileName;
        /// <summary>
        /// 服务端文件全路径名（文件半路径，根路径固定，缺少根路径可自动添加）
        /// </summary>
        public string MD5FileName
        {
            get { return md5FileName; }
            set { md5FileName = value; }
        }
        #endregion

        public ImageSource Source
        {
            get { return source; }
            set
            {
                // The notification lets a bound image refresh when a new source is assigned.
                source = value;
                NotifyOfPropertyChange(() => Source);
            }
        }

        /// <summary>
        /// Builds a new model on each call. Index, DefaultCover, ShowFilePath, ShowType, Warning
        /// and Source are not copied, so they never reach the model.
        /// </summary>
        public MaterialFileModel ToModel()
        {
            MaterialFileModel model = new MaterialFileModel();

            model.FileExt = this.FileExt;
            model.FileHeight = this.FileHeight;
            model.FileName = this.FileName;
            model.FileSize = this.FileSize;
            model.FileType = this.FileType;
            model.FileWidth = this.FileWidth;
            model.HashKey = this.HashKey;
            model.IsDefaultCover = this.IsDefaultCover;
            model.MaterialFileId = this.MaterialFileId;
            // The names differ on purpose: the local full path name becomes ServerFilePath, and
            // the MD5 name becomes ServerFileName.
            model.ServerFilePath = this.FileFullName;
            model.ServerFileName = this.MD5FileName;
            model.SortNo = this.SortNo;

            return model;
        }
        /// <summary>
        /// SortNo is copied into the model's SortNo by ToModel. It raises no change notification.
        /// </summary>
        int sortNo;
        /// <summary>
        /// 排序
        /// </summary>
        public int SortNo { get => sortNo; set => sortNo = value; }
    }
}
