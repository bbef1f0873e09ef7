using System;
using System.Linq;
using System.Windows.Forms;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Utility;
using Xunit;

namespace Tests
{
    public class ChangeSlipTypeTests
    {
        static readonly string Done = "Seçilen kayıtların fiş türü başarıyla değiştirilmiştir.";
        static readonly string Ready = DataStatus.Registrable.GetDescription(), Missing = DataStatus.SummaryNotCompleted.GetDescription();

        /// <summary>Picks the slip type in the dialog's combo and answers it.</summary>
        static Func<Form, bool> Choose(TransactionVoucherType type, DialogResult result = DialogResult.Yes) => f =>
        {
            f.Controls.OfType<ComboBox>().Single().SelectedItem = type.GetDescription();
            f.DialogResult = result;
            return true;
        };

        static void Click(Screen screen, string item, params string[] ids)
        {
            screen.Select(ids.Select(id => screen.Handle(r => r.UniqueId == id)).ToArray());
            screen.Get<ToolStripMenuItem>(item).PerformClick();
            Screen.Pump(100);
        }

        /// <summary>Posts the row through the save button, as the user does.</summary>
        internal static void Post(Screen screen, string id)
        {
            screen.Select(screen.Handle(r => r.UniqueId == id));
            screen.Answer(DialogResult.Yes);
            screen.Get<DevExpress.XtraEditors.SimpleButton>("saveButton").PerformClick();
            Screen.Pump(100);
            Assert.NotEqual("", screen.Rows.Single(r => r.UniqueId == id).ErpFicheNo);
        }

        [Fact]
        public void TheButtonChangesThreeRowsToVirmanMatchingBankCodesFromTheReceiversIban()
        {
            using (var screen = new Screen().Open())
            {
                var rows = new[] { "1001-21", "1001-22", "1001-26" }.Select(id => screen.Rows.Single(r => r.UniqueId == id)).ToArray();
                screen.Select(rows.Select(r => screen.Rows.IndexOf(r)).ToArray());
                screen.Answer(Choose(TransactionVoucherType.Virman));
                screen.Get<DevExpress.XtraEditors.SimpleButton>("changeSlipTypeButton").PerformClick();
                Screen.Pump(100);

                Assert.All(rows, r => Assert.Equal("Virman", r.FicheType));
                Assert.All(rows, r => Assert.Equal("P01", r.PlasiyerCode));
                Assert.All(rows, r => Assert.True(string.IsNullOrEmpty(r.ErpCustomerCode) && string.IsNullOrEmpty(r.AccountingCode)));
                Assert.Equal("GAR.TL.01", rows[1].ErpBankCode);
                Assert.Equal(Ready, rows[1].Status);
                Assert.Equal(new[] { Missing, Missing }, new[] { rows[0].Status, rows[2].Status });
                Assert.Equal("ErpBankCode", rows[0].MissingField);
                Assert.Equal(Done, screen.Messages.Last());
            }
        }

        [Fact]
        public void EachSlipTypeFillsItsOwnCodes()
        {
            using (var screen = new Screen().Open())
            {
                var row = new Func<string, fenmeLia.Models.DorlevelAccountSummaryData>(id => screen.Rows.Single(r => r.UniqueId == id));
                screen.Answer(DialogResult.Yes);
                Click(screen, "bankSlipMenuItem", "1001-22", "1001-12");
                Assert.All(new[] { row("1001-22"), row("1001-12") }, r =>
                {
                    Assert.Equal("Banka Hesap Fişi", r.FicheType);
                    Assert.Equal("", r.ErpBankCode + r.ErpCheckBillNo);
                    Assert.Equal("780.01", r.AccountingCode);
                    Assert.Equal("DKT", r.DekontSeriNo);
                    Assert.Equal(Ready, r.Status);
                });

                screen.Answer(DialogResult.Yes);
                Click(screen, "virementSlipMenuItem", "1001-22");
                Assert.Equal("GAR.TL.01", row("1001-22").ErpBankCode);

                screen.Answer(DialogResult.Yes);
                Click(screen, "checkSlipMenuItem", "1001-12");
                Assert.Equal("C-1003", row("1001-12").ErpCheckBillNo);
                Assert.Equal(Ready, row("1001-12").Status);

                // The button over money in (1001-10) and money out (1001-13) changes only the latter.
                screen.Select(screen.Handle(r => r.UniqueId == "1001-10"), screen.Handle(r => r.UniqueId == "1001-13"));
                screen.Answer(Choose(TransactionVoucherType.Credit_Card));
                screen.Get<DevExpress.XtraEditors.SimpleButton>("changeSlipTypeButton").PerformClick();
                Screen.Pump(100);
                Assert.Equal("Havale/EFT", row("1001-10").FicheType);
                Assert.Equal(new[] { "Kredi Kartı", "KK.001", "770.01", "" }, new[] { row("1001-13").FicheType, row("1001-13").ErpCreditCardNo, row("1001-13").AccountingCode, row("1001-13").ErpCustomerCode });
                Assert.Equal("\"Borç\" durumunda olan kayıtların fiş türü başarıyla değiştirilmiştir.", screen.Messages.Last());

                screen.Answer(DialogResult.Yes);
                Click(screen, "remittalOrEftSlipMenuItem", "1001-13");
                Assert.Equal(new[] { "Havale/EFT", "120.01.002", "P02", "", Ready }, new[] { row("1001-13").FicheType, row("1001-13").ErpCustomerCode, row("1001-13").PlasiyerCode, row("1001-13").ErpCreditCardNo ?? "", row("1001-13").Status });

                screen.Answer(DialogResult.Yes);
                Click(screen, "safeDepositSlipMenuItem", "1001-10");
                Assert.Equal(new[] { "Kasa", "KASA.TL", "YKB.TL.01", Ready }, new[] { row("1001-10").FicheType, row("1001-10").ErpSafeDepositCode, row("1001-10").ErpBankCode, row("1001-10").Status });
            }
        }

        [Fact]
        public void CancellingChangesNothingAndPostedRowsStayAsTheyWere()
        {
            using (var screen = new Screen().Open())
            {
                Post(screen, "1001-25");
                var posted = screen.Rows.Single(r => r.UniqueId == "1001-25");
                var open = screen.Rows.Single(r => r.UniqueId == "1001-21");
                screen.Answer(Choose(TransactionVoucherType.Virman, DialogResult.Cancel));
                Click(screen, "virementSlipMenuItem", "1001-25", "1001-21");
                Assert.Equal(new[] { "Havale/EFT", "120.01.001" }, new[] { open.FicheType, open.ErpCustomerCode });

                var status = posted.Status;
                screen.Answer(DialogResult.Yes);
                Click(screen, "virementSlipMenuItem", "1001-25", "1001-21");
                Assert.Equal("Virman", open.FicheType);
                Assert.Equal(new[] { "Havale/EFT", "120.01.001", status }, new[] { posted.FicheType, posted.ErpCustomerCode, posted.Status });
            }
        }
    }
}
