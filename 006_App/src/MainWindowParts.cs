using System.Windows.Controls;

// Parts of the main window that its XAML places and its hidden bodies fill.

public sealed class SidebarPanel : StackPanel
{
}

public sealed class FilterPanel : StackPanel
{
}

public sealed class ResultsPanel : StackPanel
{
}

public sealed class ToolKitsContext
{
}

public sealed class IpcHelper
{
}

public sealed class LoginHelper
{
}

public sealed class DataLoader
{
}

public sealed class CacheHelper
{
}

public enum ViewMode
{
}

public sealed class FileResult
{
}

public sealed class FileDetails
{
}

/// <summary>
/// 公告：标题与链接
/// </summary>
public sealed class Notice
{
    public string Ad_Name { get; set; }
    public string url { get; set; }
}
