/*
 * Declares a Button subclass that carries a float progress Value and a ProgressBarVisibility
 * setting as dependency properties, for its template to bind to. The static constructor sets the
 * default style key to its own type, so its style is looked up by that type.
 */
using System.Windows;
using System.Windows.Controls;

namespace MaterialClient.Controls
{
    public partial class DownloadStatusButton : Button
    {
        /// <summary>
        /// AffectsRender makes each Value change invalidate rendering. The default is written 0f
        /// because it must match typeof(float) for the registration to succeed.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof (float), typeof (DownloadStatusButton), new FrameworkPropertyMetadata(0f,FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Registered without metadata, so the default is Visibility.Visible, the enum's zero
        /// value.
        /// </summary>
        public static readonly DependencyProperty ProgressBarVisibilityProperty = DependencyProperty.Register("ProgressBarVisibility", typeof (Visibility), typeof (DownloadStatusButton));

        public DownloadStatusButton()
        {
            this.InitializeComponent();
        }

        static DownloadStatusButton()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(DownloadStatusButton),
                new FrameworkPropertyMetadata(typeof(DownloadStatusButton)));
        }

        public float Value
        {
            get
            {
                return (float)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty,value);
            }
        }

        public Visibility ProgressBarVisibility
        {
            get
            {
                return (Visibility)GetValue(ProgressBarVisibilityProperty);
            }
            set
            {
                SetValue(ProgressBarVisibilityProperty, value);
            }
        }
    }
}
