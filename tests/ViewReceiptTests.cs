/*
 * Checks the receipt menu item. For a bank that provides receipts, the service's PDFs are merged
 * into one file in a temp folder, and the user is told when no viewer opens it. Banks without
 * receipts, multi-row selections and service messages give no file. A successful fetch also
 * deletes old files from that folder. PdfPages reads each page's text back so the contents can be
 * asserted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using fenmeLia.Process;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Tests
{
    public class ViewReceiptTests
    {
        /// <summary>
        /// Receipt files are looked for here, named Dekont-&lt;id&gt;.pdf.
        /// </summary>
        private static readonly string Folder = Path.GetTempPath() + "jalriLioBanking";

        [Fact]
        public void TheReceiptItemWritesTheTransactionsReceiptPagesIntoOnePdfInTheTempFolder()
        {
            using (var screen = new Screen().Open())
            {
                var file = Path.Combine(Folder, "Dekont-1001-12.pdf");
                // Deleted first, so the file read below is the one this click wrote.
                File.Delete(file);
                var item = OpenMenu(screen, screen.Handle(r => r.UniqueId == "1001-12"));
                Assert.True(item.Available && item.Enabled);
                item.PerformClick();

                // The service sends this receipt as two PDFs: their pages in order, in one file.
                var pages = PdfPages(file);
                // Two pages, one from each PDF the service sends, in order.
                Assert.Equal(2, pages.Length);
                Assert.Contains("İşlem No: 1001-12", pages[0]);
                Assert.Contains("Sayfa: 1/2", pages[0]);
                Assert.Contains("Sayfa: 2/2", pages[1]);
                Assert.Contains("Tutar: 4.000,00 TL", pages[1]);
                // Mono hands no document to a viewer ("Access denied"): the user is told that it can't be shown.
                Assert.Equal(new[] { "Dekont görüntüleme sağlanamamaktadır, lütfen sonrasında tekrar deneyiniz." }, screen.Messages);
                // The log keeps the failure line behind the message the user saw.
                Assert.Contains("[FAILED] Access denied", File.ReadAllText(ProcessHelper.AppSettings.LogFile));
            }
        }

        [Fact]
        public void NoReceiptForBanksWithoutThemOrWhenTheServiceAnswersAMessageAndOldFilesAreCleared()
        {
            var akbank = new Screen();
            using (var screen = akbank.Open(akbank.Accounts.FindIndex(a => a.AccountId == "2001")))
            {
                // Handle 0 is the first row of that account.
                var h = 0;
                Assert.False(OpenMenu(screen, h).Available);
                // Even clicked while hidden, the item only tells the user that this bank gives no
                // PDF receipts.
                screen.Get<ToolStripMenuItem>("viewDekontPdfMenuItem").PerformClick();
                Assert.Equal(new[] { "Seçtiğiniz banka pdf olarak dekont vermemektedir." }, screen.Messages);
                Assert.False(File.Exists(Path.Combine(Folder, "Dekont-" + screen.Rows[h].UniqueId + ".pdf")));
            }
            using (var screen = new Screen().Open())
            {
                screen.Select(0, 1);
                screen.Call("contextMenuStrip1_Opening", null, new CancelEventArgs());
                // With two rows selected the item is disabled.
                Assert.False(screen.Get<ToolStripMenuItem>("viewDekontPdfMenuItem").Enabled);

                Directory.CreateDirectory(Folder);
                var old = Path.Combine(Folder, "old-" + Guid.NewGuid() + ".pdf");
                var recent = Path.Combine(Folder, "recent-" + Guid.NewGuid() + ".pdf");
                File.WriteAllText(old, "");
                File.WriteAllText(recent, "");
                // Files 11 and 9 days old bracket the cutoff: the next successful fetch deletes
                // the first and keeps the second.
                File.SetLastWriteTime(old, DateTime.Now.AddDays(-11));
                File.SetLastWriteTime(recent, DateTime.Now.AddDays(-9));

                // A row the service has no receipt for: it answers a message.
                var id = screen.Rows[0].UniqueId;
                // Changing the id on the row object makes the request ask for a receipt the
                // service doesn't have; it is restored below.
                screen.Rows[0].UniqueId = "1001-99";
                OpenMenu(screen, 0).PerformClick();
                Assert.Equal(new[] { "Dekont görüntüleme sağlanamamaktadır, lütfen sonrasında tekrar deneyiniz." }, screen.Messages);
                Assert.Contains("[INFO] Banka Dekont Hatası: Dekont bulunamadı: 1001-99", File.ReadAllText(ProcessHelper.AppSettings.LogFile));
                Assert.False(File.Exists(Path.Combine(Folder, "Dekont-1001-99.pdf")));

                screen.Rows[0].UniqueId = id;
                // A successful fetch is what clears old files from the folder.
                OpenMenu(screen, 0).PerformClick();
                Assert.False(File.Exists(old));
                Assert.True(File.Exists(recent));
                File.Delete(recent);
            }
        }

        private static ToolStripMenuItem OpenMenu(Screen screen, int handle)
        {
            screen.Select(handle);
            screen.Call("contextMenuStrip1_Opening", null, new CancelEventArgs());
            return screen.Get<ToolStripMenuItem>("viewDekontPdfMenuItem");
        }

        /// <summary>The text that each page shows (one line per text run), glyph-coded runs read back through the fonts' ToUnicode maps.</summary>
        internal static string[] PdfPages(string file)
        {
            // Import mode is used so the object streams can be read.
            var document = PdfReader.Open(file, PdfDocumentOpenMode.Import);
            var glyphs = new Dictionary<string, char>();
            // Scans every stream for entries whose two bounds are the same 4-character glyph code
            // and maps that code to the given character; other map forms aren't read.
            foreach (var stream in document.Internals.GetAllObjects().OfType<PdfDictionary>().Where(d => d.Stream != null))
                foreach (Match m in Regex.Matches(Latin1(stream.Stream.UnfilteredValue), @"<(\w{4})><\1><(\w{4})>"))
                    glyphs[m.Groups[1].Value] = (char)Convert.ToInt32(m.Groups[2].Value, 16);
            // Joins each page's text runs with newlines. Literal "(…) Tj" strings lose their
            // escaping backslashes. Hex "<…> Tj" strings lose whitespace and are cut into
            // 4-character codes, each looked up in the glyph map; for example, "<0041 0042> Tj"
            // gives the characters mapped for 0041 and 0042. A code missing from the map throws
            // KeyNotFoundException.
            return document.Pages.Cast<PdfPage>().Select(page => string.Join("\n",
                Regex.Matches(Latin1(page.Contents.CreateSingleContent().Stream.UnfilteredValue), @"\(((?:\\.|[^\\)])*)\) Tj|<([\w\s]+)> Tj").Cast<Match>()
                    .Select(m => m.Groups[1].Success
                        ? Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1")
                        : new string(Regex.Matches(Regex.Replace(m.Groups[2].Value, @"\s", ""), "\\w{4}").Cast<Match>().Select(g => glyphs[g.Value]).ToArray())))).ToArray();
        }

        /// <summary>
        /// Latin-1 maps each byte to the character of the same value, so binary stream data can be
        /// matched with regexes byte for byte.
        /// </summary>
        private static string Latin1(byte[] bytes) => Encoding.GetEncoding(28591).GetString(bytes);
    }
}
