// Stands in for the ERP API's slip posting and slip screen: writes slips into the ERP database stand-in and shows them.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Dapper;

namespace NetOpenX50
{
    public static class ErpSlips
    {
        /// <summary>By FISTURU: the line class, the number prefix, the line table and the screen's caption.</summary>
        private static readonly (Type Line, string Prefix, string Table, string Name)[] Kinds =
        {
            (null, null, null, null),
            (typeof(TransferLine), "TRF", "TBLBANKALOGTRA", "Banka Havale/Virman Fişi"),
            (typeof(BankLine), "BNK", "TBLDEKOTRA", "Banka Dekontu"),
            (typeof(CheckBillLine), "CSD", "TBLCEKSENTRA", "Çek/Senet Dekontu"),
            (typeof(SafeDepositLine), "KSF", "TBLKASATRA", "Kasa Fişi"),
        };

        private class SlipHeader
        {
            public int FISTURU { get; set; }
            public string TARIH { get; set; }
            public string SERINO { get; set; }
        }

        /// <summary>
        /// Writes one slip of the lines' kind dated on that day and returns its number (the kind's prefix and the
        /// next of its 12-digit sequence). Cheques and bills leave the portfolio. Throws with the reason when it can't.
        /// </summary>
        public static string Post<T>(IDbConnection connection, DateTime date, string serialNo, List<T> lines) where T : SlipLine
        {
            if (lines.Count == 0)
                throw new InvalidOperationException("Fişin satırı yok.");
            var kind = Array.FindIndex(Kinds, k => k.Line == typeof(T));
            using (var transaction = connection.BeginTransaction())
            {
                var last = connection.ExecuteScalar<string>("SELECT MAX(FISNO) FROM TBLFIS WHERE FISTURU = @kind", new { kind }, transaction);
                var ficheNo = Kinds[kind].Prefix + ((last == null ? 0 : long.Parse(last.Substring(3))) + 1).ToString("D12");
                connection.Execute("INSERT INTO TBLFIS (FISNO, FISTURU, TARIH, SERINO) VALUES (@ficheNo, @kind, @day, @serialNo)",
                    new { ficheNo, kind, day = date.Date.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), serialNo }, transaction);
                for (var i = 0; i < lines.Count; i++)
                {
                    lines[i].FISNO = ficheNo;
                    lines[i].SIRA = i + 1;
                }
                var columns = typeof(T).GetProperties().Select(p => p.Name).ToList();
                connection.Execute("INSERT INTO " + Kinds[kind].Table + " (" + string.Join(", ", columns) + ") VALUES (@" + string.Join(", @", columns) + ")", lines, transaction);
                foreach (var line in lines.OfType<CheckBillLine>())
                {
                    if (connection.Execute("UPDATE TBLCEKSEN SET PORTFOYDE = 0 WHERE TIP = @TIP AND NO = @CEKSENNO AND PORTFOYDE = 1", line, transaction) == 0)
                        throw new InvalidOperationException(line.CEKSENNO + " numaralı çek/senet portföyde bulunamadı.");
                }
                transaction.Commit();
                return ficheNo;
            }
        }

        /// <summary>
        /// The slip screen (modal): the slip's header and its lines, read-only; when edit is true the lines'
        /// explanations can be changed and Save writes them back.
        /// </summary>
        public static void Show(IDbConnection connection, string ficheNo, bool edit)
        {
            var header = connection.QueryFirstOrDefault<SlipHeader>("SELECT FISTURU, TARIH, SERINO FROM TBLFIS WHERE FISNO = @ficheNo", new { ficheNo });
            if (header == null)
            {
                MessageBox.Show(ficheNo + " numaralı fiş bulunamadı.");
                return;
            }
            var table = Kinds[header.FISTURU].Table;
            var lines = new DataTable();
            using (var reader = connection.ExecuteReader("SELECT * FROM " + table + " WHERE FISNO = @ficheNo ORDER BY SIRA", new { ficheNo }))
                lines.Load(reader);

            using (var form = new Form { Text = Kinds[header.FISTURU].Name + " " + ficheNo, Width = 1100, Height = 420, StartPosition = FormStartPosition.CenterParent })
            {
                var info = new Label { Dock = DockStyle.Top, Height = 28, Text = "Fiş No: " + ficheNo + "    Tarih: " + header.TARIH.Substring(0, 10) + "    Seri No: " + header.SERINO };
                var grid = new DataGridView { Dock = DockStyle.Fill, DataSource = lines, ReadOnly = !edit, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
                grid.DataBindingComplete += (s, e) =>
                {
                    foreach (DataGridViewColumn column in grid.Columns)
                        column.ReadOnly = !edit || column.Name != "ACIKLAMA";
                };
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
                buttons.Controls.Add(new Button { Text = "Kapat", DialogResult = DialogResult.Cancel });
                if (edit)
                {
                    var save = new Button { Text = "Kaydet" };
                    save.Click += (s, e) =>
                    {
                        grid.EndEdit();
                        foreach (DataRow row in lines.Rows)
                            connection.Execute("UPDATE " + table + " SET ACIKLAMA = @text WHERE FISNO = @ficheNo AND SIRA = @sira",
                                new { text = row["ACIKLAMA"] as string ?? "", ficheNo, sira = Convert.ToInt32(row["SIRA"]) });
                        form.DialogResult = DialogResult.OK;
                    };
                    buttons.Controls.Add(save);
                }
                form.Controls.Add(grid);
                form.Controls.Add(info);
                form.Controls.Add(buttons);
                form.ShowDialog();
            }
        }
    }
}
