/*
 * Tests that changing the slip type of selected grid rows rewrites each row's type and fills the
 * codes that type needs, whether the change comes from the change-slip-type button or from a menu
 * item for one type. Each step goes through the Change helper, which selects the rows, queues an
 * answer for the type dialog and then clicks. Results are read back with Cells and Post, which are
 * imported from EditCodesTests. Posted rows and a cancelled dialog must leave rows as they were.
 * The last test reopens one folder three times to check that a kept credit card type survives
 * posting and reloading.
 */
using System.Linq;
using System.Windows.Forms;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Utility;
using Xunit;
using static Tests.EditCodesTests;

namespace Tests
{
    public class ChangeSlipTypeTests
    {
        /// <summary>Selects the rows, clicks the control and answers the dialog with the type (null: as preselected).</summary>
        static void Change(Screen screen, string control, TransactionVoucherType? type, string ids, DialogResult answer = DialogResult.Yes)
        {
            // ids is a comma-separated list with no spaces, and each id is mapped to its grid
            // handle so several rows can be selected together.
            screen.Select(ids.Split(',').Select(id => screen.Handle(r => r.UniqueId == id)).ToArray());
            // The answer is queued before the click because the type dialog opens during
            // PerformClick, and the callback has to be waiting for it by then.
            screen.Answer(f =>
            {
                var combo = f.Controls.OfType<ComboBox>().Single();
                // A null type keeps whatever item the dialog preselected, which is how the menu
                // items that already name a type are exercised. Otherwise the enum's description
                // is used as the item text.
                combo.SelectedItem = type?.GetDescription() ?? combo.SelectedItem;
                f.DialogResult = answer;
                return true;
            });
            // The control is fetched as object because the button and the menu items are different
            // types. Anything that is not a ToolStripMenuItem is cast to Button, and that cast
            // throws for any other type.
            var clicked = screen.Get<object>(control);
            if (clicked is ToolStripMenuItem item)
                item.PerformClick();
            else
                ((Button)clicked).PerformClick();
            // Pumps the message loop so the change and its result message are applied before the
            // caller asserts.
            Screen.Pump(100);
        }

        [Fact]
        public void TheButtonChangesThreeRowsToVirmanMatchingBankCodesFromTheReceiversIban()
        {
            using (var screen = new Screen().Open())
            {
                // One Virman change on three rows. 1001-21 stays incomplete with ErpBankCode
                // missing, while 1001-22 gets GAR.TL.01 from its receiver's IBAN and becomes
                // savable.
                Change(screen, "changeSlipTypeButton", TransactionVoucherType.Virman, "1001-21,1001-22,1001-26");
                Assert.Equal(new[] { "Virman", "", "P01", "", "Eksik Bilgi", "ErpBankCode" }, Cells(screen, "1001-21", "FicheType", "ErpCustomerCode", "PlasiyerCode", "ErpBankCode", "Status", "MissingField"));
                Assert.Equal(new[] { "Virman", "GAR.TL.01", "Kaydedilebilir" }, Cells(screen, "1001-22", "FicheType", "ErpBankCode", "Status"));
                Assert.Equal(new[] { "Virman", "", "P01", "Eksik Bilgi" }, Cells(screen, "1001-26", "FicheType", "AccountingCode", "PlasiyerCode", "Status"));
                Assert.Equal("Seçilen kayıtların fiş türü başarıyla değiştirilmiştir.", screen.Messages.Last());
            }
        }

