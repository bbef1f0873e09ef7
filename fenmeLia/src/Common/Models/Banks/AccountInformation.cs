/*
 * Plain holder of one bank account's identifiers, bank, currency and the token and tenant sent
 * along with it; it has no logic.
 */
namespace eLogoBanking.Common.Models.Banks
{
    public class AccountInformation
    {
        public string BankCode { get; set; }
        public string AccountId { get; set; }
        public string BankName { get; set; }
        public string Iban { get; set; }
        public string AccountNo { get; set; }
        public string Currency { get; set; }
        public string BankId { get; set; }
        public string IdmToken { get; set; }
        public string TenantId { get; set; }
    }
}
