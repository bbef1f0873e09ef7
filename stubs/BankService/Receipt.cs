// Stand-in for the banks' receipt PDFs: one A4 page per receipt built with PDFsharp.
using System;
using System.Globalization;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace BankService
{
    internal static class Receipt
    {
        public static byte[] Build(Account account, Row row, DateTime time, int part, int partCount)
        {
            // Set once per process; another part of the process may already have set its own resolver.
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new DejaVuFontResolver();
            var culture = CultureInfo.GetCultureInfo("tr-TR");
            var document = new PdfDocument();
            PdfPage page = document.AddPage();
            using (XGraphics graphics = XGraphics.FromPdfPage(page))
            {
                var title = new XFont("DejaVu Sans", 16, XFontStyleEx.Bold);
                var font = new XFont("DejaVu Sans", 10, XFontStyleEx.Regular);
                graphics.DrawString(account.BankName + " - Dekont", title, XBrushes.Black, 50, 60);
                string[] lines =
                {
                    "Sayfa: " + part + "/" + partCount,
                    "İşlem No: " + row.Id,
                    "Tarih: " + time.ToString("dd.MM.yyyy HH:mm", culture),
                    "Hesap: " + account.Iban + " (" + account.Currency + ")",
                    "Tutar: " + row.Amount.ToString("N2", culture) + " " + account.Currency,
                    "Açıklama: " + row.Description,
                    "Karşı Taraf: " + (row.OppositeIban ?? "-"),
                };
                for (int i = 0; i < lines.Length; i++)
                    graphics.DrawString(lines[i], font, XBrushes.Black, 50, 100 + i * 20);
            }
            using (var stream = new MemoryStream())
            {
                document.Save(stream, false);
                return stream.ToArray();
            }
        }

        private class DejaVuFontResolver : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                return new FontResolverInfo(isBold ? "DejaVuSans-Bold" : "DejaVuSans");
            }

            public byte[] GetFont(string faceName)
            {
                return File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/" + faceName + ".ttf");
            }
        }
    }
}
