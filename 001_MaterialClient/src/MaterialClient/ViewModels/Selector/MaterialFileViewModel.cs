/*
 * Wraps a MaterialFile model for data binding: each property reads and writes the wrapped model
 * directly and raises a change notification. FromModel and ToModel copy the twelve fields into a
 * new instance in either direction, so the result is never the source object. Static helpers split
 * semicolon-separated stored paths and map category ids to file types. CompareTo orders instances
 * by SortNo so lists of them can be sorted.
 */
using Caliburn.Micro;
using MaterialClient.Models;
using System;

namespace MaterialClient.ViewModels.Selector
{
    public class MaterialFileViewModel : PropertyChangedBase, IComparable
    {
        /// <summary>
        /// Created in the constructor and never handed out; ToModel returns a copy instead.
        /// </summary>
        MaterialFile materialModel;
        public MaterialFileViewModel()
        {
            materialModel = new MaterialFile();
        }

        #region Property
        public Guid MaterialFileId
        {
            get { return materialModel.MaterialFileId; }
            set { materialModel.MaterialFileId = value; this.NotifyOfPropertyChange(() => this.MaterialFileId); }
        }

        public Guid MaterialId
        {
            get { return materialModel.MaterialId; }
            set { materialModel.MaterialId = value; this.NotifyOfPropertyChange(() => this.MaterialId); }
        }

        public string FileName
        {
            get { return materialModel.FileName; }
            set { materialModel.FileName = value; this.NotifyOfPropertyChange(() => this.FileName); }
        }

        public string FilePath
        {
            get { return materialModel.FilePath; }
            set { materialModel.FilePath = value; this.NotifyOfPropertyChange(() => this.FilePath); }
        }

        public int FileSize
        {
            get { return materialModel.FileSize; }
            set { materialModel.FileSize = value; this.NotifyOfPropertyChange(() => this.FileSize); }
        }

        public int FileWidth
        {
            get { return materialModel.FileWidth; }
            set { materialModel.FileWidth = value; this.NotifyOfPropertyChange(() => this.FileWidth); }
        }

        public int FileHeight
        {
            get { return materialModel.FileHeight; }
            set { materialModel.FileHeight = value; this.NotifyOfPropertyChange(() => this.FileHeight); }
        }

        public MaterialFileType FileType
        {
            get { return materialModel.FileType; }
            set { materialModel.FileType = value; this.NotifyOfPropertyChange(() => this.FileType); }
        }

        public string FileExt
        {
            get { return materialModel.FileExt; }
            set { materialModel.FileExt = value; this.NotifyOfPropertyChange(() => this.FileExt); }
        }

        public string HashKey
        {
            get { return materialModel.HashKey; }
            set { materialModel.HashKey = value; this.NotifyOfPropertyChange(() => this.HashKey); }
        }

        public bool IsDefaultCover
        {
            get { return materialModel.IsDefaultCover; }
            set { materialModel.IsDefaultCover = value; this.NotifyOfPropertyChange(() => this.IsDefaultCover); }
        }

        public int SortNo
        {
            get { return materialModel.SortNo; }
            set { materialModel.SortNo = value; this.NotifyOfPropertyChange(() => this.SortNo); }
        }
        #endregion

        #region From To
        public static MaterialFileViewModel FromModel(MaterialFile materialFile)
        {
            // The object initializer runs each setter, so every property notification fires before
            // any caller can subscribe.
            return new MaterialFileViewModel()
            {
                MaterialFileId = materialFile.MaterialFileId,
                MaterialId = materialFile.MaterialId,
                FileName = materialFile.FileName,
                FilePath = materialFile.FilePath,
                FileSize = materialFile.FileSize,
                FileWidth = materialFile.FileWidth,
                FileHeight = materialFile.FileHeight,
                FileType = materialFile.FileType,
                FileExt = materialFile.FileExt,
                HashKey = materialFile.HashKey,
                IsDefaultCover = materialFile.IsDefaultCover,
                SortNo = materialFile.SortNo,
            };
        }

