// Stands in for the grid/editor library (DevExpress.XtraGrid.Columns): grid columns, each shown as a DataGridView column.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        private RepositoryItem _columnEdit;

        /// <summary>
        /// Columns here are created not sortable, so clicking a header never sorts the rows. In
        /// XtraGrid, sorting by header click is allowed by default.
        /// </summary>
        internal readonly DataGridViewTextBoxColumn GridCol = new DataGridViewTextBoxColumn { SortMode = DataGridViewColumnSortMode.NotSortable };

        public GridColumn()
        {
            GridCol.Tag = this;
        }

        /// <summary>The name of the row property the column shows.</summary>
        public string FieldName { get; set; }

        public string Name
        {
            get => GridCol.Name;
            set => GridCol.Name = value;
        }

        public string Caption
        {
            get => GridCol.HeaderText;
            set => GridCol.HeaderText = value;
        }

        public bool Visible
        {
            get => GridCol.Visible;
            set => GridCol.Visible = value;
        }

        /// <summary>The display position; -1 when hidden. Setting a position shows the column.</summary>
        public int VisibleIndex
        {
            get => GridCol.Visible ? GridCol.DisplayIndex : -1;
            set
            {
                GridCol.Visible = value >= 0;
                if (value >= 0 && GridCol.DataGridView != null)
                    GridCol.DisplayIndex = System.Math.Min(value, GridCol.DataGridView.Columns.Count - 1);
            }
        }

        public int Width
        {
            get => GridCol.Width;
            set => GridCol.Width = value;
        }

        /// <summary>The in-cell editor; a button editor's text is not typed.</summary>
        public RepositoryItem ColumnEdit
        {
            get => _columnEdit;
            set
            {
                _columnEdit = value;
                // Choosing a button editor makes the column read-only here. In XtraGrid, setting
                // ColumnEdit does not by itself stop typing in the cell.
                GridCol.ReadOnly = value is RepositoryItemButtonEdit;
            }
        }

        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
    }

    public class OptionsColumn
    {
        public DefaultBoolean Printable { get; set; } = DefaultBoolean.Default;
        public bool AllowEdit { get; set; } = true;
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly DataGridView _grid;

        internal GridColumnCollection(DataGridView grid)
        {
            _grid = grid;
        }

        /// <summary>The column of that field name, or null.</summary>
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);

        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns)
                Add(column);
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            _grid.Columns.Add(item.GridCol);
        }
    }
}
