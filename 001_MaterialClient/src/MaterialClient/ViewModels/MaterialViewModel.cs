/*
 * View model for one material entry in the client. It wraps a Material model and exposes many of
 * its values as properties that write through to the model and raise a change notice for the bound
 * view. It also keeps display-only state of its own: thumbnail size steps, preview box dimensions,
 * selection, media flags, and audit indicators derived from the model's audit and sale flags. The
 * action methods (deleting the material, adding or removing a favorite, building main-file
 * entries, loading tags) call MaterialIO or the file system, then queue UI follow-up work with
 * Application.Current.Dispatcher.BeginInvoke. Small context objects carry the owner and the loaded
 * data into those queued callbacks, and the owning MaterialSelectorViewModel is used for
 * refreshes, the status bar and category lookups.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using MaterialClient.IO;
using MaterialClient.Models;
using MaterialClient.ViewModels.Selector;
using Paloma;
using BrineNix.Material.Control;
using BrineNix.Material.Tools;

namespace MaterialClient.ViewModels
{
    /// <summary>
    ///     素材到库
    /// </summary>
    public partial class MaterialViewModel : Caliburn.Micro.PropertyChangedBase
    {
        /// <summary>
        /// Largest of the three thumbnail size steps and the last entry in sizes; it is public and
        /// constant, so other code can compare against it.
        /// </summary>
        public const int MaxImageSize = 400;
        /// <summary>
        /// Size steps indexed by SizeIndex: index 0 gives 100, 1 gives 240 and 2 gives MaxImageSize
        /// (400). An index outside 0..2 makes the Size getter throw ArgumentOutOfRangeException,
        /// because List indexing is bounds-checked.
        /// </summary>
        private readonly List<int> sizes = new List<int> { 100, 240, MaxImageSize };

        private readonly Guid transparent = Guid.Empty;

        /// <summary>
        /// Brush returned by AuditStatusColor for every audit status other than Normal. It is
        /// created once per instance and shared by all reads.
        /// </summary>
        private readonly SolidColorBrush waitAudit = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffb400"));
        /// <summary>
        /// Brush returned by AuditStatusColor only when the model's audit status is Normal.
        /// </summary>
        private readonly SolidColorBrush normal = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#5ab013"));

        /// <summary>
        /// Public flag that the finalizer sets to true when the garbage collector finalizes this
        /// instance.
        /// </summary>
        public bool isDisponse = false;
        /// <summary>
        /// Owning selector, passed to the constructor. Deleting, refreshing and category lookups
        /// all go through it, so those paths throw if it is null.
        /// </summary>
        public MaterialSelectorViewModel materialSelectorViewModel;
        /// <summary>
        /// Backing model for all the write-through properties. The constructor creates it, so the
        /// getters can be read as soon as the object exists.
        /// </summary>
        Material materialModel;

        IntPtr windowHandle;

        /// <summary>
        /// Runs on the garbage collector's finalizer thread, not the UI thread, and only sets the
        /// flag.
        /// </summary>
        ~MaterialViewModel()
        {
            isDisponse = true;
        }

        ObservableCollection<MaterialFileViewModel> fileVMs = new ObservableCollection<MaterialFileViewModel>();
        /// <summary>
        /// Replacing the whole collection raises FileVMs; adding or removing items relies on
        /// ObservableCollection's own notices. DeleteMaterial_Invoke and InitFiles both walk this
        /// list to find local files.
        /// </summary>
        public ObservableCollection<MaterialFileViewModel> FileVMs
        {
            get { return fileVMs; }
            set { fileVMs = value; NotifyOfPropertyChange(() => FileVMs); }
        }

        ObservableCollection<TagInfo> tagVMs = new ObservableCollection<TagInfo>();

        /// <summary>
        /// TagStrs is computed from this collection, so the setter raises a notice for TagStrs as
        /// well. The constructor hooks CollectionChanged on the initial collection.
        /// </summary>
        public ObservableCollection<TagInfo> TagVMs
        {
            get { return tagVMs; }
            set { tagVMs = value; NotifyOfPropertyChange(() => TagVMs); NotifyOfPropertyChange(() => TagStrs); }
        }

        /// <summary>
        /// Every model-backed property follows the same pattern: the getter reads materialModel and
        /// the setter writes it, then notifies under its own name. The id is also the key for
        /// deleting, for tag loading, and for the hashed local folder name.
        /// </summary>
        public Guid MaterialId
        {
            get { return materialModel.MaterialId; }
            set { materialModel.MaterialId = value; NotifyOfPropertyChange(() => MaterialId); }
        }

        /// <summary>
        /// 素材类型ID
        /// </summary>
        public Guid CategoryId
        {
            get { return materialModel.CategoryId; }
            set { materialModel.CategoryId = value; NotifyOfPropertyChange(() => CategoryId); }
        }

        /// <summary>
        /// 素材类型
        /// </summary>
        public string CategoryName
        {
            get { return materialModel.CategoryName; }
            set { materialModel.CategoryName = value; NotifyOfPropertyChange(() => CategoryName); }
        }

        /// <summary>
        /// 素材类型ID
        /// </summary>
        public Guid SmallCategoryId
        {
            get { return materialModel.SmallCategoryId; }
            set { materialModel.SmallCategoryId = value; NotifyOfPropertyChange(() => SmallCategoryId); }
        }

        /// <summary>
        /// 素材类型
        /// </summary>
        public string SmallCategoryName
        {
            get { return materialModel.SmallCategoryName; }
            set { materialModel.SmallCategoryName = value; NotifyOfPropertyChange(() => SmallCategoryName); }
        }

        /// <summary>
        /// 素材名称
        /// </summary>
        public string MaterialName
        {
            get { return materialModel.MaterialName; }
            set { materialModel.MaterialName = value; NotifyOfPropertyChange(() => MaterialName); }
        }

        /// <summary>
        /// 是否有水印
        /// </summary>
        public bool IsNeedWaterMark
        {
            get { return materialModel.IsNeedWaterMark; }
            set { materialModel.IsNeedWaterMark = value; NotifyOfPropertyChange(() => IsNeedWaterMark); }
        }

        /// <summary>
        /// 软件
        /// </summary>
        public string Software
        {
            get { return materialModel.Software; }
            set { materialModel.Software = value; NotifyOfPropertyChange(() => Software); }
        }

        /// <summary>
        /// 创建版本
        /// </summary>
        public string SoftwareVersion
        {
            get { return materialModel.SoftwareVersion; }
            set { materialModel.SoftwareVersion = value; NotifyOfPropertyChange(() => SoftwareVersion); }
        }

        /// <summary>
        /// 风格样式
        /// </summary>
        public string Style
        {
            get { return materialModel.Style; }
            set { materialModel.Style = value; NotifyOfPropertyChange(() => Style); }
        }

        /// <summary>
        /// 模型网格
        //  </summary>
        public string Geometry
        {
            get { return materialModel.Geometry; }
            set { materialModel.Geometry = value; NotifyOfPropertyChange(() => Geometry); }
        }

        /// <summary>
        /// 面
        /// </summary>
        public int Polygons
        {
            get { return materialModel.Polygons; }
            set { materialModel.Polygons = value; NotifyOfPropertyChange(() => Polygons); }
        }
        /// <summary>
        /// 点
        /// </summary>
        public int Vertices
        {
            get { return materialModel.Vertices; }
            set { materialModel.Vertices = value; NotifyOfPropertyChange(() => Vertices); }
        }
        /// <summary>
        /// 是否有贴图
        /// </summary>
        public bool HasTextures
        {
            get { return materialModel.HasTextures; }
            set { materialModel.HasTextures = value; NotifyOfPropertyChange(() => HasTextures); }
        }

        /// <summary>
        /// 是否有材质
        /// </summary>
        public bool HasMaterials
        {
            get { return materialModel.HasMaterials; }
            set { materialModel.HasMaterials = value; NotifyOfPropertyChange(() => HasMaterials); }
        }
        /// <summary>
        /// 是否绑定
        /// </summary>
        public bool HasRigged
        {
            get { return materialModel.HasRigged; }
            set { materialModel.HasRigged = value; NotifyOfPropertyChange(() => HasRigged); }
        }

        /// <summary>
        /// 是否动画
        /// </summary>
        public bool HasAnimated
        {
            get { return materialModel.HasAnimated; }
            set { materialModel.HasAnimated = value; NotifyOfPropertyChange(() => HasAnimated); }
        }
        /// <summary>
        /// 插件渲染器
        /// </summary>
        public string Render
        {
            get { return materialModel.Render; }
            set { materialModel.Render = value; NotifyOfPropertyChange(() => Render); }
        }

        /// <summary>
        /// 渲染插件版本
        /// </summary>
        public string RenderVersion
        {
            get { return materialModel.RenderVersion; }
            set { materialModel.RenderVersion = value; NotifyOfPropertyChange(() => RenderVersion); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return materialModel.Remark; }
            set { materialModel.Remark = value; NotifyOfPropertyChange(() => Remark); }
        }

        /// <summary>
        ///累计使用
        /// </summary>
        public int UsageCount
        {
            get { return materialModel.UsageCount; }
            set { materialModel.UsageCount = value; NotifyOfPropertyChange(() => UsageCount); }
        }
        /// <summary>
        /// 素材编号
        /// </summary>
        public string MaterialNo
        {
            get { return materialModel.MaterialNo; }
            set { materialModel.MaterialNo = value; NotifyOfPropertyChange(() => MaterialNo); }
        }

        /// <summary>
        /// 宽度（世界坐标）
        /// </summary>
        public string Width
        {
            get { return materialModel.Width; }
            set { materialModel.Width = value; NotifyOfPropertyChange(() => Width); }
        }
        /// <summary>
        /// 高度（世界坐标）
        /// </summary>
        public string Height
        {
            get { return materialModel.Height; }
            set { materialModel.Height = value; NotifyOfPropertyChange(() => Height); }
        }
        /// <summary>
        /// 长度（世界坐标）
        /// </summary>
        public string Length
        {
            get { return materialModel.Length; }
            set { materialModel.Length = value; NotifyOfPropertyChange(() => Length); }
        }

        /// <summary>
        /// 是否有灯光
        /// </summary>
        public bool HasLight
        {
            get { return materialModel.HasLight; }
            set { materialModel.HasLight = value; NotifyOfPropertyChange(() => HasLight); }
        }
        /// <summary>
        /// 是否有摄像机
        /// </summary>
        public bool HasCamera
        {
            get { return materialModel.HasCamera; }
            set { materialModel.HasCamera = value; NotifyOfPropertyChange(() => HasCamera); }
        }
        public string Gamma
        {
            get { return materialModel.Gamma; }
            set { materialModel.Gamma = value; NotifyOfPropertyChange(() => Gamma); }
        }
        public string MaterialType
        {
            get { return materialModel.MaterialType; }
            set { materialModel.MaterialType = value; NotifyOfPropertyChange(() => MaterialType); }
        }
        public string Diffuse
        {
            get { return materialModel.Diffuse; }
            set { materialModel.Diffuse = value; NotifyOfPropertyChange(() => Diffuse); }
        }
        public string Reflection
        {
            get { return materialModel.Reflection; }
            set { materialModel.Reflection = value; NotifyOfPropertyChange(() => Reflection); }
        }
        /// <summary>
        /// 是否自建
        /// </summary>
        public bool IsCustom
        {
            get { return materialModel.IsCustom; }
            set { materialModel.IsCustom = value; NotifyOfPropertyChange(() => IsCustom); }
        }

        /// <summary>
        /// 下载是否完成
        /// </summary>
        public bool DownloadFinish
        {
            get { return materialModel.DownloadFinish; }
            set { materialModel.DownloadFinish = value; NotifyOfPropertyChange(() => DownloadFinish); }
        }

        /// <summary>
        /// Kept in this view model rather than in the model, so it is lost when a new view model is
        /// built from the same data.
        /// </summary>
        float progress = 0;

        public float Progress
        {
            get { return progress; }
            set { progress = value; NotifyOfPropertyChange(() => Progress); }
        }

        /// <summary>
        /// Root directory for the material's local files. InitFiles stops with a prompt when it is
        /// blank, and local deletion builds every path under it.
        /// </summary>
        public string SavePath
        {
            get { return materialModel.SavePath; }
            set { materialModel.SavePath = value; NotifyOfPropertyChange(() => SavePath); }
        }

        /// <summary>
        /// Derived from SizeIndex through sizes; for example, SizeIndex 1 gives 240.
        /// </summary>
        public int Size { get { return sizes[SizeIndex]; } }

        int sizeIndex = 0;
        public int SizeIndex
        {
            get { return sizeIndex; }
            // Size depends on this index, so both names are notified on every set.
            set { sizeIndex = value; NotifyOfPropertyChange(() => SizeIndex); NotifyOfPropertyChange(() => Size); }
        }

        bool isBigPicPreview = false;
        /// <summary>
        /// 是否需要更改预览图大小(大图)
        /// </summary>
        public bool IsBigPicPreview
        {
            get { return isBigPicPreview; }
            // The display dimensions depend on this flag, so the setter notifies DisplayWidth and
            // DisplayHeight too; without that, bound sizes would keep their old values.
            set
            {
                isBigPicPreview = value;
                NotifyOfPropertyChange(() => IsBigPicPreview);
                NotifyOfPropertyChange(() => DisplayWidth);
                NotifyOfPropertyChange(() => DisplayHeight);
            }
        }

        /// <summary>
        /// 显示宽度
        /// </summary>
        public double DisplayWidth
        {
            get
            {
                // 308 for the large preview and 148 for the normal one.
                return IsBigPicPreview ? 308 : 148;
            }
        }

        /// <summary>
        /// 显示高度
        /// </summary>
        public double DisplayHeight
        {
            get
            {
                // 231 for the large preview and 111 for the normal one, paired with DisplayWidth.
                return IsBigPicPreview ? 231 : 111;
            }
        }

        string thumbnailPath;
        /// <summary>
        /// 图标路径
        /// </summary>
        public string ThumbnailPath
        {
            get { return thumbnailPath; }
            set { thumbnailPath = value; NotifyOfPropertyChange(() => ThumbnailPath); }
        }

        bool isSelected = false;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; NotifyOfPropertyChange(() => IsSelected); }
        }

        /// <summary>
        /// Joins tag names with single spaces. For example, tags "a" and "b" build "a b " in the
        /// loop, and the trailing space is then removed to give "a b". With no tags the loop never
        /// runs and the result is null, not an empty string.
        /// </summary>
        public string TagStrs
        {
            get
            {
                string result = null;
                foreach (var tag in TagVMs)
                {
                    result += tag.TagName + " ";
                }
                if (result != null && result.Length > 0)
                {
                    // Each pass of the loop appends a trailing space, so this removes only the
                    // final one.
                    result = result.Remove(result.Length - 1, 1);
                }
                return result;
            }
        }

        List<PreviewImage> imageList = new List<PreviewImage>();

        /// <summary>
        /// 预览图列表
        /// </summary>
        public List<PreviewImage> ImageList
        {
            get { return imageList; }
            set { imageList = value; NotifyOfPropertyChange(() => ImageList); }

        }

        string mediaSource;

        public string MediaSource
        {
            get { return mediaSource; }
            set { mediaSource = value; NotifyOfPropertyChange(() => MediaSource); }
        }

        bool showMedia = false;

        public bool ShowMedia
        {
            get { return showMedia; }
            set { showMedia = value; NotifyOfPropertyChange(() => ShowMedia); }
        }

        bool isAudio = false;

        public bool IsAudio
        {
            get { return isAudio; }
            set { isAudio = value; NotifyOfPropertyChange(() => IsAudio); }
        }
        string vrFilePath = "http://pano.garradex.com/02/20-ad42ce8e9cfb.html";

        public string VRFilePath
        {
            get { return vrFilePath; }
            set { vrFilePath = value; NotifyOfPropertyChange(() => VRFilePath); }
        }

        Visibility isShowInNormal;

        public Visibility IsShowInNormal
        {
            get { return isShowInNormal; }
            set { isShowInNormal = value; NotifyOfPropertyChange(() => IsShowInNormal); }
        }

        /// <summary>
        /// Collapsed only when the model's audit status is Pass and IsSale is true. Every other
        /// combination, including Pass with IsSale false, shows the indicator.
        /// </summary>
        public Visibility AuditStatusVisibility
        {
            get
            {
                if (materialModel.IsAudit == AuditStatus.Pass && materialModel.IsSale == true)
                {
                    return Visibility.Collapsed;
                }
                
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Normal maps to the normal brush; every other status falls through to the waiting brush.
        /// </summary>
        public SolidColorBrush AuditStatusColor
        {
            get
            {
                if (materialModel.IsAudit == AuditStatus.Normal)
                    return normal;
               
                return waitAudit;
            }
        }

        /// <summary>
        /// Normal gives the preview label; any other status gives the under-review label, matching
        /// the color choice in AuditStatusColor.
        /// </summary>
        public string AuditText
        {
            get
            {
                if (materialModel.IsAudit == AuditStatus.Normal)
                    return string.Format("预览");

                return string.Format("审核中");
            }
        }

        /// <summary>
        /// 延迟删除Ms文件,防止被Max进程拉起
        /// </summary>
        public async static void DeleteMsFile(string msFile)
        {
            // The method is async void, so callers cannot wait for the delete. A file that cannot
            // be deleted, for example one still locked, is logged.
            await Task.Delay(500);
            // Only the delete is guarded. The 500 ms delay always runs first, so the file lingers
            // for at least that long after the call.
            try
            {
                File.Delete(msFile);
            }
            catch (Exception ex)
            {
                log4net.LogManager.GetLogger(typeof(MaterialViewModel)).Error("", ex);
            }
        }

        ObservableCollection<MaterialMainFileViewModel> mainFileVMs = new ObservableCollection<MaterialMainFileViewModel>();
        /// <summary>
        /// Replacing the collection raises MainFileVMs. InitFiles builds the entries for it through
        /// MainFileContext.AddMainFile on the dispatcher.
        /// </summary>
        public ObservableCollection<MaterialMainFileViewModel> MainFileVMs
        {
            get { return mainFileVMs; }
            set { mainFileVMs = value; NotifyOfPropertyChange(() => MainFileVMs); }
        }

        bool isEnabled = true;
        /// <summary>
        /// IsActive is the negation of this field, so the setter notifies both names.
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; NotifyOfPropertyChange(() => IsEnabled); NotifyOfPropertyChange(() => IsActive); }
        }

        int mainFileNum = 0;

        /// <summary>
        /// 主要素材文件数量
        /// </summary>
        public int MainFileNum
        {
            get { return mainFileNum; }
            set { mainFileNum = value; NotifyOfPropertyChange(() => MainFileNum); }
        }


        /// <summary>
        /// True exactly when IsEnabled is false; it has no storage of its own.
        /// </summary>
        public bool IsActive
        {
            get { return !isEnabled; }
        }

        /// <summary>
        /// Removes the download entry from the status bar first, then asks MaterialIO to delete the
        /// material; the ref flag reports whether local files should also go. Only when that call
        /// returns true does it queue a refresh, clean up local files if asked, and send the delete
        /// notice. On false, nothing further happens.
        /// </summary>
        void DeleteMaterial_Invoke()
        {
            materialSelectorViewModel.homeVM.StatusBarVM.DeleteDownload(MaterialId);
            // Must be initialized because it is passed by ref; false means local files are kept
            // unless MaterialIO sets it.
            bool deleteLocal = false;
            if (MaterialIO.DeleteMaterial(materialModel.MaterialId, ref deleteLocal))
            {
                // Queued rather than run inline, so the refresh happens later on the UI thread and
                // does not wait for the file cleanup below.
                Application.Current.Dispatcher.BeginInvoke(new System.Action(RefreshMaterial));
                if (deleteLocal)
                {
                    try
                    {
                        foreach (var fileVm in FileVMs)
                        {
                            // Each file has its own try, so a locked or unreadable file is logged
                            // and the loop goes on to the rest.
                            try
                            {
                                var fileName = MaterialFileViewModel.GetMaterialFileFullFIleName(fileVm.FilePath);
                                // A null name means no local file name can be derived, so there is
                                // nothing to delete for that entry.
                                if (fileName != null)
                                {
                                    var filePath = Path.Combine(SavePath, fileName);
                                    if (File.Exists(filePath))
                                    {
                                        File.Delete(filePath);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                log4net.LogManager.GetLogger(typeof(MaterialViewModel)).Error("", ex);
                            }
                        }
                        // The material folder is SavePath, then the category's English name, then
                        // the MD5 hash of the MaterialId string, deleted recursively. Any
                        // exception from the category lookup or the directory delete, for example
                        // a folder that is not there, lands in the outer catch and is logged.
                        var categoryManager = materialSelectorViewModel.homeVM.CategoryManagerVM;
                        var category = categoryManager.GetCategoryByGuid(CategoryId, categoryManager.AllMaterialCategorys);
                        Directory.Delete(Path.Combine(SavePath, category.CategoryEnName, MD5Hash.GetMD5Hash(MaterialId.ToString())), true);
                    }
                    catch (Exception ex)
                    {
                        log4net.LogManager.GetLogger(typeof(MaterialViewModel)).Error("", ex);
                    }
                }
                // Sent whenever the delete call succeeded, after the local cleanup attempts,
                // whether or not those attempts failed.
                MaterialIO.SendDeleteMaterial(materialModel);
            }
        }

        /// <summary>
        /// Dispatcher callback; asks the owning selector to reload its materials.
        /// </summary>
        void RefreshMaterial()
        {
            materialSelectorViewModel.RefreshMaterial();
        }

        /// <summary>
        /// Converts this view model to a model with ToModel and saves it as a favorite. A false
        /// result queues an error prompt on the dispatcher; an exception is only logged, with no
        /// prompt. Success queues nothing, unlike DeleteFavorite.
        /// </summary>
        void AddFavorite()
        {
            try
            {
                var result = MaterialIO.SaveMaterialFavoriteHit(ToModel(), 0);
                if (!result)
                {
                    Application.Current.Dispatcher.BeginInvoke(new System.Action(ShowAddError));
                }
            }
            catch (Exception ex)
            {
                log4net.LogManager.GetLogger(typeof(MaterialViewModel)).Error("", ex);
            }
        }


        /// <summary>
        /// Queued through the dispatcher, so it runs on the UI thread; the prompt offers only an OK
        /// button.
        /// </summary>
        static void ShowAddError()
        {
            BrineNixMessageBox.Show("", string.Empty, PromptBoxButton.OK);
        }

        /// <summary>
        /// Mirrors AddFavorite: a false result queues the error prompt, a true result queues a
        /// refresh of the owner's list, and exceptions are logged without either.
        /// </summary>
        void DeleteFavorite()
        {
            try
            {
                var result = MaterialIO.DeleteMaterialFavoriteHit(ToModel(), 0);
                if (!result)
                {
                    Application.Current.Dispatcher.BeginInvoke(new System.Action(ShowDeleteError));
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new System.Action(RefreshMaterialAfterDelete));
                }
            }
            catch (Exception ex)
            {
                log4net.LogManager.GetLogger(typeof(MaterialViewModel)).Error("", ex);
            }
        }

        static void ShowDeleteError()
        {
            BrineNixMessageBox.Show("", string.Empty, PromptBoxButton.OK);
        }

        /// <summary>
        /// Same body as RefreshMaterial, kept as the dispatcher target for the successful favorite
        /// removal.
        /// </summary>
        void RefreshMaterialAfterDelete()
        {
            materialSelectorViewModel.RefreshMaterial();
        }

        /// <summary>
        /// 初始化主文件
        /// </summary>
        void InitFiles()
        {
            try
            {
                // Without a save path no local file can be located, so the user is prompted and no
                // entries are added.
                if (string.IsNullOrWhiteSpace(SavePath))
                {
                    BrineNixMessageBox.Show("", string.Empty, PromptBoxButton.OK);
                    return;
                }

                var type = MaterialFileViewModel.GetMainFileTypeByCategory(CategoryId);
                foreach (var fileVm in FileVMs)
                {
                    try
                    {
                        // Files of other types and the default cover are passed over.
                        if (fileVm.FileType == type && !fileVm.IsDefaultCover)
                        {
                            // A new context for each file, so every queued callback holds its own
                            // entry and owner rather than a shared loop variable.
                            var context = new MainFileContext();
                            context.Owner = this;
                            var fileName = MaterialFileViewModel.GetMaterialFileFullFIleName(fileVm.FilePath);
                            if (fileName == null)
                            {
                                continue;
                            }
                            var filePath = Path.Combine(SavePath, fileName);
                            context.MainFile = new MaterialMainFileViewModel(this);
                            context.MainFile.FilePath = filePath;
                            if (Path.GetExtension(filePath) == "")
                            {
                                var coverPath = filePath + "";
                                if (!File.Exists(coverPath))
                                {
                                    if (!File.Exists(filePath))
                                    {
                                        continue;
                                    }
                                    // The Targa image is disposed whether or not the save
                                    // succeeds. If the save throws, the per-file catch logs it and
                                    // the loop goes on.
                                    using (var targaImage = new TargaImage(filePath))
                                    {
                                        targaImage.Image.Save(coverPath);
                                    }
                                }
                                context.MainFile.CoverPath = coverPath;
                            }
                            else
                            {
                                if (!File.Exists(filePath))
                                {
                                    continue;
                                }
                                context.MainFile.CoverPath = filePath;
                            }
                            // AddMainFile runs later on the UI thread; this loop does not wait for
                            // it.
                            Application.Current.Dispatcher.BeginInvoke(new System.Action(context.AddMainFile));
                        }
                    }
                    catch (Exception ex)
                    {
                        log4net.LogManager.GetLogger(typeof(MaterialViewModel)).Error("", ex);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Loads the material's tags from MaterialIO into a context and hands them to the UI
        /// thread.
        /// </summary>
        void LoadTag_Invoke()
        {
            var context = new TagLoadContext();
            context.Owner = this;
            // A fresh list is created because the field is passed by ref and MaterialIO fills it
            // in place.
            context.Tags = new List<TagInfo>();

            // Tags are filled through the ref field. On failure nothing is queued and the current
            // tags stay as they are.
            if (!MaterialIO.LoadMaterialTag(MaterialId, ref context.Tags))
            {
                return;
            }

            // ApplyTags runs later on the dispatcher thread with the owner and the loaded list
            // from the context.
            Application.Current.Dispatcher.BeginInvoke(new System.Action(context.ApplyTags));
        }

        /// <summary>
        /// Creates an empty model first so every write-through getter can be read at once, stores
        /// the owner, and subscribes TagVMs_CollectionChanged to the initial tag collection.
        /// </summary>
        public MaterialViewModel(MaterialSelectorViewModel selector)
        {
            materialModel = new Material();
            materialSelectorViewModel = selector;
            TagVMs.CollectionChanged += TagVMs_CollectionChanged;
        }

        private sealed partial class TagLoadContext
        {
            public List<TagInfo> Tags;
            public MaterialViewModel Owner;
        }

        private sealed partial class MainFileContext
        {
            public MaterialMainFileViewModel MainFile;
            public MaterialViewModel Owner;
        }
    }
}
