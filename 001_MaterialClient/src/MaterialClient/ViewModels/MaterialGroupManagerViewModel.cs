/*
 * Builds and edits a tree of material groups under one fixed root node whose GroupId is
 * Guid.Empty. Stored groups are read through MaterialIO.LoadGroup, linked to their children by
 * ParentId, and turned recursively into MaterialGroupViewModel nodes. Adding, renaming and
 * deleting save through MaterialIO. After each successful save the root's children are rebuilt
 * from the store. Each node keeps a reference back to the manager and routes its clicks, double
 * clicks and drops to it. Those actions end in
 * ViewModelBinder.MouseDoubleClickChangeMaterialGroup, which is given the current SelectedGroup.
 */
using MaterialClient.IO;
using MaterialClient.Models;
using MaterialClient.ModelsPM.Clinet;
using MaterialClient.Net;
using Newtonsoft.Json;
using BrineNix.Material.Tools;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using Caliburn.Micro;
using MaterialClient.Views;

namespace MaterialClient.ViewModels
{
    /// <summary>
    /// The constructor builds the whole tree at once, so the group store is read each time an
    /// instance is created.
    /// </summary>
    public class MaterialGroupManagerViewModel : PropertyChangedBase
    {
        /// <summary>
        /// 用户VM
        /// </summary>
        public HomeWindowViewModel HomeVM;

        /// <summary>
        /// 素材分组集合
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<MaterialGroupViewModel> materialGroupVMs = new System.Collections.ObjectModel.ObservableCollection<MaterialGroupViewModel>();

        /// <summary>
        /// The node last clicked or dropped on. RefreshGroups sets it to null.
        /// </summary>
        MaterialGroupViewModel selectedGroup;
        MaterialSelectorViewModel materialSelectorVM;
        /// <summary>
        /// The material that a double click on a group moves. It is set from outside this class.
        /// </summary>
        public MaterialViewModel materialVm;

        public MaterialGroupManagerViewModel(HomeWindowViewModel Manager)
        {
            this.HomeVM = Manager;
            // Created before Init, so the selector exists even while the groups are loading.
            this.MaterialSelectorVM = new MaterialSelectorViewModel(HomeVM);
            this.Init();

        }
        /// <summary>
        /// 素材分组集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<MaterialGroupViewModel> MaterialGroupVMs
        {
            get { return materialGroupVMs; }
            // Replacing the whole collection notifies the view. Init uses this to show the new
            // root.
            set
            {
                materialGroupVMs = value;
                NotifyOfPropertyChange(() => MaterialGroupVMs);
            }
        }

        /// <summary>
        /// 选中的素材分组
        /// </summary>
        public MaterialGroupViewModel SelectedGroup
        {
            get { return selectedGroup; }
            set
            {
                // Assigning the same node skips the body but still raises the notification.
                if (this.selectedGroup != value)
                {
                    // When the selection is cleared, the previous node's IsSelected is reset so
                    // the tree drops its highlight.
                    if (value == null)
                    {
                        this.selectedGroup.IsSelected = false;
                    }
                    selectedGroup = value;
                }
                NotifyOfPropertyChange(() => SelectedGroup);
                
            }
        }
        
        /// <summary>
        /// 选择素材VM
        /// </summary>
        public MaterialSelectorViewModel MaterialSelectorVM
        {
            get { return materialSelectorVM; }
            set
            {
                materialSelectorVM = value;
                NotifyOfPropertyChange(() => MaterialSelectorVM);
            }
        }

        /// <summary>
        /// 初始化素材分组
        /// </summary>
        public void Init()
        {
            // The default group (GroupId Guid.Empty) holds the stored groups and stays open.
            MaterialGroupViewModel root = new MaterialGroupViewModel(this) { GroupName = "默认分组", IsExpanded = true };
            // The root's GroupId is Guid.Empty, so only stored groups whose ParentId is Guid.Empty
            // become top-level nodes. A group whose parent is not in the store is never shown.
            InitGroupsByLocation(root, LoadGroups());
            // The root is the only top-level item. RefreshGroups relies on it being at index 0.
            MaterialGroupVMs = new System.Collections.ObjectModel.ObservableCollection<MaterialGroupViewModel> { root };
        }

