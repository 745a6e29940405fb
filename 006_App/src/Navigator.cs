using System;
using System.Net.NetworkInformation;
using System.Windows;
using App.Views;

/// <summary>
/// 弹出消息窗口
/// </summary>
public static class Navigator
{
    /// <summary>
    /// 上一个对话框是否被确认
    /// </summary>
    public static bool Confirmed;

    /// <summary>
    /// 网络是否可用
    /// </summary>
    public static bool NetworkStatus
    {
        get { return NetworkInterface.GetIsNetworkAvailable(); }
    }

    /// <summary>
    /// 显示对话框，等待用户关闭
    /// </summary>
    public static void ShowDialog(NotificationKind kind, string message, string caption)
    {
        ShowDialog(kind, message, null, null, caption);
    }

    /// <summary>
    /// 显示带链接的对话框，等待用户关闭；Confirmed 记下是否确认
    /// </summary>
    public static void ShowDialog(NotificationKind kind, string message, string linkUrl, string linkText, string caption)
    {
        MessageWindow window = Create(kind, message, linkUrl, linkText, caption);
        Confirmed = false;
        window.CloseEvent += (sender, e) => Confirmed = e.IsRetryable;
        window.ShowDialog();
    }

    public static void ShowMessage(NotificationKind kind, string message, string caption)
    {
        ShowDialog(kind, message, caption);
    }

    /// <summary>
    /// 显示提示，不等待
    /// </summary>
    public static void ShowNotification(NotificationKind kind, string message, string caption)
    {
        Create(kind, message, null, null, caption).Show();
    }

    public static void Alert(string message)
    {
        ShowDialog(NotificationKind.Warning, message, null);
    }

    internal static MessageWindow Create(NotificationKind kind, string message, string linkUrl, string linkText, string caption)
    {
        MessageWindow window = new MessageWindow();
        window.Title = caption;
        window.SetMessageType(kind);
        window.SetMessage(message);
        window.SetLinkUrl(linkUrl);
        window.SetLinkText(linkText);
        window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        return window;
    }
}

/// <summary>
/// 主窗口的消息请求
/// </summary>
public sealed class NotifyRequest
{
    public string Caption;
    public string Message;
    public string Detail;
    public Window Owner;

    public void Show()
    {
        MessageWindow window = Navigator.Create(NotificationKind.Message, Message + Environment.NewLine + Detail, null, null, Caption);
        window.Owner = Owner;
        window.Show();
    }
}
