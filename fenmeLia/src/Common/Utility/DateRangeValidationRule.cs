using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;

namespace eLogoBanking.Common.Utility
{
    /// <summary>Fails, with its ErrorText, when the range from Value1 to Value2 is longer than 180 days.</summary>
    public class DateRangeValidationRule : ValidationRule
    {
        public DateTime Value1 { get; set; }
        public DateTime Value2 { get; set; }

        public override bool Validate(Control control, object value)
        {
            return (Value2 - Value1).TotalDays <= 180;
        }
    }
}