        /// <summary>
        /// The stored groups, each with its child groups in Childrens.
        /// </summary>
        private static List<MaterialGroupInfo> LoadGroups()
        {
            List<MaterialGroupInfo> groups = new List<MaterialGroupInfo>();
            // LoadGroup fills the list through the ref parameter.
            MaterialIO.LoadGroup(ref groups);
            foreach (var group in groups)
            {
                // Links each group to every group naming it as parent. With n groups this makes
                // n×n comparisons. Example: A (ParentId Empty) and B (ParentId A) give A.Childrens
                // = [B] and B.Childrens empty. The child lists hold the same objects as the flat
                // list.
                group.Childrens = groups.FindAll(g => g.ParentId == group.GroupId);
            }
            return groups;
        }

        /// <summary>
        /// Rebuilds the groups under the default group from the store.
        /// </summary>
        private void RefreshGroups()
        {
            // Clears the selection first so no removed node stays selected.
            SelectedGroup = null;
            // The root node object is kept and only its children are replaced, so the root stays
            // expanded.
            MaterialGroupVMs[0].Children.Clear();
            // Unlike Init, this path does not set IsExpanded on the rebuilt nodes.
            RefreshGroupsByLocation(LoadGroups(), MaterialGroupVMs[0].Children, Guid.Empty);
        }

        /// <summary>
        /// 新建分组：在 parent 下新建一个属于当前用户的分组
        /// </summary>
        public void AddGroup(MaterialGroupViewModel parent)
        {
            // The new group is tagged with the current user as member, owner and creator.
            UserInfo user = AppSession.GetCurrentUser();
            MaterialGroupInfo group = new MaterialGroupInfo
            {
                ParentId = parent.GroupId,
                GroupName = "新建分组",
                MemberId = user.Id,
                UserId = user.Id,
                CreateBy = user.Id,
                CreateByName = user.Name,
                CreateTime = DateTime.Now
            };
            // The tree is rebuilt only when the save reports success. On failure the view is left
            // as it was.
            if (MaterialIO.SaveGroup(group))
            {
                RefreshGroups();
            }
        }

        /// <summary>
        /// 保存分组的修改（名称）
        /// </summary>
        public void UpdateGroup(MaterialGroupViewModel group)
        {
            UserInfo user = AppSession.GetCurrentUser();
            // The update stamps are written onto the node itself before ToModel, so the model
            // carries them.
            group.UpdateBy = user.Id;
            group.UpdateByName = user.Name;
            group.UpdateTime = DateTime.Now;
            MaterialGroupInfo model = group.ToModel();
            // ToModel does not carry MemberId or UserId, so they are filled in here.
            model.MemberId = user.Id;
            model.UserId = user.Id;
            if (MaterialIO.SaveGroup(model))
            {
                RefreshGroups();
            }
        }

        /// <summary>
        /// 删除分组-远程
        /// </summary>
        /// <param name="group"></param>
        public void DeleteGroup(MaterialGroupViewModel group)
        {
            // The node's ToModel result is what gets deleted. The tree is rebuilt only on success.
            if (MaterialIO.DeleteGroup(group.ToModel()))
            {
                RefreshGroups();
            }
        }
        /// <summary>
        /// 刷新素材分组集合
        /// </summary>
        /// <param name="groups"></param>
        /// <param name="vms"></param>
        /// <param name="parenrId"></param>
        private void RefreshGroupsByLocation(List<MaterialGroupInfo> groups, System.Collections.IList vms, Guid parenrId)
        {
            // An empty child list ends the recursion, since leaf groups have no Childrens.
            if (groups == null || groups.Count == 0)
            {
                return;
            }
            foreach (var group in groups)
            {
                // Only groups whose ParentId matches the requested parent are placed at this
                // level. Each match then recurses into its own Childrens, using its GroupId as the
                // new parent. Example: for parent A, a group B with ParentId A is added, then
                // B.Childrens is scanned for parent B.
                if (group.ParentId == parenrId)
                {
                    MaterialGroupViewModel temp = MaterialGroupViewModel.FromModel(group, this);
                    vms.Add(temp);
                    // The new node's own Children collection is the list filled at the next level
                    // down.
                    RefreshGroupsByLocation(group.Childrens, temp.Children, temp.GroupId);
                }
            }
        }


