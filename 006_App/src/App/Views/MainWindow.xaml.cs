/*
 * The code-behind of the main WPF tool-box window, which starts near the right edge of the primary
 * screen. The constructor places the window, starts the "MoveStart" storyboard (whose completion
 * refreshes the view), loads tools, starts a TcpMessenger server, fetches the works list on a
 * background task and starts a ten-second refresh timer. The messenger's received messages reload
 * tools on the UI thread, and its disconnect builds a fresh messenger. Many members put this
 * window and their arguments into an object array and pass it to ResourceHost's logger through
 * DefaultSource or SourceStatus, with the stream from ResourceHost.GetResourceStream. The code
 * here handles the notice ticker, side-panel widening, tucking the window at the top edge, theme
 * switching, auto-start registration and hover popups.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using Hardcodet.Wpf.TaskbarNotification;
using BrineNix.ToolBox.Common;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;

namespace App.Views
{
    public sealed partial class MainWindow : Window
    {
        /// <summary>
        /// Win32 import that switches focus to the window with the given handle; fAltTab tells the
        /// system whether the switch counts as an Alt+Tab switch.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern void SwitchToThisWindow(System.IntPtr hWnd, bool fAltTab);

        /// <summary>
        /// Win32 import that fills lpPoint with the cursor's screen coordinates and returns false
        /// if the call fails.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern bool GetCursorPos(out POINT lpPoint);

        #region 界面元素

        // The named elements of MainWindow.xaml: their fields are generated from it.

        #endregion

        #region 鼠标按下时的坐标

        private double startX = 0;

        private double startY = 0;

        private bool isDragging = false;

        #endregion

        #region 计时器

        /// <summary>
        /// Created once by StartRefreshTimer; every 10 seconds it calls OnRefreshTimerTick with the
        /// interval read from settings.
        /// </summary>
        private DispatcherTimer refreshTimer;
        /// <summary>
        /// Created once by StartNoticeTimer; every 3 seconds it starts the notice scroll animation.
        /// </summary>
        private DispatcherTimer noticeTimer;
        private DispatcherTimer autoHideTimer;
        private DispatcherTimer clockTimer;
        private DispatcherTimer dispatchTimer = new DispatcherTimer();
        private DispatcherTimer pollTimer = new DispatcherTimer();
        private DispatcherTimer slideTimer = new DispatcherTimer();
        private DispatcherTimer animationTimer = new DispatcherTimer();
        #endregion

        /// <summary>
        /// Counts refresh ticks since the last task load. OnRefreshTimerTick sets it back to 0 when
        /// it reaches the configured interval.
        /// </summary>
        private int refreshCount;
        private Point lastCursorPosition;
        private ToolKitsContext toolKitsContext;
        private ToolKits toolKits;
        private TextBlock noFavoritesText;
        private BalloonNotificationPanel balloonPanel;
        private bool isSidePanelOpen;
        /// <summary>
        /// Holds the Top value saved by OnMouseLeaveHide through SetScrollOffset just before the
        /// window tucks away. GetScrollOffset returns it.
        /// </summary>
        private double pendingOffset;

        /// <summary>
        /// Built from the process's current working directory, not from the executable's folder, so
        /// it follows wherever the app was launched from; for example, C:\Tools gives C:\Tools\cb\.
        /// </summary>
        private string executableDirectory = Environment.CurrentDirectory + @"\cb\";

        private bool isLoaded = false;
        private bool isUpdateChecked = false;
        private string currentUserName = string.Empty;
        private List<string> recentKeywords = new List<string>();
        private IpcHelper ipcHelper = null;
        private LoginHelper loginHelper = null;
        private DataLoader dataLoader = null;
        private CacheHelper cacheHelper = null;
        private ViewMode currentViewMode;
        /// <summary>
        /// These dictionaries are concurrent collections, so background tasks and the UI thread can
        /// reach them without taking a lock of their own.
        /// </summary>
        private ConcurrentDictionary<Guid, ToolKits> toolKitsByGuid = new ConcurrentDictionary<Guid, ToolKits>();
        private ConcurrentDictionary<string, string> settingsByKey = new ConcurrentDictionary<string, string>();
        private ConcurrentDictionary<string, List<string>> categoryLists = new ConcurrentDictionary<string, List<string>>();
        private bool isAutoStartEnabled = false;

        private WorksViewResult worksViewResult = null;

        private IntPtr previousWindowHandle = default(IntPtr);
        private IntPtr currentWindowHandle = default(IntPtr);

        #region 系统消息
        private System.Windows.Forms.MenuItem showMenuItem = new System.Windows.Forms.MenuItem();
        private System.Windows.Forms.MenuItem exitMenuItem = new System.Windows.Forms.MenuItem();
        private System.Windows.Forms.MenuItem settingsMenuItem = new System.Windows.Forms.MenuItem();
        private List<Tool> tools = new List<Tool>();
        #endregion

        private List<Notice> notices = new List<Notice>();

        /// <summary>
        /// The new modifier hides FrameworkElement.IsInitialized. Code holding a MainWindow
        /// reference sees this field, while code typed as Window or FrameworkElement still sees the
        /// base property.
        /// </summary>
        public new bool IsInitialized = false;
        private WindowHelper.WindowRect windowRect = default(WindowHelper.WindowRect);
        private bool isHidden = false;
        private int shownWorksCount = 20;
        private List<Tool> developerTools = new List<Tool>();
        private List<Tool> recommendTools = new List<Tool>();
        private Dictionary<string, FileResult> fileResults = new Dictionary<string, FileResult>();
        private bool isFileListLoaded = false;
        private FileDetails currentFileDetails = null;
        private bool isFirstRun = true;
        private bool isMouseOver = false;
        private bool isExpanded = false;
        private ListBoxItem selectedItem = null;
        private Tool selectedTool = new Tool();
        private ToolCodeResult toolCodeResult = null;
        private bool isBusy = false;
        private int retryCount = 0;
        private TcpMessenger tcpMessenger = new TcpMessenger();
        private bool isLoggedIn = false;
        private POINT lastCursorInfo = default(POINT);
        public bool IsUpdating = false;
        private object hoveredItem = null;
        private bool isHoverPending = false;
        private bool isOverToolItem = false;
        private int hoverDelay = 140;
        /// <summary>
        /// One popup instance that OnHoverElapsed reuses for every hovered tool item.
        /// </summary>
        private ToolPopupWindow toolPopup = new ToolPopupWindow();
        /// <summary>
        /// Scroll offsets of the four tool lists. OnHoverElapsed picks one of them by comparing
        /// list identity.
        /// </summary>
        private double developersScrollOffset = 0;
        private double recommendsScrollOffset = 0;
        private double allToolsScrollOffset = 0;
        private double favoritesScrollOffset = 0;
        private bool isOverToolList = false;
        private int currentPage = 0;
        private bool isPageLoading = false;
        private ScrollViewer worksScrollViewer = new ScrollViewer();

        /// <summary>
        /// Static, so these flags are shared by every MainWindow instance and by the rest of the
        /// process.
        /// </summary>
        private static bool isDebugMode = false;
        public static bool IsTrialMode = false;

        public MainWindow()
        {
            // Must run first, so that named elements and resources such as the MoveStart
            // storyboard exist before anything below uses them.
            InitializeComponent();

            double width = System.Windows.SystemParameters.PrimaryScreenWidth;
            double height = System.Windows.SystemParameters.PrimaryScreenHeight;

            this.WindowStartupLocation = WindowStartupLocation.Manual;

            // Screens wider than 435 put the window 345 units from the right edge; a 1920-wide
            // screen gives Left = 1575. Narrower screens pin it to the left edge.
            if (width > 435)
                this.Left = width - 345;
            else
                this.Left = 0;
            // FindResource throws if no MoveStart resource is found. The Completed handler is
            // attached before Begin so that it runs when the slide-in finishes.
            Storyboard sbMoveStart = (Storyboard)this.FindResource("MoveStart");
            sbMoveStart.Completed += new EventHandler(OnMoveStartCompleted);
            sbMoveStart.Begin();

            LoadTools();

            try
            {
                // The field initializer already built a messenger. That instance is stopped and
                // replaced with one whose MessageReceived reloads tools and whose Disconnected
                // calls RestartTcpMessenger.
                if (tcpMessenger.ClientSocket == null)
                {
                    tcpMessenger.Stop();

                    tcpMessenger = new TcpMessenger();
                    tcpMessenger.MessageReceived += new TcpMessenger.MessageReceivedHandler(LoadTools);
                    tcpMessenger.Disconnected += new TcpMessenger.DisconnectedHandler(RestartTcpMessenger);
                    tcpMessenger.StartServer();
                }

            }
            catch (Exception ex)
            {
                // A failure to start the server is logged and the messenger is stopped; the
                // constructor then goes on without it.
                ErrorLogger.GetInstance().LogException(ex);
                if (tcpMessenger != null)
                {
                    tcpMessenger.Stop();
                }
            }

            // LoadWorks runs on a thread-pool task and moves its UI update onto the UI thread
            // through Dispatcher.Invoke.
            Task.Factory.StartNew(() =>
            {
                LoadWorks();
            });

            // StartRefreshTimer parses an interval from settings with int.Parse. A missing or
            // non-numeric value throws out of the constructor.
            StartRefreshTimer();

            // Binds ApplicationCommands.Open to ShowAbout; OnOpenCanExecute always reports it as
            // executable.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, new ExecutedRoutedEventHandler(OnOpenExecuted), new CanExecuteRoutedEventHandler(OnOpenCanExecute)));
        }

        public ToolKits GetToolKits()
        {
            return toolKits;
        }

        public void SetToolKits(ToolKits value)
        {
            toolKits = value;
        }

        private List<Tool> GetTools()
        {
            // Returns an empty list when Tools is null. GetToolKits() is dereferenced, so toolKits
            // must already be set when this is called.
            return GetToolKits().Tools != null ? GetToolKits().Tools : new List<Tool>();
        }

        private ObservableCollection<Tool> GetDevelopers()
        {
            // Each call builds a new ObservableCollection from the current Developers items.
            // Adding to or removing from the result does not change ToolKits.Developers;
            // GetRecommends works the same way.
            return GetToolKits().Developers != null ? new ObservableCollection<Tool>(GetToolKits().Developers) : new ObservableCollection<Tool>();
        }

        private ObservableCollection<Tool> GetRecommends()
        {
            return GetToolKits().Recommends != null ? new ObservableCollection<Tool>(GetToolKits().Recommends) : new ObservableCollection<Tool>();
        }

        private void SetTools(List<Tool> menus)
        {
            // Stores the caller's list reference itself, so later changes to that list show
            // through GetToolList and SyncLocalWorksListState.
            tools = menus;
        }

        private List<Tool> GetToolList()
        {
            return tools;
        }

        private List<Notice> GetNotices()
        {
            return notices;
        }

        private void OnOpenExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ShowAbout();
        }

        private void OnOpenCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Runs on the messenger's Disconnected event and rebuilds only when ClientSocket is null.
        /// The new instance subscribes the same two handlers, so later disconnects restart it
        /// again.
        /// </summary>
        private void RestartTcpMessenger()
        {
            if (tcpMessenger.ClientSocket == null)
            {
                tcpMessenger.Stop();

                tcpMessenger = new TcpMessenger();
                tcpMessenger.MessageReceived += new TcpMessenger.MessageReceivedHandler(LoadTools);
                tcpMessenger.Disconnected += new TcpMessenger.DisconnectedHandler(RestartTcpMessenger);
                tcpMessenger.StartServer();
            }
        }

        public void NotifyLoaded()
        {
            // Slot 0 of the array is always this window. Members with parameters put them in the
            // following slots in declaration order.
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        public void LoadTools()
        {
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        /// <summary>
        /// The slide-in has finished; UpdateView runs first, then RefreshLayout.
        /// </summary>
        private void OnMoveStartCompleted(object sender, EventArgs e)
        {
            UpdateView();
            RefreshLayout();
        }

        private System.Drawing.Bitmap ComposeBitmap(System.Drawing.Bitmap[] bitmaps)
        {

            object[] objs = new object[2];
            objs[0] = this;
            objs[1] = bitmaps;
            // The object from SourceStatus is cast to Bitmap. A null result passes through, while
            // a non-Bitmap result throws InvalidCastException.
            return (System.Drawing.Bitmap)ResourceHost.GetLogger().SourceStatus(ResourceHost.GetResourceStream(), "", objs);
        }

        private void RefreshView()
        {
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        public void UpdateView()
        {
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        private void ShowDetails()
        {
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        private void HideDetails()
        {
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        private void ReloadNotices()
        {
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        private void OnToolTagMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Navigate is called only when the tag holds non-blank text, and true is passed as its
            // second argument.
            if (toolTagBlock.Tag != null && !string.IsNullOrWhiteSpace(toolTagBlock.Tag.ToString()))
            {
                Navigate(toolTagBlock.Tag.ToString(), true);
            }
        }

        private void RefreshLayout()
        {
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        private void OnHideSearchHintClick(object sender, RoutedEventArgs e)
        {
            searchHintBar.Visibility = Visibility.Collapsed;
        }

        private void OnToggleSidePanelClick(object sender, RoutedEventArgs e)
        {
            // HostWindow is set on every click, before the visibility flips. Unlike
            // ToggleSidePanel, this handler does not resize or move the window.
            sidePanelController.HostWindow = this;

            if (this.sidePanel.Visibility == Visibility.Collapsed)
                this.sidePanel.Visibility = Visibility.Visible;
            else
                this.sidePanel.Visibility = Visibility.Collapsed;
        }

        public void AnimateSidePanelTo(int index)
        {
            ThicknessAnimation animation = new ThicknessAnimation();
            // The target left margin is the current left margin plus index × 605. With a left
            // margin of 0 and index −1, the target is −605. Because the current margin is read at
            // call time, repeated calls add up.
            animation.To = new Thickness(this.sidePanel.Margin.Left + index * 605, this.sidePanel.Margin.Top, this.sidePanel.Margin.Right, this.sidePanel.Margin.Bottom);
            animation.Duration = new Duration(TimeSpan.Parse("0:0:0.3"));
            this.sidePanel.BeginAnimation(Grid.MarginProperty, animation);
        }

        public void NotifyEvent(string eventName)
        {
            object[] objs = new object[2];
            objs[0] = this;
            objs[1] = eventName;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        private void OnRoutedClick(object sender, RoutedEventArgs e)
        {
            object[] objs = new object[3];
            objs[0] = this;
            objs[1] = sender;
            objs[2] = e;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        public void ToggleSidePanel()
        {
            sidePanelController.HostWindow = this;
            if (sidePanel.Visibility == Visibility.Collapsed)
            {
                // Opening: the event is reported and tasks are loaded before the panel becomes
                // visible.
                NotifyEvent("ShowKeyword");

                sidePanelController.LoadTasks();
                // Widens the window only when it is not already 1000 wide, and shifts it 345 to
                // the left; the guard stops repeated opens from moving it further.
                if (this.Width != 1000)
                {
                    this.Width = 1000;
                    mainWindow.Left -= 345;
                }
                sidePanel.Visibility = Visibility.Visible;
                sidePanelController.Visibility = Visibility.Visible;
            }
            else
            {
                // Closing always sets the width to 310 and shifts the window 345 to the right,
                // with no width check.
                this.Width = 310;
                mainWindow.Left += 345;
                sidePanel.Visibility = Visibility.Collapsed;
                sidePanelController.Visibility = Visibility.Collapsed;
            }
        }

        private void OnShowEmptyWindowClick(object sender, RoutedEventArgs e)
        {
            EmptyWindow window;
            try
            {
                //显示新窗口
                window = new EmptyWindow();
                window.Owner = this;
                window.ShowActivated = true;
                window.Show();
            }
            catch (Exception)
            {
                // Any exception while creating or showing the window is swallowed, and no window
                // appears.
                window = null;
            }
        }

        private void OnWindowMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Stores the window's current rectangle in windowRect at each mouse press.
            WindowHelper.GetWindowRect(out windowRect);
        }

        public double GetScrollOffset()
        {
            return pendingOffset;
        }

        public void SetScrollOffset(double yOffset)
        {
            pendingOffset = yOffset;
        }

        private void OnMouseEnterShow(object sender, MouseEventArgs e)
        {
            if (!isHidden)
                return;

            // Only a tucked window reacts. Setting Top to −5 brings it back down just below the
            // screen edge and drops Topmost.
            Top = -5;
            Topmost = false;
            isHidden = false;//限制缩回条功能的操作，用户操作窗口不进行处理
        }

        private void OnMouseLeaveHide(object sender, MouseEventArgs e)
        {
            if (isHidden)
                return;

            // Tucks only when the window sits within 20 units of the top. The old Top is saved,
            // then the window is raised so that one unit stays visible; with ActualHeight 600, Top
            // becomes −599.
            if (Top <= 20)
            {
                this.SetScrollOffset(Top);
                this.Top = -this.ActualHeight + 1;
                this.Topmost = true;

                isHidden = true;//恢复缩回条功能

            }
        }

        private void ClearSearch()
        {
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        private void SelectNextTool()
        {
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        private void SelectPreviousTool()
        {
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        private void OpenToolFolder()
        {
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        private void CheckForUpdates()
        {
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        private void StartUpdateTimer()
        {
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        private void SyncFavorites()
        {
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        private void ExportHistory()
        {
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        private void RunTool(Tool tool)
        {
            object[] objs = new object[2];
            objs[0] = this;
            objs[1] = tool;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        private void SearchTools(string keyword)
        {
            object[] objs = new object[2];
            objs[0] = this;
            objs[1] = keyword;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        private void ShowAbout()
        {
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        private void ShowHelp()
        {
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        private string GetLocalizedText(string key)
        {
            object[] objs = new object[2];
            objs[0] = this;
            objs[1] = key;
            return (string)ResourceHost.GetLogger().SourceStatus(ResourceHost.GetResourceStream(), "", objs);
        }

        private void ResetLayout()
        {
            object[] objs = new object[1];
            objs[0] = this;
            ResourceHost.GetLogger().DefaultSource(ResourceHost.GetResourceStream(), "", objs);
        }

        public void InvokeOnUiThread()
        {
            // Dispatcher.Invoke blocks the calling thread until UpdateView has run on the UI
            // thread; when called from the UI thread it runs at once.
            this.Dispatcher.Invoke(new Action(UpdateView));
        }

        private void ShowNextNotices()
        {
            string url = string.Empty;
            // The second line is computed from the first line's new text, so the two lines show
            // consecutive notices. With one notice both lines match; with none both are null.
            firstNoticeText.Text = FindNextNotice(firstNoticeText.Text, out url);
            firstNoticeText.ToolTip = firstNoticeText.Text;
            firstNoticeText.Tag = url;
            secondNoticeText.Text = FindNextNotice(firstNoticeText.Text, out url);
            secondNoticeText.ToolTip = secondNoticeText.Text;
            secondNoticeText.Tag = url;
        }

        private void OnNoticeMouseDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock textBlock = sender as TextBlock;
            if (textBlock.Tag != null && !string.IsNullOrWhiteSpace(textBlock.Tag.ToString()))
            {
                Navigate(textBlock.Tag.ToString(), true);
            }
        }

        private void StartScrollAnimation()
        {
            // Clearing first keeps exactly one animation in the storyboard per timer tick. The
            // animation moves the notice text from 0 to −32 over a duration read from
            // ResourceStrings, on a target and property also read from there.
            scrollStoryboard.Children.Clear();
            DoubleAnimation animation = new DoubleAnimation();
            animation.From = 0;
            animation.To = -32;
            animation.Duration = new Duration(TimeSpan.Parse(ResourceStrings.GetString(1161753510)));
            animation.Completed += new EventHandler(OnScrollAnimationCompleted);
            scrollStoryboard.Children.Add(animation);
            Storyboard.SetTargetName(animation, ResourceStrings.GetString(1161753514));
            Storyboard.SetTargetProperty(animation, new PropertyPath(ResourceStrings.GetString(1161753497)));
            scrollStoryboard.Begin();
        }

        /// <summary>
        /// Finds the notice whose Ad_Name equals current and returns the next one, wrapping around.
        /// With notices A, B, C: B gives C, C gives A, and an unknown or null text gives A. A null
        /// or empty list returns null with an empty url. With duplicate names, the first match
        /// wins.
        /// </summary>
        private string FindNextNotice(string current, out string url)
        {
            if (GetNotices() == null || GetNotices().Count == 0)
            {
                url = string.Empty;
                return null;
            }

            Notice found = null;
            foreach (Notice notice in GetNotices())
            {
                if (current == notice.Ad_Name)
                {
                    found = notice;
                    break;
                }
            }

            if (found == null)
            {
                url = GetNotices().First().url;
                return GetNotices().First().Ad_Name;
            }

            int index = GetNotices().IndexOf(found);
            if (index < GetNotices().Count - 1)
            {
                url = GetNotices()[index + 1].url;
                return GetNotices()[index + 1].Ad_Name;
            }

            url = GetNotices().First().url;
            return GetNotices().First().Ad_Name;
        }

        private void StartRefreshTimer()
        {
            // The interval is parsed once and captured by the tick lambda, so later settings
            // changes do not affect it. The timer is created only once.
            int interval = int.Parse(AppSession.Settings[ResourceStrings.GetString(1161753457)]);
            if (refreshTimer == null)
            {
                refreshTimer = new DispatcherTimer();
                refreshTimer.Tick += (sender, e) => OnRefreshTimerTick(interval);
                // With a 10-second tick, tasks load every interval × 10 seconds; for example, an
                // interval of 6 means once a minute.
                refreshTimer.Interval = TimeSpan.FromMilliseconds(10000);
                refreshTimer.Start();
            }
        }

        public void QueueBackgroundWork()
        {
            // DoBackgroundWork runs on a thread-pool thread and calls RunHoverLoop there, off the
            // UI thread.
            ThreadPool.QueueUserWorkItem(new WaitCallback(DoBackgroundWork));
        }

        private void StartNoticeTimer()
        {
            if (noticeTimer == null)
            {
                noticeTimer = new DispatcherTimer();
                noticeTimer.Tick += new EventHandler(OnNoticeTimerTick);
                noticeTimer.Interval = TimeSpan.FromMilliseconds(3000);
                noticeTimer.Start();
            }
        }

        private void LoadAutoStartSetting()
        {
            // Reads the auto-start value from the INI file. An empty value turns auto-start off
            // and writes a default value back. Any other value goes through
            // StringExtention.ToBool.
            string value = IniFileHelper.ReadFileKeyContent(ResourceStrings.GetString(1161745571), ResourceStrings.GetString(1161745451), AppConfig.IniFilePath);
            if (value == string.Empty)
            {
                isAutoStartEnabled = false;
                IniFileHelper.WriteFileKeyContent(ResourceStrings.GetString(1161745571), ResourceStrings.GetString(1161745451), ResourceStrings.GetString(1161753448), AppConfig.IniFilePath);
            }
            else
            {
                isAutoStartEnabled = StringExtention.ToBool(value);
            }

            if (isAutoStartEnabled)
            {
                // StartNew with a Func<Task> produces a nested task; nothing here waits for it or
                // reads its result.
                Task.Factory.StartNew(new Func<Task>(RunAutoStartAsync));
            }
        }

        private void OnThemeButtonClick(object sender, RoutedEventArgs e)
        {
            // The button's text decides the direction. Each branch swaps the text, writes the
            // matching theme value to the INI file and applies the theme through ThemeManager,
            // after which ShowDetails runs.
            if (themeButton.Content.ToString() == ResourceStrings.GetString(1161743156))
            {
                themeButton.Content = ResourceStrings.GetString(1161743171);
                IniFileHelper.WriteFileKeyContent(ResourceStrings.GetString(1161745571), ResourceStrings.GetString(1161745563), ResourceStrings.GetString(1161745546), AppConfig.IniFilePath);
                ThemeManager.SetThemeName(ResourceStrings.GetString(1161745420));
            }
            else
            {
                themeButton.Content = ResourceStrings.GetString(1161743156);
                IniFileHelper.WriteFileKeyContent(ResourceStrings.GetString(1161745571), ResourceStrings.GetString(1161745563), ResourceStrings.GetString(1161743138), AppConfig.IniFilePath);
                ThemeManager.SetThemeName(ResourceStrings.GetString(1161745917));
            }
            ShowDetails();
        }

        private void OnRefreshClick(object sender, RoutedEventArgs e)
        {
            // CheckForUpdates, StartUpdateTimer and SyncFavorites are started on thread-pool
            // tasks, so their work begins off the UI thread.
            Task.Factory.StartNew(new Action(CheckForUpdates));
        }

        private void OnEmptyClick(object sender, RoutedEventArgs e)
        {
        }

        private void OnUpdateClick(object sender, RoutedEventArgs e)
        {
            Task.Factory.StartNew(new Action(StartUpdateTimer));
        }

        private void OnHistoryClick(object sender, RoutedEventArgs e)
        {
            Task.Factory.StartNew(new Action(SyncFavorites));
        }

        /// <summary>
        /// TCP 收到的消息交给 App2 保存，再在界面线程重新加载工具
        /// </summary>
        public void LoadTools(string message)
        {
            ((App2)Application.Current).SetPendingMessage(message);
            // Called on the messenger's thread. The message is stored before the blocking Invoke,
            // so it is already in place when LoadTools runs on the UI thread.
            Dispatcher.Invoke(new Action(LoadTools));
        }

        /// <summary>
        /// 显示或隐藏设置面板及其遮罩
        /// </summary>
        public void ShowSettingsPanel(bool isShow)
        {
            settingsPanel.Visibility = isShow ? Visibility.Visible : Visibility.Collapsed;
            // The mask always takes the panel's new visibility.
            settingsMask.Visibility = settingsPanel.Visibility;
        }

        /// <summary>
        /// 记下登录状态，并把本地的工具列表存入历史文件
        /// </summary>
        private void SyncLocalWorksListState(bool isLoggedIn)
        {
            this.isLoggedIn = isLoggedIn;
            // Saves the tools field (GetToolList), not ToolKits.Tools.
            ToolRepository.SaveHistory(GetToolList());
        }

        /// <summary>
        /// 连接服务器取名人作品（一次取全部，界面每次显示 20 个）
        /// </summary>
        private async void LoadWorks()
        {
            // Passes "100", the session's UserId and the RequestToolsUrl setting. If UserId holds
            // null, ToString throws. The result is stored before ShowAllWorks runs on the UI
            // thread.
            worksViewResult = await ToolRepository.GetWorksView("100", AppSession.Values["UserId"].ToString(), AppSession.Settings["RequestToolsUrl"]);
            Dispatcher.Invoke(new Action(() => ShowAllWorks(null, null)));
        }

        /// <summary>
        /// 每 interval 次计时（10 秒一次）检查一次最新任务，有新任务时提醒
        /// </summary>
        private void OnRefreshTimerTick(int interval)
        {
            // With interval 3, ticks one and two return early; the third resets the count and
            // loads tasks.
            refreshCount++;
            if (refreshCount < interval)
            {
                return;
            }
            refreshCount = 0;
            sidePanelController.HostWindow = this;
            sidePanelController.LoadTasks();
        }

        private void DoBackgroundWork(object state)
        {
            RunHoverLoop();
        }

        private void OnNoticeTimerTick(object sender, EventArgs e)
        {
            StartScrollAnimation();
        }

        /// <summary>
        /// 公告滚过一行后换上后面的公告，回到原位
        /// </summary>
        private void OnScrollAnimationCompleted(object sender, EventArgs e)
        {
            ShowNextNotices();
            // Stop runs after the text swap and returns the animated property to its base value,
            // so the new text appears back in place.
            scrollStoryboard.Stop();
        }

        /// <summary>
        /// 开机自动启动：登记到当前用户的 Run 项
        /// </summary>
        private async Task RunAutoStartAsync()
        {
            // CreateSubKey opens the current user's Run key, creating it if absent. The ToolBox
            // value is written with the process path, replacing any earlier value. The using block
            // disposes the key. The method has no await, so it runs synchronously.
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
            {
                key.SetValue("ToolBox", Environment.ProcessPath);
            }
        }

        /// <summary>
        /// 鼠标停在工具行上：在旁边显示该工具的提示
        /// </summary>
        private void OnHoverElapsed()
        {
            // hoveredItem is expected to be a ListBoxItem inside a ListBox. The developers,
            // recommends and all-tools lists use their own offsets, and any other list uses the
            // favorites offset. The popup gets the item count, the item's index, that offset and
            // the item's Tool.
            ListBoxItem item = hoveredItem as ListBoxItem;
            ListBox list = ItemsControl.ItemsControlFromItemContainer(item) as ListBox;
            double offset = list == developersListBox ? developersScrollOffset : list == recommendsListBox ? recommendsScrollOffset : list == allToolsListBox ? allToolsScrollOffset : favoritesScrollOffset;
            toolPopup.ShowBesideItem(this, list.Items.Count, list.ItemContainerGenerator.IndexFromContainer(item), offset, item.Content as Tool);
        }
    }
}
