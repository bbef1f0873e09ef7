/*
 * Builds a modal picker in code. The given rows are kept in memory, and every keystroke in the
 * filter box refills the list. OK, Enter or a double click closes the form with OK only when a row
 * is selected, and callers read SelectedCode after ShowDialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace fenmeLia.Forms
{
    /// <summary>A row of the lookup list: a code and its name.</summary>
    public class LookUpItem
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The plug-in's own selection dialog over ERP rows, standing in for the ERP's lookup screens:
    /// a filter box, a list of code and name, OK/Cancel. Double click or OK picks the selected row.
    /// </summary>
    public class LookUpForm : Form
    {
        private readonly List<LookUpItem> _items;
        private readonly TextBox txtFilter = new TextBox { Dock = DockStyle.Top };
        private readonly ListView lstItems = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };

        /// <summary>
        /// An item's Text is its first column, the code; the result is null when nothing is
        /// selected.
        /// </summary>
        public string SelectedCode => lstItems.SelectedItems.Count == 0 ? null : lstItems.SelectedItems[0].Text;

        public LookUpForm(string caption, List<LookUpItem> items)
        {
            _items = items;
            Text = caption;
            Width = 480;
            Height = 400;
            StartPosition = FormStartPosition.CenterParent;
            lstItems.Columns.Add("Kod", 140);
            lstItems.Columns.Add("Açıklama", 300);
            var btnOk = new Button { Text = "Tamam", Dock = DockStyle.Right };
            var btnCancel = new Button { Text = "İptal", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);
            // Docking is laid out from the last added control back, so the Fill list is added
            // first and takes only the space left by the filter box and the button panel.
            Controls.Add(lstItems);
            Controls.Add(txtFilter);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            txtFilter.TextChanged += (s, e) => Fill();
            btnOk.Click += (s, e) => Pick();
            lstItems.DoubleClick += (s, e) => Pick();
            Fill();
        }

        private void Fill()
        {
            var filter = txtFilter.Text.Trim();
            lstItems.Items.Clear();
            // Matches the filter anywhere in the code, a space and the name, ignoring case: "120
            // ab" finds code "120" with name "ABC Ltd". An empty filter lists everything.
            foreach (var item in _items.Where(i => filter == "" || (i.Code + " " + i.Name).IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0))
                lstItems.Items.Add(new ListViewItem(new[] { item.Code, item.Name }));
            // Selecting the first row lets Enter pick the top match at once.
            if (lstItems.Items.Count > 0)
                lstItems.Items[0].Selected = true;
        }

        private void Pick()
        {
            // With no row selected the dialog stays open, since the OK button sets no result
            // itself.
            if (lstItems.SelectedItems.Count > 0)
                DialogResult = DialogResult.OK;
        }
    }
}
