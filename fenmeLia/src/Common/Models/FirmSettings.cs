using System.Collections.Generic;

namespace eLogoBanking.Common.Models
{
    public class FirmSettings
    {
        public List<SlipSettings> SlipSettings { get; set; } = new List<SlipSettings>();
        public CurrencySettings CurrencySettings { get; set; }
    }

    /// <summary>The codes that a slip of one voucher type is posted with.</summary>
    public class SlipSettings
    {
        public int TransactionVoucherType { get; set; }
        public bool IsPlasiyerCodeFromCurrentAccount { get; set; }
        public bool IsCheckBillControlEnable { get; set; }
        public string PlasiyerCode { get; set; }
        public string AccountingReferenceCode { get; set; }
        public string ProjectCode { get; set; }
        public string ReceiptSerialNo { get; set; }
        public string AccountingCode { get; set; }
        public string CreditCardNo { get; set; }
        public string SafeDepositCard { get; set; }
    }

    /// <summary>CurrencyGetOption: "MB" takes the central bank's rates, "ERP" the ERP's rates of CurrencyERPType.</summary>
    public class CurrencySettings
    {
        public string CurrencyGetOption { get; set; }
        public int CurrencyERPType { get; set; }
    }
}
