/*
 * Backs the settings window: it edits the database connection fields, the save folder for the
 * general share and for each displayed top-level material category, and a few display flags. The
 * constructor fills these from AppSession, builds one ShareSettingViewModel per category plus a
 * general one, and starts LoadAuthority, which later overwrites them with rows read through
 * MaterialIO. Test_Click disables the view and runs TestSql on a background task, and results
 * reach the UI through Dispatcher.BeginInvoke. The close buttons only set CloseStatus, and
 * Setting_Closing then writes everything to Settings.Default and reloads the share rows only when
 * that status is sure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using MaterialClient.Common.Configuration;
using System.Windows;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using MaterialClient.ViewModels;
using MaterialClient.Controls;
using MaterialClient.IO;
using System.IO;
using Path = System.IO.Path;
using MaterialClient.Models;

namespace MaterialClient.ViewModels
{
    public partial class SettingViewModel : PropertyChangedBase
    {
        public delegate void ExitEventHandler();
        public event ExitEventHandler ExitEvent;

        /// <summary>
        /// Backing fields for the four connection properties below; Test_Click and every MaterialIO
        /// call read them through those properties.
        /// </summary>
        string _server;
        string _database;
        string _userId;
        string _pwd;

        /// <summary>
        /// Only its Id is used here, to tag each share view model and to filter the rows loaded
        /// from the database.
        /// </summary>
        public MaterialClient.Models.UserInfo User;

        /// <summary>
        /// Starts as cancel, so a window closed without the confirm button saves nothing.
        /// </summary>
        public SettingCloseStatus CloseStatus = SettingCloseStatus.cancel;

        /// <summary>
        /// True means idle; Test_Click sets it false while TestSql runs, and the background methods
        /// treat a return to true as a signal to stop early.
        /// </summary>
        bool _isEnabled = true;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                NotifyOfPropertyChange(() => IsEnabled);
                // IsActive is derived from the same field, so its binding must be told too.
                NotifyOfPropertyChange(() => IsActive);
            }
        }

        public bool IsActive
        {
            get { return !_isEnabled; }
        }

        bool _isClose = false;
        public bool IsClose
        {
            get { return _isClose; }
            set
            {
                _isClose = value;
                NotifyOfPropertyChange(() => IsClose);
            }
        }

        /// <summary>
        /// Collapsed by default; of the tab handlers only AdvancedAll_Click makes it visible.
        /// </summary>
        Visibility _tabSonListVisibility = Visibility.Collapsed;
        public Visibility TabSonListVisibility
        {
            get { return _tabSonListVisibility; }
            set
            {
                _tabSonListVisibility = value;
                NotifyOfPropertyChange(() => TabSonListVisibility);
            }
        }

        ObservableCollection<ShareSettingViewModel> _shareSettingVMs = new ObservableCollection<ShareSettingViewModel>();
        public ObservableCollection<ShareSettingViewModel> ShareSettingVMs
        {
            get { return _shareSettingVMs; }
            set
            {
                _shareSettingVMs = value;
                NotifyOfPropertyChange(() => ShareSettingVMs);
            }
        }

        ShareSettingViewModel _generalShareVm;
        public ShareSettingViewModel GeneralShareVm
        { 
            get { return _generalShareVm; }
            set
            {
                _generalShareVm = value;
                NotifyOfPropertyChange(() => GeneralShareVm);
            }
        }

        ShareSettingViewModel _selectedTab;
        public ShareSettingViewModel SelectedTab
        {
            get { return _selectedTab; }
            set
            {
                _selectedTab = value;
                NotifyOfPropertyChange(() => SelectedTab);
            }
        }

        bool _isSettingAllShow = false;
        public bool IsSettingAllShow
        {
            get { return _isSettingAllShow; }
            set
            {
                _isSettingAllShow = value;
                NotifyOfPropertyChange(() => IsSettingAllShow);
            }
        }

        /// <summary>
        /// This default and those of IsShowDock and IsProxy are replaced by AppSession values only
        /// when IsSettingAllShow is true.
        /// </summary>
        bool _isMerge = true;
        public bool IsMerge
        {
            get { return _isMerge; }
            set
            {
                _isMerge = value;
                NotifyOfPropertyChange(() => IsMerge);
            }
        }

        bool _isShowDock = true;
        public bool IsShowDock
        {
            get { return _isShowDock; }
            set
            {
                _isShowDock = value;
                NotifyOfPropertyChange(() => IsShowDock);
            }
        }

        bool _isProxy = false;
        public bool IsProxy
        {
            get { return _isProxy; }
            set
            {
                _isProxy = value;
                NotifyOfPropertyChange(() => IsProxy);
            }
        }

        bool _noticeIcon = false;
        public bool NoticeIcon
        {
            get { return _noticeIcon; }
            set
            {
                _noticeIcon = value;
                NotifyOfPropertyChange(() => NoticeIcon);
            }
        }

        public string Server
        {
            get { return _server; }
            set
            {
                _server = value;
                NotifyOfPropertyChange(() => Server);
            }
        }
        public string Database
        {
            get { return _database; }
            set
            {
                _database = value;
                NotifyOfPropertyChange(() => Database);
            }
        }
        public string UserId
        {
            get { return _userId; }
            set
            {
                _userId = value;
                NotifyOfPropertyChange(() => UserId);
            }
        }
        public string Pwd
        {
            get { return _pwd; }
            set
            {
                _pwd = value;
                NotifyOfPropertyChange(() => Pwd);
            }
        }

        /// <summary>
        /// The full category list as given; the constructor keeps only the displayed top-level
        /// entries.
        /// </summary>
        public List<MaterialCategory> Categories;

        public SettingViewModel(UserInfo user, bool isSettingAllShow,List<MaterialClient.Models.MaterialCategory> categories)
        {
            User = user;
            IsSettingAllShow = isSettingAllShow;
            // The connection fields come from AppSession here, while Setting_Closing writes them
            // to Settings.Default.
            Server = AppSession.GetAppToken();
            Database = AppSession.AppKey;
            UserId = AppSession.AppSecret;
            Pwd = AppSession.ClientSecret;
            Categories = categories;

            // A ParentId of Guid.Empty marks a top-level category; hidden ones are dropped and the
            // rest ordered by SortNo, which sets the tab order.
            var subCategories = Categories
                .Where(e => e.ParentId == System.Guid.Empty && e.IsDisplay)
                .OrderBy(e => e.SortNo).ToList();

            // The general share is keyed by Guid.Empty as its CategoryId, which is how
            // LoadAuthority and Setting_Closing tell it apart from category rows.
            GeneralShareVm = new ShareSettingViewModel(this, true)
            {
                CategoryName = "总共享",
                CategoryId = System.Guid.Empty,
                UserId = User.Id,
            };

            foreach (var item in subCategories)
            {
                ShareSettingViewModel share = new ShareSettingViewModel(this)
                {
                    CategoryId = item.CategoryId,
                    CategoryName = item.CategoryCnName,
                    UserId = User.Id,
                };

                ShareSettingVMs.Add(share);
            }

            // Needs at least one displayed top-level category, because the result is dereferenced
            // on the next line.
            SelectedTab = ShareSettingVMs.FirstOrDefault();
            SelectedTab.IsSelected = true;

            // LoadAuthority is async void, so the constructor returns before the stored paths
            // arrive and the view models are updated afterwards.
            LoadAuthority();

            //需要展示的时候才初始化配置项
            if (IsSettingAllShow)
            {
                NoticeIcon = AppSession.GetNotifyIcon();
                IsMerge = AppSession.IsMerge;
                IsProxy = AppSession.IsProxy;
                IsShowDock = AppSession.IsShowDock;
            }
        }

        public void Test_Click()
        {
            // Server, user name and database must be non-blank; Pwd is not checked, so an empty
            // password is allowed.
            if (string.IsNullOrWhiteSpace(Server))
            {
                UserMessageBox.Show("未设置数据库服务器!", ButtonLayout.Tip, "");
                return;
            }
            if (string.IsNullOrWhiteSpace(UserId))
            {
                UserMessageBox.Show("未设置数据库用户名!", ButtonLayout.Tip, "");
                return;
            }
            if (string.IsNullOrWhiteSpace(Database))
            {
                UserMessageBox.Show("未设置数据库!", ButtonLayout.Tip, "");
                return;
            }
            // Disabled before the task starts; TestSql sets it back to true on the UI thread when
            // it finishes.
            IsEnabled = false;
            new Task(TestSql).Start();
        }

        public void SelectDirectory_Click(object sender)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.ShowNewFolderButton = true;
            dlg.Description = "请选择文件路径";
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Read before the loop below rewrites every category path, SelectedTab's included,
                // so the old last folder can still be used.
                var savepath = SelectedTab.SavePath;

                if (!string.IsNullOrEmpty(dlg.SelectedPath))
                {
                    // Example: general path "E:\Share\Files\" and picked folder "D:\Pick" give
                    // "D:\Pick\Files"; a category path "E:\Share\Files\Images" then becomes
                    // "D:\Pick\Files\Images".
                    var generalSetName = IsSetAllName(GeneralShareVm.SavePath);
                    var generalSavepath = dlg.SelectedPath + generalSetName;
                    GeneralShareVm.SavePath = generalSavepath;

                    foreach (var shareVm in ShareSettingVMs)
                    {
                        var isSetName = IsSetAllName(shareVm.SavePath);
                        var newSavepath = generalSavepath + isSetName;
                        shareVm.SavePath = newSavepath;
                    }

                    // With a sender, the selected category is placed straight under the picked
                    // folder instead: "E:\Share\Files\Images" becomes "D:\Pick\Images".
                    if (sender != null)
                    {
                        var selectedSavepath = dlg.SelectedPath + IsSetAllName(savepath);
                        SelectedTab.SavePath = selectedSavepath;
                    }
                   
                }
            }
        }

        /// <summary>
        /// The last folder of a save path with its separator, kept under a newly picked folder:
        /// "E:\Share\客户端文件\" gives "\客户端文件"; a path not set gives "".
        /// </summary>
        private static string IsSetAllName(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return string.Empty;
            }
            // The trailing separator is trimmed first so GetFileName returns the last folder and
            // not an empty string.
            return Path.DirectorySeparatorChar + Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar));
        }

        public void Close_Click()
        {
            // The general save path, which a picked folder may have given a subfolder not made yet.
            DirectoryInfo fdir = new DirectoryInfo(GeneralShareVm.SavePath);
            // Nothing is saved here; Setting_Closing does the saving once CloseStatus is sure.
            if (!fdir.Exists)
            {
                Directory.CreateDirectory(GeneralShareVm.SavePath);
            }
            CloseStatus = SettingCloseStatus.sure;
        }

        public void Cancle_Click()
        {
            CloseStatus = SettingCloseStatus.cancel;
        }

        public void General_Click()
        {
            // Every tab handler except AdvancedAll_Click hides the category sub list.
            TabSonListVisibility = System.Windows.Visibility.Collapsed;
        }

        public void AdvancedAll_Click()
        {
            TabSonListVisibility = System.Windows.Visibility.Visible;
        }

        public void Advanced_Click()
        {
            TabSonListVisibility = System.Windows.Visibility.Collapsed;
        }

        public void Other_Click()
        {
            TabSonListVisibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// 关闭设置界面
        /// </summary>
        public void Setting_Closing()
        {
            // Any other status, including the initial cancel, closes without saving.
            if (CloseStatus == SettingCloseStatus.sure)
            {
                // Each entry is "path|categoryId"; the general share comes first with the empty
                // Guid, followed by the categories in tab order.
                System.Collections.Specialized.StringCollection savePaths = new System.Collections.Specialized.StringCollection();
                savePaths.Add(GeneralShareVm.SavePath + "|" + GeneralShareVm.CategoryId.ToString());
                foreach (var svm in ShareSettingVMs)
                {
                    savePaths.Add(svm.SavePath + "|" + svm.CategoryId.ToString());
                }
                Settings.Default.Server = Server;
                Settings.Default.Database = Database;
                Settings.Default.UserId = UserId;
                Settings.Default.Pwd = Pwd;
                Settings.Default.SavePaths = savePaths;
                // Written only when the full settings were shown: otherwise these still hold
                // their field defaults (true, false, true), not the stored values.
                if (IsSettingAllShow)
                {
                    AppSession.IsMerge = IsMerge;
                    AppSession.IsProxy = IsProxy;
                    AppSession.IsShowDock = IsShowDock;
                }
                // Reload after Save so later reads of Settings.Default return what was just
                // stored.
                Settings.Default.Save();
                Settings.Default.Reload();
                // The table update and the reload of share rows run only when CreateTable reports
                // success with the new connection values.
                if (MaterialIO.CreateTable(Server, Database, UserId, Pwd).IsSuccess())
                {
                    MaterialIO.UpdateTable(Server, Database, UserId, Pwd);
                    LoadAuthority();
                }
                // Queued to the UI thread, so the message appears after the closing handler
                // returns.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    UserMessageBox.Show("设置已保存!", ButtonLayout.Tip, "");
                }));
            }
        }

        /// <summary>
        /// Updates GeneralShareVm and the category view models from the stored rows, matching each
        /// by user and category, then gives the general share a default folder if it still has
        /// none; any exception ends it with no message.
        /// </summary>
        private async void LoadAuthority()
        {
            try
            {
                List<SavePathSetting> shareSettings = new List<SavePathSetting>();
                shareSettings = await LoadShareSetting();
                // An empty list, whether from no rows or a failed load, leaves the view models as
                // built and goes straight to the default-path check.
                if(shareSettings.Count>0)
                {
                    var common = shareSettings.Where(e => e.UserId == GeneralShareVm.UserId && e.CategoryId == GeneralShareVm.CategoryId)
                        .FirstOrDefault();
                    if (common != null)
                    {
                        // The general share gets a new instance so that the GeneralShareVm binding
                        // is notified, while the category view models are updated in place below.
                        var speGen = new ShareSettingViewModel(this, true)
                        {
                            CategoryName = "总共享",
                            CategoryId = System.Guid.Empty,
                            UserId = User.Id,
                        };
                        speGen.Id = common.Id;
                        speGen.UserId = common.UserId;
                        speGen.CategoryId = common.CategoryId;
                        speGen.CategoryName = common.CategoryName;
                        speGen.SavePath = common.SavePath;
                        GeneralShareVm = speGen;
                    }
                    foreach (var shareVm in ShareSettingVMs)
                    {
                        // Only the first matching row is used when several share the same user and
                        // category.
                        var sh = shareSettings.Where(e => e.UserId == shareVm.UserId && e.CategoryId == shareVm.CategoryId)
                            .FirstOrDefault();
                        if (sh != null)
                        {
                            shareVm.Id = sh.Id;
                            shareVm.UserId = sh.UserId;
                            shareVm.CategoryId = sh.CategoryId;
                            shareVm.CategoryName = sh.CategoryName;
                            shareVm.SavePath = sh.SavePath;
                        }
                    }
                }

                if(string.IsNullOrWhiteSpace(GeneralShareVm.SavePath))
                {
                    // The default is a fixed relative folder under the root of the drive with the
                    // most free space, e.g. under "D:\" when D has the most free space; it is
                    // created if missing.
                    var newPathRoot = Path.Combine(BrineNix.Material.Tools.DiskSpace.GetDiskWithBiggestFreeSpace().RootDirectory.FullName, "BrineNix\\素材客户端\\客户端文件\\");
                    if (!Directory.Exists(newPathRoot))
                    {
                        Directory.CreateDirectory(newPathRoot);
                    }
                    GeneralShareVm.SavePath = newPathRoot;
                }

            }
            catch
            {

            }
        }

        public Task<List<SavePathSetting>> LoadShareSetting()
        {
            // Runs on the thread pool so the database calls do not block the caller; on a false
            // result or an exception it returns an empty list.
            return Task<List<SavePathSetting>>.Run(() =>
            {
                List<SavePathSetting> shareSettings = new List<SavePathSetting>();
                try
                {
                    // The table is updated before the rows are read.
                    MaterialIO.UpdateTable(Server, Database, UserId, Pwd);
                    if (!MaterialIO.LoadSavePathSetting(ref shareSettings, User.Id, Server, Database, UserId, Pwd))
                    {
                        shareSettings = new List<SavePathSetting>();
                    }
                }
                catch
                {
                    shareSettings = new List<SavePathSetting>();
                }
                return shareSettings;
            });
        }

        /// <summary>
        /// 测试数据库连接
        /// </summary>
        private void TestSql()
        {
            // Runs on the task started by Test_Click, so the database call is made off the UI
            // thread.
            var valid = MaterialIO.CreateTable(Server, Database, UserId, Pwd).IsSuccess();
            // If IsEnabled is already true again, the result is dropped without any message.
            if (IsEnabled)
                return;

            // On success the table is updated and the stored paths are reloaded with the
            // connection just tested.
            if (valid)
            {
                MaterialIO.UpdateTable(Server, Database, UserId, Pwd);
                LoadAuthority();
            }
            // The flag and the message box touch bound UI state, so they are queued to the
            // dispatcher.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                IsEnabled = true;
                if (valid)
                {
                    UserMessageBox.Show("连接成功!", ButtonLayout.Tip, "");
                }
                else
                {
                    UserMessageBox.Show("连接失败!", ButtonLayout.Tip, "");
                }
            }));
        }

        /// <summary>
        /// 保存文件所有共享
        /// </summary>
        private void SaveLocalPath()
        {
                // A null errorCause means no failure so far; any text set below leads to the
                // failure message at the end.
                string errorCause = null;
                //没有设置路径则提示
                if (string.IsNullOrWhiteSpace(GeneralShareVm.SavePath))
                {
                    errorCause = "未设置共享路径";
                }
                else
                {
                    //目录不存在 则创建 创建失败则提示
                    if (!Directory.Exists(GeneralShareVm.SavePath))
                    {
                        // Each of these checks stops the method without a message once IsEnabled
                        // is true again.
                        if (IsEnabled)
                            return;
                        try
                        {
                            // Example: a path on a drive that does not exist throws and ends up as
                            // the invalid path cause.
                            if (Directory.CreateDirectory(GeneralShareVm.SavePath) == null)
                            {
                                errorCause = "创建目录失败。";
                            }

                        }
                        catch
                        {
                            errorCause = "路径无效。";
                        }
                    }
                    if (errorCause == null)
                    {
                        if (IsEnabled)
                            return;

                        List<SavePathSetting> settings = new List<SavePathSetting>();
                        settings.Add(GeneralShareVm.ToModel());
                        foreach (var item in ShareSettingVMs)
                        {
                            // Every category takes the general share's path, so all rows are saved
                            // with one folder in a single SaveSavePathSetting call.
                            item.SavePath = GeneralShareVm.SavePath;
                            settings.Add(item.ToModel());
                        }
                        if (IsEnabled)
                            return;
                        MaterialIO.UpdateTable(Server, Database, UserId, Pwd);
                        if (IsEnabled)
                            return;
                        if (!MaterialIO.SaveSavePathSetting(settings))
                        {
                            if (IsEnabled)
                                return;
                            errorCause = "数据库保存失败";
                        }
                        else
                        {
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                IsEnabled = true;
                                UserMessageBox.Show("文件路径设置成功!", ButtonLayout.Tip, "");
                                // IsClose is raised only on this success path, after the message
                                // box.
                                IsClose = true;
                            }));
                            return;
                        }
                    }
                }
                // Reached for a missing path, a directory failure or a database failure, with the
                // cause inserted in the message.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    IsEnabled = true;
                    UserMessageBox.Show("文件路径(" + errorCause + ")设置失败!", ButtonLayout.Tip, "");
                }));


        }

        /// <summary>
        /// 保存文件单个共享(所有人)
        /// </summary>
        private void SaveAllLocalPath()
        {
            string errorCause = null;

            // Categories are saved one at a time; the first one that fails shows its cause and
            // returns, and those saved before it stay saved.
            foreach (var item in ShareSettingVMs)
            {
                //没有设置路径则提示
                if (string.IsNullOrWhiteSpace(item.SavePath))
                {
                    // Unlike the other causes this one names the category, e.g. "Images" followed
                    // by the missing path text.
                    errorCause = item.CategoryName + "类型未设置共享路径";
                }
                else
                {
                    //目录不存在 则创建 创建失败则提示
                    if (!Directory.Exists(item.SavePath))
                    {
                        if (IsEnabled)
                            return;
                        try
                        {
                            if (Directory.CreateDirectory(item.SavePath) == null)
                            {
                                errorCause =  "创建目录失败。";
                            }
                        }
                        catch
                        {
                            errorCause =  "路径无效。";
                        }
                    }
                    if (errorCause == null)
                    {
                        if (IsEnabled)
                            return;

                        if (!MaterialIO.SaveSavePathSetting(item.ToModel()))
                        {
                            if (IsEnabled)
                                return;
                            errorCause = "数据库保存失败";
                        }
                        else
                        {
                            if (IsEnabled)
                                return;
                            // Moves on to the next category; the success message is shown only
                            // after all of them are saved.
                            continue;
                        }
                    }
                }
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    IsEnabled = true;
                    UserMessageBox.Show("文件路径(" + errorCause + ")设置失败!", ButtonLayout.Tip, "");
                }));

                return;
            }
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                IsEnabled = true;
                UserMessageBox.Show("文件路径设置成功!", ButtonLayout.Tip, "");
            }));

        }

        /// <summary>
        ///  改写出入单个类型的路径
        /// </summary>
        private void FormatOpenDialogs()
        {

            string errorCause = null;

            // Same checks as SaveLocalPath, applied only to the selected category and saving that
            // one row.
            if (string.IsNullOrWhiteSpace(SelectedTab.SavePath))
            {
                errorCause = "未设置共享路径";
            }
            else
            {
                //目录不存在 则创建 创建失败则提示
                if (!Directory.Exists(SelectedTab.SavePath))
                {
                    if (IsEnabled)
                        return;
                    try
                    {
                        if (Directory.CreateDirectory(SelectedTab.SavePath) == null)
                        {
                            errorCause = "创建目录失败。";
                        }
                    }
                    catch
                    {
                        errorCause = "路径无效。";
                    }
                }
                if (errorCause == null)
                {
                    if (IsEnabled)
                        return;
                
                    if (!MaterialIO.SaveSavePathSetting(SelectedTab.ToModel()))
                    {
                        if (IsEnabled)
                            return;
                        errorCause = "数据库保存失败";
                    }
                    else
                    { 
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            IsEnabled = true;
                            // The success message starts with the category's Guid, not its name.
                            UserMessageBox.Show(SelectedTab.CategoryId + "文件路径设置成功!", ButtonLayout.Tip, "");
                        }));
                    
                        return;
                    }
                }
            }

            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                IsEnabled = true;
                UserMessageBox.Show("文件路径(" + errorCause + ")设置失败!", ButtonLayout.Tip, "");
            }));
        }

        /// <summary>
        /// 从数据库加载所有路径
        /// </summary>
        List<SavePathSetting> InitShareList()
        {
            List<SavePathSetting> savePaths = new List<SavePathSetting>();
            try
            {
                MaterialIO.UpdateTable(Server, Database, UserId, Pwd);
                if (!MaterialIO.LoadSavePathSetting(ref savePaths, User.Id, Server, Database, UserId, Pwd))
                {
                    savePaths = new List<SavePathSetting>();
                }
            }
            catch
            {
                savePaths = new List<SavePathSetting>();
            }
            return savePaths;
        }

    }

    /// <summary>
    /// sure is the first member and therefore the default value, so SettingViewModel.CloseStatus
    /// starts explicitly as cancel. (CloseStatus is the main window's close or exit.)
    /// </summary>
    public enum SettingCloseStatus
    {
        /// <summary>
        /// Set by Close_Click, and the only value for which Setting_Closing saves anything.
        /// </summary>
        sure,
        cancel
    }
}
