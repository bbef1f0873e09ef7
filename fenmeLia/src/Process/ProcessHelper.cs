using eLogoBanking.Common;
using eLogoBanking.Common.ExternalTables;
using eLogoBanking.Common.Models;

namespace fenmeLia.Process
{
    /// <summary>
    /// What the screen asks of the outside: settings, log, the banking service, the ERP and the
    /// local database. Its members are split over the ProcessHelper.*.cs files by what they reach.
    /// </summary>
    public static partial class ProcessHelper
    {
        public static AppSettings AppSettings => AppSettings.Current;

        private static Log _log;

        public static Log Log => _log ?? (_log = new Log(AppSettings.LogLevel));

        /// <summary>The firm's settings, shared by the screen once it has loaded them.</summary>
        public static FirmSettings FirmSettings { get; set; }

        private static Forms.LoadingScreen _loadingScreen;

        public static Forms.LoadingScreen LoadingScreen => _loadingScreen == null || _loadingScreen.IsDisposed ? (_loadingScreen = new Forms.LoadingScreen()) : _loadingScreen;

        public static VoucherTypeTable VoucherTypeTable { get; } = new VoucherTypeTable();

        public static SydevioSettingsTable SydevioSettingsTable { get; } = new SydevioSettingsTable();
    }
}
