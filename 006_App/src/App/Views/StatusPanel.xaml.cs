/*
 * Sorts tasks into three lists by status, and keeps a reading row and a news-notice time in the
 * app ini file. LoadTasks queues ReloadTasks on the thread pool. ReloadTasks fetches the task list
 * from the configured URL, then returns to the UI thread through the dispatcher. There it stores
 * the result, hides the loading indicator, decides whether to raise the news notice on the host
 * window, and refills the lists. HostWindow must be set before a button is clicked or a fetch
 * succeeds, because those paths call into it. The other handlers step the reading row, scroll the
 * view and open pages in the default handler.
 */
#region using

using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Threading;
using System.IO;
using BrineNix.ToolBox.Common;
using BrineNix.ToolBox.Model.Repository;
using BrineNix.ToolBox.Model.Data;
using System.Windows.Input;

#endregion

namespace App.Views
{
    /// <summary>
    /// StatusPanel.xaml 的交互逻辑
    /// </summary>
    public sealed partial class StatusPanel : UserControl
    {
        #region Instance Fields

        /// <summary>
        /// 阅读行数
        /// </summary>
        public int ReadRow;

        /// <summary>
        /// 所属主窗口
        /// </summary>
        public MainWindow HostWindow;

        /// <summary>
        /// 任务结果数据
        /// </summary>
        private BrineNix.ToolBox.Model.Data.TasksResult _tasksResult;

        /// <summary>
        /// 变量用于判断是否正在更新任务
        /// </summary>
        private bool _updating = false;

        /// <summary>
        /// 滚动条 之前的值
        /// </summary>
        private double _oldScrollValue = 0;
        #endregion

        #region Constructors

