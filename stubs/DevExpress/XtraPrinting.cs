// Stands in for the grid/editor library (DevExpress.XtraPrinting): the page settings a print/export is made with.
using System.Drawing.Printing;

namespace DevExpress.XtraPrinting
{
    public class PrintingSystemBase
    {
        public XtraPageSettings PageSettings { get; } = new XtraPageSettings();
    }

    public class XtraPageSettings
    {
        public bool Landscape { get; set; }
        public PaperKind PaperKind { get; set; } = PaperKind.A4;
    }
}
