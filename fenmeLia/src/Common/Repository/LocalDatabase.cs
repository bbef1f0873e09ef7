/*
 * Opens connections to the plug-in's SQLite file, taking the path from the current settings on
 * every call, and creates any missing tables the first time a given path is opened in the process.
 * Callers own each returned connection and must dispose it.
 */
using System.Data;
using Dapper;
using Mono.Data.Sqlite;

namespace eLogoBanking.Common.Repository
{
    /// <summary>The plug-in's own SQLite database ("LocalDB"): its tables are made when missing.</summary>
    public static class LocalDatabase
    {
        /// <summary>
        /// CariSabits has no key because a customer may have one row per bank account; CheckBills
        /// is keyed on type and number together.
        /// </summary>
        private const string Schema = @"
CREATE TABLE IF NOT EXISTS VoucherTypes (UniqueId TEXT PRIMARY KEY, VoucherType INTEGER NOT NULL, VoucherStatus INTEGER NOT NULL);
CREATE TABLE IF NOT EXISTS SydevioSettings (SettingKey TEXT PRIMARY KEY, SettingValue TEXT);
CREATE TABLE IF NOT EXISTS BnkHesSabits (NetHesKodu TEXT PRIMARY KEY, BankaKodu TEXT, Iban TEXT, HesapNo TEXT, DovizTipi INTEGER NOT NULL);
CREATE TABLE IF NOT EXISTS CariSabits (CariKod TEXT NOT NULL, CariIsim TEXT, PlasiyerKodu TEXT, DovizTipi INTEGER NOT NULL, Iban TEXT, HesapNo TEXT);
CREATE TABLE IF NOT EXISTS CheckBills (Tip INTEGER NOT NULL, CheckBillNo TEXT NOT NULL, BorcCariKodu TEXT, ScVerilenK TEXT, PlasiyerCode TEXT, ProjectCode TEXT, MuhRefCode TEXT,
    Currency TEXT, DovCinsi TEXT, Amount DOUBLE NOT NULL, DovTutar DOUBLE NOT NULL, DOVTIP INTEGER NOT NULL, PRIMARY KEY (Tip, CheckBillNo));";

        private static string _createdFor;

        public static IDbConnection Open()
        {
            var path = AppSettings.FullPath(AppSettings.Current.LocalDatabaseFile);
            var connection = new SqliteConnection("Data Source=" + path);
            connection.Open();
            // The schema runs again whenever the configured path changes; IF NOT EXISTS makes a
            // repeat run harmless.
            if (_createdFor != path)
            {
                connection.Execute(Schema);
                _createdFor = path;
            }
            return connection;
        }
    }
}
