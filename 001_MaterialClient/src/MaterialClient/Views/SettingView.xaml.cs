/*
 * A draggable settings window that closes from its buttons or when its SettingViewModel reports
 * IsClose. It watches the view model each time the DataContext changes, keeps one BulletItem
 * checked at a time and enables DockSetting on F11.
 */
namespace MaterialClient.Views
{
    using MaterialClient.ViewModels;
    using BrineNix.Material.Control;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;

    public partial class SettingView : Window
    {
        /// <summary>
        /// Holds the checked BulletItem, or null before the first click.
        /// </summary>
        private BulletItem selectedItem;

        public SettingView()
        {
            InitializeComponent();
            DataContextChanged += new DependencyPropertyChangedEventHandler(OnDataContextChanged);
            // Hooked after the XAML's actions, so each button's CloseStatus is set before Closing.
            sureBtn.Click += Close_Setting_Window;
            cancelBtn.Click += Close_Setting_Window;
        }

        /// <summary>
        /// Listens only when the new DataContext is a SettingViewModel.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SettingViewModel viewModel = DataContext as SettingViewModel;
            if (viewModel != null)
            {
                viewModel.PropertyChanged += new PropertyChangedEventHandler(OnViewModelPropertyChanged);
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SettingViewModel viewModel = sender as SettingViewModel;
            // Closes only when the named property changes and IsClose is true.
            if (e.PropertyName == StringTable.aor(-1786550615) && viewModel.IsClose)
            {
                Close();
            }
        }

        private void MouseLeftButtonDownHandler(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Minimize_Setting_Window(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void Close_Setting_Window(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Unchecks the previous item before checking the clicked one, so only one stays checked.
        /// </summary>
        private void BulletItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (selectedItem != null)
            {
                selectedItem.IsChecked = false;
            }
            selectedItem = sender as BulletItem;
            selectedItem.IsChecked = true;
        }

        /// <summary>
        /// Nothing here disables DockSetting again.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F11)
            {
                DockSetting.IsEnabled = true;
            }
        }
    }
}