        /// <summary>
        /// 构造函数
        /// </summary>
        public StatusPanel()
        {
            // ReadRow starts at -1 so that it has a value even if Init cannot parse the stored
            // row; Init overwrites it when parsing succeeds.
            InitializeComponent();
            ReadRow = -1;
            Init();
            // The loading indicator is shown now and hidden by HideLoading once a fetch ends,
            // whether it succeeds or fails.
            Loading.Visibility = System.Windows.Visibility.Visible;

            // 因为现在第一次使用的时候，没有默认显示，所以直接隐藏控件
            this.Visibility = System.Windows.Visibility.Collapsed;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// 切换侧栏 按钮 点击事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        private void ToggleSidePanelButtonClick(object sender, RoutedEventArgs e)
        {
            // HostWindow is not set in this class, so it must be assigned before this button can
            // be used.
            HostWindow.ToggleSidePanel();
        }

        /// <summary>
        /// 跳转到 上一行 事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        private void LastRowButtonClick(object sender, RoutedEventArgs e)
        {
            // Stepping back is allowed only from row 1 or 0, so the row can only move 1 → 0 → -1.
            // A click at -1, or at any other stored value, does nothing.
            if (ReadRow != 1 && ReadRow != 0)
            {
                return;
            }

            // The field is changed first because SetWhichRow writes the ReadRow field itself.
            ReadRow--;
            SetWhichRow(ReadRow);

            // 移动侧栏
            HostWindow.AnimateSidePanelTo(-1);
        }

        /// <summary>
        /// 跳转到 下一行 事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        private void NextRowButtonClick(object sender, RoutedEventArgs e)
        {
            // This mirrors the previous handler: stepping forward is allowed only from -1 or 0, so
            // the row moves -1 → 0 → 1 and then stops.
            if (ReadRow != -1 && ReadRow != 0)
            {
                return;
            }

            // Example: at row 0 a click gives 1, which is saved to the ini file; a second click
            // then returns early.
            ReadRow++;
            SetWhichRow(ReadRow);

            // 移动侧栏
            HostWindow.AnimateSidePanelTo(1);
        }

        /// <summary>
        /// 检查 最新任务 事件
        /// </summary>
        public void LoadTasks()
        {
            // Any exception raised while queuing the work is logged rather than passed to the
            // caller.
            try
            {
                _updating = true;
                if (_tasksResult == null)
                {
                    Loading.Visibility = System.Windows.Visibility.Visible;
                }

                // The fetch runs on a pool thread. All UI changes it makes go back through
                // Dispatcher.Invoke.
                ThreadPool.QueueUserWorkItem(ReloadTasks);
                // The flag is cleared as soon as the work is queued, not when the fetch finishes.
                _updating = false;
            }
            catch (Exception exception)
            {
                ErrorLogger.GetInstance().LogException(exception);
            }
        }

        /// <summary>
        /// 检查最新任务后的回调
        /// </summary>
        public void UpdateLists()
        {
            // 如果已经有数据 && 可视 && 没有更新
            if (_tasksResult == null || Visibility == System.Windows.Visibility.Collapsed || _updating)
            {
                return;
            }

            // FillLists reads _tasksResult, so it needs the null check above. It runs on the
            // control's dispatcher thread, as ItemsSource requires.
            Dispatcher.Invoke(new Action(FillLists));
        }

        /// <summary>
        /// 加载任务列表（线程方法）
        /// </summary>
        /// <param name="state">参数</param>
        private async void ReloadTasks(object state)
        {
            // Only the RequestToolsUrl setting decides where the tasks come from.
            TasksResult result = await ToolRepository.GetTaskList(AppSession.Settings["RequestToolsUrl"]);

            // 如果请求失败
            if (result == null || result.Data == null)
            {
                // 隐藏加载中
                Dispatcher.Invoke(new Action(HideLoading));
                // On failure the previous _tasksResult is kept, so the lists keep whatever they
                // last showed.
                _updating = false;
                return;
            }

            // Each step below touches the control or HostWindow, so all of them run on the UI
            // thread, in this order.
            Dispatcher.Invoke(new Action(() =>
            {
                _tasksResult = result;

                // 设置滚动前的位置
                _oldScrollValue = scroll.VerticalOffset;

                HideLoading();
                // CheckShowAlarm runs before the lists are filled, and it runs even while the
                // control is collapsed.
                CheckShowAlarm(_tasksResult.Data);
                // UpdateLists is called from within the dispatcher callback. It still skips the
                // fill when the control is collapsed.
                UpdateLists();
            }));
        }

        /// <summary>
        /// 检查是否可以显示资讯的提示窗口
        /// </summary>
        /// <param name="tasks">任务列表</param>
        private void CheckShowAlarm(System.Collections.Generic.List<BrineNix.ToolBox.Model.Data.TaskDetails> tasks)
        {
            try
            {
                // When the ini file is missing, the key is created with the value "0", which the
                // next branch treats as "never shown".
                if (File.Exists(AppConfig.AppIniFile) == false)
                {
                    BrineNix.ToolBox.Common.IniFileHelper.WriteFileKeyContent("App", "NewsAlarmTime", "0", AppConfig.AppIniFile);
                }

                string time = BrineNix.ToolBox.Common.IniFileHelper.ReadFileKeyContent("App", "NewsAlarmTime", AppConfig.AppIniFile);
                // The value "0" or an empty value means no notice time has been stored, so the
                // notice is raised without comparing dates.
                if (time == "0" || time == string.Empty)
                {
                    // 如果是初时化时间的话，则直接弹出即可
                    HostWindow.NotifyEvent("on");
                }
                else
                {
                    // 如果是上次弹出时间

                    // 转换成时间
                    DateTime lastAlarmTime = DateTime.Parse(time);

                    // 获得最大的时间

                    var newest = (from m in tasks orderby m.CreateTime descending select m).FirstOrDefault();

                    // With an empty task list there is no newest item, so no notice is raised.
                    if (newest == null)
                    {
                        return;
                    }

                    // 如果最大的时间大于自动保存的时间，则弹出气泡
                    if (newest.CreateTime > lastAlarmTime)
                    {
                        // The notice is raised only when a task is strictly newer than the stored
                        // time. An equal time does not raise it.
                        HostWindow.NotifyEvent("on");
                    }
                }
            }
            catch
            {
                // Any failure, such as a stored time that does not parse, resets the key to "0"
                // and raises the notice anyway. The next check will then take the "0" path.
                BrineNix.ToolBox.Common.IniFileHelper.WriteFileKeyContent("App", "NewsAlarmTime", "0", AppConfig.AppIniFile);
                HostWindow.NotifyEvent("on");
            }
        }

        /// <summary>
        /// 从文件加载目前阅读行
        /// </summary>
        private void Init()
        {
            try
            {
                if (File.Exists(AppConfig.AppIniFile) == false)
                {
                    BrineNix.ToolBox.Common.IniFileHelper.WriteFileKeyContent("App", "TextRead", "0", AppConfig.AppIniFile);
                }

                // A non-numeric value makes int.Parse throw. The catch below then stores "0" in
                // the file, while ReadRow keeps the -1 set by the constructor.
                ReadRow = int.Parse(BrineNix.ToolBox.Common.IniFileHelper.ReadFileKeyContent("App", "TextRead", AppConfig.AppIniFile));
            }
            catch
            {
                // Only the file is reset here; the field is left unchanged.
                BrineNix.ToolBox.Common.IniFileHelper.WriteFileKeyContent("App", "TextRead", "0", AppConfig.AppIniFile);
            }
        }

        /// <summary>
        /// 保存目前阅读行号
        /// </summary>
        /// <param name="row"></param>
        private void SetWhichRow(int row)
        {
            // The ReadRow field is stored, not the row parameter. Both callers pass ReadRow
            // itself, so the two values are the same.
            BrineNix.ToolBox.Common.IniFileHelper.WriteFileKeyContent("App", "TextRead", ReadRow.ToString(), AppConfig.AppIniFile);
        }

        /// <summary>
        /// 客服图标 点击事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        private void ServiceIconClick(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://chat32.live800.com/live800/chatClient/text.jsp?companyID=YOUR_COMPANY_ID&jid=YOUR_JID&skillId=-1");
        }

