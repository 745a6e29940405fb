/*
 * Code-behind for an upload step view. It turns text committed in an editable tag control into a
 * tag on the AddMaterialViewModel in DataContext, flips a class entry's selection from its button,
 * and routes mouse-wheel scrolling to MainSV. Focusing or left-clicking TagIC moves keyboard focus
 * into the edit control inside the last generated item, which the recursive FindVisualChildren
 * search locates. If that container is not generated, the search returns an empty list and focus
 * stays where it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace MaterialClient.Views
{
    /// <summary>
    /// UploadStep2View.xaml 的交互逻辑
    /// </summary>
    public sealed partial class UploadStep2View : UserControl
    {
        public UploadStep2View()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 添加标签
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Edit_EditChanged(object sender, RoutedEventArgs e)
        {
            BrineNix.Material.Control.SelectEditControl edit = sender as BrineNix.Material.Control.SelectEditControl;
            var vm = this.DataContext as ViewModels.AddMaterialViewModel;
            // A tag is added only when the control reports edit mode and the view's DataContext is
            // an AddMaterialViewModel. Empty or whitespace-only text is dropped.
            if (edit.IsEdit && vm != null)
            {
                BrineNix.Material.Control.EditChangedRoutedEventArgs ee = e as BrineNix.Material.Control.EditChangedRoutedEventArgs;
                if (!string.IsNullOrWhiteSpace(ee.EditText))
                {
                    vm.AddTag(ee.EditText);
                }
            }
        }

        /// <summary>
        /// 显示类别列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            // The clicked button's own DataContext, not the view's, supplies the class entry. Each
            // click inverts IsSelected, so two clicks restore the original state.
            var vm = btn.DataContext as ViewModels.SelectClassViewModel;
            if (vm != null)
            {
                vm.IsSelected = !vm.IsSelected;
            }
        }

        /// <summary>
        /// 滚轮滚动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainS_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Delta is positive when the wheel rolls away from the user, so subtracting it scrolls
            // up. For example, Delta 120 at offset 300 moves to 180. Marking the event handled
            // stops it bubbling on to enclosing controls.
            MainSV.ScrollToVerticalOffset(MainSV.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        /// <summary>
        /// 焦点转移以后输入框获得焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TagIC_GotFocus(object sender, RoutedEventArgs e)
        {
            // Only the last item's container is searched, so focus always goes to the last tag's
            // edit control. With no items the index is -1, and the lookup finds nothing to focus.
            var x = TagIC.ItemContainerGenerator.ContainerFromIndex(TagIC.Items.Count - 1) as ContentPresenter;
            List<BrineNix.Material.Control.SelectEditControl> tagList = FindVisualChildren<BrineNix.Material.Control.SelectEditControl>(x);
            BrineNix.Material.Control.SelectEditControl see = tagList.FirstOrDefault();
            if (see!=null)
            {
                see.SetFocus();
            }
        }

        /// <summary>
        /// 让标签获得焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TagIC_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This is the same lookup as the focus handler, so a click anywhere on the tag list
            // lands in the last tag's edit box.
            ContentPresenter listBoxItem = TagIC.ItemContainerGenerator.ContainerFromIndex(TagIC.Items.Count - 1) as ContentPresenter;
            List<BrineNix.Material.Control.SelectEditControl> tagList = FindVisualChildren<BrineNix.Material.Control.SelectEditControl>(listBoxItem);
            BrineNix.Material.Control.SelectEditControl see = tagList.FirstOrDefault();
            if (see != null)
            {
                see.SetFocus();
            }
        }
  
        /// <summary>
        /// 查找visual子集
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ele"></param>
        /// <returns></returns>
        public static List<T> FindVisualChildren<T>(DependencyObject ele) where T : DependencyObject
        {
            // The walk is depth-first and pre-order: a matching child is added before matches
            // nested inside it. For child A (match) holding match B, followed by match C, the
            // result is A, B, C. A null element gives an empty list, never null.
            var ret = new List<T>();

            if (ele != null)
            {
                int childrenCount = VisualTreeHelper.GetChildrenCount(ele);
                for (int i = 0; i < childrenCount; i++)
                {
                    var child = VisualTreeHelper.GetChild(ele, i);
                    if ((child != null) && (child is T))
                    {
                        ret.Add((T)child);
                    }

                    // The search recurses into every child, matching or not, so matches nested
                    // inside a match are collected too.
                    var list = FindVisualChildren<T>(child);
                    if (list !=null && list.Count()>0)
                    {
                        foreach(var obj in list)
                        {
                            ret.Add(obj);
                        }
                    }
                }
            }

            return ret;
        }
    }
}
