/*
 * Shows a name that toggles between a display panel (stpEdit) and a text box (tbName), and reports
 * either a selection click or a finished edit as bubbling routed events. A mouse press on the name
 * or its border queues sleepOnSelect on the dispatcher. From IsEdit, IsEditCanSelect and
 * IsSelected, sleepOnSelect either raises Click or swaps in the text box and focuses it. Editing
 * ends on Enter or on focus loss, and both paths go through RaiseEditChangedEvent, which swaps the
 * display back and raises EditChanged with the text. IsSelected changes restyle the border, name
 * and icon.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Security.Cryptography;
using System.Windows.Threading;

namespace BrineNix.Material.Control
{
    /// <summary>
    /// SelectEditControl.xaml 的交互逻辑
    /// </summary>
    public partial class SelectEditControl : UserControl
    {
        public SelectEditControl()
        {
            InitializeComponent();
        }

        public static readonly RoutedEvent ClickEvent =
            EventManager.RegisterRoutedEvent(" Click",
                                             RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SelectEditControl));

        public event RoutedEventHandler Click
        {
            add { this.AddHandler(ClickEvent, value); }
            remove { this.RemoveHandler(ClickEvent, value); }
        }

        /// <summary>
        /// Raised when routed event "Click"  is raised.
        /// </summary>
        public void RaiseClickEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(SelectEditControl.ClickEvent);
            RaiseEvent(newEventArgs);
        }

        public static readonly RoutedEvent EditChangedEvent =
           EventManager.RegisterRoutedEvent("EditChanged",
                                            RoutingStrategy.Bubble, typeof(EventHandler<EditChangedRoutedEventArgs>), typeof(SelectEditControl));

        public event RoutedEventHandler EditChanged
        {
            add { this.AddHandler(EditChangedEvent, value); }
            remove { this.RemoveHandler(EditChangedEvent, value); }
        }

        /// <summary>
        /// Raised when routed event "EditChanged"  is raised.
        /// </summary>
        /// <remarks>
        /// This is provided for convenience. The more general way to raise this event is to use RaiseEvent.
        /// </remarks>
        public void RaiseEditChangedEvent(string text)
        {
            // The args carry the edited text. The visuals switch back to display mode before
            // RaiseEvent, so handlers already see the text box hidden.
            EditChangedRoutedEventArgs newEventArgs = new EditChangedRoutedEventArgs(SelectEditControl.EditChangedEvent, this);
            newEventArgs.EditText = text;

            tbName.Visibility = Visibility.Collapsed;
            stpEdit.Visibility = Visibility.Visible;

            RaiseEvent(newEventArgs);
        }

        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(SelectEditControl),
          new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(SelectEditControl),
                new PropertyMetadata(false, new PropertyChangedCallback(OnIsSelectedChanged)));
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public static readonly DependencyProperty IsEditCanSelectProperty = DependencyProperty.Register("IsEditCanSelect", typeof(bool), typeof(SelectEditControl),
                new PropertyMetadata(false));

        public static readonly DependencyProperty IsEditProperty = DependencyProperty.Register("IsEdit", typeof(bool), typeof(SelectEditControl),
                new PropertyMetadata(false));

        /// <summary>
        /// Restyles on every change. Selected gets a fixed highlight background, white name text
        /// and a visible white icon. Deselected clears the background, paints the name and icon in
        /// one fixed ARGB color and hides the icon. Each change parses the color strings into new
        /// brushes.
        /// </summary>
        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
            { return; }

            SelectEditControl ctl = d as SelectEditControl;

            if (ctl != null)
            {
                if (ctl.IsSelected)
                {
                    ctl.noBlueBorder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFF6600"));
                    ctl.tblName.Foreground = Brushes.White;
                    ctl.tblMessageIcon.Visibility = Visibility.Visible;
                    ctl.tblMessageIcon.Foreground = Brushes.White;
                }
                else
                {
                    ctl.noBlueBorder.Background = Brushes.Transparent;
                    ctl.tblName.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF555555"));
                    ctl.tblMessageIcon.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF555555"));
                    ctl.tblMessageIcon.Visibility = Visibility.Collapsed;
                }
            }
            

        }

        /// <summary>
        /// 分支名选择分支或编辑状态
        /// </summary>
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// 编辑状态
        /// </summary>
        public bool IsEdit
        {
            get { return (bool)GetValue(IsEditProperty); }
            set { SetValue(IsEditProperty, value); }
        }

        /// <summary>
        /// 编辑状态下可通过点击名称而被选中
        /// </summary>
        public bool IsEditCanSelect
        {
            get { return (bool)GetValue(IsEditCanSelectProperty); }
            set { SetValue(IsEditCanSelectProperty, value); }
        }

        

        /// <summary>
        /// Set when Enter ends an edit, so a later LostFocus does not raise EditChanged a second
        /// time; every path that enters edit mode resets it to false. Example: typing, pressing
        /// Enter and then clicking away gives one EditChanged. Typing and clicking away without
        /// Enter also gives one, from LostFocus.
        /// </summary>
        private bool isTextChangedBeforeLostFocus = false;

        private void tbName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                isTextChangedBeforeLostFocus = true;
                RaiseEditChangedEvent(tbName.Text);
            }
        }

        private void tbName_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // BeginInvoke queues the decision to run after the current mouse event has been
            // handled, instead of changing visuals and focus inside it.
            Application.Current.Dispatcher.BeginInvoke((Action)this.sleepOnSelect);
        }

        private void noBlueBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        { 
            // Presses on the border take the same deferred path as presses on the name.
            tbName_MouseDown(sender, e);
        }

        /// <summary>
        /// Wired to MouseLeftButtonUp in XAML; it only records that a click
        /// happened.
        /// </summary>
        private void noBlueBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            isClick = true;
        }

        private bool isClick = false;

        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
            // The flag starts false, so a focus loss before any edit has begun also raises
            // EditChanged and shows the display panel.
            if (!isTextChangedBeforeLostFocus)
            {
                RaiseEditChangedEvent(tbName.Text);
            }
        }

        public void SetFocus()
        {
            // Enters edit mode from code, deferred through the dispatcher like a mouse press, and
            // does not check IsEdit first.
            Application.Current.Dispatcher.BeginInvoke((Action)sleepOnEditSetFocus);
        }

        private bool isShowed = true;
        /// <summary>
        /// 在选择的时候响应单击事件或编辑焦点
        /// </summary>
        private void sleepOnSelect()
        {
            // With IsEdit and IsEditCanSelect both set, only an item that is already selected
            // starts editing; an unselected one raises Click. IsEdit alone always starts editing,
            // and without IsEdit every press raises Click. Example: with IsEdit and
            // IsEditCanSelect true and IsSelected false, the first press raises Click; if a
            // handler then selects the item, a second press starts editing.
            if (IsEditCanSelect && IsEdit)
            {
                if (IsSelected)
                {
                    tbName.Visibility = Visibility.Visible;
                    stpEdit.Visibility = Visibility.Collapsed;

                    tbName.Focus();
                    isTextChangedBeforeLostFocus = false;
                }
                else
                {
                    RaiseClickEvent();
                }
            }
            else if (IsEdit)
            {
                tbName.Visibility = Visibility.Visible;
                stpEdit.Visibility = Visibility.Collapsed;

                tbName.Focus();
                isTextChangedBeforeLostFocus = false;
            }
            else
            {
                RaiseClickEvent();
            }
        }

        /// <summary>
        /// 编辑状态下设置焦点
        /// </summary>
        private void sleepOnEditSetFocus()
        {
            tbName.Visibility = Visibility.Visible;
            stpEdit.Visibility = Visibility.Collapsed;

            tbName.Focus();
            // Resetting here makes the coming Enter or focus loss report this edit.
            isTextChangedBeforeLostFocus = false;
        }
    }
}
