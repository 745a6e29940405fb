using log4net;
using MaterialClient.Models;
using System;
using System.Net.NetworkInformation;

// The client's loggers write as log4net.config beside the program says.
[assembly: log4net.Config.XmlConfigurator(ConfigFile = "log4net.config")]

namespace MaterialClient.Log
{
    /// <summary>
    /// 记录错误日志
    /// </summary>
    public class LogError
    {
        #region 初始化

        public LogError()
        {
        }

        #endregion

        /// <summary>
        /// 记录错误日志
        /// </summary>
        /// <param name="type"></param>
        /// <param name="errorCode"></param>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        /// <param name="sendWeb"></param>
        public static void LogErrorSendWeb(Type type, string errorCode, string message, Exception ex, bool sendWeb = false)
        {
            // Logs under the caller's type with ex.Message as the text. ex must not be null,
            // because its Message is read.
            ILog log = LogManager.GetLogger(type);
            log.Error(ex.Message, ex);
        }

        /// <summary>
        /// 记录错误日志
        /// </summary>
        /// <param name="type"></param>
        /// <param name="errorCode"></param>
        /// <param name="message"></param>
        /// <param name="sendWeb"></param>
        public static void LogErrorSendWeb(Type type, string errorCode, string message, bool sendWeb = false)
        {
            // Logs message at Error level under the caller's type, with no exception attached.
            ILog log = LogManager.GetLogger(type);
            log.Error(message);
        }

        /// <summary>
        /// 得到客户端的版本号
        /// </summary>
        /// <returns></returns>
        private static string GetClientVersion()
        {
            return "";
        }

        /// <summary>
        /// 上传客户端错误日志
        /// </summary>
        /// <param name="request"></param>
        public static ClientOptions UploadUsed(UsedUploadRequest request)
        {
            // Forwarded directly to DataFactory, with no connectivity check here.
            return DataFactory.UploadUsed(request);
        }
    }
}