        /// <summary>
        /// 滚动条 滚动后的事件
        /// </summary>
        /// <param name="sender">控件</param>
        /// <param name="e">参数</param>
        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // OriginalSource can be an inner ScrollViewer. Only a ScrollViewer's offset is
            // recorded.
            ScrollViewer scroll = e.OriginalSource as ScrollViewer;
            if (scroll != null)
            {
                _oldScrollValue = scroll.VerticalOffset;
            }
        }

        /// <summary>
        /// 滚动条 滚动事件
        /// </summary>
        /// <param name="sender">控件</param>
        /// <param name="e">参数</param>
        private void Scroll_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The handler always acts on the named scroll viewer, whatever control raised the
            // event.
            ScrollViewer scroll = this.scroll;
            // 如果滚动条不存在的话
            if (scroll == null)
            {
                return;
            }

            // 获得滚动条的长度
            double step = System.Math.Abs(e.Delta / 2);
            // The step is half the wheel delta, using integer division. A notch of 120 moves 60
            // units, and a notch of -120 also gives a step of 60.
            double offset = 0;

            // 如果是向上滚动
            if (e.Delta > 0)
            {
                // 则用 Math.Max 获得最大值
                offset = System.Math.Max(0, scroll.VerticalOffset - step);
            }
            else
            {
                // 则用 Min   获得最小值
                offset = System.Math.Min(scroll.ScrollableHeight, scroll.VerticalOffset + step);
            }

            // 如果位置有变化
            if (offset != scroll.VerticalOffset)
            {
                // The offset is clamped between 0 and ScrollableHeight. Example: at offset 30,
                // scrolling up gives Max(0, 30 - 60) = 0.
                scroll.ScrollToVerticalOffset(offset);
                // The event is marked handled only when the offset actually moved. At either end
                // the wheel event keeps routing to outer elements.
                e.Handled = true;
            }
        }

        /// <summary>
        /// 推广链接 点击事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        private void PromotionMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://ads.example/400/");
        }

        /// <summary>
        /// 转到活动详情页
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Grid grid = sender as Grid;
            Uri uri;
            // The Tag must parse as an absolute http or https URI. Any other Tag, or a null Tag,
            // makes the click do nothing.
            if (grid != null && grid.Tag != null && Uri.TryCreate(grid.Tag.ToString(), UriKind.Absolute, out uri) &&
                (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                System.Diagnostics.Process.Start(uri.AbsoluteUri);
            }
        }

        /// <summary>
        /// 资讯链接 点击事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        private void NewsMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://news.example/message/index.html");
        }

        /// <summary>
        /// 淘宝专区 点击事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        private void ShopMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://ads.example/shop/");
        }

        /// <summary>
        /// 活动链接 点击事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        private void ActivityMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://ads.example/apu/index.html");
        }
        #endregion

        /// <summary>
        /// 隐藏加载中
        /// </summary>
        private void HideLoading()
        {
            // Hidden keeps the indicator's layout space, which Collapsed would release.
            Loading.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// 按任务状态填充列表
        /// </summary>
        private void FillLists()
        {
            // Status 1, 2 and 3 each fill one list; a task with any other status appears in none.
            // ToList keeps each list as a snapshot of the current data.
            ListNewHandle.ItemsSource = _tasksResult.Data.Where(d => d.TaskStatus == 1).ToList();

            ListRefusedHandle.ItemsSource = _tasksResult.Data.Where(d => d.TaskStatus == 2).ToList();

            ListDoneHandle.ItemsSource = _tasksResult.Data.Where(d => d.TaskStatus == 3).ToList();
        }
    }
}
