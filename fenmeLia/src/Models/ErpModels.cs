/*
 * Plain data classes with no behaviour of their own. The slip readers in ProcessHelper fill
 * BankLogTraDetail, DekoTraDetail, CheckBillModel and SafeDepositColumns through Dapper, matching
 * SQL column aliases to these property names, so renaming a property leaves it at its default.
 * When nothing matches, the transfer and safe deposit readers return a new empty instance rather
 * than null.
 */
using eLogoBanking.Common.Models.Enums;

namespace fenmeLia.Models
{
    /// <summary>Currency values worked out for one row.</summary>
    public class CurrencyKeys
    {
        public int CurrencyType { get; set; }
        public double CurrencyAmount { get; set; }
        public int OppositeCurrencyType { get; set; }
        public string OppositeCurrencyName { get; set; }
        public double OppositeCurrencyAmount { get; set; }
        public UserCurrencyResourceType userCurrencyResourceType { get; set; }
    }

    /// <summary>The statement account's own ERP bank account card.</summary>
    public class NetHesModel
    {
        public string NetHesCode { get; set; }
        public string NetBankCode { get; set; }
    }

    /// <summary>An ERP bank account card.</summary>
    public class BnkHesSabitDetail
    {
        public string NetHesKodu { get; set; }
        public string BankaKodu { get; set; }
        public string Iban { get; set; }
        public string HesapNo { get; set; }
        public int DovizTipi { get; set; }
    }

    /// <summary>An ERP customer card.</summary>
    public class CariSabitDetail
    {
        public string CariKod { get; set; }
        public string CariIsim { get; set; }
        public string PlasiyerKodu { get; set; }
        public int DovizTipi { get; set; }
    }

    /// <summary>A posted transfer slip's line.</summary>
    public class BankLogTraDetail
    {
        /// <summary>
        /// Posting writes 0 for a line against a customer, 1 for one against a bank card and 2 for
        /// a virman line.
        /// </summary>
        public int IslemTipi { get; set; }
        public string KarsiHesKod { get; set; }
        public string PlasiyerKodu { get; set; }
        public string MuhRefKod { get; set; }
        public string ProjeKodu { get; set; }
        public string DekontNo { get; set; }
        public double Tutar { get; set; }
        public int DovizTipi { get; set; }
        /// <summary>
        /// This and the two KARSI properties below have no alias in GetBankaLogTra's query, so they
        /// bind by column name and must keep it.
        /// </summary>
        public double DOVIZTUTAR { get; set; }
        public int KARSIDOVIZTIPI { get; set; }
        public double KARSIDOVIZTUTAR { get; set; }
    }

    /// <summary>A posted bank slip's line: CM "B" is the bank line, "M" the accounting line.</summary>
    public class DekoTraDetail
    {
        /// <summary>
        /// Filled from DEKONTNO, not the slip's FISNO; it is "" rather than null when the line has
        /// no document number.
        /// </summary>
        public string FisNo { get; set; }
        public string CM { get; set; }
        public string Kod { get; set; }
        public string ProjeKodu { get; set; }
        public string PlasiyerKodu { get; set; }
        public string MuhRefKodu { get; set; }
        public double TUTAR { get; set; }
        public int DOVTIP { get; set; }
        public double DOVTUT { get; set; }
    }

    /// <summary>A cheque or bill of the ERP, with the slip line that posted it when there is one.</summary>
    public class CheckBillModel
    {
        public string CheckBillNo { get; set; }
        /// <summary>
        /// Both this and ScVerilenK come from CARIKODU; CekSenetFisiOlustur tries this one first.
        /// </summary>
        public string BorcCariKodu { get; set; }
        public string ScVerilenK { get; set; }
        public string BankaKodu { get; set; }
        public string VirmanHesapKodu { get; set; }
        public string PlasiyerCode { get; set; }
        public string ProjectCode { get; set; }
        public string MuhRefCode { get; set; }
        public string Currency { get; set; }
        public string DovCinsi { get; set; }
        /// <summary>
        /// GetCheckBillDekontFromTable selects neither this nor DovTutar, so they stay 0 on that
        /// path; CekSenetFisiOlustur rounds them to two decimals.
        /// </summary>
        public double Amount { get; set; }
        public double DovTutar { get; set; }
        public int DOVTIP { get; set; }
        public double DEKTUTAR { get; set; }
        public double DEKDOVTUT { get; set; }
    }

    /// <summary>A posted safe deposit slip's line.</summary>
    public class SafeDepositColumns
    {
        public string KSMAS_KOD { get; set; }
        public string KOD { get; set; }
        public string PLASIYER_KODU { get; set; }
        public string PROJE_KODU { get; set; }
        /// <summary>
        /// Filled from the MUHREFKODU column.
        /// </summary>
        public string REFKOD { get; set; }
        public double TUTAR { get; set; }
        public int DOVIZTIPI { get; set; }
        public double DOVIZTUTAR { get; set; }
    }
}
