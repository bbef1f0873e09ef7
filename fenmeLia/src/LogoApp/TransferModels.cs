namespace fenmeLia.LogoApp
{
    /// <summary>A day, amount and ERP currency type to look earlier transfers up by.</summary>
    public class DorlevelTransferModel
    {
        public string Date { get; set; }
        public double Amount { get; set; }
        public int Curr { get; set; }
    }

    /// <summary>An earlier transfer slip line of the ERP.</summary>
    public class DorlevelCheckTransferModel
    {
        public string FisNo { get; set; }
        public string Tarih { get; set; }
        public double Tutar { get; set; }
        public int DovizTipi { get; set; }
    }
}
