// Stands in for the grid/editor library (DevExpress.XtraEditors): date, button, label and combo editors on Windows Forms controls.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A date picker that can be empty: its check box (or the Delete key) clears it.</summary>
    public class DateEdit : Control
    {
        private readonly DateTimePicker _picker = new DateTimePicker
        {
            Dock = DockStyle.Fill,
            Format = DateTimePickerFormat.Short,
            ShowCheckBox = true,
            Value = DateTime.Today,
            Checked = false
        };

        public DateEdit()
        {
            Controls.Add(_picker);
            Height = _picker.PreferredHeight;
            _picker.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Delete)
                    _picker.Checked = false;
            };
        }

        /// <summary>The date; DateTime.MinValue when empty.</summary>
        public DateTime DateTime
        {
            get => _picker.Checked ? _picker.Value : DateTime.MinValue;
            set
            {
                _picker.Value = value;
                _picker.Checked = true;
            }
        }

        /// <summary>The date, or null when empty.</summary>
        public object EditValue
        {
            get => _picker.Checked ? (object)_picker.Value : null;
            set
            {
                if (value == null)
                    _picker.Checked = false;
                else
                    DateTime = Convert.ToDateTime(value);
            }
        }

        /// <summary>The short date text, "" when empty.</summary>
        public override string Text => _picker.Checked ? _picker.Value.ToShortDateString() : "";
    }

    public class SimpleButton : Button
    {
    }

    public class LabelControl : Label
    {
    }

    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties = new RepositoryItemComboBox(this);
        }

        public RepositoryItemComboBox Properties { get; }
    }
}
