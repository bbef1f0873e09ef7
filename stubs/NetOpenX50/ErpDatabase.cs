// Stand-in for the ERP's database server: a SQLite file built from erp.sql (beside this assembly) when missing.
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace NetOpenX50
{
    public static class ErpDatabase
    {
        public static IDbConnection Open(string file)
        {
            var isNew = !File.Exists(file);
            var connection = new SqliteConnection("Data Source=" + file);
            connection.Open();
            if (isNew)
            {
                var script = Path.Combine(Path.GetDirectoryName(typeof(ErpDatabase).Assembly.Location), "erp.sql");
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = File.ReadAllText(script);
                    command.ExecuteNonQuery();
                }
            }
            return connection;
        }
    }
}
