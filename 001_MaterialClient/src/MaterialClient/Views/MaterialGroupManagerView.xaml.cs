namespace MaterialClient.Views
{
    /// <summary>
    /// Interaction logic for MaterialGroupManagerView.xaml
    /// </summary>
    public sealed partial class MaterialGroupManagerView
    {
        public MaterialGroupManagerView()
        {
            // No code-behind logic beyond loading the XAML.
            InitializeComponent();
        }
    }
}
