/*
 * Implements a two-part category button: a main button that shows the category name and a side
 * "more" area, each raising its own bubbling routed event (Click and MoreClick) when clicked.
 * Three dependency properties drive its look. CategoryName fills the main button, while IsSelected
 * and IsMoreSelected choose the backgrounds and the folder icon through their change callbacks.
 * The mouse enter and leave handlers repaint the same parts, so the callbacks and handlers each
 * check hover state and the other flag to stay consistent. Hovering the more area also plays a
 * short slide-and-fade storyboard, kept in a field so it can be stopped on leave.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace MaterialClient.Controls
{
    /// <summary>
    /// CategorySplitButton.xaml 的交互逻辑
    /// </summary>
    public partial class CategorySplitButton : UserControl
    {
        /// <summary>
        /// Brushes shared by both parts for three states: selected, not selected and hovered. The
        /// hovered brush also marks the more area while IsMoreSelected is true.
        /// </summary>
        SolidColorBrush selectedBgBrush = null;
        SolidColorBrush noSelectedBgBrush = null;
        SolidColorBrush mouseEnterBgBrush = null;
        /// <summary>
        /// Icon pair for the more area: folderImage when it is at rest, folderSelectedImage while
        /// it is hovered or while IsMoreSelected is true.
        /// </summary>
        BitmapImage folderImage = null;
        BitmapImage folderSelectedImage = null;

        /// <summary>
        /// Storyboard for the hover animation on the more area. It is kept between events so that
        /// MouseLeave, or a later MouseEnter, can stop the run that is still going.
        /// </summary>
        Storyboard marginStoryboard = null;
        public CategorySplitButton()
        {
            // Images and brushes are created before InitializeComponent, so they already exist
            // when the handlers wired in XAML and the property callbacks start reading them.
            folderImage = new BitmapImage(new Uri("/MaterialClient;Component/Images/folder.png", UriKind.RelativeOrAbsolute)).Clone();
            folderSelectedImage = new BitmapImage(new Uri("/MaterialClient;Component/Images/show.png", UriKind.RelativeOrAbsolute)).Clone();
            this.selectedBgBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#3c9ae3"));
            this.noSelectedBgBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#f2f2f2"));
            this.mouseEnterBgBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#276899"));
            InitializeComponent();
        }

        ~CategorySplitButton()
        {
        }

        //声明一个路由事件一族,路由事件也是CLR事件的操作器(推送),
        /// <summary>
        /// Button的Click事件
        /// </summary>
        public static readonly RoutedEvent ClickEvent =
            EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble,//冒泡事件
                typeof(RoutedEventHandler), typeof(CategorySplitButton));//路由事件都是一个RoutedEventHandler

        /// <summary>
        /// MorButton的Click事件
        /// </summary>
        public static readonly RoutedEvent MoreClickEvent =
            EventManager.RegisterRoutedEvent("MoreClick", RoutingStrategy.Bubble,//冒泡事件
                typeof(RoutedEventHandler), typeof(CategorySplitButton));//路由事件都是一个RoutedEventHandler
        /// <summary>
        /// CLR wrapper over the routed-event store. Subscribing through Click or through
        /// AddHandler(ClickEvent) lands in the same handler list.
        /// </summary>
        public event RoutedEventHandler Click
        {
            add
            {
                this.AddHandler(ClickEvent, value);
            }
            remove
            {
                this.RemoveHandler(ClickEvent, value);
            }
        }

        /// <summary>
        /// 用于引发事件
        /// </summary>
        public void RaiseClickEvent()
        {
            // Raising the event from this control makes it the source, and the event then bubbles
            // up through the ancestors.
            RoutedEventArgs args = new RoutedEventArgs(ClickEvent);
            this.RaiseEvent(args);
        }
        /// <summary>
        /// button的click事件
        /// </summary>
        public event RoutedEventHandler MoreClick
        {
            add
            {
                this.AddHandler(MoreClickEvent, value);
            }
            remove
            {
                this.RemoveHandler(MoreClickEvent, value);
            }
        }
        /// <summary>
        /// 用于引发  moreButton的事件
        /// </summary>
        public void RaiseMoreClickEvent()
        {
            // Same as RaiseClickEvent, but for the more area's event. Ancestors can tell the two
            // clicks apart by RoutedEvent.
            RoutedEventArgs args = new RoutedEventArgs(MoreClickEvent);
            this.RaiseEvent(args);
        }

        /// <summary>
        /// 分类名称
        /// </summary>
        public string CategoryName
        {
            get { return (string)GetValue(CategoryNameProperty); }
            set { SetValue(CategoryNameProperty, value); }
        }

        /// <summary>
        /// Defaults to an empty string, and each change copies the new name into the main button's
        /// Content.
        /// </summary>
        public static readonly DependencyProperty CategoryNameProperty =
            DependencyProperty.Register("CategoryName", typeof(string), typeof(CategorySplitButton), new PropertyMetadata(string.Empty, OnCategoryNameChanged));
        private static void OnCategoryNameChanged(DependencyObject obs, DependencyPropertyChangedEventArgs ev)
        {
            // A null name leaves the button's current content in place instead of clearing it.
            if (ev.NewValue == null)
            {
                return;
            }
            CategorySplitButton categorySplitButton = obs as CategorySplitButton;
            if (categorySplitButton != null)
            {
                categorySplitButton.mainButton.Content = categorySplitButton.CategoryName;
            }
        }

        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// A change repaints both parts, except where hover or IsMoreSelected already decides the
        /// colour.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(CategorySplitButton), new PropertyMetadata(false, OnIsSelectedChanged));
        private static void OnIsSelectedChanged(DependencyObject obs, DependencyPropertyChangedEventArgs ev)
        {
            if (ev.NewValue == null)
            {
                return;
            }
            CategorySplitButton categorySplitButton = obs as CategorySplitButton;
            if (categorySplitButton != null)
            {
                // On the main button, hover beats selection. A selected button under the pointer
                // still shows the hover brush with white text, and MouseLeave later restores the
                // selected look.
                if (categorySplitButton.IsSelected == true)
                {
                    if (categorySplitButton.mainButton.IsMouseOver == true)
                    {
                        categorySplitButton.mainButton.Background = categorySplitButton.mouseEnterBgBrush;
                        categorySplitButton.mainButton.Foreground = Brushes.White;
                    }
                    else
                    {
                        categorySplitButton.mainButton.Background = categorySplitButton.selectedBgBrush;
                        categorySplitButton.mainButton.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#464c50"));
                    }
                    // The more area is repainted only when it is neither more-selected nor
                    // hovered, because those states keep the hover brush set by
                    // OnIsMoreSelectedChanged or the mouse handlers.
                    if (categorySplitButton.IsMoreSelected == false && categorySplitButton.moreGrid.IsMouseOver == false)
                    {
                        categorySplitButton.moreGrid.Background = categorySplitButton.selectedBgBrush;
                    }
                }
                else
                {
                    if (categorySplitButton.mainButton.IsMouseOver == true)
                    {
                        categorySplitButton.mainButton.Background = categorySplitButton.mouseEnterBgBrush;
                        categorySplitButton.mainButton.Foreground = Brushes.White;
                    }
                    else
                    {
                        categorySplitButton.mainButton.Background = categorySplitButton.noSelectedBgBrush;
                        categorySplitButton.mainButton.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#464c50"));
                    }
                    if (categorySplitButton.IsMoreSelected == false && categorySplitButton.moreGrid.IsMouseOver == false)
                    {
                        categorySplitButton.moreGrid.Background = categorySplitButton.noSelectedBgBrush;
                    }
                }
            }
        }

        /// <summary>
        /// 是否More按钮被选中
        /// </summary>
        public bool IsMoreSelected
        {
            get { return (bool)GetValue(IsMoreSelectedProperty); }
            set { SetValue(IsMoreSelectedProperty, value); }
        }

        /// <summary>
        /// For the more area, IsMoreSelected beats every other state: while true it pins the hover
        /// brush and the highlighted icon.
        /// </summary>
        public static readonly DependencyProperty IsMoreSelectedProperty =
            DependencyProperty.Register("IsMoreSelected", typeof(bool), typeof(CategorySplitButton), new PropertyMetadata(false, OnIsMoreSelectedChanged));
        private static void OnIsMoreSelectedChanged(DependencyObject obs, DependencyPropertyChangedEventArgs ev)
        {
            if (ev.NewValue == null)
            {
                return;
            }
            CategorySplitButton categorySplitButton = obs as CategorySplitButton;
            if (categorySplitButton != null)
            {
                if (categorySplitButton.IsMoreSelected == true)
                {
                    categorySplitButton.moreGrid.Background = categorySplitButton.mouseEnterBgBrush;
                    categorySplitButton.iconImage.Source = categorySplitButton.folderSelectedImage;
                }
                else
                {
                    // When the flag is cleared, the more area falls back in this order: hover,
                    // then IsSelected, then the unselected brush. For example, with IsMoreSelected
                    // false, no hover and IsSelected true, it gets selectedBgBrush and
                    // folderImage.
                    if (categorySplitButton.moreGrid.IsMouseOver == true)
                    {
                        categorySplitButton.moreGrid.Background = categorySplitButton.mouseEnterBgBrush;
                        categorySplitButton.iconImage.Source = categorySplitButton.folderSelectedImage;
                    }
                    else
                    {
                        if (categorySplitButton.IsSelected == true)
                        {
                            categorySplitButton.moreGrid.Background = categorySplitButton.selectedBgBrush;
                            categorySplitButton.iconImage.Source = categorySplitButton.folderImage;
                        }
                        else
                        {
                            categorySplitButton.moreGrid.Background = categorySplitButton.noSelectedBgBrush;
                            categorySplitButton.iconImage.Source = categorySplitButton.folderImage;
                        }
                    }
                }
            }
        }

        #region controlEvent
        /// <summary>
        /// The inner buttons' click handlers only forward to this control's own routed events, so
        /// outside code subscribes to the control rather than to its parts.
        /// </summary>
        private void MAIN_BUTTON_Click(object sender, RoutedEventArgs e)
        {
            RaiseClickEvent();
        }

        private void MORE_BUTTON_Click(object sender, RoutedEventArgs e)
        {
            RaiseMoreClickEvent();
        }

        /// <summary>
        /// The highlight is applied whatever IsMoreSelected is. The animation plays only when the
        /// more area is not already selected.
        /// </summary>
        private void PART_MORE_BUTTON_MouseEnter(object sender, MouseEventArgs e)
        {
            moreGrid.Background = mouseEnterBgBrush;
            iconImage.Source = folderSelectedImage;
            if (this.IsMoreSelected == false)
            {
                if (marginStoryboard == null)
                {
                    marginStoryboard = new Storyboard();
                }
                else
                {
                    // Stopping the previous controllable run removes its animated values before a
                    // new storyboard starts on the same properties.
                    marginStoryboard.Stop(this);
                }
                ThicknessAnimation marginAnimation = new ThicknessAnimation();
                marginAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.2));
                // The left margin grows from 10 to 20 while the right shrinks from 30 to 20. The
                // horizontal total stays 40, so the target shifts 10 units to the right.
                marginAnimation.From = new Thickness(10, 20, 30, 20);
                marginAnimation.To = new Thickness(20, 20, 20, 20);
                // The target is looked up by the name MoreButton in this control's name scope,
                // because Begin is called with this as the containing element.
                Storyboard.SetTargetName(marginAnimation, "MoreButton");
                Storyboard.SetTargetProperty(marginAnimation, new PropertyPath(MarginProperty));

                DoubleAnimation opacityAnimation = new DoubleAnimation();
                // Fades from half to full opacity over the same 0.2 seconds, so both animations
                // finish together.
                opacityAnimation.From = 0.5;
                opacityAnimation.To = 1;
                opacityAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.2));
                Storyboard.SetTargetName(opacityAnimation, "MoreButton");
                Storyboard.SetTargetProperty(opacityAnimation, new PropertyPath(OpacityProperty));
                marginStoryboard = new Storyboard();
                marginStoryboard.Children.Add(marginAnimation);
                marginStoryboard.Children.Add(opacityAnimation);
                // Begun controllable, so Stop(this) can end it.
                marginStoryboard.Begin(this, true);
            }
        }

        /// <summary>
        /// Stop(this) ends the controllable storyboard and removes its margin and opacity values,
        /// which return to their base values.
        /// </summary>
        private void PART_MORE_BUTTON_MouseLeave(object sender, MouseEventArgs e)
        {
            if (marginStoryboard != null)
            {
                marginStoryboard.Stop(this);
            }
            // Uses the same precedence as OnIsMoreSelectedChanged, without the hover case. A
            // more-selected area keeps the hover look and returns early so its icon stays
            // highlighted; otherwise the background follows IsSelected and the icon is reset.
            if (this.IsMoreSelected == true)
            {
                moreGrid.Background = mouseEnterBgBrush;
                iconImage.Source = folderSelectedImage;
                return;
            }
            else if (IsSelected)
            {
                moreGrid.Background = selectedBgBrush;
            }
            else
            {
                moreGrid.Background = noSelectedBgBrush;
            }
            iconImage.Source = folderImage;
        }

        /// <summary>
        /// Hover styling on the main button is unconditional, and MouseLeave restores the look from
        /// IsSelected.
        /// </summary>
        private void PART_MAIN_BUTTON_MouseEnter(object sender, MouseEventArgs e)
        {
            mainButton.Background = mouseEnterBgBrush;
            mainButton.Foreground = Brushes.White;
        }

        /// <summary>
        /// Only the background differs between the branches; the foreground always returns to the
        /// same dark text colour.
        /// </summary>
        private void PART_MAIN_BUTTON_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.IsSelected)
            {
                mainButton.Background = selectedBgBrush;
                mainButton.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#464c50"));
            }
            else
            {
                mainButton.Background = noSelectedBgBrush;
                mainButton.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#464c50"));
            }
        }

        #endregion
    }
}
