/*
 * Tests marking rows non-transferable, and back, from the context menu. Mark finds and selects the
 * rows and runs the Opening handler so both items' Enabled states are computed. It then clicks the
 * given item, or none so that Offered can report what is available. The tests check statuses and
 * messages, and which items a mixed selection offers. They also check that posted rows are
 * untouched and that the mark is stored and reloaded through a shared folder.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Utility;
using Xunit;

namespace Tests
{
    public class NonTransferableTests
    {
        /// <summary>
        /// The status text a marked row shows. Rows' Status strings are compared against it.
        /// </summary>
        private static readonly string Cancelled = DataStatus.NonTransferable.GetDescription();

        private static int[] Mark(Screen screen, string item, params string[] ids)
        {
            var handles = ids.Select(id => screen.Handle(r => r.UniqueId == id)).ToArray();
            screen.Select(handles);
            screen.Call("contextMenuStrip1_Opening", null, new CancelEventArgs());
            if (item != null)
                screen.Get<ToolStripMenuItem>(item).PerformClick();
            return handles;
        }

        /// <summary>
        /// Reports both items' Enabled flags as "non-transferable transferable", for example "False
        /// True".
        /// </summary>
        private static string Offered(Screen screen) => $"{screen.Get<ToolStripMenuItem>("setTransactionNonTransferableMenuItem").Enabled} {screen.Get<ToolStripMenuItem>("setTransactionTransferableMenuItem").Enabled}";

        [Fact]
        public void MarkingRowsNonTransferableAndBackChangesOnlyUnpostedRows()
        {
            using (var screen = new Screen().Open())
            {
                var h = Mark(screen, "setTransactionNonTransferableMenuItem", "1001-21", "1001-10");
                Assert.All(h, i => Assert.Equal(Cancelled, screen.Rows[i].Status));
                Assert.Equal("Seçilen 2 adet kaydın durumu güncellenmiştir", screen.Messages.Last());

                Mark(screen, null, "1001-21", "1001-10");
                // Two marked rows offer only the transferable item. Adding the unmarked 1001-24 to
                // the selection offers both.
                Assert.Equal("False True", Offered(screen));
                Mark(screen, null, "1001-21", "1001-24");
                Assert.Equal("True True", Offered(screen));

                Mark(screen, "setTransactionTransferableMenuItem", "1001-21", "1001-10");
                // Taking the mark back gives each row its recalculated status: 1001-21 becomes
                // registrable and 1001-10 becomes incomplete.
                Assert.Equal(DataStatus.Registrable.GetDescription(), screen.Rows[h[0]].Status);
                Assert.Equal(DataStatus.SummaryNotCompleted.GetDescription(), screen.Rows[h[1]].Status);
                // Each of the two actions showed its own message counting the 2 selected rows.
                Assert.Equal(2, screen.Messages.Count(m => m.StartsWith("Seçilen 2 adet")));

                // Selects 1001-24 alone so that Save posts only that row.
                Mark(screen, null, "1001-24");
                screen.Save();
                var posted = screen.Rows.Single(r => r.UniqueId == "1001-24");
                Assert.NotEqual("", posted.ErpFicheNo);
                var messages = screen.Messages.Count;
                // Marking a posted row keeps it Registered and unmarked, and shows no message.
                Mark(screen, "setTransactionNonTransferableMenuItem", "1001-24");
                Assert.Equal(DataStatus.Registered.GetDescription(), posted.Status);
                Assert.False(posted.IsNonTransferable);
                Assert.Equal(messages, screen.Messages.Count);
            }
        }

        [Fact]
        public void TheNonTransferableMarkSurvivesAReloadUntilTakenBack()
        {
            // The three sessions share one folder, so each reopen loads the marks the previous one
            // stored.
            var folder = Screen.NewFolder();
            using (var screen = new Screen(folder: folder).Open())
                Mark(screen, "setTransactionNonTransferableMenuItem", "1001-21", "1001-10");
            using (var screen = new Screen(folder: folder).Open())
            {
                var rows = screen.Rows.Where(r => r.UniqueId == "1001-21" || r.UniqueId == "1001-10").ToList();
                Assert.All(rows, r => Assert.True(r.IsNonTransferable && r.Status == Cancelled));
                // After a reload, the marked row is not among the selected rows.
                Assert.DoesNotContain(screen.Rows.IndexOf(rows[0]), screen.Grid.GetSelectedRows());
                // While marked, 1001-10 reports no missing fields. Taking the mark back brings its
                // missing customer and bank codes back.
                Assert.Equal("", rows[1].MissingField);
                Mark(screen, "setTransactionTransferableMenuItem", "1001-21", "1001-10");
                Assert.Equal(DataStatus.SummaryNotCompleted.GetDescription(), rows[1].Status);
                Assert.Equal("ErpCustomerCode,ErpBankCode", rows[1].MissingField);
            }
            using (var screen = new Screen(folder: folder).Open())
                Assert.Equal(DataStatus.Registrable.GetDescription(), screen.Rows.Single(r => r.UniqueId == "1001-21").Status);
        }
    }
}
