/*
 * Loads the material categories and arranges them for the category bars. Init fetches the flat
 * category list on a background task, then switches to the UI thread. There it wraps each entry in
 * a MaterialCategoryViewModel, links children to parents by ParentId, and fills the main bar with
 * the roots. Each root except the local one gets a trailing placeholder child. MaterialCategorys
 * feeds the main bar and SmallMaterialCategorys the secondary bar, which the category view models
 * replace when clicked; HomeVM is their route to the material selector. Static helpers copy
 * category lists and build a folder path from a category's ancestor chain.
 */
using Caliburn.Micro;
using log4net;
using MaterialClient.Common;
using MaterialClient.Models;
using BrineNix.Material.Control;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using MaterialClient.Common.Utility;
using MaterialClient.Common.Providers.Service;

namespace MaterialClient.ViewModels
{
    public class MaterialCategoryManagerViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Passed in by the owner and used by each MaterialCategoryViewModel to reach
        /// MaterialSelectorVM when a category is clicked.
        /// </summary>
        public HomeWindowViewModel HomeVM;
        /// <summary>
        /// Id of the local root category. Init compares against it to skip that root's placeholder,
        /// and MaterialCategoryViewModel.EnabledEdit uses it to block editing.
        /// </summary>
        public static Guid LOCALCATEGORYID = new Guid(Constants.LOCALCATEGORYIDVALUE);

        public MaterialCategoryManagerViewModel(HomeWindowViewModel Manager)
        {
            this.HomeVM = Manager;
        }

        /// <summary>
        /// Every loaded category as a flat list; the placeholders created in Init are not added
        /// here.
        /// </summary>
        private ObservableCollection<MaterialCategoryViewModel> allMaterialCategorys = new ObservableCollection<MaterialCategoryViewModel>();
        public ObservableCollection<MaterialCategoryViewModel> AllMaterialCategorys
        {
            get
            {
                return allMaterialCategorys;
            }
            set
            {
                allMaterialCategorys = value;
                NotifyOfPropertyChange(() => AllMaterialCategorys);
            }
        }

        private ObservableCollection<MaterialCategoryViewModel> rootMaterialCategorys = new ObservableCollection<MaterialCategoryViewModel>();
        public ObservableCollection<MaterialCategoryViewModel> RootMaterialCategorys
        {
            get
            {
                return rootMaterialCategorys;
            }
            set
            {
                rootMaterialCategorys = value;
                NotifyOfPropertyChange(() => RootMaterialCategorys);
            }
        }

        private ObservableCollection<MaterialCategoryViewModel> materialCategorys = new ObservableCollection<MaterialCategoryViewModel>();
        public ObservableCollection<MaterialCategoryViewModel> MaterialCategorys
        {
            get
            {
                return materialCategorys;
            }
            set
            {
                materialCategorys = value;
                NotifyOfPropertyChange(() => MaterialCategorys);
            }
        }

        /// <summary>
        /// Secondary bar list; it starts as the roots and is replaced by a category's Children list
        /// when MainCategory_Click or CategoryMore_Click runs.
        /// </summary>
        private ObservableCollection<MaterialCategoryViewModel> smallMaterialCategorys = new ObservableCollection<MaterialCategoryViewModel>();
        public ObservableCollection<MaterialCategoryViewModel> SmallMaterialCategorys
        {
            get
            {
                return smallMaterialCategorys;
            }
            set
            {
                smallMaterialCategorys = value;
                NotifyOfPropertyChange(() => SmallMaterialCategorys);
            }
        }

        /// <summary>
        /// Set by CategoryMore_Click: the category's background brush while a secondary bar is
        /// open, and null after it closes.
        /// </summary>
        private SolidColorBrush smallCategoryViewBackground;
        public SolidColorBrush SmallCategoryViewBackground
        {
            get
            {
                return smallCategoryViewBackground;
            }
            set
            {
                smallCategoryViewBackground = value;
                NotifyOfPropertyChange(() => SmallCategoryViewBackground);
            }
        }