        /// <summary>
        /// 初始化素材分组集合
        /// </summary>
        /// <param name="g"></param>
        /// <param name="p"></param>
        private void InitGroupsByLocation(MaterialGroupViewModel g, List<MaterialGroupInfo> p)
        {
            // Same recursion as RefreshGroupsByLocation, but it adds nodes under a parent node
            // instead of into a list.
            if (p == null || p.Count == 0)
            {
                return;
            }
            foreach (MaterialGroupInfo info in p)
            {
                if (info.ParentId == g.GroupId)
                {
                    MaterialGroupViewModel temp = MaterialGroupViewModel.FromModel(info, this);
                    // Both the stored info and the node are marked expanded, so the whole tree
                    // opens at startup.
                    info.IsExpanded = true;
                    temp.IsExpanded = true;
                    g.Children.Add(temp);
                    InitGroupsByLocation(temp, info.Childrens);
                }
               
            }
        }

        #region 事件处理

        public void OK_Click(object view, RoutedEventArgs e)
        {
            // The view is expected to be a MaterialGroupManagerView. Its mvm is handed over
            // together with this manager, whose SelectedGroup names the target group.
            ViewModelBinder.MouseDoubleClickChangeMaterialGroup((view as MaterialGroupManagerView).mvm, this);
        }


        #endregion
    }

    /// <summary>
    /// 素材分组节点VM
    /// </summary>
    public class MaterialGroupViewModel : BrineNix.Material.Control.TreeViewItemViewModel
    {
        /// <summary>
        /// Back reference used by every handler on this node to reach SelectedGroup and the add,
        /// update and delete calls.
        /// </summary>
        MaterialGroupManagerViewModel materialGroupMVM;
        /// <summary>
        /// 素材分组Id
        /// </summary>
        Guid groupId;

        /// <summary>
        /// 父分组Id
        /// </summary>
        Guid parentId;
        /// <summary>
        /// 素材分组名称
        /// </summary>
        string groupName;
        /// <summary>
        /// 排序
        /// </summary>
        int sortNo;
        /// <summary>
        /// 创建人
        /// </summary>
        Guid createBy;
        /// <summary>
        /// 创建人名称
        /// </summary>
        string createByName;
        /// <summary>
        /// 创建时间
        /// </summary>
        DateTime createTime;
        /// <summary>
        /// 更新人
        /// </summary>
        Guid? updateBy;
        /// <summary>
        /// 更新人名称
        /// </summary>
        string updateByName;
        /// <summary>
        /// 更新时间
        /// </summary>
        DateTime updateTime;

        public MaterialGroupViewModel(MaterialGroupManagerViewModel mgmvm)
            : base(false, null)
        {
            // Every node shares the one manager passed in. FromModel passes the manager it is
            // given.
            materialGroupMVM = mgmvm;
        }
        public Guid GroupId
        {
            get { return groupId; }
            set
            {
                // Setting GroupId does not notify EnabledEdit, which is derived from it.
                groupId = value;
                NotifyOfPropertyChange(() => GroupId);
            }
        }
        public Guid ParentId
        {
            get { return parentId; }
            set
            {
                parentId = value;
                NotifyOfPropertyChange(() => ParentId);
            }
        }
        public string GroupName
        {
            get { return groupName; }
            set
            {
                groupName = value;
                NotifyOfPropertyChange(() => GroupName);
            }
        }
        public int SortNo
        {
            get { return sortNo; }
            set
            {
                sortNo = value;
                NotifyOfPropertyChange(() => SortNo);
            }
        }
        public Guid CreateBy
        {
            get { return createBy; }
            set
            {
                createBy = value;
                NotifyOfPropertyChange(() => CreateBy);
            }
        }
        public string CreateByName
        {
            get { return createByName; }
            set
            {
                createByName = value;
                NotifyOfPropertyChange(() => CreateByName);
            }
        }
        public DateTime CreateTime
        {
            get { return createTime; }
            set
            {
                createTime = value;
                NotifyOfPropertyChange(() => CreateTime);
            }
        }
        public Guid? UpdateBy
        {
            get { return updateBy; }
            set
            {
                updateBy = value;
                NotifyOfPropertyChange(() => UpdateBy);
            }
        }
        public string UpdateByName
        {
            get { return updateByName; }
            set
            {
                updateByName = value;
                NotifyOfPropertyChange(() => UpdateByName);
            }
        }
        public DateTime UpdateTime
        {
            get { return updateTime; }
            set
            {
                updateTime = value;
                NotifyOfPropertyChange(() => UpdateTime);
            }
        }

