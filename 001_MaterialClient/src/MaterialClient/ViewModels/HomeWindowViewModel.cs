using Caliburn.Micro;

namespace MaterialClient.ViewModels
{
    /// <summary>
    /// 主窗口：分类栏、素材列表与状态栏
    /// </summary>
    public class HomeWindowViewModel : PropertyChangedBase
    {
        public HomeWindowViewModel()
        {
            StatusBarVM = new StatusBarViewModel();
            MaterialSelectorVM = new MaterialSelectorViewModel(this);
            CategoryManagerVM = new MaterialCategoryManagerViewModel(this);
            CategoryManagerVM.Init();
            MaterialSelectorVM.RefreshMaterial();
        }

        /// <summary>
        /// 状态栏（下载列表）
        /// </summary>
        public StatusBarViewModel StatusBarVM { get; private set; }

        /// <summary>
        /// 素材列表
        /// </summary>
        public MaterialSelectorViewModel MaterialSelectorVM { get; private set; }

        /// <summary>
        /// 分类栏
        /// </summary>
        public MaterialCategoryManagerViewModel CategoryManagerVM { get; private set; }
    }
}