        public void Init()
        {
            Task.Factory.StartNew(() =>
            {
                // A null result means loading failed and the error was already shown, so no list
                // is touched and the bars stay as they were.
                List<MaterialCategory> categorymodels = LoadBaseCategoryList();
                if (categorymodels != null)
                {
                    // The collections are bound to the UI, so they are filled on the dispatcher
                    // thread; BeginInvoke queues the work without making the pool thread wait.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        foreach (MaterialCategory model in categorymodels)
                        {
                            MaterialCategoryViewModel vm = MaterialCategoryViewModel.FromModel(model, this);
                            AllMaterialCategorys.Add(vm);
                        }
                        foreach (MaterialCategoryViewModel vm in AllMaterialCategorys)
                        {
                            // An empty ParentId marks a root. A category whose ParentId matches no
                            // loaded id gets a null Parent and is neither a root nor anyone's
                            // child, so it appears only in AllMaterialCategorys.
                            if (vm.ParentId == default(Guid))
                            {
                                RootMaterialCategorys.Add(vm);
                            }
                            else
                            {
                                // The lookup is a linear scan, so linking n categories costs on
                                // the order of n squared comparisons; with duplicate ids the first
                                // match wins.
                                vm.Parent = GetCategoryByGuid(vm.ParentId, AllMaterialCategorys);
                                if (vm.Parent != null)
                                {
                                    vm.Parent.Children.Add(vm);
                                }
                            }
                        }
                        foreach (MaterialCategoryViewModel vm in RootMaterialCategorys)
                        {
                            // The local root goes into the main bar without a placeholder child.
                            if (vm.CategoryId == LOCALCATEGORYID)
                            {
                                MaterialCategorys.Add(vm);
                            }
                            else
                            {
                                MaterialCategorys.Add(vm);
                                // The real children were linked in the previous loop, so this
                                // placeholder becomes the last entry of the root's Children. It is
                                // not put into AllMaterialCategorys, so the rebuild loop below
                                // never visits it.
                                MaterialCategoryViewModel defaultVM = new MaterialCategoryViewModel(this)
                                {
                                    CategoryCnName = MaterialClient.UI.Resources.Language.Resources.CategoryClickMore,
                                    ParentId = vm.CategoryId,
                                    CategoryType = CategoryType.MaterialCategory,
                                    SortNo = 999,
                                    IsDisplay = true
                                };
                                defaultVM.Parent = vm;
                                vm.Children.Add(defaultVM);
                            }
                        }
                        // Each Children list is replaced with a new list made after all links
                        // exist. It holds the linked children themselves, so each keeps its Parent
                        // and stays the object listed in AllMaterialCategorys.
                        foreach (MaterialCategoryViewModel vm in AllMaterialCategorys)
                        {
                            // Only lists of categories of type MaterialCategory are rebuilt; the
                            // others keep the collection they got during linking.
                            if (vm.CategoryType == CategoryType.MaterialCategory)
                            {
                                vm.Children = new ObservableCollection<MaterialCategoryViewModel>(vm.Children);
                            }
                        }
                        foreach (MaterialCategoryViewModel vm in RootMaterialCategorys)
                        {
                            // SmallMaterialCategorys keeps its own collection holding the same
                            // root objects, so later changes to it do not alter
                            // RootMaterialCategorys.
                            SmallMaterialCategorys.Add(vm);
                        }
                    }));
                }
            });
        }

        /// <summary>
        /// 分类定义调整 初始化udtl分类列表
        /// </summary>
        public List<MaterialCategory> LoadBaseCategoryList()
        {
            List<MaterialCategory> Categorys = new List<MaterialCategory>();

            try
            {
                #region 服务器分类

                // The server categories are the only source; any exception from the fetch ends in
                // the catch below.
                Categorys.AddRange(SychronizationData.Search_Service_Category());

                #endregion

                return Categorys;
            }
            catch (Exception ex)
            {
                log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
                log.Error("加载分类数据失败", ex);
                // Init calls this method on a pool thread, so the message box is shown through the
                // dispatcher.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    BrineNixMessageBox.Show(MaterialClient.UI.Resources.Language.Resources.CategoryReadingErroPrompt);
                }));
                return null;
            }
        }

        /// <summary>
        /// Copies each item with Copy(), which also copies its children recursively; the copies
        /// have no Parent set.
        /// </summary>
        public static ObservableCollection<MaterialCategoryViewModel> CopyCategoryList(ObservableCollection<MaterialCategoryViewModel> srcList)
        {
            ObservableCollection<MaterialCategoryViewModel> destList = new ObservableCollection<MaterialCategoryViewModel>();
            foreach (MaterialCategoryViewModel categoryVM in srcList)
            {
                destList.Add(categoryVM.Copy());
            }
            return destList;
        }

        /// <summary>
        /// Returns the folder for a category under CategoryNodeBasePath, creating any missing
        /// folders. The loop appends the category's own id first, then each ancestor's id up the
        /// Parent chain, so the deepest id comes first. Example with \ as separator: base folder
        /// base, child c whose Parent is root r. The first pass adds \c\ because c has a ParentId,
        /// giving base\c\. The second pass adds r with no separator, giving base\c\r.
        /// </summary>
        public static string GetCategortFilePath(MaterialCategoryViewModel category)
        {

            string categoryPath;
            if (!Directory.Exists(Constants.CategoryNodeBasePath))
            {
                DirectoryInfo dirinfo = Directory.CreateDirectory(Constants.CategoryNodeBasePath);
                categoryPath = dirinfo.FullName;
            }
            else
            {
                categoryPath = Constants.CategoryNodeBasePath;
            }

            MaterialCategoryViewModel tempVM = category;
            string pdCode;
            do
            {
                // A separator goes before the id only when the path does not already end with one.
                // One goes after it only when the category has a ParentId, since an ancestor id is
                // expected to follow.
                if (categoryPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    if (tempVM.ParentId != default(Guid))
                        pdCode = tempVM.CategoryId.ToString() + Path.DirectorySeparatorChar;
                    else
                        pdCode = tempVM.CategoryId.ToString();
                else
                    if (tempVM.ParentId != default(Guid))
                        pdCode = Path.DirectorySeparatorChar + tempVM.CategoryId.ToString() + Path.DirectorySeparatorChar;
                    else
                        pdCode = Path.DirectorySeparatorChar + tempVM.CategoryId.ToString();
                categoryPath = categoryPath.Insert(categoryPath.Length, pdCode);

                tempVM = tempVM.Parent;
            }
            while (tempVM != null);

            // Only a newly created path is replaced by its full form; an existing one is returned
            // as built.
            if (!Directory.Exists(categoryPath))
            {
                DirectoryInfo dirinfo = Directory.CreateDirectory(categoryPath);
                categoryPath = dirinfo.FullName;
            }
            return categoryPath;
        }

        /// <summary>
        /// Returns the first category with the given id, or null if none matches.
        /// </summary>
        public MaterialCategoryViewModel GetCategoryByGuid(Guid categoryId, ObservableCollection<MaterialCategoryViewModel> categoryList)
        {
            foreach (MaterialCategoryViewModel currentCategory in categoryList)
            {
                if (currentCategory.CategoryId == categoryId)
                {
                    return currentCategory;
                }
            }
            return null;
        }
        /// <summary>
        /// 根据model加载目录树
        /// </summary>
        /// <param name="srcList"></param>
        /// <param name="destList"></param>
        /// <param name="parentId"></param>
        private void LoadCategoryTreeResurrectByModel(List<MaterialCategory> srcList, ObservableCollection<MaterialCategoryViewModel> destList, Guid parentId)
        {
            // Builds a flat list from models. For each model whose ParentId equals parentId, all
            // its descendants are added before the model itself, and the resulting view models are
            // not linked to each other.
            foreach (var src in srcList)
            {
                if (src.ParentId == parentId)
                {
                    MaterialCategoryViewModel vm = MaterialCategoryViewModel.FromModel(src, this);
                    //递归查找子分类
                    LoadCategoryTreeResurrectByModel(srcList, destList, src.CategoryId);
                    destList.Add(vm);
                }
            }
        }
        /// <summary>
        /// 根据viewmodel加载目录树
        /// </summary>
        /// <param name="src"></param>
        /// <param name="destList"></param>
        private void LoadCateogryTreeResurrect(MaterialCategoryViewModel src, List<MaterialCategory> destList)
        {
            // Flattens a tree into models, each parent before its children. ToModel hands back
            // each view model's own model object, so destList shares those instances.
            destList.Add(src.ToModel());
            //递归查找子分类
            if (src.Children != null)
            {
                foreach (var child in src.Children)
                {
                    LoadCateogryTreeResurrect(child, destList);
                }
            }

        }
        /// <summary>
        /// 取密码
        /// </summary>
        private static void PasswordSet()
        {
            // Shows a prompt asking the user to log in again, with the User button set.
            BrineNixMessageBox.Show("服务器连接久未使用使用后，请重新登录！", string.Empty, PromptBoxButton.User);
        }
    }
}
