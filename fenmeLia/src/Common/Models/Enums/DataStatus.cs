using System.ComponentModel;

namespace eLogoBanking.Common.Models.Enums
{
    /// <summary>
    /// A row's status. Rows are compared by the description, so the names of one value share it.
    /// </summary>
    public enum DataStatus
    {
        [Description("Aktarılabilir")] RecordFetched = 0,

        [Description("ERP'ye Kaydedildi")] Registered = 1,
        [Description("ERP'ye Kaydedildi")] Recorded = 1,
        [Description("ERP'ye Kaydedildi")] Posted = 1,
        [Description("ERP'ye Kaydedildi")] Completed = 1,
        [Description("ERP'ye Kaydedildi")] AccountedBecauseOfDate = 1,

        [Description("Kaydedilebilir")] Registrable = 2,
        [Description("Kaydedilebilir")] SummaryCompleted = 2,

        [Description("Aktarılmayacak")] NonTransferable = 3,
        [Description("Aktarılmayacak")] TransactionNonTransferable = 3,
        [Description("Aktarılmayacak")] SummaryCancelled = 3,
        [Description("Aktarılmayacak")] AccountedBecauseOfUser = 3,
        [Description("Aktarılmayacak")] Interrupted = 3,

        [Description("Eksik Bilgi")] SummaryNotCompleted = 4,
        [Description("Eksik Bilgi")] Empty = 4,
        [Description("Eksik Bilgi")] Wait = 4,
    }
}
