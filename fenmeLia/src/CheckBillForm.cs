/*
 * Fetches the ERP's cheques or bills through ProcessHelper.GetCheckBills while the form is being
 * constructed and shows them as a checkbox list. The ticked ones are handed back through
 * selectedCheckBills. Each row carries its CheckBillModel in Tag, so the selection is rebuilt from
 * the models rather than from the displayed text.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using eLogoBanking.Common.Models.Enums;
using fenmeLia.Models;
using fenmeLia.Process;
using NetOpenX50;

namespace fenmeLia
{
    /// <summary>
    /// Lists the ERP's cheques (voucher type Cek) or bills (Senet) still in portfolio, received ones
    /// for an "Alacak"/"Credit" row and given ones otherwise; OK keeps the ticked ones.
    /// </summary>
    public class CheckBillForm : Form
    {
        /// <summary>
        /// Stays empty unless Tamam is clicked; cancelling leaves it as it was.
        /// </summary>
        public List<CheckBillModel> selectedCheckBills = new List<CheckBillModel>();

        private readonly ListView lstCheckBills = new ListView { Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true };

        public CheckBillForm(string type, TransactionVoucherType voucherType)
        {
            // This is an exact, case-sensitive match, so any other text, including null, selects
            // the csBCEK or csBSEN kind. Any voucher type other than Cek is treated as a bill.
            var received = type == "Alacak" || type == "Credit";
            var cekSenType = voucherType == TransactionVoucherType.Cek
                ? (received ? TCekSenType.csMCEK : TCekSenType.csBCEK)
                : (received ? TCekSenType.csMSEN : TCekSenType.csBSEN);
            Text = (received ? "Alınan " : "Verilen ") + (voucherType == TransactionVoucherType.Cek ? "Çekler" : "Senetler");
            Width = 620;
            Height = 400;
            StartPosition = FormStartPosition.CenterParent;

            lstCheckBills.Columns.Add("No", 110);
            lstCheckBills.Columns.Add("Cari Kod", 110);
            lstCheckBills.Columns.Add("Tutar", 110, HorizontalAlignment.Right);
            lstCheckBills.Columns.Add("Döviz", 60);
            lstCheckBills.Columns.Add("Döviz Tutarı", 110, HorizontalAlignment.Right);
            var culture = CultureInfo.GetCultureInfo("tr-TR");
            foreach (var checkBill in ProcessHelper.GetCheckBills(cekSenType, "", ""))
            {
                // The customer column falls back to ScVerilenK when BorcCariKodu is null, and
                // amounts use tr-TR grouping, so 1234.5 shows as 1.234,50.
                lstCheckBills.Items.Add(new ListViewItem(new[]
                {
                    checkBill.CheckBillNo,
                    checkBill.BorcCariKodu ?? checkBill.ScVerilenK,
                    checkBill.Amount.ToString("#,##0.00", culture),
                    checkBill.DovCinsi,
                    checkBill.DovTutar.ToString("#,##0.00", culture),
                }) { Tag = checkBill });
            }

            var btnOk = new Button { Text = "Tamam", Dock = DockStyle.Right };
            var btnCancel = new Button { Text = "İptal", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);
            // The list is added before the button panel so the panel docks to the bottom first and
            // the list fills only the space that is left.
            Controls.Add(lstCheckBills);
            Controls.Add(buttons);
            CancelButton = btnCancel;
            btnOk.Click += (s, e) =>
            {
                selectedCheckBills = lstCheckBills.CheckedItems.Cast<ListViewItem>().Select(i => (CheckBillModel)i.Tag).ToList();
                // Tamam has no DialogResult of its own; setting it here closes the modal form once
                // the selection is stored.
                DialogResult = DialogResult.OK;
            };
        }
    }
}
