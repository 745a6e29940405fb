/*
 * Keeps a tree node's expanded and selected state as change-notifying properties, along with a
 * parent link and an observable list of children that callers fill.
 */
using System.Collections.ObjectModel;
using Caliburn.Micro;

namespace BrineNix.Material.Control
{
    /// <summary>
    /// A node of a tree view: its parent, its children and whether it is expanded or selected.
    /// </summary>
    public class TreeViewItemViewModel : PropertyChangedBase
    {
        bool isExpanded;
        bool isSelected;

        /// <summary>
        /// Only records parent; adding this node to the parent's Children is left to the caller.
        /// </summary>
        public TreeViewItemViewModel(bool isExpanded, TreeViewItemViewModel parent)
        {
            this.isExpanded = isExpanded;
            Parent = parent;
            Children = new ObservableCollection<TreeViewItemViewModel>();
        }

        public TreeViewItemViewModel Parent { get; private set; }

        /// <summary>
        /// Created once in the constructor and never replaced, so bindings to this collection stay
        /// valid.
        /// </summary>
        public ObservableCollection<TreeViewItemViewModel> Children { get; private set; }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                isExpanded = value;
                NotifyOfPropertyChange(() => IsExpanded);
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                NotifyOfPropertyChange(() => IsSelected);
            }
        }
    }
}
