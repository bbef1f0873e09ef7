/*
 * Checks the bulk-code menu items on four selected rows of different voucher types. Each item asks
 * for a code and writes it only to the rows it applies to, clearing or filling the fields that
 * depend on it. Cancel leaves everything unchanged and raises no message.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class SetAllCodesTests
    {
        [Fact]
        public void TheMenuGivesTheSelectedRowsOfEachTypeOneCode()
        {
            using (var screen = new Screen().Open())
            {
                var ids = new[] { "1001-10", "1001-21", "1001-22", "1001-26" };
                screen.Select(ids.Select(id => screen.Handle(r => r.UniqueId == id)).ToArray());
                // The menu's opening handler is called directly, so its items are set up for the
                // current selection.
                screen.Call("contextMenuStrip1_Opening", null, new CancelEventArgs());
                // For each id, in order, reads the first value that EditCodesTests.Cells gives for
                // the field.
                string[] Codes(string field) => ids.Select(id => EditCodesTests.Cells(screen, id, field)[0]).ToArray();
                void Click(string item, string code)
                {
                    // With a null code the dialog is cancelled; otherwise EditCodesTests.Pick
                    // answers it.
                    screen.Answer(code == null ? f => { f.DialogResult = DialogResult.Cancel; return true; } : EditCodesTests.Pick(code));
                    screen.Get<ToolStripMenuItem>(item).PerformClick();
                    Screen.Pump(50);
                }

                Click("setAllCustomerCodeMenuItem", null);
                // After Cancel only the row that was already matched has a customer code.
                Assert.Equal(new[] { "", "120.01.001", "", "" }, Codes("ErpCustomerCode"));
                Assert.Empty(screen.Messages);

                Click("setAllCustomerCodeMenuItem", "120.02.001");
                Assert.Equal(new[] { "120.02.001", "120.02.001", "", "" }, Codes("ErpCustomerCode"));
                Assert.Equal(new[] { "USD", "USD", "TL", "TL" }, Codes("OppositeCurr"));
                // Picking the USD customer also filled in the opposite currency and an amount
                // above 30.
                Assert.True(double.Parse(Codes("OppositeCurrAmount")[0]) > 30);
                Assert.Equal(new[] { "P01", "P01" }, Codes("PlasiyerCode").Take(2));
                Assert.Equal("Kaydedilebilir", Codes("Status")[0]);

                Click("setAllBankCodeForHavaleEftMenuItem", "AKB.TL.01");
                Assert.Equal(new[] { "AKB.TL.01", "AKB.TL.01", "GAR.TL.01", "" }, Codes("ErpBankCode"));
                // Giving these rows a bank code cleared their customer codes.
                Assert.Equal(new[] { "", "", "", "" }, Codes("ErpCustomerCode"));

                Click("setAllBankCodeForTransferMenuItem", "AKB.EUR.01");
                Assert.Equal(new[] { "AKB.TL.01", "AKB.TL.01", "AKB.EUR.01", "" }, Codes("ErpBankCode"));
                Assert.Equal("EUR", Codes("OppositeCurr")[2]);
                // Rows given a bank code from a menu are flagged as manual; the fourth row got
                // none.
                Assert.Equal(new[] { "True", "True", "True", "False" }, Codes("BankCodeManual"));
                // One confirmation for each item that set a code and none for the cancelled one.
                Assert.Equal(Enumerable.Repeat("Seçilen kayıtlar için tanımlama işlemi yapılmıştır.", 3), screen.Messages);
            }
        }
    }
}
