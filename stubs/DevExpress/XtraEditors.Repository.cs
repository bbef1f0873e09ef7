// Stands in for the grid/editor library (DevExpress.XtraEditors.Repository): the in-cell editors a grid column uses.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public abstract class RepositoryItem
    {
    }

    /// <summary>A lookup cell: double click presses its ellipsis button, the Delete key its delete button.</summary>
    public class RepositoryItemButtonEdit : RepositoryItem
    {
        public event EventHandler<ButtonPressedEventArgs> ButtonClick;

        internal void PressButton(ButtonPredefines kind)
        {
            ButtonClick?.Invoke(this, new ButtonPressedEventArgs(new EditorButton(kind)));
        }
    }

    /// <summary>A cell edited by typing.</summary>
    public class RepositoryItemTextEdit : RepositoryItem
    {
    }

    public class RepositoryItemComboBox
    {
        private readonly ComboBox _owner;

        internal RepositoryItemComboBox(ComboBox owner)
        {
            _owner = owner;
        }

        public ComboBox.ObjectCollection Items => _owner.Items;
    }
}
