using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;
using util.fiscal.io;

namespace srv.fiscal.io
{
    /// <summary>
    /// The NLog loggers of the program, configured here (there is no nlog.config): one file per
    /// logger name in the Log folder of the program's data folder. Logger type "LOGRES" (the
    /// default) writes warnings and errors, any other type every level.
    /// </summary>
    public class clsLogService
    {
        public const string consDefaultName = "ZALSARIA_SERVICE";
        private static readonly object _Sync = new object();

        public ILogger funcGetLogger(string pName)
        {
            string varName = clsFunction.IsEmpty(pName) ? consDefaultName : pName;
            string varFolder = Path.Combine(new clsFileManager().funcGetDataFolder(), "Log");
            Directory.CreateDirectory(varFolder);
            LogLevel varMinLevel = clsFunction.IsEqual(clsFunction.funcGetLoggerType(), "", "LOGRES") ? LogLevel.Warn : LogLevel.Trace;

            lock (_Sync)
            {
                LoggingConfiguration varConfig = LogManager.Configuration ?? new LoggingConfiguration();
                string varTargetName = "file-" + varName;

                varConfig.RemoveTarget(varTargetName);
                for (int i = varConfig.LoggingRules.Count - 1; i >= 0; i--)
                    if (varConfig.LoggingRules[i].LoggerNamePattern == varName) varConfig.LoggingRules.RemoveAt(i);
                FileTarget varTarget = new FileTarget(varTargetName)
                {
                    FileName = Path.Combine(varFolder, varName + ".log"),
                    Layout = "${longdate} ${level:uppercase=true} ${logger} ${message} ${exception:format=tostring}",
                    Encoding = System.Text.Encoding.UTF8
                };
                varConfig.AddTarget(varTarget);
                varConfig.LoggingRules.Add(new LoggingRule(varName, varMinLevel, varTarget) { Final = true });

                LogManager.Configuration = varConfig;
                LogManager.ReconfigExistingLoggers();
            }
            return LogManager.GetLogger(varName);
        }
    }
}
