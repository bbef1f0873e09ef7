using System.ComponentModel;

namespace eLogoBanking.Common.Models.Enums
{
    /// <summary>
    /// The slip type of a bank transaction. The screen's parts name the same value differently,
    /// so each value carries all of its names with one description.
    /// </summary>
    public enum TransactionVoucherType
    {
        [Description("Havale/EFT")] Havale_EFT = 1,
        [Description("Havale/EFT")] HavaleEftVirman = 1,
        [Description("Havale/EFT")] Remittal = 1,
        [Description("Havale/EFT")] RECEIVED = 1,
        [Description("Havale/EFT")] Banka_Havalesi_Gelen = 1,

        [Description("Virman")] Virman = 2,
        [Description("Virman")] Virement = 2,
        [Description("Virman")] TRANSFER = 2,
        [Description("Virman")] Banka_Havalesi_Giden = 2,

        [Description("Banka Hesap Fişi")] BankToBank = 3,
        [Description("Banka Hesap Fişi")] Bank = 3,
        [Description("Banka Hesap Fişi")] BankaTahsilatOdeme = 3,
        [Description("Banka Hesap Fişi")] ACCOUNT_SLIP = 3,
        [Description("Banka Hesap Fişi")] Banka_Virmani = 3,
        [Description("Banka Hesap Fişi")] EftGelen = 3,

        [Description("Çek")] CheckSlip = 4,
        [Description("Çek")] ClosedCheckBill = 4,
        [Description("Çek")] Cek = 4,
        [Description("Çek")] CHECK_BILL_SLIP = 4,
        [Description("Çek")] Cek_Girisi = 4,

        [Description("Senet")] VoucherSlip = 5,
        [Description("Senet")] OpenCheckBill = 5,
        [Description("Senet")] Senet = 5,
        [Description("Senet")] BILL_SLIP = 5,
        [Description("Senet")] Cek_Cikisi = 5,

        [Description("Kredi Kartı")] Credit_Card = 6,
        [Description("Kredi Kartı")] Cash = 6,
        [Description("Kredi Kartı")] SayisalPosIade = 6,
        [Description("Kredi Kartı")] CREDIT_CARD_SLIP = 6,
        [Description("Kredi Kartı")] Cari_Virman = 6,
        [Description("Kredi Kartı")] EftGiden = 6,

        [Description("Kasa")] Safe_Deposit = 8,
        [Description("Kasa")] SafeDeposit = 8,
        [Description("Kasa")] KasaTahsilatOdeme = 8,
        [Description("Kasa")] CASH_SLIP = 8,
        [Description("Kasa")] Kasa_Islemi = 8,
    }
}
