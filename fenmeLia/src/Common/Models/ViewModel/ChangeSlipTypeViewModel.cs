/*
 * Carries back a dialog's outcome together with the slip type picked in it.
 */
using System.Windows.Forms;
using eLogoBanking.Common.Models.Enums;

namespace eLogoBanking.Common.Models.ViewModel
{
    public class ChangeSlipTypeViewModel
    {
        public DialogResult DialogResult { get; set; }
        public TransactionVoucherType SlipType { get; set; }
    }
}
