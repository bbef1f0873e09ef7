/*
 * Checks the screen's display options and what carries over to the next screen. These cover the
 * balance and plasiyer columns, the colour and italics of posted and incomplete rows, the context
 * menu opened by F9, hiding ERP records on reload, and keeping the grouping choice. Paint draws
 * the grid into a bitmap while recording one row's custom-draw arguments. The tests can then check
 * both the appearance settings and the pixels actually drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Utility;
using fenmeLia.Models;
using Xunit;

namespace Tests
{
    public class ScreenOptionsTests
    {
        // Paints the grid, widened to show every column; gives the row's drawn cells by field.
        private static Dictionary<string, RowCellCustomDrawEventArgs> Paint(Screen screen, int handle, out Bitmap picture)
        {
            var cells = new Dictionary<string, RowCellCustomDrawEventArgs>();
            // The grid control's first child is taken as a DataGridView and scrolled so the wanted
            // row is drawn.
            var inner = (DataGridView)screen.Get<DevExpress.XtraGrid.GridControl>("grdAccountSummary").Controls[0];
            // A 4000-pixel-wide form lays out every column, so each one is drawn.
            screen.Form.Width = 4000;
            inner.FirstDisplayedScrollingRowIndex = handle;
            Screen.Pump(50);
            // Keeps the draw arguments of the chosen row only, one per field, with a later draw of
            // a field replacing an earlier one.
            EventHandler<RowCellCustomDrawEventArgs> record = (s, e) => { if (e.RowHandle == handle) cells[e.Column.FieldName] = e; };
            screen.Grid.CustomDrawCell += record;
            picture = new Bitmap(inner.Width, inner.Height);
            // The cells are recorded while this drawing runs; the handler is removed afterwards,
            // so later paints leave the dictionary as it is.
            inner.DrawToBitmap(picture, new Rectangle(Point.Empty, inner.Size));
            screen.Grid.CustomDrawCell -= record;
            return cells;
        }

        private static DorlevelAccountSummaryData ClearPlasiyerCode(Screen screen)
        {
            var h = screen.Handle(r => r.UniqueId == "1001-21");
            screen.Grid.SetRowCellValue(h, "PlasiyerCode", "");
            return screen.Rows[h];
        }

        [Fact]
        public void TheScreensOptionsShowHideColourAndKeepTheGroupingChoice()
        {
            var folder = Screen.NewFolder();
            using (var screen = new Screen(folder: folder).Open())
            {
                var balance = screen.Get<CheckBox>("chcShowBalanceColumn");
                balance.Checked = true;
                Assert.True(screen.Grid.Columns["StringBalance"].Visible);
                balance.Checked = false;
                Assert.False(screen.Grid.Columns["StringBalance"].Visible);

                Assert.True(screen.Grid.Columns["PlasiyerCode"].Visible);
                var cleared = ClearPlasiyerCode(screen);
                Assert.Equal(DataStatus.SummaryNotCompleted.GetDescription(), cleared.Status);
                Assert.Contains("PlasiyerCode", cleared.MissingField);

                var posted = screen.Handle(r => r.UniqueId == "1001-24");
                screen.Select(posted);
                screen.Save();
                Bitmap picture;
                var cells = Paint(screen, posted, out picture);
                // Every drawn cell of a posted row is gray and italic, and saving takes the row
                // out of the selection.
                Assert.All(cells.Values, c => Assert.True(c.Appearance.ForeColor == Color.Gray && c.Appearance.Font.Italic));
                Assert.DoesNotContain(posted, screen.Grid.GetSelectedRows());

                var missing = screen.Handle(r => r.UniqueId == "1001-10");
                cells = Paint(screen, missing, out picture);
                Assert.All(cells.Values, c => Assert.True(c.Appearance.ForeColor == Color.Red && !c.Appearance.Font.Italic));
                // Cells whose pixel 9 px right of the top-left corner is pure red are the ones
                // marked as missing: only the bank and customer codes here.
                Assert.Equal(new[] { "ErpBankCode", "ErpCustomerCode" }, cells.Where(c => picture.GetPixel(c.Value.Bounds.X + 9, c.Value.Bounds.Y).ToArgb() == Color.Red.ToArgb()).Select(c => c.Key).OrderBy(k => k));

                screen.Grid.FocusedRowHandle = missing;
                screen.Grid.FocusedColumn = screen.Grid.Columns["Description"];
                // OnKeyUp is protected on Control, so F9 is sent to the form by reflection.
                typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(screen.Form, new object[] { new KeyEventArgs(Keys.F9) });
                var menu = screen.Get<ContextMenuStrip>("contextMenuStrip1");
                var cell = cells["Description"].Bounds;
                Assert.True(menu.Visible);
                // The menu opens with its top-left corner at the screen position of the focused
                // cell's bottom-right corner.
                Assert.Equal(screen.Get<DevExpress.XtraGrid.GridControl>("grdAccountSummary").PointToScreen(new Point(cell.Right, cell.Bottom)), menu.Bounds.Location);
                menu.Close();

                var count = screen.Rows.Count;
                screen.Get<CheckBox>("chcHideErpRecords").Checked = true;
                screen.Get<SimpleButton>("getDataButton").PerformClick();
                Screen.PumpUntil(() => !fenmeLia.Process.ProcessHelper.LoadingScreen.Visible);
                // Hiding ERP records and fetching again drops exactly the one row posted above.
                Assert.Equal(count - 1, screen.Rows.Count);
                Assert.DoesNotContain(screen.Rows, r => r.UniqueId == "1001-24");

                // Changed just before closing; the next screen is expected to open with it.
                screen.Get<ComboBoxEdit>("comboAsGrouping").SelectedIndex = 1;
            }

            // Erp writes to the ERP file of the Screen built last, which is this folder's, so the
            // next screen reads the module as off.
            Screen.Erp("UPDATE TBLMODUL SET ACIK = 0 WHERE MODUL = 'PLASIYER'");
            using (var screen = new Screen(folder: folder).Open())
            {
                Assert.Equal(1, screen.Get<ComboBoxEdit>("comboAsGrouping").SelectedIndex);
                Assert.False(screen.Grid.Columns["PlasiyerCode"].Visible);
                var cleared = ClearPlasiyerCode(screen);
                // With the module off the column is hidden and a blank code no longer keeps the
                // row from being registrable.
                Assert.Equal(DataStatus.Registrable.GetDescription(), cleared.Status);
                Assert.Equal("", cleared.MissingField);
            }
        }
    }
}
