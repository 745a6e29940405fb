/*
 * Provides a pager with first, previous, next, last and jump-to buttons. Each button sends its
 * target page through PageJumping. PageJumping checks the page against 1..TotalPage and updates
 * which buttons are enabled. It then raises the bubbling GotoPage routed event carrying that page,
 * and only then stores it in CurrentPage. Changes to TotalPage or PerPage re-run that path for the
 * current page, so button states and listeners catch up.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BrineNix.Material.Control
{
	/// <summary>
	/// Interaction logic for PagingBarView.xaml
	/// </summary>
	public partial class PagingBarView : UserControl
	{
		public static readonly RoutedEvent GotoPageEvent =
				EventManager.RegisterRoutedEvent("GotoPage", RoutingStrategy.Bubble, typeof(EventHandler<GotoPageRoutedEventArgs>), typeof(PagingBarView));

		public event RoutedEventHandler GotoPage
		{
			add { this.AddHandler(GotoPageEvent, value); }
			remove { this.RemoveHandler(GotoPageEvent, value); }
		}

		/// <summary>
		/// Page is set on the args before raising, so handlers further up the tree read the
		/// requested page from them.
		/// </summary>
		public void RaiseGotoPageEvent(int page)
		{
			var newEventArgs = new GotoPageRoutedEventArgs(PagingBarView.GotoPageEvent, this);
			newEventArgs.Page = page;
			RaiseEvent(newEventArgs);
		}

		public static readonly DependencyProperty TotalPageProperty =
				DependencyProperty.Register("TotalPage", typeof(int), typeof(PagingBarView), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender, OnPageChanged));

		public int TotalPage
		{
			get { return (int)base.GetValue(TotalPageProperty); }
			set { base.SetValue(TotalPageProperty, value); }
		}

		public static readonly DependencyProperty CurrentPageProperty =
				DependencyProperty.Register("CurrentPage", typeof(int), typeof(PagingBarView), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));

		public int CurrentPage
		{
			get { return (int)base.GetValue(CurrentPageProperty); }
			set { base.SetValue(CurrentPageProperty, value); }
		}

		public static readonly DependencyProperty PerPageProperty =
				DependencyProperty.Register("PerPage", typeof(int), typeof(PagingBarView), new FrameworkPropertyMetadata(20, FrameworkPropertyMetadataOptions.AffectsRender, OnPageChanged));

		public int PerPage
		{
			get { return (int)base.GetValue(PerPageProperty); }
			set { base.SetValue(PerPageProperty, value); }
		}

		#region 指定页面Dependency属性
		/// <summary>
		/// Holds the page entered for a direct jump; the jump button sends it through the same
		/// range check as the other buttons.
		/// </summary>
		public static readonly DependencyProperty JumpingPageProperty =
				DependencyProperty.Register("JumpingPage", typeof(int), typeof(PagingBarView), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));

		public int JumpingPage
		{
			get { return (int)base.GetValue(JumpingPageProperty); }
			set { base.SetValue(JumpingPageProperty, value); }
		}
		#endregion

		static PagingBarView()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PagingBarView), new FrameworkPropertyMetadata(typeof(PagingBarView)));
		}

		public PagingBarView()
		{
			InitializeComponent();
		}

		#region Page跳转逻辑
		private void StartBtn_Click(object sender, RoutedEventArgs e)
		{
			this.PageJumping(1);
		}

		private void PervBtn_Click(object sender, RoutedEventArgs e)
		{
			this.PageJumping(this.CurrentPage - 1);
		}

		private void JumpingBtn_Click(object sender, RoutedEventArgs e)
		{
			this.PageJumping(this.JumpingPage);
		}

		private void NextBtn_Click(object sender, RoutedEventArgs e)
		{
			this.PageJumping(this.CurrentPage + 1);
		}

		private void EndBtn_Click(object sender, RoutedEventArgs e)
		{
			this.PageJumping(this.TotalPage);
		}

		/// <summary>
		/// The event is raised before CurrentPage is assigned, so inside a handler CurrentPage
		/// still holds the previous page. An out-of-range page returns silently and changes
		/// nothing.
		/// </summary>
		private void PageJumping(int jumpingPage)
		{
			if (!ValidPage(jumpingPage))
			{
				return;
			}
			this.RaiseGotoPageEvent(jumpingPage);
			this.CurrentPage = jumpingPage;
		}

		/// <summary>
		/// Besides checking the range, this sets the buttons' enabled state as a side effect. With
		/// TotalPage 5, page 1 disables first and previous, page 5 disables next and last, and page
		/// 3 enables all four; with TotalPage 1, page 1 disables all four.
		/// </summary>
		private bool ValidPage(int jumpingPage)
		{
			bool result = false;
			if (jumpingPage <= this.TotalPage && jumpingPage >= 1)
			{
				if (jumpingPage == 1)
				{
					this.startBtn.IsEnabled = false;
					this.pervBtn.IsEnabled = false;
				}
				else
				{
					this.startBtn.IsEnabled = true;
					this.pervBtn.IsEnabled = true;
				}

				if (jumpingPage == this.TotalPage)
				{
					this.nextBtn.IsEnabled = false;
					this.endBtn.IsEnabled = false;
				}
				else
				{
					this.nextBtn.IsEnabled = true;
					this.endBtn.IsEnabled = true;
				}
				result = true;
			}
			return result;
		}
		#endregion

		#region 当页数属性改变的时候重新跳转到当前页
		/// <summary>
		/// If CurrentPage is 3 and TotalPage becomes 10, GotoPage is raised again for page 3. With
		/// the default CurrentPage of 0, or a CurrentPage above a reduced TotalPage, the check
		/// fails, so nothing is raised and the buttons keep their state.
		/// </summary>
		private static void OnPageChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue == null)
			{
				return;
			}
			PagingBarView view = sender as PagingBarView;
			switch (e.Property.Name)
			{
				case "TotalPage":
				case "PerPage":
					view.PageJumping(view.CurrentPage);
					break;
				default:
					break;
			}
		}
		#endregion
	}
}
