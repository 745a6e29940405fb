using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;

namespace App.Views
{
	/// <summary>
	/// BrowserHostWindow.xaml 的交互逻辑
	/// </summary>
	public sealed partial class BrowserHostWindow : Window
	{
        /// <summary>
        /// The frame element
        /// </summary>
        private FrameworkElement frameElement;

        /// <summary>
        /// The on browser size changed
        /// </summary>
        private PositionChangedHandler onBrowserSizeChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowserHostWindow"/> class.
        /// </summary>
        /// <param name="element">The element the browser is placed over.</param>
        public BrowserHostWindow(FrameworkElement element)
		{
			InitializeComponent();

			WindowStartupLocation = WindowStartupLocation.CenterOwner;
			frameElement = element;
			// element must already belong to a window. The assert checks this only in debug builds.
			var ownerWindow = Window.GetWindow(element);
			System.Diagnostics.Debug.Assert(ownerWindow != null);

			// Either an owner move or an element resize re-aligns the browser window over the
			// element.
			ownerWindow.LocationChanged += (s, e) => OnSizeChanged();
			frameElement.SizeChanged += (s, e) => OnSizeChanged();

			// Owner can only be set to a window that has been shown, so for a hidden owner both
			// the assignment and Show wait until it becomes visible.
			if (ownerWindow.IsVisible)
			{
				Owner = ownerWindow;
				Show();
			}
			else
			{
				ownerWindow.IsVisibleChanged += (s, e) =>
				{
					if (ownerWindow.IsVisible)
					{
						Owner = ownerWindow;
						Show();
						// Aligns now what the owner's layout before it was shown could not.
						OnSizeChanged();
					}
				};
			}
		}
        /// <summary>
        /// Called when [size changed].
        /// </summary>
       void OnSizeChanged()
        {
            // Until it has its owner this window is not shown and has no handle to move.
            if (Owner == null)
                return;
            // TranslatePoint and ActualWidth/Height are device-independent units, but MoveWindow
            // takes physical pixels, so both are scaled by TransformToDevice. Example at 150%:
            // offset (10,20) and size 200x100 become (15,30) and 300x150.
            var offset = frameElement.TranslatePoint(new System.Windows.Point(), Owner);
            // The size is held as a Point so the same transform can scale it.
            var size = new System.Windows.Point(frameElement.ActualWidth, frameElement.ActualHeight);

            // 开启 高分屏
            var source = (HwndSource)PresentationSource.FromVisual(Owner);
            var target = source.CompositionTarget;
            offset = target.TransformToDevice.Transform(offset);
            size = target.TransformToDevice.Transform(size);


            WindowNative.NativePoint position = new WindowNative.NativePoint(offset);
            // Converts the owner-client offset into the screen coordinates that MoveWindow expects
            // for this top-level window.
            WindowNative.ClientToScreen(source.Handle, ref position);
            var nativeSize = new WindowNative.NativePoint(size);
            WindowNative.MoveWindow(((HwndSource)PresentationSource.FromVisual(this)).Handle, position.X,
                position.Y, nativeSize.X, nativeSize.Y, true);

            // Subscribers run after the move, so they see the new bounds.
            if (onBrowserSizeChanged != null)
                onBrowserSizeChanged();
        }

		/// <summary>
		/// Adds the position changed handler.
		/// </summary>
		/// <param name="sizeChangedHandler">The size changed handler.</param>
		public void AddPositionChanged(PositionChangedHandler sizeChangedHandler)
		{
			PositionChangedHandler currentSizeChangedHandler = onBrowserSizeChanged;
			PositionChangedHandler previousSizeChangedHandler;
			PositionChangedHandler newSizeChangedHandler;
			// Compare-and-swap loop: it retries when another thread replaced the field between the
			// read and the exchange, so no concurrent add is lost.
			do
			{
				previousSizeChangedHandler = currentSizeChangedHandler;
				newSizeChangedHandler =
					(PositionChangedHandler) Delegate.Combine(previousSizeChangedHandler, sizeChangedHandler);
				currentSizeChangedHandler = System.Threading.Interlocked.CompareExchange(
					ref onBrowserSizeChanged, newSizeChangedHandler,
					previousSizeChangedHandler);
			} while (currentSizeChangedHandler != previousSizeChangedHandler);
		}

		/// <summary>
		/// Removes the position changed handler.
		/// </summary>
		/// <param name="sizeChangedHandler">The size changed handler.</param>
		public void RemovePositionChanged(PositionChangedHandler sizeChangedHandler)
		{
			PositionChangedHandler currentSizeChangedHandler = onBrowserSizeChanged;
			PositionChangedHandler previousSizeChangedHandler;
			PositionChangedHandler newSizeChangedHandler;
			// Delegate.Remove drops the last matching entry; a handler that was never added leaves
			// the list unchanged.
			do
			{
				previousSizeChangedHandler = currentSizeChangedHandler;
				newSizeChangedHandler =
					(PositionChangedHandler) Delegate.Remove(previousSizeChangedHandler, sizeChangedHandler);
				currentSizeChangedHandler = System.Threading.Interlocked.CompareExchange(
					ref onBrowserSizeChanged, newSizeChangedHandler,
					previousSizeChangedHandler);
			} while (currentSizeChangedHandler != previousSizeChangedHandler);
		}

        /// <summary>
        /// Gets the web browser.
        /// </summary>
        /// <returns>WebBrowser.</returns>
		public System.Windows.Forms.WebBrowser GetBrowser()
		{
			return Browser;
		}
		/// <summary>
		/// Raises the <see cref="E:Closing" /> event.
		/// </summary>
		/// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
		protected override void OnClosing(CancelEventArgs e)
		{
			// base runs first so Closing handlers can cancel. The owner is closed only when
			// closing proceeds, queued so it runs after this window's close completes.
			base.OnClosing(e);

			if (!e.Cancel)
				Dispatcher.BeginInvoke((Action) CloseOwner);
		}

		/// <summary>
		/// Closes the owner window.
		/// </summary>
		private void CloseOwner()
		{
			Owner.Close();
		}
	}
}
