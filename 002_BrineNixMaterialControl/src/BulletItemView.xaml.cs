/*
 * Shows a text label with a polygon marker and restyles them from two dependency properties. Each
 * property's change callback writes straight into the named markup elements lblTip and polygonTip.
 * TextStr sets the label's content. IsChecked switches the label's foreground colour and shows or
 * hides the polygon.
 */
namespace BrineNix.Material.Control
{
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;


    public partial class BulletItem : UserControl
    {
        public BulletItem()
        {
            InitializeComponent();
        }
        
        #region 커스텀 이벤트 영역
        /// <summary>
        /// The change callback runs only when the value actually changes, so while IsChecked keeps
        /// its default of false the label and polygon keep whatever look the markup gives them.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
               "IsChecked",
               typeof(bool),
               typeof(BulletItem),
               new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, IsCheckedChangedHandler));

        /// <summary>
        /// Defaults to an empty string, and this default is never copied into the label because no
        /// change occurs.
        /// </summary>
        public static readonly DependencyProperty TextStrProperty = DependencyProperty.Register(
               "TextStr",
               typeof(string),
               typeof(BulletItem),
               new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender, TextStrChangedHandler));
        #endregion


        #region DependencyProperties Handlers


        /// <summary>
        /// 현재 오브젝트 상태를 리턴합니다.
        /// </summary>
        public bool IsChecked

        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public string TextStr
        {
            get
            {
                return (string)GetValue(TextStrProperty);
            }
            set
            {
                SetValue(TextStrProperty, value);
            }
        }
        #endregion


        /// <summary>
        /// A null new value returns early, so the label keeps its previous text instead of being
        /// cleared.
        /// </summary>
        private static void TextStrChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
            {
                return;
            }

            var view = d as BulletItem;
            view.lblTip.Content = (string)e.NewValue;
        }

        /// <summary>
        /// A new brush is parsed from a hex string on every change. False uses Hidden rather than
        /// Collapsed, so the polygon keeps its layout space and the label does not shift.
        /// </summary>
        private static void IsCheckedChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                var bc = new BrushConverter();
                var textColorBrush = bc.ConvertFromInvariantString("#e4252d") as System.Windows.Media.Brush;
           
                var view = d as BulletItem;
                view.lblTip.Foreground = textColorBrush;
                view.polygonTip.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                var bc = new BrushConverter();
                var textColorBrush = bc.ConvertFromInvariantString("#FF4b4b4b") as System.Windows.Media.Brush;

                var view = d as BulletItem;
                view.lblTip.Foreground = textColorBrush;
                view.polygonTip.Visibility = System.Windows.Visibility.Hidden;
            }
        }
    }
}
