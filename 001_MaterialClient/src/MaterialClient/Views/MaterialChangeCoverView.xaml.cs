/*
 * Code-behind of the cover-change view. It shows each cover's delete button only while the pointer
 * is over its grid and tints that button on hover. A drop on the cover list becomes a slot index,
 * passed with the dragged cover to MaterialChangeCoverViewModel.MoveCover.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MaterialClient.ViewModels;
using Color = System.Windows.Media.Color;
namespace MaterialClient.Views
{
    /// <summary>
    /// Interaction logic for MaterialChangeCoverView.xaml
    /// </summary>
    public sealed partial class MaterialChangeCoverView
    {
        public MaterialChangeCoverView()
        {
            InitializeComponent();
        }

        #region Event

        private void MouseEnter(object sender, MouseEventArgs e)
        {
            // Every direct child Button named DeleteBtn of the hovered grid is shown; MouseLeave
            // collapses the same buttons.
            Grid grid = sender as Grid;

            foreach (object child in grid.Children)
            {
                Button btn = child as Button;

                if (btn != null && btn.Name == "DeleteBtn")
                {
                    btn.Visibility = Visibility.Visible;
                }
            }
        }

        private void MouseLeave(object sender, MouseEventArgs e)
        {
            Grid grid = sender as Grid;

            foreach (object child in grid.Children)
            {
                Button btn = child as Button;

                if (btn != null && btn.Name == "DeleteBtn")
                {
                    btn.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void MouseEnterDelBtn(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;

            btn.Foreground = new SolidColorBrush((Color) ColorConverter.ConvertFromString("#00A871"));
        }

        private void MouseLeaveDelBtn(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;

            btn.Foreground = Brushes.White;
        }
        #endregion

        private void CoverIC_OnDrop(object sender, DragEventArgs e)
        {
            Point p = e.GetPosition(CoverIC);
            // The drop point becomes a slot in a grid four columns wide with cells 156 by 115. For
            // (400, 250) the column is 2 and the row is 2, giving 2 + 2*4 = 10; an X past the
            // fourth column is clamped to column 3.
            int i = (int) (p.X/156);
            if (i > 3) i = 3;
            if (i < 0) i = 0;
            i = i + (int) (p.Y/115)*4;

            // sourceCover is null when the drag data holds no MaterialCoverViewMolde.
            MaterialCoverViewMolde sourceCover = e.Data.GetData(typeof (MaterialCoverViewMolde)) as MaterialCoverViewMolde;
            MaterialChangeCoverViewModel vm = DataContext as MaterialChangeCoverViewModel;
            if (vm != null) vm.MoveCover(i, sourceCover);

            e.Handled = true;
        }
    }
}
