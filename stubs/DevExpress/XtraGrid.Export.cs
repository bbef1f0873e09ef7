// Stands in for the grid/editor library's export of a grid view: PDF through PDFsharp, xlsx through MiniExcel.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraPrinting;
using MiniExcelLibs;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DevExpress.XtraGrid.Views.Grid
{
    internal static class GridExport
    {
        private const double Margin = 30, RowHeight = 14;

        public static void ToXlsx(GridView view, string filePath)
        {
            GridColumn[] columns = view.PrintColumns();
            var rows = new List<Dictionary<string, object>>();
            for (int i = 0; i < view.DataRowCount; i++)
                rows.Add(columns.ToDictionary(c => c.Caption, c => view.GetRowCellValue(i, c.FieldName)));
            MiniExcel.SaveAs(filePath, rows, overwriteFile: true);
        }

        public static void ToPdf(GridView view, string filePath, XtraPageSettings pageSettings)
        {
            // Set once per process; another part of the process may already have set its own resolver.
            if (GlobalFontSettings.FontResolver == null && !GlobalFontSettings.UseWindowsFontsUnderWindows)
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    GlobalFontSettings.UseWindowsFontsUnderWindows = true;
                else
                    GlobalFontSettings.FontResolver = new DejaVuFontResolver();
            }
            var font = new XFont("Arial", 8, XFontStyleEx.Regular);
            var boldFont = new XFont("Arial", 8, XFontStyleEx.Bold);
            var headerFont = new XFont("Arial", 11, XFontStyleEx.Bold);
            string[] headerLines = StripRtf(view.OptionsPrint.RtfPageHeader).Split('\n')
                .Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            GridColumn[] columns = view.PrintColumns();
            PageSize pageSize;
            // Paper kinds with no PageSize member of the same name fall back to A4 here. The
            // DevExpress printing system prints on whatever paper kind the settings give.
            if (!Enum.TryParse(pageSettings.PaperKind.ToString(), out pageSize))
                pageSize = PageSize.A4;

            var document = new PdfDocument();
            PdfPage page = null;
            XGraphics graphics = null;
            double[] widths = null;
            double y = 0;
            for (int row = 0; row < view.DataRowCount || page == null; row++)
            {
                if (page == null || y + RowHeight > page.Height.Point - Margin)
                {
                    graphics?.Dispose();
                    page = document.AddPage();
                    page.Size = pageSize;
                    page.Orientation = pageSettings.Landscape ? PageOrientation.Landscape : PageOrientation.Portrait;
                    graphics = XGraphics.FromPdfPage(page);
                    double tableWidth = page.Width.Point - 2 * Margin;
                    double total = Math.Max(1, columns.Sum(c => c.Width));
                    widths = columns.Select(c => c.Width * tableWidth / total).ToArray();
                    y = Margin;
                    foreach (string line in headerLines)
                    {
                        graphics.DrawString(line, headerFont, XBrushes.Black, new XRect(Margin, y, tableWidth, 16), XStringFormats.TopCenter);
                        y += 16;
                    }
                    y += 6;
                    DrawRow(graphics, columns.Select(c => c.Caption).ToArray(), widths, y, boldFont, XBrushes.LightGray);
                    y += RowHeight;
                }
                if (row >= view.DataRowCount)
                    break;
                // Cells print the raw value through Convert.ToString in the current culture. The
                // DevExpress export prints each cell's display text, with the column's format and
                // editor applied.
                string[] texts = columns.Select(c => Convert.ToString(view.GetRowCellValue(row, c.FieldName), CultureInfo.CurrentCulture)).ToArray();
                DrawRow(graphics, texts, widths, y, font, view.OptionsPrint.EnableAppearanceOddRow && row % 2 == 1 ? XBrushes.WhiteSmoke : null);
                y += RowHeight;
            }
            graphics.Dispose();
            document.Save(filePath);
        }

        private static void DrawRow(XGraphics graphics, string[] texts, double[] widths, double y, XFont font, XBrush background)
        {
            double x = Margin;
            for (int i = 0; i < texts.Length; i++)
            {
                var cell = new XRect(x, y, widths[i], RowHeight);
                if (background != null)
                    graphics.DrawRectangle(background, cell);
                graphics.DrawRectangle(XPens.Gray, cell);
                graphics.Save();
                graphics.IntersectClip(cell);
                graphics.DrawString(texts[i] ?? "", font, XBrushes.Black, new XRect(x + 2, y, widths[i] - 4, RowHeight), XStringFormats.CenterLeft);
                graphics.Restore();
                x += widths[i];
            }
        }

        /// <summary>The text of an RTF string (plain text is returned as it is).</summary>
        private static string StripRtf(string rtf)
        {
            if (rtf == null || !rtf.StartsWith(@"{\rtf"))
                return rtf ?? "";
            var text = new StringBuilder();
            int depth = 0, skipFrom = int.MaxValue;
            foreach (Match m in Regex.Matches(rtf, @"\\u(-?\d+) ?(\\'[0-9a-fA-F]{2}|[^\\{}\r\n])?|\\'([0-9a-fA-F]{2})|\\([a-z]+)-?\d* ?|\\\*|\\([\\{}])|\\.|[{}]|[\r\n]+|[^\\{}\r\n]+"))
            {
                string token = m.Value;
                if (token == "{")
                    depth++;
                else if (token == "}" && --depth < skipFrom)
                    skipFrom = int.MaxValue;
                else if (token == @"\*" || m.Groups[4].Value == "fonttbl" || m.Groups[4].Value == "colortbl" || m.Groups[4].Value == "stylesheet")
                    skipFrom = Math.Min(skipFrom, depth);
                if (depth >= skipFrom || token == "{" || token == "}")
                    continue;
                if (m.Groups[1].Success)
                    text.Append((char)(int.Parse(m.Groups[1].Value) & 0xFFFF));
                else if (m.Groups[3].Success)
                    text.Append(Encoding.GetEncoding(1254).GetString(new[] { Convert.ToByte(m.Groups[3].Value, 16) }));
                else if (m.Groups[4].Value == "par" || m.Groups[4].Value == "line")
                    text.Append('\n');
                else if (m.Groups[4].Value == "tab")
                    text.Append('\t');
                else if (m.Groups[5].Success)
                    text.Append(m.Groups[5].Value);
                else if (token[0] != '\\' && token[0] != '\r' && token[0] != '\n')
                    text.Append(token);
            }
            return text.ToString();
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
