using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;

namespace BrineNix.ToolBox.Common
{
    /// <summary>
    /// 按异常种类给出提示文本的资源键
    /// </summary>
    public static class ExceptionClassifier
    {
        /// <summary>
        /// 网络异常为 "NetworkError"，文件读写异常为 "FileAccessError"，其余为空字符串
        /// </summary>
        public static string ClassifyException(Exception ex)
        {
            if (ex is HttpRequestException || ex is WebException || ex is SocketException)
            {
                return "NetworkError";
            }
            if (ex is IOException || ex is UnauthorizedAccessException)
            {
                return "FileAccessError";
            }
            return string.Empty;
        }
    }
}
