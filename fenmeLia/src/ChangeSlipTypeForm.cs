/*
 * Builds a small modal dialog whose drop-down lists the descriptions of seven voucher types,
 * preselected at the type passed in. It returns the chosen type together with how the dialog was
 * closed. The private constructor means callers go through Show, which creates, shows and disposes
 * the form in one step.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Models.ViewModel;
using eLogoBanking.Common.Utility;

namespace fenmeLia
{
    /// <summary>Asks for the slip type that the selected rows change to.</summary>
    public class ChangeSlipTypeForm : Form
    {
        /// <summary>
        /// The order here is also the order of the drop-down items, so an item's index maps
        /// straight back to its voucher type.
        /// </summary>
        private static readonly TransactionVoucherType[] SlipTypes =
        {
            TransactionVoucherType.HavaleEft, TransactionVoucherType.Virman, TransactionVoucherType.BankaTahsilatOdeme,
            TransactionVoucherType.Cek, TransactionVoucherType.Senet, TransactionVoucherType.KrediKarti,
            TransactionVoucherType.KasaTahsilatOdeme,
        };

        private readonly ComboBox slipTypeComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 12), Width = 250 };

        private ChangeSlipTypeForm(TransactionVoucherType voucherType)
        {
            Text = "Fiş Türü Değiştir";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(274, 80);
            slipTypeComboBox.Items.AddRange(SlipTypes.Select(s => (object)s.GetDescription()).ToArray());
            slipTypeComboBox.SelectedIndex = System.Array.IndexOf(SlipTypes, voucherType);
            var okButton = new Button { Text = "Değiştir", DialogResult = DialogResult.Yes, Location = new Point(106, 45) };
            var cancelButton = new Button { Text = "Vazgeç", DialogResult = DialogResult.Cancel, Location = new Point(187, 45) };
            Controls.AddRange(new Control[] { slipTypeComboBox, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public static ChangeSlipTypeViewModel Show(TransactionVoucherType voucherType)
        {
            using (var form = new ChangeSlipTypeForm(voucherType))
            {
                var result = form.ShowDialog();
                // The type is read before the using block disposes the form, and it is filled in
                // even after Vazgeç, so callers must check DialogResult, which is Yes on Değiştir.
                return new ChangeSlipTypeViewModel { DialogResult = result, SlipType = SlipTypes[form.slipTypeComboBox.SelectedIndex] };
            }
        }
    }
}
