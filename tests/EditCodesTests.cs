/*
 * Tests editing the code cells of the account summary grid through double-click lookups, the
 * Delete key, the cheque/bill dialog and typing. Also holds helpers that other test classes
 * import: Cells reads row properties as strings, and Post saves one row. Press and Type set the
 * focused row and column, reach the inner DataGridView of grdAccountSummary, and drive it directly
 * so the screen's own handlers run. Dialog answers built by Pick and Tick must be queued on the
 * Screen before the press that opens the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using eLogoBanking.Common.Models;
using Xunit;

namespace Tests
{
    public class EditCodesTests
    {
        /// <summary>
        /// Reads each field by reflection on the row's runtime type and turns null into "", so
        /// results compare with plain string arrays. A field name that does not exist makes
        /// GetProperty return null and throws. Single throws when the id matches no row or more
        /// than one.
        /// </summary>
        internal static string[] Cells(Screen screen, string id, params string[] fields)
        {
            var row = screen.Rows.Single(r => r.UniqueId == id);
            return fields.Select(f => row.GetType().GetProperty(f).GetValue(row)?.ToString() ?? "").ToArray();
        }

        /// <summary>
        /// Selects only the given row and saves it. The check that ErpFicheNo is no longer empty
        /// confirms the row was posted, so callers can rely on that.
        /// </summary>
        internal static void Post(Screen screen, string id)
        {
            screen.Select(screen.Handle(r => r.UniqueId == id));
            screen.Save();
            Assert.NotEqual("", Cells(screen, id, "ErpFicheNo")[0]);
        }

        /// <summary>
        /// Sets the focused row and column on the grid view, then returns the first child control
        /// of grdAccountSummary cast to DataGridView. Its CurrentCell follows that focus, which
        /// Press and Type depend on.
        /// </summary>
        static DataGridView Focus(Screen screen, string id, string field)
        {
            screen.Grid.FocusedRowHandle = screen.Handle(r => r.UniqueId == id);
            screen.Grid.FocusedColumn = screen.Grid.Columns[field];
            return (DataGridView)screen.Get<DevExpress.XtraGrid.GridControl>("grdAccountSummary").Controls[0];
        }

        // Double click (the ellipsis button) or the Delete key on the cell.
        static void Press(Screen screen, string id, string field, bool delete = false)
        {
            var grid = Focus(screen, id, field);
            // The Delete path passes KeyEventArgs. The double-click path builds
            // DataGridViewCellEventArgs from the current cell's column and row indexes.
            object[] args = delete ? new object[] { new KeyEventArgs(Keys.Delete) } : new object[] { new DataGridViewCellEventArgs(grid.CurrentCell.ColumnIndex, grid.CurrentCell.RowIndex) };
            // OnKeyDown and OnCellDoubleClick are protected, so they are found with NonPublic and
            // invoked on the grid to raise the same events a user would.
            typeof(DataGridView).GetMethod(delete ? "OnKeyDown" : "OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, args);
            Screen.Pump(50);
        }

        // Types into the cell and leaves it; false when the editor would not open.
        static bool Type(Screen screen, string id, string field, string text)
        {
            var grid = Focus(screen, id, field);
            // BeginEdit(true) returns false when the cell cannot be edited. The rate and read-only
            // checks rely on this.
            if (!grid.BeginEdit(true))
                return false;
            grid.EditingControl.Text = text;
            // EndEdit commits the text and runs the cell's validation. The pump afterwards lets
            // any resulting message appear.
            grid.EndEdit();
            Screen.Pump(50);
            return true;
        }

        // Filters the lookup on the code and takes the selected row.
        internal static Func<Form, bool> Pick(string code) => f =>
        {
            // The code typed into the dialog's only TextBox filters the lookup, and OK takes
            // whichever row is then selected.
            f.Controls.OfType<TextBox>().Single().Text = code;
            f.DialogResult = DialogResult.OK;
            return true;
        };

        // Ticks the cheques/bills and presses OK; listed gets what the dialog listed.
        static Func<Form, bool> Tick(List<string> listed, params string[] numbers) => f =>
        {
            // The offered numbers are recorded before ticking so callers can check the list. The
            // list accumulates across calls unless the caller clears it.
            var items = f.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().ToList();
            listed.AddRange(items.Select(i => i.Text));
            // Ticks exactly the requested numbers and unticks all others, then presses the Tamam
            // button inside the panel.
            items.ForEach(i => i.Checked = numbers.Contains(i.Text));
            f.Controls.OfType<Panel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Tamam").PerformClick();
            return true;
        };

        [Fact]
        public void PickingACustomerCodeCompletesTheRowAndDeleteClearsIt()
        {
            using (var screen = new Screen().Open())
            {
                screen.Answer(Pick("320.01.001"));
                Press(screen, "1001-10", "ErpCustomerCode");
                // Picking a customer code sets it together with plasiyer P02 and currency TL,
                // makes the row savable and flags CustomerCodeManual.
                Assert.Equal(new[] { "320.01.001", "", "P02", "TL", "Kaydedilebilir", "True" }, Cells(screen, "1001-10", "ErpCustomerCode", "ErpBankCode", "PlasiyerCode", "OppositeCurr", "Status", "CustomerCodeManual"));
                Press(screen, "1001-10", "ErpCustomerCode", delete: true);
                // Delete clears the code, restores plasiyer P01 and lists both the customer and
                // bank codes as missing.
                Assert.Equal(new[] { "", "P01", "Eksik Bilgi", "ErpCustomerCode,ErpBankCode" }, Cells(screen, "1001-10", "ErpCustomerCode", "PlasiyerCode", "Status", "MissingField"));

                // Without slip settings for the type there is no default plasiyer to restore.
                screen.Get<FirmSettings>("_firmSettings").SlipSettings.Clear();
                Press(screen, "1001-10", "ErpCustomerCode", delete: true);
                Assert.Equal(new[] { "", "" }, Cells(screen, "1001-10", "ErpCustomerCode", "PlasiyerCode"));
            }
        }

        [Fact]
        public void EachLookupFillsItsColumnOnlyOnTheSlipTypesItServes()
        {
            using (var screen = new Screen().Open())
            {
                // Each tuple is (row, column, code), with each row chosen on a slip type that uses
                // that column, so every lookup fills its cell.
                foreach (var (id, field, code) in new[] { ("1001-21", "ErpBankCode", "AKB.EUR.01"), ("1001-14", "AccountingCode", "642.01"),
                    ("1001-20", "ErpCreditCardNo", "KK.002"), ("1001-23", "ErpSafeDepositCode", "KASA.TL"), ("1001-21", "PlasiyerCode", "P02") })
                {
                    screen.Answer(Pick(code));
                    Press(screen, id, field);
                    Assert.Equal(code, Cells(screen, id, field)[0]);
                }
                // The bank code AKB.EUR.01 sets currency EUR without filling a customer code, and
                // credit card KK.002 sets USD on 1001-20.
                Assert.Equal(new[] { "", "EUR" }, Cells(screen, "1001-21", "ErpCustomerCode", "OppositeCurr"));
                Assert.Equal("USD", Cells(screen, "1001-20", "OppositeCurr")[0]);

                // An unanswered lookup takes its first row: a cell that keeps its value had none.
                foreach (var (id, field) in new[] { ("1001-22", "ErpCustomerCode"), ("1001-23", "ErpBankCode"), ("1001-25", "AccountingCode"),
                    ("1001-25", "ErpCreditCardNo"), ("1001-25", "ErpSafeDepositCode"), ("1001-12", "PlasiyerCode") })
                {
                    // No answer is queued here. Each cell's value is snapshotted and must be
                    // unchanged after the press.
                    var before = Cells(screen, id, field);
                    Press(screen, id, field);
                    Assert.Equal(before, Cells(screen, id, field));
                }
            }
        }

        [Fact]
        public void TheChequeDialogRefusesATotalOtherThanTheAmountAndFillsMatchingCheques()
        {
            using (var screen = new Screen().Open())
            {
                var listed = new List<string>();
                screen.Answer(Tick(listed, "C-1001", "C-1003"));
                // Ticking C-1001 and C-1003 gives a total that differs from the row amount. The
                // message appears and the cell keeps C-1003.
                Press(screen, "1001-12", "ErpCheckBillNo");
                Assert.Equal(new[] { "C-1001", "C-1002", "C-1003" }, listed);
                Assert.Equal("Hareket tutarı ile Çek/Senet tutarı uyuşmamaktadır.", screen.Messages.Last());
                Assert.Equal("C-1003", Cells(screen, "1001-12", "ErpCheckBillNo")[0]);

                screen.Answer(Tick(listed, "C-1001", "C-1002"));
                Press(screen, "1001-12", "ErpCheckBillNo");
                // Several numbers are joined with ';', and an accepted set also fills plasiyer P01
                // and makes the row savable.
                Assert.Equal(new[] { "C-1001;C-1002", "P01", "Kaydedilebilir" }, Cells(screen, "1001-12", "ErpCheckBillNo", "PlasiyerCode", "Status"));
                Press(screen, "1001-12", "ErpCheckBillNo", delete: true);
                Assert.Equal(new[] { "", "Eksik Bilgi" }, Cells(screen, "1001-12", "ErpCheckBillNo", "Status"));

                // Fractional amounts whose sum is the amount to the cent match too.
                Screen.Erp("UPDATE TBLCEKSEN SET TUTAR = CASE NO WHEN 'C-1001' THEN 1000.3 WHEN 'C-1002' THEN 1500.1 ELSE 1499.6 END WHERE TIP = 0");
                screen.Answer(Tick(listed, "C-1001", "C-1002", "C-1003"));
                Press(screen, "1001-12", "ErpCheckBillNo");
                Assert.Equal(new[] { "C-1001;C-1002;C-1003", "Kaydedilebilir" }, Cells(screen, "1001-12", "ErpCheckBillNo", "Status"));
            }
        }

        [Fact]
        public void WithErpRatesARateCellRefusesBadValuesAndPostedRowsAreReadOnly()
        {
            using (var screen = new Screen().Open())
            {
                // With the default currency option the rate cell does not open an editor.
                Assert.False(Type(screen, "1001-27", "CurrencyRate", "35"));
                // Setting CurrencyGetOption to "ERP" makes the rate cell editable on 1001-27.
                screen.Get<FirmSettings>("_firmSettings").CurrencySettings.CurrencyGetOption = "ERP";
                var rate = Cells(screen, "1001-27", "CurrencyRate");
                // Each pair is (typed text, expected message). The entries are non-numeric text,
                // zero, a negative and 150, which is above the upper bound. Each one opens the
                // editor, shows its message and leaves the rate unchanged.
                foreach (var (text, message) in new[] { ("abc", "Numeric değer giriniz."), ("0", "Değer 0 dan büyük olmalıdır."), ("-5", "Değer 0 dan büyük olmalıdır."), ("150", "Değer 100 den küçük olmalıdır.") })
                {
                    Assert.True(Type(screen, "1001-27", "CurrencyRate", text));
                    Assert.Equal(message, screen.Messages.Last());
                    Assert.Equal(rate, Cells(screen, "1001-27", "CurrencyRate"));
                }
                Assert.True(Type(screen, "1001-27", "CurrencyRate", "35"));
                Assert.Equal("35", Cells(screen, "1001-27", "CurrencyRate")[0]);
                // Even with the ERP option, 1001-21's rate stays closed, while its DekontNo still
                // accepts typing.
                Assert.False(Type(screen, "1001-21", "CurrencyRate", "35"));
                Assert.True(Type(screen, "1001-21", "DekontNo", "D-1"));

                // Once 1001-25 is posted its cells refuse editing, and Delete leaves its customer
                // code in place.
                Post(screen, "1001-25");
                Assert.False(Type(screen, "1001-25", "DekontNo", "D-2"));
                Press(screen, "1001-25", "ErpCustomerCode", delete: true);
                Assert.Equal("120.01.001", Cells(screen, "1001-25", "ErpCustomerCode")[0]);
            }
        }
    }
}
