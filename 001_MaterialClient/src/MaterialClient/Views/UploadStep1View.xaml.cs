/*
 * Code-behind for the first upload step view. It keeps the result list scrolled to its end
 * whenever the AddMaterialViewModel's ResultText changes, and shows or hides buttons on hover. It
 * also takes over mouse-wheel scrolling of the main scroll viewer. A drop on the cover panel
 * becomes a grid cell index that is passed to the view model's MoveCover. The view model is read
 * from DataContext at each use, so those handlers skip it when the context is another type.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Autofac;
using log4net;
using MaterialClient.Common;
using MaterialClient.Common.Api;
using MaterialClient.Common.Api.Models;
using MaterialClient.ViewModels;
using BrineNix.Common.WpfConverter;

namespace MaterialClient.Views
{
    /// <summary>
    /// UploadStep1View.xaml 的交互逻辑
    /// </summary>
    public partial class UploadStep1View : UserControl
    {

        public UploadStep1View()
        {
            InitializeComponent();
            // Subscribes whenever the new DataContext is an AddMaterialViewModel, so a ResultText
            // change scrolls the result list to its end; the old one is unsubscribed.
            this.DataContextChanged += (sender, args) =>
            {
                var old = args.OldValue as AddMaterialViewModel;
                if (null != old)
                    old.PropertyChanged -= SuccessPropertyChanged;
                var model = DataContext as AddMaterialViewModel;
                if (null != model)
                    model.PropertyChanged += SuccessPropertyChanged;
            };
        }
        /// <summary>
        /// Runs for every property change of the subscribed view model, but scrolls ResultSC only
        /// for ResultText.
        /// </summary>
        void SuccessPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ResultText")
            {
                ResultSC.ScrollToEnd();
            }
        }
        /// <summary>
        /// The cover button shows only while the pointer is over this element; leaving collapses
        /// it, so it takes no layout space.
        /// </summary>
        private void G_OnMouseEnter(object sender, MouseEventArgs e)
        {
            CoverButton.Visibility = Visibility.Visible;
        }

        private void G_OnMouseLeave(object sender, MouseEventArgs e)
        {
            CoverButton.Visibility = Visibility.Collapsed;
        }

        private void ScrollViewer_OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A positive Delta (wheel forward) lowers the offset and scrolls up; marking the event
            // handled stops it from bubbling to ancestors.
            MainSV.ScrollToVerticalOffset(MainSV.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        private void G_OnDragEnter(object sender, DragEventArgs e)
        {
            // Accepts the drag as a copy and logs the incoming data object.
            e.Effects = DragDropEffects.Copy;
            LogManager.GetLogger(typeof(UploadStep1View)).Info(e.Data);
        }

        private void FileGrid_OnMouseEnter(object sender, MouseEventArgs e)
        {
            var g = sender as Grid;
            // Looks only at the grid's direct children and matches the close button by name, so
            // buttons nested deeper are not affected.
            foreach (var v in g.Children)
            {
                var b = v as Button;
                if (null != b && b.Name == "CloseButton")
                {
                    b.Visibility = Visibility.Visible;
                }
            }
        }

        private void FileGrid_OnMouseLeave(object sender, MouseEventArgs e)
        {
            var g = sender as Grid;
            foreach (var v in g.Children)
            {
                var b = v as Button;
                if (null != b && b.Name == "CloseButton")
                {
                    b.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void CloseButton_OnMouseEnter(object sender, MouseEventArgs e)
        {
            var g = sender as Button;

            // Parses the hex string into a new brush on every hover.
            g.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2e8be6"));
        }


        private void CloseButton_OnMouseLeave(object sender, MouseEventArgs e)
        {
            var g = sender as Button;
            g.Foreground = Brushes.White;
        }


        private void CoverIC_OnDrop(object sender, DragEventArgs e)
        {
            var p = e.GetPosition(CoverIC);
            // Cells are taken as 156 wide and 115 tall in four columns; a drop at (400, 250) gives
            // column 2 and row 2, so index 2 + 2*4 = 10.
            int index = (int)(p.X / 156);
            // Only the column is clamped to 0..3; the row is not bounded here.
            if (index > 3) index = 3;
            if (index < 0) index = 0;
            index += ((int)(p.Y / 115)) * 4;

            // m is null when the dragged data is not a MaterialFileUploadRequestViewModel.
            var m = e.Data.GetData(typeof(MaterialFileUploadRequestViewModel)) as MaterialFileUploadRequestViewModel;

            var model = DataContext as AddMaterialViewModel;
            if (null != model)
            {
                model.MoveCover(index, m);
            }
            // The drop is marked handled whether or not a view model was found.
            e.Handled = true;
        }
    }
}
