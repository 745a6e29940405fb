/*
 * Represents one selectable entry of a class list: label text, a selection flag, a free-form tag
 * and two edit flags. Each setter raises a change notification so bound views update.
 */
using Caliburn.Micro;

namespace MaterialClient.ViewModels
{
    public class SelectClassViewModel : PropertyChangedBase
    {
        /// <summary>
        /// 左边显示的铭感透明文字
        /// </summary>
        public string Name
        {
            get { return _name; }
            set 
            { 
                _name = value;
                this.NotifyOfPropertyChange(() => this.Name);
            }
        }
        private string _name;

        /// <summary>
        /// 是否已经选中
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set 
            { 
                // The notification is raised on every set, even when the value is unchanged.
                _isSelected = value;
                this.NotifyOfPropertyChange(() => this.IsSelected);
            }
        }
        private bool _isSelected;

        /// <summary>
        /// 无关紧要，用于辅助记录其他数据
        /// </summary>
        public string Tag
        {
            get { return _tag; }
            set
            {
                // Nothing in this class reads Tag; setting it only stores the string and notifies.
                _tag = value;
                this.NotifyOfPropertyChange(() => this.Tag);
            }
        }
        private string _tag;

        /// <summary>
        /// 是否是输入框可修改的
        /// </summary>
        public bool IsEdit
        {
            get { return _isEdit; }
            set 
            { 
                // IsEdit, IsEditCanSelect and IsSelected are independent fields, so setting one
                // never changes the others.
                _isEdit = value;
                this.NotifyOfPropertyChange(() => this.IsEdit);
            }
        }
        private bool _isEdit;

        /// <summary>
        /// 是否可选中
        /// </summary>
        public bool IsEditCanSelect
        {
            get { return _isEditCanSelect; }
            set 
            {
                _isEditCanSelect = value;
                this.NotifyOfPropertyChange(()=>this.IsEditCanSelect);
            }
        }
        private bool _isEditCanSelect;
    }
}
