using System;
using log4net;

namespace MaterialClient.Common
{
    /// <summary>
    /// A log4net logger by name: Log.Instance("CheckSqlError").WriteError(ex) writes ex at Error
    /// level under that name.
    /// </summary>
    public class Log
    {
        private readonly ILog logger;

        private Log(ILog logger)
        {
            this.logger = logger;
        }

        public static Log Instance(string name)
        {
            return new Log(LogManager.GetLogger(typeof(Log).Assembly, name));
        }

        public void WriteError(Exception ex)
        {
            logger.Error(ex.Message, ex);
        }
    }
}
