// Stand-in replacement of the Common library, written for this project from its callers.
using log4net;
using log4net.Config;

namespace Common
{
    /// <summary>
    /// 日志，经log4net写到控制台
    /// </summary>
    public static class Log
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Log));

        static Log()
        {
            BasicConfigurator.Configure();
        }

        /// <summary>
        /// 记录错误信息
        /// </summary>
        public static void ErrorMessage(string message)
        {
            log.Error(message);
        }
    }
}
