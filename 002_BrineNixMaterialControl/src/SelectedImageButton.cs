/*
 * A button that swaps its ImageSource path and its Foreground brush among normal, mouse-over,
 * selected and selected-under-pointer variants. Callers set the variant paths and brushes. The
 * code here only writes ImageSource, as the output of the current state, and never reads it. Three
 * places compute that output: OnIsSelectedChanged when IsSelected changes, and the MouseEnter and
 * MouseLeave handlers as the pointer moves. Each of the three has its own fallback order for unset
 * variants. Blank or whitespace paths count as unset, so the image falls back to a less specific
 * variant.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BrineNix.Material.Control
{
    public partial class SelectedImageButton : Button
    {
        public SelectedImageButton()
        {
            InitializeComponent();
        }

        static SelectedImageButton()
        {
            // Makes WPF look up the default style keyed by this type instead of the inherited
            // Button style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SelectedImageButton), new FrameworkPropertyMetadata(typeof(SelectedImageButton)));
        }

        public static readonly DependencyProperty NormalForegroundProperty = DependencyProperty.Register("NormalForeground", typeof(SolidColorBrush), typeof(SelectedImageButton));

        public static readonly DependencyProperty SelectedForegroundProperty = DependencyProperty.Register("SelectedForeground", typeof(SolidColorBrush), typeof(SelectedImageButton));

        public static readonly DependencyProperty MouseOverForegroundProperty = DependencyProperty.Register("MouseOverForeground", typeof(SolidColorBrush), typeof(SelectedImageButton));

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(SelectedImageButton),
        new PropertyMetadata(false, new PropertyChangedCallback(OnIsSelectedChanged)));

        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(SelectedImageButton));

        public static readonly DependencyProperty TextVisibilityProperty = DependencyProperty.Register("TextVisibility", typeof(Visibility), typeof(SelectedImageButton));

        /// <summary>
        /// AffectsRender requests a new render pass whenever the size or any image path changes;
        /// the size defaults to 13.0.
        /// </summary>
        public static readonly DependencyProperty ImageSizeProperty = DependencyProperty.Register("ImageSize", typeof(double), typeof(SelectedImageButton),
    new FrameworkPropertyMetadata(13.0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Written by the state logic below. A value set directly is replaced at the latest when
        /// the pointer leaves, because MouseLeave always assigns an image path.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(string), typeof(SelectedImageButton),
         new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty NormalImageProperty = DependencyProperty.Register("NormalImage", typeof(string), typeof(SelectedImageButton),
         new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty OverImageProperty = DependencyProperty.Register("OverImage", typeof(string), typeof(SelectedImageButton),
         new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty SelectedOverImageProperty = DependencyProperty.Register("SelectedOverImage", typeof(string), typeof(SelectedImageButton),
         new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty SelectedImageProperty = DependencyProperty.Register("SelectedImage", typeof(string), typeof(SelectedImageButton),
         new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));

        public SolidColorBrush NormalForeground
        {
            get { return (SolidColorBrush)GetValue(NormalForegroundProperty); }
            set { SetValue(NormalForegroundProperty, value); }
        }

        public SolidColorBrush SelectedForeground
        {
            get { return (SolidColorBrush)GetValue(SelectedForegroundProperty); }
            set { SetValue(SelectedForegroundProperty, value); }
        }

        public SolidColorBrush MouseOverForeground
        {
            get { return (SolidColorBrush)GetValue(MouseOverForegroundProperty); }
            set { SetValue(MouseOverForegroundProperty, value); }
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public Visibility TextVisibility
        {
            get { return (Visibility)GetValue(TextVisibilityProperty); }
            set { SetValue(TextVisibilityProperty, value); }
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

        public string OverImage
        {
            get { return (string)GetValue(OverImageProperty); }
            set { SetValue(OverImageProperty, value); }
        }

        public string SelectedOverImage
        {
            get { return (string)GetValue(SelectedOverImageProperty); }
            set { SetValue(SelectedOverImageProperty, value); }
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

        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
            { return; }
            SelectedImageButton ctl = d as SelectedImageButton;
            if (ctl != null)
            {
                if (ctl.IsMouseOver)
                {
                    // Fallback order under the pointer: SelectedOverImage, then SelectedImage,
                    // then OverImage, then NormalImage; blank or whitespace paths count as unset.
                    // Deselected, a blank OverImage falls back to NormalImage, as in the mouse handler.
                    string overImage = string.IsNullOrWhiteSpace(ctl.OverImage) ? ctl.NormalImage : ctl.OverImage;
                    if (!string.IsNullOrWhiteSpace(ctl.SelectedOverImage))
                    {
                        ctl.ImageSource = ctl.IsSelected ? ctl.SelectedOverImage : overImage;
                    }
                    else if (!string.IsNullOrWhiteSpace(ctl.SelectedImage))
                    {
                        ctl.ImageSource = ctl.IsSelected ? ctl.SelectedImage : overImage;
                    }
                    else if (!string.IsNullOrWhiteSpace(ctl.OverImage))
                    {
                        ctl.ImageSource = ctl.OverImage;
                    }
                    else if (!string.IsNullOrWhiteSpace(ctl.NormalImage))
                    {
                        ctl.ImageSource = ctl.NormalImage;
                    }
                }
                else if (!string.IsNullOrWhiteSpace(ctl.SelectedImage))
                {
                    ctl.ImageSource = ctl.IsSelected ? ctl.SelectedImage : ctl.NormalImage;
                }
                else if (!string.IsNullOrWhiteSpace(ctl.NormalImage))
                {
                    ctl.ImageSource = ctl.NormalImage;
                }
                // Foreground changes here only when both the selected and the normal brush exist;
                // otherwise it keeps whatever the mouse handlers last set. Example: deselected
                // under the pointer with MouseOverForeground set gives MouseOverForeground;
                // without it, NormalForeground.
                if (ctl.SelectedForeground != null && ctl.NormalForeground != null)
                {
                    ctl.Foreground = ctl.IsSelected ? ctl.SelectedForeground
                        : ctl.IsMouseOver && ctl.MouseOverForeground != null ? ctl.MouseOverForeground : ctl.NormalForeground;
                }
            }

        }

        private void SelectedImageButton_MouseEnter(object sender, MouseEventArgs e)
        {
            // A selected button under the pointer prefers SelectedForeground, then
            // MouseOverForeground, then NormalForeground. Its image prefers SelectedOverImage,
            // then OverImage, then SelectedImage, then NormalImage.
            if (IsSelected)
            {
                if (this.SelectedForeground != null)
                {
                    Foreground = this.SelectedForeground;
                }
                else if (this.MouseOverForeground != null)
                {
                    Foreground = this.MouseOverForeground;
                }
                else {
                    Foreground = this.NormalForeground;
                }

                if (!string.IsNullOrWhiteSpace(this.SelectedOverImage))
                {
                    this.ImageSource = this.SelectedOverImage;
                }
                else if (!string.IsNullOrWhiteSpace(this.OverImage))
                {
                    this.ImageSource = this.OverImage;
                }
                else if (!string.IsNullOrWhiteSpace(this.SelectedImage))
                {
                    this.ImageSource = this.SelectedImage;
                }
                else
                {
                    // NormalImage is assigned without a blank check, so ImageSource can become
                    // empty here.
                    this.ImageSource = this.NormalImage;
                }
            }
            else
            {
                // An unselected button under the pointer uses MouseOverForeground or falls back to
                // NormalForeground, and uses OverImage or falls back to NormalImage.
                if (this.MouseOverForeground != null)
                {
                    this.Foreground = this.MouseOverForeground;
                }
                else {
                    Foreground = this.NormalForeground;
                }

                if (!string.IsNullOrWhiteSpace(this.OverImage))
                {
                    this.ImageSource = this.OverImage;
                }
                else
                {
                    this.ImageSource = this.NormalImage;
                }
            }

        }

        /// <summary>
        /// Restores the resting look. A selected button uses SelectedForeground and SelectedImage
        /// when they are set, otherwise the normal variants.
        /// </summary>
        private void SelectedImageButton_MouseLeave(object sender, MouseEventArgs e)
        {
            if (IsSelected)
            {
                if (this.SelectedForeground != null)
                {
                    Foreground = this.SelectedForeground;
                }
                else {
                    Foreground = this.NormalForeground;
                }

                if (!string.IsNullOrWhiteSpace(this.SelectedImage))
                {
                    this.ImageSource = this.SelectedImage;
                }
                else
                {
                    this.ImageSource = this.NormalImage;
                }
            }
            else
            {
                // Unselected, both values are taken as they are, even a null brush or a blank
                // path, so leaving always ends on the normal variants.
                Foreground = this.NormalForeground;
                this.ImageSource = this.NormalImage;
            }
        }

    }
}
