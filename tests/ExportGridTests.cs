/*
 * Tests the PDF and Excel export buttons by answering the save dialog with SaveAs and reading the
 * files back with PdfSharp and MiniExcel. The PDF must be A4 landscape and carry the date range
 * header, every visible column caption and every row id. The Excel sheet drops the NotForExcel
 * columns. Log lines written after a recorded count are compared through LogLines. The tests also
 * check that cancelling writes nothing and that a later export uses new dates. They check that
 * Excel does not hide columns from a later PDF, and that a failed write is only logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using fenmeLia.Process;
using MiniExcelLibs;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Tests
{
    public class ExportGridTests
    {
        /// <summary>
        /// Fields of visible columns that the Excel sheet omits. The second test uses them to show
        /// that a PDF made after an Excel export still contains these columns.
        /// </summary>
        private static readonly string[] NotForExcel = { "ReceiverAccountIban", "ErpBankCode", "ErpCustomerCode", "FicheType", "Status" };

        [Fact]
        public void PdfAndExcelButtonsWriteTheGridToTheChosenFiles()
        {
            using (var screen = new Screen().Open())
            {
                var folder = Path.GetDirectoryName(ProcessHelper.AppSettings.LogFile);
                string pdf = Path.Combine(folder, "grid.pdf"), xlsx = Path.Combine(folder, "grid.xlsx");
                // The line count is taken first so that only lines written by this test's exports
                // are compared below.
                int logged = LogLines().Length;
                screen.Answer(SaveAs(pdf)).Get<SimpleButton>("saveAsPdfButton").PerformClick();
                screen.Answer(SaveAs(xlsx)).Get<SimpleButton>("saveAsExcelButton").PerformClick();

                var page = PdfReader.Open(pdf, PdfDocumentOpenMode.Import).Pages[0];
                // Width and height are rounded to whole points. 842 by 595 means an A4 page in
                // landscape.
                Assert.Equal(new[] { 842, 595 }, new[] { (int)Math.Round(page.Width.Point), (int)Math.Round(page.Height.Point) });
                var text = string.Join("\n", ViewReceiptTests.PdfPages(pdf));
                Assert.Contains($"Hesap Özeti {screen.Get<DateEdit>("dtStart").Text} - {screen.Get<DateEdit>("dtEnd").Text}", text);
                var visible = screen.Grid.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
                // Captions are matched between newlines, so text that merely contains a caption
                // does not count as that column.
                Assert.All(visible, c => Assert.Contains("\n" + c.Caption + "\n", text));
                Assert.All(screen.Grid.Columns.Where(c => !c.Visible), c => Assert.DoesNotContain("\n" + c.Caption + "\n", text));
                Assert.All(screen.Rows, r => Assert.Contains("\n" + r.UniqueId + "\n", text));

                var rows = MiniExcel.Query(xlsx, useHeaderRow: true).Cast<IDictionary<string, object>>().ToList();
                // The Excel header keys must be the visible captions in visible order, minus the
                // NotForExcel fields.
                Assert.Equal(visible.Where(c => !NotForExcel.Contains(c.FieldName)).Select(c => c.Caption), rows[0].Keys);
                Assert.Equal(screen.Rows.Select(r => r.UniqueId), rows.Select(r => r["İşlem No"]));
                Assert.Equal(screen.Rows.Select(r => r.Description), rows.Select(r => r["Açıklama"]));

                // Cancelling either dialog writes nothing.
                File.Delete(pdf);
                File.Delete(xlsx);
                screen.Answer(DialogResult.Cancel).Get<SimpleButton>("saveAsPdfButton").PerformClick();
                screen.Answer(DialogResult.Cancel).Get<SimpleButton>("saveAsExcelButton").PerformClick();
                Assert.False(File.Exists(pdf) || File.Exists(xlsx));
                // The four export clicks since the count was taken must leave exactly these six
                // lines. No message box may be shown either.
                Assert.Equal(new[]
                {
                    "[INFO] Exporting as pdf...", "[SUCCESS] Export as pdf has completed.",
                    "[INFO] Method çağrıldı.", "[INFO] Exporting as excel...", "[SUCCESS] Export as excel has completed.",
                    "[INFO] Method çağrıldı.",
                }, LogLines().Skip(logged));
                Assert.Empty(screen.Messages);

                // A later export's header shows that export's dates.
                screen.Get<DateEdit>("dtStart").DateTime = DateTime.Today;
                screen.Get<SimpleButton>("getDataButton").PerformClick();
                // Waits until the loading screen hides, which marks the end of data retrieval,
                // before exporting again.
                Screen.PumpUntil(() => !ProcessHelper.LoadingScreen.Visible);
                screen.Answer(SaveAs(pdf)).Get<SimpleButton>("saveAsPdfButton").PerformClick();
                Assert.Contains($"Hesap Özeti {DateTime.Today.ToShortDateString()} - {screen.Get<DateEdit>("dtEnd").Text}", string.Join("\n", ViewReceiptTests.PdfPages(pdf)));
            }
        }

        [Fact]
        public void PdfAfterExcelShowsTheColumnsExcelLeftOutAndAFailedExportIsOnlyLogged()
        {
            using (var screen = new Screen().Open())
            {
                var folder = Path.GetDirectoryName(ProcessHelper.AppSettings.LogFile);
                string pdf = Path.Combine(folder, "grid.pdf");
                screen.Answer(SaveAs(Path.Combine(folder, "grid.xlsx"))).Get<SimpleButton>("saveAsExcelButton").PerformClick();
                screen.Answer(SaveAs(pdf)).Get<SimpleButton>("saveAsPdfButton").PerformClick();
                var text = string.Join("\n", ViewReceiptTests.PdfPages(pdf));
                Assert.All(NotForExcel, f => Assert.Contains("\n" + screen.Grid.Columns[f].Caption + "\n", text));

                // /proc does not accept new files, so writing the PDF fails. The only trace is a
                // FAILED log line, with no message to the user.
                screen.Answer(SaveAs("/proc/grid.pdf")).Get<SimpleButton>("saveAsPdfButton").PerformClick();
                Assert.StartsWith("[FAILED] Exception: ", LogLines().Last());
                Assert.Empty(screen.Messages);
            }
        }

        /// <summary>Types the file name into Mono's managed save dialog and presses its Save button (posted, so that a
        /// prompt it raises can be answered too).</summary>
        private static Func<Form, bool> SaveAs(string file) => form =>
        {
            // The file name box is the only combo with the DropDown style on the dialog.
            form.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
            var save = form.Controls.OfType<Button>().Single(b => b.Text == "Save");
            // The click is posted with BeginInvoke so this callback returns first and a prompt
            // raised by Save can be answered.
            form.BeginInvoke((Action)save.PerformClick);
            return true;
        };

        /// <summary>
        /// Each line loses a fixed 20-character prefix, and a shorter line would throw. A missing
        /// log file gives an empty array.
        /// </summary>
        private static string[] LogLines() => File.Exists(ProcessHelper.AppSettings.LogFile)
            ? File.ReadAllLines(ProcessHelper.AppSettings.LogFile).Select(l => l.Substring(20)).ToArray()
            : new string[0];
    }
}
