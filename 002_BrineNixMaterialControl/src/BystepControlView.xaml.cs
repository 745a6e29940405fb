namespace BrineNix.Material.Control
{
    using System.Windows;
    using System.Windows.Threading;

    public partial class BystepControlView : BrineNixWindow
    {
        /// <summary>
        /// The markup root must declare BrineNixWindow to match this base class.
        /// </summary>
        public BystepControlView()
        {
            InitializeComponent();
        }
    }
}
