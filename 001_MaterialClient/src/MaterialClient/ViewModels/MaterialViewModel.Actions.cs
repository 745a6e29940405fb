/*
 * Builds material cards from stored materials and handles the commands on each card. FromModel
 * loads a material's files, sorts them, picks the cover thumbnail and starts loading the tags in
 * the background. The click handlers either start background work (favorite, unfavorite, delete)
 * or open a window whose view model receives this card. Two nested contexts apply the results of
 * background loads to the card's collections: ApplyTags replaces TagVMs, and AddMainFile appends
 * one main file and keeps MainFileNum equal to the count.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MaterialClient.IO;
using MaterialClient.Models;
using MaterialClient.ViewModels.Selector;
using MaterialClient.Views;

namespace MaterialClient.ViewModels
{
    /// <summary>
    ///     素材卡片的加载与操作
    /// </summary>
    public partial class MaterialViewModel
    {
        /// <summary>
        /// Wraps the stored material with its files (by SortNo); its tags load in the background.
        /// </summary>
        public static MaterialViewModel FromModel(Material material, MaterialSelectorViewModel selector)
        {
            MaterialViewModel vm = new MaterialViewModel(selector);
            vm.materialModel = material;
            List<MaterialFile> files = new List<MaterialFile>();
            MaterialIO.LoadMaterialFile(material.MaterialId, ref files);
            // List.Sort without a comparer relies on MaterialFileViewModel's own comparison. If
            // that type had none, Sort would throw InvalidOperationException.
            List<MaterialFileViewModel> fileVms = files.ConvertAll(MaterialFileViewModel.FromModel);
            fileVms.Sort();
            vm.FileVMs = new ObservableCollection<MaterialFileViewModel>(fileVms);
            // Because the cover is looked up after sorting, Find returns the first default cover
            // in sort order.
            MaterialFileViewModel cover = fileVms.Find(f => f.IsDefaultCover);
            // ThumbnailPath stays null when no file is marked as the default cover, or when
            // LocalPath cannot build a path.
            vm.ThumbnailPath = cover == null ? null : vm.LocalPath(cover);
            // The card is returned before its tags arrive, so its tag list can fill in later.
            Task.Factory.StartNew(vm.LoadTag_Invoke);
            return vm;
        }

        /// <summary>
        /// The material itself, not a copy.
        /// </summary>
        public Material ToModel()
        {
            return materialModel;
        }

        /// <summary>
        /// Keeps the price, price cycle and name the server accepted, in the local store too.
        /// </summary>
        public void ChangeInfo(decimal price, PriceCycleType priceType, string materialName)
        {
            // Price and PriceType are written straight to the model, while the name goes through
            // the card's MaterialName property. SaveMaterial then stores the whole model.
            materialModel.Price = price;
            materialModel.PriceType = priceType;
            MaterialName = materialName;
            MaterialIO.SaveMaterial(materialModel);
        }

        void TagVMs_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change to TagVMs raises a change notice for TagStrs, so bindings to TagStrs read
            // it again.
            NotifyOfPropertyChange(() => TagStrs);
        }

        /// <summary>
        /// The file's path under SavePath, or null when it has no local name or there is no SavePath.
        /// </summary>
        string LocalPath(MaterialFileViewModel file)
        {
            var fileName = MaterialFileViewModel.GetMaterialFileFullFIleName(file.FilePath);
            // Example: with SavePath "D:\Materials" and the local name "a.jpg", Path.Combine gives
            // "D:\Materials\a.jpg".
            return fileName == null || string.IsNullOrWhiteSpace(SavePath) ? null : Path.Combine(SavePath, fileName);
        }

        /// <summary>
        /// 收藏
        /// </summary>
        public void Favorite_Click()
        {
            // Returns at once. The favorite is added on a task that nothing awaits.
            Task.Factory.StartNew(AddFavorite);
        }

        /// <summary>
        /// 取消收藏
        /// </summary>
        public void UnFavorite_Click()
        {
            Task.Factory.StartNew(DeleteFavorite);
        }

        /// <summary>
        /// 删除素材及其本地文件
        /// </summary>
        public void Delete_Click()
        {
            Task.Factory.StartNew(DeleteMaterial_Invoke);
        }

        /// <summary>
        /// 显示已下载的主文件（在界面线程，以便提示未设置保存路径）
        /// </summary>
        public void MainFile_Click()
        {
            // The list and its count are reset before InitFiles runs, so repeated clicks do not
            // leave earlier entries in the list.
            MainFileVMs.Clear();
            MainFileNum = 0;
            InitFiles();
        }

        /// <summary>
        /// 预览：封面图片，视频、音频类素材播放其主文件
        /// </summary>
        public void Preview_Click()
        {
            MaterialFileType mainType = MaterialFileViewModel.GetMainFileTypeByCategory(CategoryId);
            IsAudio = mainType == MaterialFileType.Audio;
            // Example: an Audio main type gives IsAudio true and ShowMedia true, and a Video main
            // type gives ShowMedia true only. Any other type clears both, so MediaSource becomes
            // null.
            ShowMedia = IsAudio || mainType == MaterialFileType.Video;
            // Picks the first file of the main type in sorted order.
            MaterialFileViewModel media = FileVMs.FirstOrDefault(f => f.FileType == mainType);
            MediaSource = ShowMedia && media != null ? LocalPath(media) : null;
            // Every Cover-type file becomes a preview image. ImagePath is null for any file that
            // LocalPath cannot place.
            ImageList = FileVMs.Where(f => f.FileType == MaterialFileType.Cover).Select(f => new PreviewImage { ImagePath = LocalPath(f) }).ToList();
            // Show opens the preview without blocking, and the card itself serves as the preview's
            // DataContext.
            new MaterialPreviewView { DataContext = this }.Show();
        }

        /// <summary>
        /// 设置分组：分组管理窗口，把本素材放入选中的分组
        /// </summary>
        public void Group_Click()
        {
            // The manager gets the main window's view model and this card. Its own selector is
            // refreshed before the window opens so that the group list has materials to show.
            MaterialGroupManagerViewModel groupManager = new MaterialGroupManagerViewModel(materialSelectorViewModel.homeVM) { materialVm = this };
            groupManager.MaterialSelectorVM.RefreshMaterial();
            new MaterialGroupManagerView { DataContext = groupManager, mvm = this }.ShowDialog();
        }

        /// <summary>
        /// 修改信息：名称与价格
        /// </summary>
        public void ChangeInfo_Click()
        {
            // The dialog starts with the card's current name, price and price cycle.
            InfoUpdateRequest request = new InfoUpdateRequest { MaterialName = materialModel.MaterialName, Price = materialModel.Price, PriceType = materialModel.PriceType };
            new MaterialChangeInfoView { DataContext = new MaterialInfoViewModel(this, request) }.ShowDialog();
        }

        /// <summary>
        /// 更换封面
        /// </summary>
        public void ChangeCover_Click()
        {
            new MaterialChangeCoverView { DataContext = new MaterialChangeCoverViewModel(this) }.ShowDialog();
        }

        /// <summary>
        /// 举报
        /// </summary>
        public void Report_Click()
        {
            new MaterialReportView { DataContext = new MaterialReportViewModel(this) }.ShowDialog();
        }

        private sealed partial class TagLoadContext
        {
            public void ApplyTags()
            {
                // Clearing first means the tags replace the old set instead of adding to it. Each
                // Add raises CollectionChanged, and so one TagStrs notice per tag.
                Owner.TagVMs.Clear();
                foreach (TagInfo tag in Tags)
                {
                    Owner.TagVMs.Add(tag);
                }
            }
        }

        private sealed partial class MainFileContext
        {
            public void AddMainFile()
            {
                Owner.MainFileVMs.Add(MainFile);
                // Reading Count after the Add keeps MainFileNum equal to the number of entries.
                Owner.MainFileNum = Owner.MainFileVMs.Count;
            }
        }
    }
}
