/*
 * Holds the current main category and sub category and rebuilds the material list for them.
 * ChangeCategory stores both ids and then reloads. RefreshMaterial reads the purchased materials
 * from local storage and wraps each one as a card owned by this selector.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using MaterialClient.IO;
using MaterialClient.Models;
using MaterialClient.Net;

namespace MaterialClient.ViewModels
{
    /// <summary>
    /// 素材列表：当前大类、小类下的本地素材
    /// </summary>
    public class MaterialSelectorViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The cards reach the main window through this field; Group_Click, for example, passes it
        /// to the group manager.
        /// </summary>
        public HomeWindowViewModel homeVM;

        /// <summary>
        /// These stay Guid.Empty until ChangeCategory is called.
        /// </summary>
        Guid mainCategoryId;
        Guid smallCategoryId;
        BindableCollection<MaterialViewModel> materials;

        public MaterialSelectorViewModel(HomeWindowViewModel home)
        {
            homeVM = home;
        }

        /// <summary>
        /// 素材列表
        /// </summary>
        public BindableCollection<MaterialViewModel> Materials
        {
            get { return materials; }
            set { materials = value; NotifyOfPropertyChange(() => Materials); }
        }

        /// <summary>
        /// 切换分类后重新加载素材（Guid.Empty：不限）
        /// </summary>
        public void ChangeCategory(Guid mainCategoryId, Guid smallCategoryId)
        {
            this.mainCategoryId = mainCategoryId;
            this.smallCategoryId = smallCategoryId;
            RefreshMaterial();
        }

        /// <summary>
        /// 重新加载素材列表
        /// </summary>
        public void RefreshMaterial()
        {
            int totalCount = 0;
            List<Material> list = new List<Material>();
            // Page 0 with a page size of int.MaxValue loads every matching material in one call.
            MaterialIO.LoadMaterial(MemberMaterialFrom.Purchased, mainCategoryId, smallCategoryId, null, 0, int.MaxValue, ref totalCount, ref list);
            // Replacing the whole collection raises one change notice for Materials. Each
            // FromModel call loads that material's files and starts a tag load.
            Materials = new BindableCollection<MaterialViewModel>(list.ConvertAll(material => MaterialViewModel.FromModel(material, this)));
        }
    }
}
