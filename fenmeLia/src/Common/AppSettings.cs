using System.IO;
using eLogoBanking.Common.Models.Enums;
using Newtonsoft.Json;

namespace eLogoBanking.Common
{
    /// <summary>The plug-in's settings, read from appsettings.json beside its assembly.</summary>
    public class AppSettings
    {
        public LogStatus LogLevel { get; set; }
        public string LogFile { get; set; }
        public string ErpDatabaseFile { get; set; }
        public string LocalDatabaseFile { get; set; }
        public string BankingServiceUrl { get; set; }
        public string ExchangeRatesUrl { get; set; }

        public static string Folder => Path.GetDirectoryName(typeof(AppSettings).Assembly.Location);

        private static AppSettings _current;

        public static AppSettings Current => _current ?? (_current = JsonConvert.DeserializeObject<AppSettings>(File.ReadAllText(Path.Combine(Folder, "appsettings.json"))));

        /// <summary>A path of the settings, relative ones taken from the assembly's folder.</summary>
        public static string FullPath(string path) => Path.IsPathRooted(path) ? path : Path.Combine(Folder, path);
    }
}
