namespace fenmeLia.LogoApp.Enums
{
    /// <summary>Currency codes valued as the keys of Constant.DorlevelCurrencyTypes.</summary>
    public enum CurrencyType
    {
        TL = 0,
        USD = 1,
        EUR = 2,
        GBP = 3,
    }

    public enum CheckBillTableType
    {
        AlinanCek = 1,
        VerilenCek = 2,
        AlinanSenet = 3,
        VerilenSenet = 4,
    }
}
