/*
 * Video preview window whose look comes from a template in a separate resource dictionary, applied
 * in the constructor before InitializeComponent. Once loaded, it finds the title bar and window
 * buttons and wires them according to ResizeMode. PlayBtn.IsSelected records playback state, true
 * while the video is paused or stopped, and the play button, clicks on the video, loading and the
 * end of media all update it. A one-second DispatcherTimer, started when the media opens, moves
 * the position slider, while releasing the slider seeks. The timer is stopped when the window
 * closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using BrineNix.Material.Control;
using BrineNix.Material.VisualUtils;

namespace MaterialClient.Views
{
    /// <summary>
    /// Interaction logic for MaterialPreviewView.xaml
    /// 素材预览窗口
    /// </summary>
    public sealed partial class MaterialPreviewView
    {
        /// <summary>
        /// This is the template applied in the constructor, kept so that named parts inside it can
        /// be looked up after loading.
        /// </summary>
        ControlTemplate template_act;

        /// <summary>
        /// The timer is created only on the first MediaOpened and cleared in Window_Closed.
        /// </summary>
        private DispatcherTimer timer;

        readonly ResourceDictionary _rsDic = new ResourceDictionary();
        public MaterialPreviewView()
        {
            FullScreenManager.RepairWpfWindowFullScreenBehavior(this);
            var helper = new WindowBehaviorHelper(this, 4);
            helper.RepairBehavior();
            // The dictionary is merged into Resources before Style and Template are read from it,
            // so resources they refer to can be found from the window.
            this._rsDic.Source = new Uri(@"Views/MaterialPreview/MediaVideoPreviewViewTemplate.xaml", UriKind.Relative);
            this.Resources.MergedDictionaries.Add(_rsDic);
            this.Style = (Style)this._rsDic["MediaVideoPreviewViewStyle"];
            this.Template = template_act = (ControlTemplate)this._rsDic["VideoPreviewViewTemplate"];

            this.Loaded += By_this_Loaded;
            this.WindowState = WindowState.Normal;
            this.WindowStyle = WindowStyle.None;
            this.AllowsTransparency = true;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            InitializeComponent();
        }

        /// <summary>
        /// 窗体模板加载后执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void By_this_Loaded(object sender, RoutedEventArgs e)
        {
            ((Grid)template_act.FindName("WindowTitleGrid", this)).MouseLeftButtonDown += By_MouseLeftButtonDown;

            // FindName with this as the templated parent finds parts only once the template has
            // been applied, which is why these lookups wait for Loaded.
            var maxBtn = ((Button)template_act.FindName("maxBtn", this));
            // CanMinimize wires only minimize and hides maximize, CanResize wires both, and
            // NoResize hides both. CanResizeWithGrip falls to default, leaving both buttons
            // visible but unwired.
            switch (ResizeMode)
            {
                case ResizeMode.CanMinimize:
                    minBtn.Click += By_minBtn_Click;
                    maxBtn.Visibility = Visibility.Collapsed;
                    break;
                case ResizeMode.CanResize:
                    maxBtn.Click += By_maxBtn_Click;
                    minBtn.Click += By_MinBtn_OnClick;
                    break;
                case ResizeMode.NoResize:
                    minBtn.Visibility = Visibility.Collapsed;
                    maxBtn.Visibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }

            closeBtn.Click += By_closeBtn_Click;
            // The handler is registered with handledEventsToo set to true because the slider's own
            // mouse handling marks the button-up event handled, and a normal handler would not run
            // after a drag.
            this.sliderPosition.AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(SliderPosition_MouseButtonUp), true);
        }

        #region Video

        private void Video1_MediaOpened(object sender, RoutedEventArgs e)
        {
            // The slider's range is the clip length in seconds, so slider value and
            // Video1.Position share a unit; a 90-second clip gives a range of 0 to 90.
            this.sliderPosition.Maximum = Video1.NaturalDuration.TimeSpan.TotalSeconds;
            this.sliderPosition.IsEnabled = true;
            // The null check keeps a later MediaOpened from adding a second timer and Tick
            // handler.
            if (this.timer == null)
            {
                this.timer = new DispatcherTimer();
                this.timer.Interval = TimeSpan.FromSeconds(1);
                this.timer.Tick += Timer_Tick;
                this.timer.Start();
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            this.sliderPosition.Value = Video1.Position.TotalSeconds;
        }

        void OnSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }

        private void Video1_MediaEnded(object sender, RoutedEventArgs e)
        {
            // At the end the video is stopped, the slider disabled and PlayBtn marked paused, so
            // the next press takes the Play branch.
            this.Video1.Stop();
            this.sliderPosition.IsEnabled = false;

            this.PlayBtn.IsSelected = true;
        }

        private void Video1_Loaded(object sender, RoutedEventArgs e)
        {
            // Playback starts as soon as the element loads, with PlayBtn marked as playing.
            Video1.Play();
            this.PlayBtn.IsSelected = false;
        }

        /// <summary>
        /// 处理当窗体关闭后时销毁对象资源
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // The dispatcher keeps a running DispatcherTimer referenced, so it is stopped here;
            // otherwise it would keep ticking against the closed window's slider and video.
            if (this.timer != null)
            {
                this.timer.Stop();
                this.timer = null;
            }
            GC.Collect();
        }

        /// <summary>
        /// 进度条拖动后,改变视频当前位置.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SliderPosition_MouseButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The slider's value is read as seconds, as set up in Video1_MediaOpened.
            Video1.Position = TimeSpan.FromSeconds(sliderPosition.Value);
        }

        /// <summary>
        /// 播放/暂停按钮触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlayBtn_OnClick(object sender, RoutedEventArgs e)
        {
            // With a media clock attached, the clock's paused state decides the toggle. Without
            // one, PlayBtn.IsSelected is the only record of the state and is flipped after each
            // Play or Pause. Video1_OnMouseLeftButtonDown repeats this logic, so both controls
            // keep the same state.
            if (Video1.Clock != null)
            {
                if (this.Video1.Clock.IsPaused)
                {
                    Video1.Play();
                    this.PlayBtn.IsSelected = false;
                }
                else
                {
                    Video1.Pause();
                    this.PlayBtn.IsSelected = true;
                }
            }
            else
            {
                if (this.PlayBtn.IsSelected)
                {
                    Video1.Play();
                }
                else
                {
                    Video1.Pause();
                }

                this.PlayBtn.IsSelected = !this.PlayBtn.IsSelected;
            }
        }

        /// <summary>
        /// 点击视频区域控制播放/暂停
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Video1_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Video1.Clock != null)
            {
                if (this.Video1.Clock.IsPaused)
                {
                    Video1.Play();
                    this.PlayBtn.IsSelected = false;
                }
                else
                {
                    Video1.Pause();
                    this.PlayBtn.IsSelected = true;
                }
            }
            else
            {
                if (this.PlayBtn.IsSelected)
                {
                    Video1.Play();
                }
                else
                {
                    Video1.Pause();
                }

                this.PlayBtn.IsSelected = !this.PlayBtn.IsSelected;
            }
        }
        #endregion

        #region Window event

        /// <summary>
        /// 拖动标题栏移动窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void By_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// 最小化按钮触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void By_minBtn_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 最大化/还原按钮触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void By_maxBtn_Click(object sender, RoutedEventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Normal;
            }
            else
            {
                WindowState = WindowState.Maximized;
            }
        }

        /// <summary>
        /// 最小化按钮触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void By_MinBtn_OnClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 关闭按钮触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void By_closeBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion
    }
}
