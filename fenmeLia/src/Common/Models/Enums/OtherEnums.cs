namespace eLogoBanking.Common.Models.Enums
{
    /// <summary>Banks by the member name that a transaction's AccountBankCode holds.</summary>
    public enum EhoBanks
    {
        Yapikredi = 1,
        Ziraat = 2,
        Anadolu = 3,
        Akbank = 4,
        Garanti = 5,
    }

    public enum LogStatus
    {
        INFO = 0,
        SUCCESS = 1,
        FAILED = 2,
    }

    public enum UserCurrencyResourceType
    {
        TCMB = 0,
        Logo = 1,
    }
}