        /// <summary>
        /// 编辑按钮是否可用（默认分组不可编辑或删除）
        /// </summary>
        public bool EnabledEdit { get { return groupId != Guid.Empty; } }

        public void OnGroupMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Selects this node first, so the double-click call below sees it as SelectedGroup.
            materialGroupMVM.SelectedGroup = this;
            // A double click puts the manager's material into this group.
            if (e.ClickCount == 2)
            {
                // The second click of a double click calls this with the manager's materialVm as
                // the material.
                ViewModelBinder.MouseDoubleClickChangeMaterialGroup(materialGroupMVM.materialVm, materialGroupMVM);
            }
        }
        /// <summary>
        /// 素材分组文件夹元素鼠标移动事件，实现拖动修改文件夹属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnGroupIconPreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }
        /// <summary>
        /// 素材分组文件夹元素拖动完成事件，实现拖动修改文件夹属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnGroupDrop(object sender, System.Windows.DragEventArgs e)
        {
            // The material view model is what a material's main file drags (MaterialMainFileViewModel).
            MaterialViewModel material = e.Data.GetData(typeof(MaterialViewModel)) as MaterialViewModel;
            if (material != null)
            {
                // Selects the drop target first so the call uses this group.
                materialGroupMVM.SelectedGroup = this;
                ViewModelBinder.MouseDoubleClickChangeMaterialGroup(material, materialGroupMVM);
            }
        }

        /// <summary>
        /// 新建素材分组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void AddGroup_Click(object sender, RoutedEventArgs e)
        {
            // The new group is created under this node, with this node's GroupId as its ParentId.
            this.materialGroupMVM.AddGroup(this);
        }

        /// <summary>
        /// 编辑素材分组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void UpdateGroup_Click(object sender, RoutedEventArgs e)
        {
            // Saves this node's current fields, such as an edited GroupName.
            this.materialGroupMVM.UpdateGroup(this);
        }

        /// <summary>
        /// 删除素材分组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DeleteGroup_Click(RoutedEventArgs e)
        {
            // Removes this node's group through the manager. The tree is rebuilt only if the
            // delete succeeds.
            this.materialGroupMVM.DeleteGroup(this);
        }


        #region 转换服务端模型
        /// <summary>
        /// 转换服务端模型为客户端可识别ViewModel
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public static MaterialGroupViewModel FromModel(MaterialGroupInfo group,MaterialGroupManagerViewModel mcmvm)
        {
            // Children is left empty and IsExpanded is not copied. The callers fill and expand the
            // node afterwards.
            MaterialGroupViewModel result = new MaterialGroupViewModel(mcmvm);
            result.GroupId = group.GroupId;
            result.ParentId = group.ParentId;
            result.GroupName = group.GroupName;
            result.SortNo = group.SortNo;
            result.CreateBy = group.CreateBy;
            result.CreateByName = group.CreateByName;
            result.CreateTime = group.CreateTime;
            result.UpdateBy = group.UpdateBy;
            result.UpdateByName = group.UpdateByName;
            result.UpdateTime = group.UpdateTime;

            return result;
        }
        /// <summary>
        /// 转换客户端模型为服务端可识别模型
        /// </summary>
        public MaterialGroupInfo ToModel()
        {
            // Childrens, MemberId and UserId are not set here. UpdateGroup adds MemberId and
            // UserId itself.
            MaterialGroupInfo result = new MaterialGroupInfo();
            result.GroupId = this.GroupId;
            result.ParentId = this.ParentId;
            result.GroupName = this.GroupName;
            result.SortNo = this.SortNo;
            result.CreateBy = this.CreateBy;
            result.CreateByName = this.CreateByName;
            result.CreateTime = this.CreateTime;
            result.UpdateBy = this.UpdateBy;
            result.UpdateByName = this.UpdateByName;
            result.UpdateTime = this.UpdateTime;
            return result;
        }
        #endregion
    }
}
