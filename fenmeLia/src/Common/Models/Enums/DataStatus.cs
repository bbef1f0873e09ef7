using System.ComponentModel;

namespace eLogoBanking.Common.Models.Enums
{
    /// <summary>A row's status. Rows hold and compare the description.</summary>
    public enum DataStatus
    {
        [Description("Aktarılabilir")] RecordFetched = 0,
        [Description("ERP'ye Kaydedildi")] Registered = 1,
        [Description("Kaydedilebilir")] Registrable = 2,
        [Description("Aktarılmayacak")] NonTransferable = 3,
        [Description("Eksik Bilgi")] SummaryNotCompleted = 4,
    }
}
