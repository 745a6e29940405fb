/*
 * Wraps one MaterialCategory for the category bars. Each data property reads and writes the
 * wrapped model directly and raises a change notification. Parent, Children and the selection
 * flags live only in the view model and are filled in by the manager's Init. The click handlers
 * update the selection flags across the manager's lists, swap the manager's secondary list and
 * forward the chosen ids to HomeVM.MaterialSelectorVM.ChangeCategory. FromModel, ToModel and Copy
 * convert between the model and view model forms.
 */
using System;
using System.Collections.ObjectModel;
using Caliburn.Micro;
using MaterialClient.Common;
using MaterialClient.Models;
using BrineNix.Material.Control;
using log4net;
using MaterialClient.Common.Utility;
using System.Windows;
using System.Windows.Media;

namespace MaterialClient.ViewModels
{
    public class MaterialCategoryViewModel : PropertyChangedBase
    {
        private MaterialCategoryManagerViewModel manager;

        /// <summary>
        /// Starts with an empty model; FromModel replaces it with the caller's instance.
        /// </summary>
        public MaterialCategoryViewModel(MaterialCategoryManagerViewModel mcmvm)
        {
            this.model = new MaterialCategory();
            this.manager = mcmvm;
        }

        private MaterialCategory model;

        public Guid CategoryId
        {
            get { return model.CategoryId; }
            set
            {
                model.CategoryId = value;
                NotifyOfPropertyChange(() => CategoryId);
            }
        }

        public Guid ParentId
        {
            get { return model.ParentId; }
            set
            {
                model.ParentId = value;
                NotifyOfPropertyChange(() => ParentId);
            }
        }

        public string CategoryCnName
        {
            get { return model.CategoryCnName; }
            set
            {
                model.CategoryCnName = value;
                NotifyOfPropertyChange(() => CategoryCnName);
            }
        }

        public string CategoryEnName
        {
            get { return model.CategoryEnName; }
            set
            {
                model.CategoryEnName = value;
                NotifyOfPropertyChange(() => CategoryEnName);
            }
        }


        public CategoryType CategoryType
        {
            get { return model.CategoryType; }
            set
            {
                model.CategoryType = value;
                NotifyOfPropertyChange(() => CategoryType);
            }
        }

        public int SortNo
        {
            get { return model.SortNo; }
            set
            {
                model.SortNo = value;
                NotifyOfPropertyChange(() => SortNo);
            }
        }

        public bool IsCustom
        {
            get { return model.IsCustom; }
            set
            {
                model.IsCustom = value;
                NotifyOfPropertyChange(() => IsCustom);
            }
        }

        public bool IsDisplay
        {
            get { return model.IsDisplay; }
            set
            {
                model.IsDisplay = value;
                NotifyOfPropertyChange(() => IsDisplay);
            }
        }

        /// <summary>
        /// Not stored in the model; Init sets it from ParentId, and Copy leaves it null.
        /// </summary>
        private MaterialCategoryViewModel parent;

        public MaterialCategoryViewModel Parent
        {
            get { return parent; }
            set
            {
                parent = value;
                NotifyOfPropertyChange(() => Parent);
            }
        }

        private ObservableCollection<MaterialCategoryViewModel> children = new ObservableCollection<MaterialCategoryViewModel>();
        public ObservableCollection<MaterialCategoryViewModel> Children
        {
            get { return children; }
            set
            {
                children = value;
                NotifyOfPropertyChange(() => Children);
            }
        }

        private bool isButtonSelected;
        public bool IsButtonSelected
        {
            get { return isButtonSelected; }
            set
            {
                isButtonSelected = value;
                NotifyOfPropertyChange(() => IsButtonSelected);
            }
        }

        private bool isMoreSelected;
        public bool IsMoreSelected
        {
            get { return isMoreSelected; }
            set
            {
                isMoreSelected = value;
                NotifyOfPropertyChange(() => IsMoreSelected);
            }
        }

        /// <summary>
        /// Parsed from Constants on each construction; backgroundColor is the brush
        /// CategoryMore_Click hands to the manager when a secondary bar opens.
        /// </summary>
        private SolidColorBrush backgroundColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Constants.BackgroundColor));
        private SolidColorBrush textColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Constants.TextColor));

        public bool EnabledEdit
        {
            get
            {
                // False for the local root and its direct children; deeper descendants are not
                // checked.
                return ParentId != MaterialCategoryManagerViewModel.LOCALCATEGORYID && CategoryId != MaterialCategoryManagerViewModel.LOCALCATEGORYID;
            }
        }
        /// <summary>
        /// 一级分类点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MainCategory_Click(object sender, RoutedEventArgs e)
        {
            foreach (MaterialCategoryViewModel category in manager.MaterialCategorys)
            {
                // Only this category is marked selected in the main bar; every other one is
                // cleared.
                category.IsButtonSelected = category == this;
            }
            // The secondary bar gets this category's own Children collection, not a copy, so for a
            // non-local root it ends with the placeholder added in Init.
            manager.SmallMaterialCategorys = Children;
            // A main-bar click passes Guid.Empty as the subcategory.
            manager.HomeVM.MaterialSelectorVM.ChangeCategory(CategoryId, Guid.Empty);
        }
        /// <summary>
        /// 二级分类点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SmallCategory_Click(object sender, RoutedEventArgs e)
        {
            foreach (MaterialCategoryViewModel category in manager.SmallMaterialCategorys)
            {
                category.IsButtonSelected = category == this;
            }
            // A secondary-bar click passes the parent as the main category and this category as
            // the subcategory.
            manager.HomeVM.MaterialSelectorVM.ChangeCategory(ParentId, CategoryId);
        }
        /// <summary>
        /// 编辑分类点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CategoryMore_Click(object sender, RoutedEventArgs e)
        {
            // Opens this category's secondary bar, in the selected colours; a second click closes it.
            bool open = !IsMoreSelected;
            foreach (MaterialCategoryViewModel category in manager.MaterialCategorys)
            {
                // Example: with A open, clicking B gives open true, so only B is marked and B's
                // children are shown. Clicking B again gives open false, which clears every mark,
                // shows the roots and removes the background.
                category.IsMoreSelected = open && category == this;
            }
            manager.SmallMaterialCategorys = open ? Children : manager.RootMaterialCategorys;
            manager.SmallCategoryViewBackground = open ? backgroundColor : null;
        }

        public static MaterialCategoryViewModel FromModel(MaterialCategory category, MaterialCategoryManagerViewModel mcmvm)
        {
            MaterialCategoryViewModel viewModelCategory = new MaterialCategoryViewModel(mcmvm);
            // The given model is used as is, not copied, so edits through the view model change
            // the caller's object.
            viewModelCategory.model = category;
            return viewModelCategory;
        }

        public MaterialCategory ToModel()
        {
            // Copies CategoryCnName into CategoryName, then hands out the same model instance, not
            // a copy.
            this.model.CategoryName = this.CategoryCnName;
            return this.model;
        }
      
        public MaterialCategoryViewModel Copy(bool copyChildren = true)
        {
            MaterialCategoryViewModel categoryVm = new MaterialCategoryViewModel(manager);
            // The copy gets its own model through MaterialCategory.Copy and the same manager, but
            // no Parent and no selection flags.
            categoryVm.model = MaterialCategory.Copy(this.model);
            if (copyChildren)
            {
                // Children are copied recursively through CopyCategoryList; with copyChildren
                // false the copy keeps an empty list.
                categoryVm.Children = MaterialCategoryManagerViewModel.CopyCategoryList(this.Children);
            }
            return categoryVm;
        }
    }
}
