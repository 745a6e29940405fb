using System;

/// <summary>
/// 消息窗口的模式
/// </summary>
public enum NotificationKind
{
    Warning,
    Error,
    Confirm,
    Success,
    Information,
    Message,
    Hidden,
    Purchase,
    AutoClose
}

/// <summary>
/// 用户在消息窗口中的选择
/// </summary>
public enum Status
{
    Confirm,
    Cancel
}

/// <summary>
/// 消息窗口关闭时的参数
/// </summary>
public sealed class FlagChangedEventArgs : EventArgs
{
    public bool IsRetryable;
    public bool IsFinal;

    public void Retryable(bool value)
    {
        IsRetryable = value;
    }

    public void Final(bool value)
    {
        IsFinal = value;
    }
}
