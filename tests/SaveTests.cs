/*
 * Drives saving end to end: selected registrable rows are posted as ERP slips, and a reload shows
 * them registered with the same codes. Rows failing a pre-save check stay unposted, alone or with
 * their whole group, and a transfer the ERP already holds asks before posting. Each test edits or
 * selects rows through the grid and menus, queues dialog answers, presses Save, then reads rows,
 * messages and the ERP helpers. Where a result must survive a reload, the same folder is handed to
 * a second Screen.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Utility;
using fenmeLia.Models;
using fenmeLia.Process;
using Xunit;

namespace Tests
{
    public class SaveTests
    {
        /// <summary>
        /// Rows carry the status as its description text, so comparisons use that text rather than
        /// the enum value.
        /// </summary>
        private static readonly string Posted = DataStatus.Registered.GetDescription();
        /// <summary>
        /// One day's rows of one bank slip: grouped saving is expected to give them one shared
        /// fiche number, and one failing row holds all four back.
        /// </summary>
        private static readonly string[] OneDaysBankRows = { "1001-14", "1001-15", "1001-16", "1001-17" };

        /// <summary>
        /// Joins every field that posting sets or reads into one string, so a row before saving and
        /// after a reload compare as a whole. For voucher types 3 and 6 the bank code is left out,
        /// and for TL rows the rate is, so those fields take no part for those rows.
        /// </summary>
        private static string Codes(DorlevelAccountSummaryData r) => string.Join("|", r.UniqueId, r.ErpFicheNo, r.VoucherType, r.ErpCustomerCode,
            r.VoucherType == 3 || r.VoucherType == 6 ? "" : r.ErpBankCode, r.AccountingCode, r.ErpCreditCardNo, r.ErpCheckBillNo, r.ErpSafeDepositCode,
            r.PlasiyerCode, r.DekontNo, r.GeneralExplanation, r.Currency == "TL" ? null : r.CurrencyRate);

        [Fact]
        public void SavingPostsEveryVoucherTypeAndTheReloadShowsThemRegisteredWithTheSameCodes()
        {
            // Kept so the second Screen below opens the databases this first one saved into.
            var folder = Screen.NewFolder();
            const string unknownIban = "TR700001000000000077700009";
            string[] posted;
            using (var screen = new Screen(folder: folder).Open())
            {
                // A customer picked by hand for the unknown IBAN, and another accounting code for one row of a day's bank slip.
                screen.Select(screen.Handle(r => r.ReceiverIban == unknownIban));
                // Handles the code dialog the menu click raises: types the code into its only text
                // box, then presses its accept button so the form closes itself.
                screen.Answer(form =>
                {
                    form.Controls.OfType<TextBox>().Single().Text = "320.01.001";
                    ((IButtonControl)form.AcceptButton).PerformClick();
                    return true;
                });
                screen.Get<ToolStripMenuItem>("setAllCustomerCodeMenuItem").PerformClick();
                // Set through the grid as an edit would be; the four rows of that day are still
                // expected to share one slip afterwards.
                screen.Grid.SetRowCellValue(screen.Handle(r => r.UniqueId == "1001-15"), "AccountingCode", "642.01");
                // Taken after the edits, so the hand-coded row now counts. The list holds the same
                // row objects the grid shows, so their state after Save can be read from it.
                var rows = screen.Rows.Where(r => r.Status == DataStatus.Registrable.GetDescription()).ToList();
                screen.Select(rows.Select(r => screen.Rows.IndexOf(r)).ToArray());
                screen.Save();

                Assert.Contains(screen.Messages, m => m.StartsWith("Hesap ekstresi kayıtlarına ait fiş oluşturma süreci tamamlandı"));
                // Every one of these voucher types must be among the saved rows, so each kind of
                // slip is posted at least once.
                Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 8 }, rows.Select(r => r.VoucherType).Distinct().OrderBy(t => t));
                // Four values joined per row, so a failing row shows all of them at once.
                Assert.All(rows, r => Assert.Equal(Posted + "|Aktarım Yapıldı|True|True", $"{r.Status}|{r.TransactionResult}|{r.ErpFicheNo != ""}|{r.GeneralExplanation != ""}"));
                Assert.Single(rows.Where(r => OneDaysBankRows.Contains(r.UniqueId)).Select(r => r.ErpFicheNo).Distinct());
                // The four day rows share one fiche number, so n saved rows give n − 3 distinct
                // numbers; for example, 20 rows give 17. Every other row has a slip of its own.
                Assert.Equal(rows.Count - 3, rows.Select(r => r.ErpFicheNo).Distinct().Count());
                posted = rows.Select(Codes).ToArray();
            }
            // Opens on the same folder, so the rows are read back from what the save stored.
            using (var screen = new Screen(folder: folder).Open())
            {
                // Only the rows posted above may show the registered status, in the same order and
                // with the same codes as captured before.
                Assert.Equal(posted, screen.Rows.Where(r => r.Status == Posted).Select(Codes));
                // The hand-picked customer was stored against the IBAN, so matching finds it
                // without the screen.
                Assert.Equal("320.01.001", ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo(unknownIban, "", "", TransactionVoucherType.HavaleEft));
            }
        }

        [Fact]
        public void BeforeSavesMessageKeepsARowOrItsWholeGroupUnpostedAndOneByOneEachRowGetsItsOwnSlip()
        {
            // Open takes an index into accounts.json, here its fifth account.
            using (var screen = new Screen().Open(4))
            {
                // No ERP bank card holds this account: every selected row, grouped or not, gets the message.
                Assert.Equal(2, screen.Grid.SelectedRowsCount);
                screen.Save();
                // Every row gets the message, grouped or not.
                Assert.All(screen.Rows, r => Assert.StartsWith("Banka Hesap Kodu bulunamadı", r.TransactionResult));
                Assert.All(screen.Rows, r => Assert.Equal("", r.ErpFicheNo));
                Assert.Contains(screen.Messages, m => m.StartsWith("Hesap ekstresi kayıtlarına ait fiş oluşturulamadı"));
            }
            using (var screen = new Screen().Open())
            {
                var day = OneDaysBankRows.Select(id => screen.Handle(r => r.UniqueId == id)).ToArray();
                // Blanking the serial number on one row of the day is the failure the next save
                // must report.
                screen.Grid.SetRowCellValue(day[1], "DekontSeriNo", "");
                screen.Select(day);
                screen.Save();
                // In the default grouping one failing row holds back the whole group: all four get
                // the message and none a slip.
                Assert.All(day, h => Assert.StartsWith("Dekont Seri No bilgisi zorunludur", screen.Rows[h].TransactionResult));
                Assert.All(day, h => Assert.Equal("", screen.Rows[h].ErpFicheNo));

                // With the second grouping option the rows are posted apart. The blank row still
                // fails, while the other three each get a different slip.
                screen.Get<ComboBoxEdit>("comboAsGrouping").SelectedIndex = 1;
                screen.Save();
                Assert.Equal("", screen.Rows[day[1]].ErpFicheNo);
                Assert.Equal(3, day.Where(h => screen.Rows[h].Status == Posted).Select(h => screen.Rows[h].ErpFicheNo).Distinct().Count());

                screen.Select(day[0]);
                // With only a posted row selected there is nothing to save, so the button is
                // disabled.
                Assert.False(screen.Get<SimpleButton>("saveButton").Enabled);
                screen.Select(screen.Handle(r => r.UniqueId == "1001-26"));
                // Marking the only selected row non-transferable leaves nothing registrable, so
                // Save just reports that no savable record was found.
                screen.Get<ToolStripMenuItem>("setTransactionNonTransferableMenuItem").PerformClick();
                screen.Save();
                Assert.Equal("Kaydedilebilir kayıt bulunamadı, işlemleri kontrol ediniz.", screen.Messages.Last());
            }
        }

        [Fact]
        public void AVirmanOfADayAndAmountTheErpHoldsAsksFirstNoKeepsItUnpostedAcrossLoadsYesPostsIt()
        {
            var folder = Screen.NewFolder();
            var nonTransferable = DataStatus.NonTransferable.GetDescription();
            using (var screen = new Screen(folder: folder).Open())
            {
                var handle = screen.Handle(r => r.UniqueId == "1001-22");
                var row = screen.Rows[handle];
                // The same transfer, posted from elsewhere.
                Assert.Equal("", ProcessHelper.HavaleEftVirmanFisiOlustur(new DorlevelAccountSummaryData
                {
                    UniqueId = "GAR-7", Date = row.Date, Type = row.Type, Amount = row.Amount, Currency = "TL", VoucherType = 2, NetHesCode = "YKB.TL.01", ErpBankCode = "GAR.TL.01",
                }));
                screen.Select(handle);
                // Save queues Yes for its confirmation, then No for the duplicate-slip question.
                screen.Save(DialogResult.No);
                // The question quotes the amount with a dot for thousands and a comma for
                // decimals.
                Assert.Contains(screen.Messages, m => m.Contains(" -15.000,00 TL'lik fiş daha önce oluşturulmuştur"));
                // Answering No marks the row non-transferable with no fiche number, and no failure
                // message is raised.
                Assert.Equal(nonTransferable + "|", row.Status + "|" + row.ErpFicheNo);
                Assert.DoesNotContain(screen.Messages, m => m.Contains("fiş oluşturulamadı"));
            }
            using (var screen = new Screen(folder: folder).Open())
            {
                var handle = screen.Handle(r => r.UniqueId == "1001-22");
                var row = screen.Rows[handle];
                // The non-transferable status was stored, so a fresh screen on the same folder
                // still shows it.
                Assert.Equal(nonTransferable + "|", row.Status + "|" + row.ErpFicheNo);
                screen.Select(handle);
                screen.Get<ToolStripMenuItem>("setTransactionTransferableMenuItem").PerformClick();
                screen.Select(handle);
                // Yes to the duplicate question posts the row even though a matching slip exists.
                screen.Save(DialogResult.Yes);
                Assert.Contains(screen.Messages, m => m.Contains("daha önce oluşturulmuştur"));
                Assert.Equal(Posted, row.Status);
                Assert.StartsWith("TRF", row.ErpFicheNo);
            }
        }

        [Fact]
        public void AVirmanOfADayAndAmountTheErpHoldsOnlyInTheOtherCardsCurrencyAsksFirstToo()
        {
            var account = new Screen();
            // Open takes an index, so the account is looked up by id in the loaded list.
            using (var screen = account.Open(account.Accounts.FindIndex(a => a.AccountId == "1002")))
            {
                var handle = screen.Handle(r => r.UniqueId == "1002-05");
                var row = screen.Rows[handle];
                // The same USD transfer, posted twice from the Garanti TL account's statement: in TL on both sides.
                for (var i = 0; i < 2; i++)
                    Assert.Equal("", ProcessHelper.HavaleEftVirmanFisiOlustur(new DorlevelAccountSummaryData
                    {
                        UniqueId = "GAR-" + i, Date = row.Date, Type = "Credit", Amount = Math.Round(500 * row.CurrencyRate.Value, 2), Currency = "TL", VoucherType = 2,
                        NetHesCode = "GAR.TL.01", ErpBankCode = "YKB.USD.01",
                    }));
                screen.Select(handle);
                screen.Save(DialogResult.No);
                // The question quotes the row's own USD amount, not the TL amounts the ERP holds.
                Assert.Contains(screen.Messages, m => m.Contains(" -500,00 USD'lik fiş daha önce oluşturulmuştur"));
                Assert.Equal(DataStatus.NonTransferable.GetDescription() + "|", row.Status + "|" + row.ErpFicheNo);
            }
        }
    }
}
