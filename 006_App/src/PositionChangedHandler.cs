/// <summary>
/// Parameterless void callback, with the same shape as BrowserWindow.CenterOnScreen.
/// </summary>
public delegate void PositionChangedHandler();
