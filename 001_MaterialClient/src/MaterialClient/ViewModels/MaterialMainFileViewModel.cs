/*
 * Shows a material's cover and file path, with a file name derived from the path. Moving the mouse
 * with the left button down starts a drag. The drag carries the owning MaterialViewModel, which a
 * group node accepts on drop.
 */
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Windows.Input;
using Caliburn.Micro;
using Application = System.Windows.Application;
using DragDrop = System.Windows.DragDrop;
using DragDropEffects = System.Windows.DragDropEffects;
using Help = BrineNix.Material.Common.Help;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace MaterialClient.ViewModels
{
    public class MaterialMainFileViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The owning material. It is both the data dragged and the thing a group drop moves.
        /// </summary>
        MaterialViewModel vm;
        public MaterialMainFileViewModel(MaterialViewModel vm)
        {
            this.vm = vm;
        }

        string coverPath;
        /// <summary>
        /// 封面路径
        /// </summary>
        public string CoverPath
        {
            get { return coverPath; }
            set { coverPath = value; NotifyOfPropertyChange(() => CoverPath); }
        }

        string filePath;
        /// <summary>
        /// 素材路径
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
            // FileName is computed from FilePath, so both are notified when the path changes.
            set { filePath = value; NotifyOfPropertyChange(() => FileName); NotifyOfPropertyChange(() => FilePath); }
        }
        /// <summary>
        /// 素材名
        /// </summary>
        public string FileName
        {
            get
            {
                // Takes the part after the last separator. For example, "C:\a\b.png" gives
                // "b.png", and a null path gives null.
                return System.IO.Path.GetFileName(this.FilePath);
            }
        }

        /// <summary>
        /// 素材鼠标移动事件，实现拖动修改文件夹属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnMaterialMailFileMouseMove(object sender, MouseEventArgs e)
        {
            // Drags the material, which a group of the group tree takes in (MaterialGroupViewModel.OnGroupDrop).
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // DoDragDrop blocks until the drop ends. The payload is the MaterialViewModel
                // itself, so a target reads it with typeof(MaterialViewModel). The sender must be
                // a DependencyObject.
                DragDrop.DoDragDrop((System.Windows.DependencyObject)sender, vm, DragDropEffects.Move);
            }
        }
        void Source_GiveFeedback(object sender, System.Windows.GiveFeedbackEventArgs e)
        {
        }
    }
}
