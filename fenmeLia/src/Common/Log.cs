using System;
using System.IO;
using eLogoBanking.Common.Models.Enums;

namespace eLogoBanking.Common
{
    /// <summary>Appends lines to the settings' log file when their status reaches the log level.</summary>
    public class Log
    {
        private readonly LogStatus _level;

        public Log(LogStatus level)
        {
            _level = level;
        }

        public void Write(string message, LogStatus status)
        {
            if (status < _level)
                return;
            File.AppendAllText(AppSettings.FullPath(AppSettings.Current.LogFile), $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{status}] {message}{Environment.NewLine}");
        }
    }
}