        public MaterialFile ToModel()
        {
            return new MaterialFile()
            {
                MaterialFileId = this.MaterialFileId,
                MaterialId = this.MaterialId,
                FileName = this.FileName,
                FilePath = this.FilePath,
                FileSize = this.FileSize,
                FileWidth = this.FileWidth,
                FileHeight = this.FileHeight,
                FileType = this.FileType,
                FileExt = this.FileExt,
                HashKey = this.HashKey,
                IsDefaultCover = this.IsDefaultCover,
                SortNo = this.SortNo,
            };
        }
        #endregion

        #region 工具方法
        /// <summary>
        /// 素材文件文件路径处理（用于3DMax读取取rar压缩包内的文件路径）
        /// </summary>
        /// <returns></returns>
        public static string MaterialFIleFilePathHandle(string filePath)
        {
            // Removes every ".rar" occurrence anywhere in the string, not only a trailing one; for
            // example "models.rar" becomes "models". A null path throws.
            return filePath.Replace(".rar", "");
        }

        /// <summary>
        /// 获取素材文件的文件名称路径
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string GetMaterialFileFullFIleName(string filePath)
        {
            // Empty segments are dropped before counting. For example, "lib.rar;sub;chair.max"
            // gives three parts, the first becomes "lib", and Path.Combine("lib","chair.max") is
            // returned. Middle segments are ignored, and fewer than two parts returns null.
            string[] tem = filePath.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (tem.Length < 2) return null;
            string firstNameStr = tem[0];
            firstNameStr = MaterialFIleFilePathHandle(firstNameStr);

            return System.IO.Path.Combine(firstNameStr, tem[tem.Length - 1]);
        }

        /// <summary>
        /// 获取素材文件文件夹路径
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string GetMaterialFileFilePath(string filePath)
        {
            // Same split as above, but only the first segment is returned, with ".rar" removed.
            // For example, "lib.rar;chair.max" gives "lib", while a single segment gives null.
            string[] tem = filePath.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (tem.Length < 2) return null;
            string firstNameStr = tem[0];
            firstNameStr = MaterialFIleFilePathHandle(firstNameStr);

            return firstNameStr;
        }

        /// <summary>
        /// 根据CategoryId判断材质类型是哪一种
        /// </summary>
        public static MaterialFileType GetMainFileTypeByCategory(Guid categoryId)
        {
            // Any id not matched below, including Guid.Empty, falls through to Model. Each
            // comparison parses its constant on every call.
            MaterialFileType curMaterialFileType = MaterialFileType.Model;

            if (categoryId == Guid.Parse("CBE63E18-552C-4F28-84BB-2DB276FAE0DA"))
            {
                curMaterialFileType = MaterialFileType.Cover;
            }
            else if (categoryId == Guid.Parse("B813208C-ECD4-46F3-A066-9A1B36FF157A"))
            {
                curMaterialFileType = MaterialFileType.CAD;
            }
            else if (categoryId == Guid.Parse("286B32C2-4C96-429D-A036-2CAE7876C7D4"))
            {
                curMaterialFileType = MaterialFileType.Office;
            }
            else if (categoryId == Guid.Parse("BBF76D4E-A267-4B19-B937-13A84BCEBCD0"))
            {
                curMaterialFileType = MaterialFileType.Audio;
            }
            else if (categoryId == Guid.Parse("65B42235-FB49-45F9-9234-409A475F9685"))
            {
                curMaterialFileType = MaterialFileType.Video;
            }

            return curMaterialFileType;
        }
        #endregion

        #region ICompater
        /// <summary>
        /// Orders by SortNo; for example, 3 against 5 gives -1. An argument that is not a
        /// MaterialFileViewModel leaves target null, and the resulting exception is caught, so the
        /// method reports equality (0).
        /// </summary>
        public int CompareTo(object obj)
        {
            int result = 0;
            try
            {
                MaterialFileViewModel target = obj as MaterialFileViewModel;
                if (this.SortNo < target.SortNo)
                {
                    result = -1;
                }
                else if (this.SortNo > target.SortNo)
                {
                    result = 1;
                }
            }
            catch
            {

            }
            return result;
        }
        #endregion
    }
}
