/*
 * Tests the context menu items that open a posted row's ERP slip, either to inspect it or to
 * change it. SlipScreen answers that slip form. It reports the header label and the first line's
 * counter account, amount and explanation. It then edits the explanation and presses Kaydet, or
 * cancels when it cannot. The test checks that both items are off until the row is posted. It also
 * checks that a change through the menu updates the row's GeneralExplanation, and that a later
 * inspection shows the new text.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Xunit;

namespace Tests
{
    public class ErpSlipTests
    {
        /// <summary>Answers the ERP's slip screen: reads its header and first line, tries to type the explanation, saves when it could.</summary>
        private static Func<Form, bool> SlipScreen(Action<string> shown, string newText = null) => form =>
        {
            var grid = form.Controls.OfType<DataGridView>().Single();
            var line = grid.Rows[0];
            // Joins the label text and the three cells with '|', so a single string assertion
            // covers the header and the line.
            shown($"{form.Controls.OfType<Label>().Single().Text}|{line.Cells["KARSIHESKODU"].Value}|{line.Cells["TUTAR"].Value}|{line.Cells["ACIKLAMA"].Value}");
            grid.CurrentCell = line.Cells["ACIKLAMA"];
            // When no text is given, or BeginEdit returns false, the form is cancelled instead of
            // saved.
            if (newText != null && grid.BeginEdit(true))
            {
                grid.EditingControl.Text = newText;
                form.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Kaydet").PerformClick();
            }
            else
                form.DialogResult = DialogResult.Cancel;
            return true;
        };

        [Fact]
        public void APostedRowsSlipIsInspectedReadOnlyAndChangedThroughTheContextMenu()
        {
            using (var screen = new Screen().Open())
            {
                var handle = screen.Handle(r => r.UniqueId == "1001-25");
                var row = screen.Rows[handle];
                var inspect = screen.Get<ToolStripMenuItem>("fisInceleToolStripMenuItem");
                var change = screen.Get<ToolStripMenuItem>("fisDegistirToolStripMenuItem");
                screen.Select(handle);
                // Calls the Opening handler directly because it is what sets the items' Enabled
                // state. For an unposted row, both items are off.
                screen.Call("contextMenuStrip1_Opening", null, new CancelEventArgs());
                Assert.False(inspect.Enabled || change.Enabled);

                // Save posts the selected row, after which reopening the menu enables both items.
                screen.Save();
                screen.Call("contextMenuStrip1_Opening", null, new CancelEventArgs());
                Assert.True(inspect.Enabled && change.Enabled);

                string shown = null;
                screen.Answer(SlipScreen(s => shown = s, "tried while inspecting"));
                inspect.PerformClick();
                // The header shows the row's ERP slip number and its date formatted as yyyy-MM-dd,
                // followed by an empty serial number.
                Assert.Equal($"Fiş No: {row.ErpFicheNo}    Tarih: {row.Date:yyyy-MM-dd}    Seri No: |120.01.001|4750|EFT DENIZ GIDA LTD SIPARIS", shown);

                screen.Answer(SlipScreen(s => { }, "Sipariş 42 ödemesi"));
                change.PerformClick();
                Assert.Equal("Sipariş 42 ödemesi", row.GeneralExplanation);
                // This answer has no text, so it only records what is shown and cancels.
                screen.Answer(SlipScreen(s => shown = s));
                inspect.PerformClick();
                Assert.EndsWith("|Sipariş 42 ödemesi", shown);
            }
        }
    }
}