        [Fact]
        public void EachSlipTypeFillsItsOwnCodesWhileCancelAndPostedRowsChangeNothing()
        {
            using (var screen = new Screen().Open())
            {
                // 1001-25 is posted first and its cells are snapshotted, so every later change
                // that includes it can be compared against this snapshot.
                Post(screen, "1001-25");
                var posted = Cells(screen, "1001-25", "FicheType", "ErpCustomerCode", "Status", "ErpFicheNo");
                // Answering Cancel changes nothing, so 1001-21 keeps Havale/EFT and its customer
                // code even though it was selected.
                Change(screen, "virementSlipMenuItem", TransactionVoucherType.Virman, "1001-25,1001-21", DialogResult.Cancel);
                Assert.Equal(new[] { "Havale/EFT", "120.01.001" }, Cells(screen, "1001-21", "FicheType", "ErpCustomerCode"));
                // The posted row 1001-25 is included and must match its snapshot, while 1001-12
                // switches to a bank slip with its own accounting and dekont codes.
                Change(screen, "bankSlipMenuItem", null, "1001-25,1001-22,1001-12");
                Assert.Equal(posted, Cells(screen, "1001-25", "FicheType", "ErpCustomerCode", "Status", "ErpFicheNo"));
                Assert.Equal(new[] { "Banka Hesap Fişi", "", "", "780.01", "DKT", "Kaydedilebilir" }, Cells(screen, "1001-12", "FicheType", "ErpBankCode", "ErpCheckBillNo", "AccountingCode", "DekontSeriNo", "Status"));
                // As a bank slip, 1001-22 has no bank code. Switching it back to Virman fills
                // GAR.TL.01 again, so the code is derived on each change rather than kept.
                Assert.Equal("", Cells(screen, "1001-22", "ErpBankCode")[0]);
                Change(screen, "virementSlipMenuItem", null, "1001-22");
                Assert.Equal("GAR.TL.01", Cells(screen, "1001-22", "ErpBankCode")[0]);
                // The cheque slip fills ErpCheckBillNo without any dialog, and that alone makes
                // the row savable.
                Change(screen, "checkSlipMenuItem", null, "1001-12");
                Assert.Equal(new[] { "C-1003", "Kaydedilebilir" }, Cells(screen, "1001-12", "ErpCheckBillNo", "Status"));

                // Money in (1001-10) keeps its type; money out (1001-13) becomes a credit card row.
                Change(screen, "changeSlipTypeButton", TransactionVoucherType.KrediKarti, "1001-10,1001-13");
                Assert.Equal("Havale/EFT", Cells(screen, "1001-10", "FicheType")[0]);
                Assert.Equal(new[] { "Kredi Kartı", "KK.001", "770.01", "" }, Cells(screen, "1001-13", "FicheType", "ErpCreditCardNo", "AccountingCode", "ErpCustomerCode"));
                Assert.Equal("\"Borç\" durumunda olan kayıtların fiş türü başarıyla değiştirilmiştir.", screen.Messages.Last());

                // Changing back to Havale/EFT clears the credit card number and restores the
                // customer code and the plasiyer code.
                Change(screen, "remittalOrEftSlipMenuItem", null, "1001-13");
                Assert.Equal(new[] { "Havale/EFT", "120.01.002", "P02", "", "Kaydedilebilir" }, Cells(screen, "1001-13", "FicheType", "ErpCustomerCode", "PlasiyerCode", "ErpCreditCardNo", "Status"));
                Change(screen, "safeDepositSlipMenuItem", null, "1001-10");
                Assert.Equal(new[] { "Kasa", "KASA.TL", "YKB.TL.01", "Kaydedilebilir" }, Cells(screen, "1001-10", "FicheType", "ErpSafeDepositCode", "ErpBankCode", "Status"));
            }
        }

        [Fact]
        public void ARowWhoseCreditCardTypeWasKeptLoadsAfterItIsPostedAsATransfer()
        {
            // A single folder is shared by three Screen instances, so each reopen loads what the
            // previous session stored.
            var folder = Screen.NewFolder();
            using (var screen = new Screen(folder: folder).Open())
            {
                // Marking the changed row non-transferable and back stores its credit card type.
                Change(screen, "creditCardSlipMenuItem", null, "1001-13");
                screen.Get<ToolStripMenuItem>("setTransactionNonTransferableMenuItem").PerformClick();
                screen.Get<ToolStripMenuItem>("setTransactionTransferableMenuItem").PerformClick();
            }
            // The second session only posts the row. The third checks that it loads as Kredi Kartı
            // with the Registered status.
            using (var screen = new Screen(folder: folder).Open())
                Post(screen, "1001-13");
            using (var screen = new Screen(folder: folder).Open())
                Assert.Equal(new[] { "Kredi Kartı", DataStatus.Registered.GetDescription() }, Cells(screen, "1001-13", "FicheType", "Status"));
        }
    }
}
