/*
 * Tests the getDataButton flow that lists a bank account's rows for a date range. GetData sets
 * both dates as days before today, clicks, and waits for the loading screen to hide. The tests
 * cover the account list for a chosen bank, row order and codes, and an empty range. They also
 * cover the refusals: a missing date, a range over 180 days, an account unknown to the ERP and a
 * stopped service. Each refusal must leave Rows as the same list instance.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using fenmeLia.Process;
using Xunit;

namespace Tests
{
    public class GetDataTests
    {
        /// <summary>
        /// Both dates are counted in whole days back from today, so (60, 40) asks for the span from
        /// 60 days ago to 40 days ago.
        /// </summary>
        private static void GetData(Screen screen, int fromDaysAgo, int toDaysAgo)
        {
            screen.Get<DateEdit>("dtStart").DateTime = DateTime.Today.AddDays(-fromDaysAgo);
            screen.Get<DateEdit>("dtEnd").DateTime = DateTime.Today.AddDays(-toDaysAgo);
            screen.Get<SimpleButton>("getDataButton").PerformClick();
            Screen.PumpUntil(() => !ProcessHelper.LoadingScreen.Visible);
            // The extra pump lets the grid apply the new rows after the loading screen closes.
            Screen.Pump(100);
        }

        [Fact]
        public void GetDataListsTheChosenBankAccountsRowsOfTheChosenDays()
        {
            using (var screen = new Screen().Open())
            {
                var accounts = screen.Get<ComboBox>("accountSelectorComboBox");
                screen.Get<ComboBox>("bankSelectorComboBox").SelectedIndex = 1;
                // Selecting bank index 1 fills the account combo with that bank's three IBANs and
                // selects the first one.
                Assert.Equal(new[] { "TR450004600000000055500001", "TR450004600000000055500002", "TR450004600000000055500003" }, accounts.Items.Cast<string>());
                Assert.Equal(0, accounts.SelectedIndex);

                accounts.SelectedIndex = 1;
                GetData(screen, 60, 40);
                // The rows come back in descending UniqueId order and all carry the account's
                // NetHesCode.
                Assert.Equal(new[] { "2002-03", "2002-02", "2002-01" }, screen.Rows.Select(r => r.UniqueId));
                Assert.All(screen.Rows, r => Assert.Equal("AKB.EUR.01", r.NetHesCode));

                // Days without rows: the context menu still opens, its items off.
                GetData(screen, 100, 90);
                Assert.Empty(screen.Rows);
                // The Opening handler must run on an empty grid without failing and leave every
                // row action disabled.
                screen.Call("contextMenuStrip1_Opening", null, new CancelEventArgs());
                Assert.DoesNotContain(new[] { "changeSlipTypeMenuItem", "fisInceleToolStripMenuItem", "setTransactionNonTransferableMenuItem", "setAllBankCodeMenuItem" },
                    item => screen.Get<ToolStripMenuItem>(item).Enabled);
            }
        }

        [Fact]
        public void GetDataNeedsBothDatesAtMost180DaysAnErpCardAndTheService()
        {
            using (var screen = new Screen().Open())
            {
                var before = screen.Rows;
                var dtStart = screen.Get<DateEdit>("dtStart");
                var required = screen.Get<DXValidationProvider>("dxValidationProvider1");
                var range = screen.Get<DXValidationProvider>("dxValidationProvider3");
                screen.Get<ComboBox>("accountSelectorComboBox").SelectedIndex = 1;

                dtStart.EditValue = null;
                screen.Get<SimpleButton>("getDataButton").PerformClick();
                Assert.Equal("Başlangıç ve bitiş tarihi girişi zorunludur.", required.GetError(dtStart));
                // Assert.Same proves the refused request did not replace the Rows list.
                Assert.Same(before, screen.Rows);

                // 181 days is one day over the limit. The required-date error clears, and the
                // range error appears on dtEnd. The 180-day request below is accepted.
                GetData(screen, 181, 0);
                Assert.Equal("", required.GetError(dtStart));
                Assert.Equal("Başlangıç - bitiş tarih aralığı 6 aydan fazla seçilemez", range.GetError(screen.Get<DateEdit>("dtEnd")));
                Assert.Same(before, screen.Rows);

                GetData(screen, 180, 0);
                Assert.Equal(5, screen.Rows.Count);
                Assert.All(screen.Rows, r => Assert.Equal("1002", r.AccountId));
                before = screen.Rows;

                screen.Get<ComboBox>("bankSelectorComboBox").SelectedIndex = 1;
                screen.Get<ComboBox>("accountSelectorComboBox").SelectedIndex = 2;
                GetData(screen, 30, 0);
                // Bank 1, account 2 is not an ERP bank account, so the request is refused with a
                // message and the rows are kept.
                Assert.Contains(screen.Messages, m => m.Contains("Hesap Numarası tanımı ERP banka hesapları arasında bulunamamıştır"));
                Assert.Same(before, screen.Rows);

                ((BankService.BankServiceHost)typeof(Screen).GetField("_service", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen)).Stop();
                screen.Get<ComboBox>("accountSelectorComboBox").SelectedIndex = 0;
                GetData(screen, 30, 0);
                Assert.Contains(screen.Messages, m => m.StartsWith("İşleminizi gerçekleştiremiyoruz"));
                Assert.False(ProcessHelper.LoadingScreen.Visible);
                Assert.Same(before, screen.Rows);
            }
        }
    }
}
