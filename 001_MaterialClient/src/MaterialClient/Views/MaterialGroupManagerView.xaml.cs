namespace MaterialClient.Views
{
    /// <summary>
    /// Interaction logic for MaterialGroupManagerView.xaml
    /// </summary>
    public sealed partial class MaterialGroupManagerView
    {
        /// <summary>
        /// The material to be put into a group (OK_Click).
        /// </summary>
        public ViewModels.MaterialViewModel mvm;

        public MaterialGroupManagerView()
        {
            // No code-behind logic beyond loading the XAML.
            InitializeComponent();
        }
    }
}
