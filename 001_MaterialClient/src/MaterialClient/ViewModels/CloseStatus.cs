using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Forms;
using MaterialClient.Common.Api;
using MaterialClient.Common.UserControls;
using MaterialClient.Common.Utils;
using MaterialClient.Models;
using MaterialClient.Net;
using Newtonsoft.Json;
using MessageBox = System.Windows.MessageBox;
using Tools;

namespace MaterialClient.ViewModels
{
    /// <summary>
    /// 退出操作
    /// </summary>
    public enum CloseStatus
    {
        /// <summary>
        /// 退出窗口
        /// </summary>
        close=0,

        /// <summary>
        /// 退出软件
        /// </summary>
        exit=1
    }
}
