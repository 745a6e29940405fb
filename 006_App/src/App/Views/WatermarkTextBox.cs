/*
 * TextBox whose template can show a watermark text and a clear button. ShowWatermark turns false
 * on focus and turns true again on losing focus, but only while Text is empty. The button, found
 * by name in OnApplyTemplate, clears Text when clicked and is visible only while Text is
 * non-empty.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    public sealed class WatermarkTextBox : TextBox
    {
        private Button _clearButton;

        public static readonly DependencyProperty WatermarkTextProperty =
            DependencyProperty.Register(ResourceStrings.md(1161740343), typeof(string), typeof(WatermarkTextBox), new PropertyMetadata(ResourceStrings.md(1161740323)));

        public static readonly DependencyProperty ShowWatermarkProperty =
            DependencyProperty.Register(ResourceStrings.md(1161740318), typeof(bool), typeof(WatermarkTextBox), new PropertyMetadata(true));

        public string WatermarkText
        {
            get { return (string)GetValue(WatermarkTextProperty); }
            set { SetValue(WatermarkTextProperty, value); }
        }

        public bool ShowWatermark
        {
            get { return (bool)GetValue(ShowWatermarkProperty); }
            // Private setter: outside code can read the value, but only the focus handlers below
            // change it.
            private set { SetValue(ShowWatermarkProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // If the template has no Button of that name, the clear feature is off and
            // OnTextChanged does nothing more.
            _clearButton = GetTemplateChild(ResourceStrings.md(1161740298)) as Button;
            if (_clearButton != null)
            {
                _clearButton.Click += OnClearButtonClick;
            }
        }

        private void OnClearButtonClick(object sender, RoutedEventArgs e)
        {
            Text = string.Empty;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            // Text can change before the template is applied, when no button exists yet.
            if (_clearButton == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(Text))
            {
                _clearButton.Visibility = Visibility.Visible;
            }
            else
            {
                _clearButton.Visibility = Visibility.Collapsed;
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            ShowWatermark = false;
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            if (string.IsNullOrEmpty(Text))
            {
                ShowWatermark = true;
            }
        }
    }
}
