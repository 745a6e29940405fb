/*
 * Appends timestamped error text to one file per day in a Log folder under the process's current
 * directory, through a single shared instance. LogException flattens an exception into four
 * labelled lines (message, inner exception, source, stack trace) and hands them to Log, which
 * swallows any exception raised while building the path or writing.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.IO;

public sealed class ErrorLogger
{
    /// <summary>
    /// Private so that the static field below holds the only instance.
    /// </summary>
    private ErrorLogger() {
       
    }
    /// <summary>
    /// 单例实例
    /// </summary>
    private static readonly ErrorLogger instance = new ErrorLogger();

    /// <summary>
    /// 获取异常写入类
    /// </summary>
    /// <returns></returns>
    public static ErrorLogger GetInstance() {

        return instance;
    
    }

    /// <summary>
    /// 写入日志
    /// </summary>
    /// <param name="strError"></param>
    public void Log(string strError)
    {
        try
        {
            // Relative to the current working directory, which need not be the executable's
            // folder, and joined with backslashes.
            var logPath = System.Environment.CurrentDirectory + "\\Log\\";
            //创建存放Log文件目录
            if (!Directory.Exists(logPath))
            {
                Directory.CreateDirectory(logPath);
            }
            // Named by yyyyMMdd, so entries from the same day share a file and a new file starts
            // each day.
            var fileName = logPath + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            StringBuilder builder = new StringBuilder();
            builder.Append(DateTime.Now.ToString("yyyy年MM月dd日 HH时mm分ss秒"));
            builder.Append(" ");
            builder.Append(strError);
            builder.Append(Environment.NewLine);
            // AppendAllText creates the file when it is absent and appends the text in UTF-8.
            System.IO.File.AppendAllText(fileName, builder.ToString(), System.Text.Encoding.UTF8);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// 异常信息
    /// </summary>
    /// <param name="exp">Exception类</param>
    public void LogException(Exception exp)
    {
        StringBuilder str = new StringBuilder();
        str.AppendFormat("Message:{0}", exp.Message);
        str.Append(Environment.NewLine);
        // InnerException is formatted through its ToString, so its own message and stack trace
        // land on this line; the field is empty when there is none.
        str.AppendFormat("InnerException:{0}", exp.InnerException);
        str.Append(Environment.NewLine);
        str.AppendFormat("Source:{0}", exp.Source);
        str.Append(Environment.NewLine);
        str.AppendFormat("StackTrace:{0}", exp.StackTrace);
        Log(str.ToString());
    }
}
