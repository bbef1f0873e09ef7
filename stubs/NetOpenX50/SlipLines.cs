// Stands in for the ERP API's slip line objects: one class per slip kind, properties named as its table's columns (erp.sql).
namespace NetOpenX50
{
    /// <summary>What every slip line holds. FISNO and SIRA are given by ErpSlips.Post.</summary>
    public abstract class SlipLine
    {
        public string FISNO { get; set; }
        public int SIRA { get; set; }
        /// <summary>The bank transaction's id.</summary>
        public string UNIQUEID { get; set; }
        /// <summary>"A" money in, "B" money out.</summary>
        public string BA { get; set; }
        /// <summary>Absolute amount in TL.</summary>
        public double TUTAR { get; set; }
        /// <summary>ERP currency type of the line, 0 for TL.</summary>
        public int DOVIZTIPI { get; set; }
        /// <summary>Absolute amount in DOVIZTIPI's currency, 0 for TL.</summary>
        public double DOVIZTUTAR { get; set; }
        public string PLASIYER_KODU { get; set; }
        public string PROJE_KODU { get; set; }
        public string MUHREFKODU { get; set; }
        public string DEKONTNO { get; set; }
        public string ACIKLAMA { get; set; }
    }

    /// <summary>A transfer slip's line (TBLBANKALOGTRA). ISLEMTIPI 0 customer counterpart, 1 bank counterpart, 2 virman.</summary>
    public class TransferLine : SlipLine
    {
        public int ISLEMTIPI { get; set; }
        public string NETHESKODU { get; set; }
        public string KARSIHESKODU { get; set; }
        public int KARSIDOVIZTIPI { get; set; }
        public double KARSIDOVIZTUTAR { get; set; }
    }

    /// <summary>A bank slip's line (TBLDEKOTRA): CM "B" the bank account, "M" an accounting code (and a credit card row's card).</summary>
    public class BankLine : SlipLine
    {
        public string CM { get; set; }
        public string KOD { get; set; }
        public string KREDIKARTI { get; set; }
    }

    /// <summary>A cheque/bill slip's line (TBLCEKSENTRA): one cheque or bill of TBLCEKSEN, TIP as TCekSenType.</summary>
    public class CheckBillLine : SlipLine
    {
        public int TIP { get; set; }
        public string CEKSENNO { get; set; }
        public string BANKAKODU { get; set; }
        public string CARIKODU { get; set; }
    }

    /// <summary>A safe deposit slip's line (TBLKASATRA): KSMAS_KOD the safe deposit, KOD the bank account.</summary>
    public class SafeDepositLine : SlipLine
    {
        public string KSMAS_KOD { get; set; }
        public string KOD { get; set; }
    }
}
