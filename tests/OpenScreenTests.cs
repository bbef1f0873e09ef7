/*
 * Checks what the statement screen shows right after it opens for the first account. The rows come
 * newest first, with codes matched from the ERP, registrable rows preselected, a rate column for
 * foreign-currency rows and save enabled. With the bank service stopped, the grid stays empty and
 * the user gets a message.
 */
using System.Linq;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Utility;
using Xunit;

namespace Tests
{
    public class OpenScreenTests
    {
        [Fact]
        public void OpeningShowsTheFirstAccountsRowsMatchedAndTheRegistrableOnesSelected()
        {
            using (var screen = new Screen().Open())
            {
                var rows = screen.Rows;
                Assert.NotEmpty(rows);
                Assert.All(rows, r => Assert.Equal("1001", r.AccountId));
                // Only the id sequences are compared, so this passes exactly when the grid order
                // already equals a stable descending sort by date, with same-date rows left in
                // place.
                Assert.Equal(rows.OrderByDescending(r => r.Date).Select(r => r.UniqueId), rows.Select(r => r.UniqueId));
                Assert.All(rows, r => Assert.Equal("YKB.TL.01", r.NetHesCode));

                var matched = rows.First(r => r.ReceiverIban == "TR700001000000000077700001" && r.VoucherType == 1);
                Assert.Equal("120.01.001", matched.ErpCustomerCode);
                Assert.Equal("P01", matched.PlasiyerCode);
                Assert.Equal(DataStatus.Registrable.GetDescription(), matched.Status);
                // Selection is checked by grid handle, taken here as the row's index in the
                // data-source list, as Screen.Handle also does.
                Assert.Contains(screen.Rows.IndexOf(matched), screen.Grid.GetSelectedRows());

                var unknown = rows.First(r => r.ReceiverIban == "TR700001000000000077700009");
                Assert.Equal(DataStatus.SummaryNotCompleted.GetDescription(), unknown.Status);
                Assert.Contains("ErpCustomerCode", unknown.MissingField);
                // A row still missing a code must stay unselected, so pressing Save at once leaves
                // it alone.
                Assert.DoesNotContain(screen.Rows.IndexOf(unknown), screen.Grid.GetSelectedRows());

                Assert.True(screen.Grid.Columns["CurrencyRate"].Visible);
                var usd = rows.Single(r => r.Currency == "USD");
                Assert.Equal("120.02.001", usd.ErpCustomerCode);
                // The rate comes from the in-process service's rates endpoint, so it is only
                // bounded from below rather than matched exactly.
                Assert.True(usd.CurrencyRate > 30);
                Assert.True(screen.Get<DevExpress.XtraEditors.SimpleButton>("saveButton").Enabled);
            }
        }

        [Fact]
        public void WithTheBankingServiceDownTheScreenSaysSoAndStaysEmpty()
        {
            // No service is started, so the banking URL points at a free port that nothing listens
            // on and the load fails.
            using (var screen = new Screen(serviceRunning: false).Open())
            {
                Assert.Empty(screen.Rows);
                Assert.Contains(screen.Messages, m => m.StartsWith("İşleminizi gerçekleştiremiyoruz"));
            }
        }
    }
}
