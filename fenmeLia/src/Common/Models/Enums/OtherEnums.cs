namespace eLogoBanking.Common.Models.Enums
{
    public enum VoucherStatus
    {
        OppositeDebt = 3,
    }

    /// <summary>
    /// Banks by the member name that a transaction's AccountBankCode holds. The receipt menu and
    /// its handler name the same three banks differently.
    /// </summary>
    public enum EhoBanks
    {
        ingbank = 1,
        Yapikredi = 1,
        halkbank = 2,
        Ziraat = 2,
        qnbfinansbank = 3,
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
