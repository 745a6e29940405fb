/*
 * A WPF button that switches its image path, background and foreground between normal, selected
 * and mouse-over variants. The variants are dependency properties so XAML, styles or bindings can
 * set them. Changing IsSelected runs a static callback that copies the selected or normal variant
 * onto ImageSource, Background and Foreground. The mouse enter and leave handlers make the same
 * choice for hover, and a selected button keeps its selected brushes either way. Each swap happens
 * only when both values of the pair it uses are non-null, so variants left unset keep the current
 * values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MaterialClient.Controls
{
    /// <summary>
    /// CategoryButton.xaml 的交互逻辑
    /// </summary>
    public partial class CategoryButton : Button
    {
        /// <summary>
        /// The brush properties are registered without metadata, so they default to null and the
        /// null checks below skip any swap that needs them.
        /// </summary>
        public static readonly DependencyProperty NormalForegroundProperty = DependencyProperty.Register("NormalForeground", typeof(SolidColorBrush), typeof(CategoryButton));
        public static readonly DependencyProperty SelectedForegroundProperty = DependencyProperty.Register("SelectedForeground", typeof(SolidColorBrush), typeof(CategoryButton));
        public static readonly DependencyProperty MouseOverForegroundProperty = DependencyProperty.Register("MouseOverForeground", typeof(SolidColorBrush), typeof(CategoryButton));
        public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register("MouseOverBackground", typeof(SolidColorBrush), typeof(CategoryButton));
        public static readonly DependencyProperty NormalBackgroundProperty = DependencyProperty.Register("NormalBackground", typeof(SolidColorBrush), typeof(CategoryButton));
        public static readonly DependencyProperty SelectedBackgroundProperty = DependencyProperty.Register("SelectedBackground", typeof(SolidColorBrush), typeof(CategoryButton));
        /// <summary>
        /// Defaults to 20.0, and AffectsRender makes WPF re-render the control when the value
        /// changes.
        /// </summary>
        public static readonly DependencyProperty ImageSizeProperty = DependencyProperty.Register("ImageSize", typeof(double), typeof(CategoryButton), new FrameworkPropertyMetadata(20.0, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// ImageSource holds the path actually shown, and NormalImage and SelectedImage are the
        /// values copied into it.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(string), typeof(CategoryButton), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Defaults to an empty string rather than null, so the image null check in the IsSelected
        /// callback passes unless a value is explicitly set to null.
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty = DependencyProperty.Register("NormalImage", typeof(string), typeof(CategoryButton), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty SelectedImageProperty = DependencyProperty.Register("SelectedImage", typeof(string), typeof(CategoryButton), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Defaults to false. WPF runs the change callback only on a real change, so the default
        /// alone never applies the normal variants.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(CategoryButton), new PropertyMetadata(false, IsSelectedPropertyChanged));


        static CategoryButton()
        {
            // Makes WPF look up the default style keyed by CategoryButton instead of the style for
            // Button.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CategoryButton), new FrameworkPropertyMetadata(typeof(CategoryButton)));
        }

        public CategoryButton()
        {
            // Loads the XAML part of this partial class.
            InitializeComponent();
        }

        public SolidColorBrush NormalForeground
        {
            get { return (SolidColorBrush)GetValue(NormalForegroundProperty); }
            set { SetValue(NormalForegroundProperty, value); }
        }

        public SolidColorBrush SelectedForeground
        {
            get
            {
                return (SolidColorBrush)GetValue(SelectedForegroundProperty);
            }
            set
            {
                SetValue(SelectedForegroundProperty, value);
            }
        }

        public SolidColorBrush MouseOverForeground
        {
            get { return (SolidColorBrush)GetValue(MouseOverForegroundProperty); }
            set
            {
                SetValue(MouseOverForegroundProperty, value);
            }
        }

        public SolidColorBrush MouseOverBackground
        {
            get { return (SolidColorBrush)GetValue(MouseOverBackgroundProperty); }
            set
            {
                SetValue(MouseOverBackgroundProperty, value);
            }
        }

        public SolidColorBrush NormalBackground
        {
            get { return (SolidColorBrush)GetValue(NormalBackgroundProperty); }
            set
            {
                SetValue(NormalBackgroundProperty, value);
            }
        }
        public SolidColorBrush SelectedBackground
        {
            get { return (SolidColorBrush)GetValue(SelectedBackgroundProperty); }
            set
            {
                SetValue(SelectedBackgroundProperty, value);
            }
        }

        public double ImageSize
        {
            get { return (double)GetValue(ImageSizeProperty); }
            set { SetValue(ImageSizeProperty, value); }
        }

        public string ImageSource
        {
            get { return (string)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public string NormalImage
        {
            get { return (string)GetValue(NormalImageProperty); }
            set { SetValue(NormalImageProperty, value); }
        }

        public string SelectedImage
        {
            get { return (string)GetValue(SelectedImageProperty); }
            set { SetValue(SelectedImageProperty, value); }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }


        /// <summary>
        /// Static because WPF calls it with the owning object as d. It reads the new state back
        /// through control.IsSelected rather than from e.NewValue.
        /// </summary>
        static void IsSelectedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Guard that returns without touching any visuals when the new value is null.
            if (e.NewValue == null)
            {
                return;
            }

            var control = d as CategoryButton;
            if (control != null)
            {
                // Setting IsSelected to true copies SelectedImage into ImageSource, and setting it
                // back to false copies NormalImage. With both left at their empty-string defaults,
                // an empty string is copied.
                if (control.SelectedImage != null && control.NormalImage != null)
                {
                    control.ImageSource = control.IsSelected ? control.SelectedImage : control.NormalImage;
                }

                // Background and Foreground are checked separately, so a button with only
                // background variants set still swaps its background.
                if (control.SelectedBackground != null && control.NormalBackground != null)
                {
                    control.Background = control.IsSelected ? control.SelectedBackground : control.NormalBackground;
                }

                if (control.SelectedForeground != null && control.NormalForeground != null)
                {
                    control.Foreground = control.IsSelected ? control.SelectedForeground : control.NormalForeground;
                }
            }
        }


        /// <summary>
        /// An unselected button takes the mouse-over brushes. A selected one keeps its selected
        /// brushes, so hovering does not hide the selection. The check needs SelectedBackground or
        /// SelectedForeground to be set even when the button is not selected.
        /// </summary>
        private void CategoryButtonMouseEnter(object sender, MouseEventArgs e)
        {
            if (SelectedBackground != null && MouseOverBackground != null)
            {
                this.Background = IsSelected ? SelectedBackground : MouseOverBackground;
            }

            if (SelectedForeground != null && MouseOverForeground != null)
            {
                this.Foreground = IsSelected ? SelectedForeground : MouseOverForeground;
            }
        }

        /// <summary>
        /// Undoes the hover. A selected button keeps its selected brushes, and an unselected one
        /// returns to the normal brushes. For example, hovering an unselected button shows
        /// MouseOverBackground, and leaving it restores NormalBackground.
        /// </summary>
        private void CategoryButtonMouseLeave(object sender, MouseEventArgs e)
        {
            if (SelectedBackground != null && NormalBackground != null)
            {
                this.Background = IsSelected ? SelectedBackground : NormalBackground;
            }

            if (SelectedForeground != null && NormalForeground != null)
            {
                this.Foreground = IsSelected ? SelectedForeground : NormalForeground;
            }
        }
    }
}
