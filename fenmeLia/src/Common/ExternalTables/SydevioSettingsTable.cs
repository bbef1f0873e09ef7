/*
 * Reads and writes key/value settings in the local SQLite database, opening and closing a
 * connection for each call. SelectAll returns every stored row, or an empty list when there are
 * none.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using eLogoBanking.Common.Repository;

namespace eLogoBanking.Common.ExternalTables
{
    public class SydevioSettingsModel
    {
        public string SettingKey { get; set; }
        public string SettingValue { get; set; }
    }

    /// <summary>The screen's settings, kept by key in the local database.</summary>
    public class SydevioSettingsTable
    {
        public List<SydevioSettingsModel> SelectAll()
        {
            using (var connection = LocalDatabase.Open())
                return connection.Query<SydevioSettingsModel>("SELECT SettingKey, SettingValue FROM SydevioSettings").ToList();
        }

        /// <summary>
        /// SettingKey is the table's primary key, so this adds a new key or replaces the value of
        /// an existing one.
        /// </summary>
        public void InsertUpdate(SydevioSettingsModel model)
        {
            using (var connection = LocalDatabase.Open())
                connection.Execute("INSERT OR REPLACE INTO SydevioSettings (SettingKey, SettingValue) VALUES (@SettingKey, @SettingValue)", model);
        }
    }
}
