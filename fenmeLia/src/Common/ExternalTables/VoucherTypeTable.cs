/*
 * Stores and reads a voucher type and status as integers per transaction id in the local SQLite
 * database, with a fresh connection for each call.
 */
using Dapper;
using eLogoBanking.Common.Repository;

namespace eLogoBanking.Common.ExternalTables
{
    /// <summary>The voucher type and status stored for a bank transaction, by its id.</summary>
    public class VoucherTypeTable
    {
        /// <summary>
        /// Dapper yields null when no row has that id, so null means nothing was stored; the status
        /// getter behaves the same way.
        /// </summary>
        public int? GetVoucherType(string uniqueId)
        {
            using (var connection = LocalDatabase.Open())
                return connection.QueryFirstOrDefault<int?>("SELECT VoucherType FROM VoucherTypes WHERE UniqueId = @uniqueId", new { uniqueId });
        }

        public int? GetVoucherStatus(string uniqueId)
        {
            using (var connection = LocalDatabase.Open())
                return connection.QueryFirstOrDefault<int?>("SELECT VoucherStatus FROM VoucherTypes WHERE UniqueId = @uniqueId", new { uniqueId });
        }

        /// <summary>
        /// UniqueId is the primary key, so a second call for the same id overwrites both the type
        /// and the status.
        /// </summary>
        public void InsertTable(string uniqueId, int voucherType, int voucherStatus)
        {
            using (var connection = LocalDatabase.Open())
                connection.Execute("INSERT OR REPLACE INTO VoucherTypes (UniqueId, VoucherType, VoucherStatus) VALUES (@uniqueId, @voucherType, @voucherStatus)", new { uniqueId, voucherType, voucherStatus });
        }
    }
}
