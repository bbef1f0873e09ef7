/*
 * Names the slip types with their Turkish display labels, which are read through the Description
 * attribute.
 */
using System.ComponentModel;

namespace eLogoBanking.Common.Models.Enums
{
    /// <summary>The slip type of a bank transaction.</summary>
    public enum TransactionVoucherType
    {
        [Description("Havale/EFT")] HavaleEft = 1,
        [Description("Virman")] Virman = 2,
        [Description("Banka Hesap Fişi")] BankaTahsilatOdeme = 3,
        [Description("Çek")] Cek = 4,
        [Description("Senet")] Senet = 5,
        [Description("Kredi Kartı")] KrediKarti = 6,
        /// <summary>
        /// Value 7 is skipped, so stored integers must keep these exact numbers.
        /// </summary>
        [Description("Kasa")] KasaTahsilatOdeme = 8,
    }
}
