// Stands in for the grid/editor library (DevExpress.XtraGrid.Views.Grid): the grid view, rows of the DataSource list shown in a DataGridView.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// A row handle is the row's index in the DataSource list. Cells are read and written by
    /// property name; the DataGridView (virtual mode) only shows them and takes the user's edits.
    /// </summary>
    public class GridView
    {
        internal readonly DataGridView Grid = new RightClickGrid
        {
            Dock = DockStyle.Fill,
            VirtualMode = true,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            MultiSelect = false
        };

        private IList _list = new object[0];
        private bool _refused;

        public GridView()
        {
            Columns = new GridColumnCollection(Grid);
            OptionsSelection = new GridOptionsSelection(Grid);
            Grid.CellValueNeeded += (s, e) =>
            {
                object value = GetRowCellValue(e.RowIndex, ColumnAt(e.ColumnIndex).FieldName);
                e.Value = value == null ? null : Convert.ToString(value, CultureInfo.CurrentCulture);
            };
            Grid.CellBeginEdit += (s, e) =>
            {
                GridColumn column = ColumnAt(e.ColumnIndex);
                e.Cancel = !column.OptionsColumn.AllowEdit || !GetRow(e.RowIndex).GetType().GetProperty(column.FieldName).CanWrite || !EditorAllowed();
            };
            Grid.CellValidating += OnCellValidating;
            Grid.CellValuePushed += (s, e) =>
            {
                if (!_refused)
                    SetRowCellValue(e.RowIndex, ColumnAt(e.ColumnIndex).FieldName, e.Value);
            };
            Grid.CellEndEdit += (s, e) => _refused = false;
            Grid.CellDoubleClick += (s, e) =>
            {
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                {
                    FocusCell(e.RowIndex, e.ColumnIndex);
                    PressButton(ButtonPredefines.Ellipsis);
                }
            };
            Grid.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Delete && !Grid.IsCurrentCellInEditMode && PressButton(ButtonPredefines.Delete))
                    e.Handled = true;
            };
            Grid.CellMouseDown += (s, e) =>
            {
                // A right click focuses the row under the mouse, as the context menu acts on the focused row;
                // the selection stays, as the menu's items act on the selected rows.
                if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0)
                    FocusCell(e.RowIndex, e.ColumnIndex);
            };
            Grid.SelectionChanged += (s, e) => SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            Grid.Click += (s, e) => Click?.Invoke(this, e);
            Grid.CellPainting += OnCellPainting;
        }

        public event EventHandler<CellValueChangedEventArgs> CellValueChanged;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public event EventHandler Click;
        /// <summary>Raised before a cell editor opens (typing or a button press); Cancel keeps the cell read-only.</summary>
        public event CancelEventHandler ShowingEditor;
        /// <summary>Raised before a typed value is committed; an invalid value is refused and its ErrorText shown.</summary>
        public event EventHandler<BaseContainerValidateEditorEventArgs> ValidatingEditor;
        public event EventHandler<RowCellCustomDrawEventArgs> CustomDrawCell;
        /// <summary>Raised by ExportToPdf with the PrintingSystemBase whose PageSettings it uses.</summary>
        public event EventHandler<PrintInitializeEventArgs> PrintInitialize;

        public GridColumnCollection Columns { get; }
        public GridOptionsSelection OptionsSelection { get; }
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();

        /// <summary>Kept for the caller; rows are not filtered.</summary>
        public string ActiveFilterString { get; set; } = "";

        public int DataRowCount => _list.Count;

        public int FocusedRowHandle
        {
            get => Grid.CurrentCellAddress.Y;
            set => FocusCell(value, Grid.CurrentCell?.ColumnIndex ?? Grid.Columns.GetFirstColumn(DataGridViewElementStates.Visible).Index);
        }

        public GridColumn FocusedColumn
        {
            get => Grid.CurrentCell == null ? null : ColumnAt(Grid.CurrentCell.ColumnIndex);
            set => FocusCell(Math.Max(FocusedRowHandle, 0), value.GridCol.Index);
        }

        /// <summary>True unless a cell editor is open.</summary>
        public bool IsDefaultState => !Grid.IsCurrentCellInEditMode;

        public int SelectedRowsCount => Grid.SelectedRows.Count;

        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < _list.Count ? _list[rowHandle] : null;
        }

        public object GetFocusedRow()
        {
            return GetRow(FocusedRowHandle);
        }

        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            object row = GetRow(rowHandle);
            return row?.GetType().GetProperty(fieldName).GetValue(row);
        }

        public object GetFocusedRowCellValue(string fieldName)
        {
            return GetRowCellValue(FocusedRowHandle, fieldName);
        }

        /// <summary>Converts the value to the property's type, stores it, raises CellValueChanged and repaints the row.</summary>
        public void SetRowCellValue(int rowHandle, string fieldName, object value)
        {
            object row = GetRow(rowHandle);
            var property = row.GetType().GetProperty(fieldName);
            Type nullable = Nullable.GetUnderlyingType(property.PropertyType);
            Type type = nullable ?? property.PropertyType;
            if (value is DBNull)
                value = "";
            if (value == null || (nullable != null && value as string == ""))
                value = null;
            else if (!type.IsInstanceOfType(value))
                value = Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
            property.SetValue(row, value);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, Columns[fieldName] ?? new GridColumn { FieldName = fieldName }, value));
            RefreshRow(rowHandle);
        }

        public void SetFocusedRowCellValue(string fieldName, object value)
        {
            SetRowCellValue(FocusedRowHandle, fieldName, value);
        }

        public void RefreshRow(int rowHandle)
        {
            Grid.InvalidateRow(rowHandle);
        }

        public void RefreshRowCell(int rowHandle, GridColumn column)
        {
            Grid.InvalidateCell(column.GridCol.Index, rowHandle);
        }

        /// <summary>Selected row handles in ascending order.</summary>
        public int[] GetSelectedRows()
        {
            return Grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray();
        }

        public void SelectRow(int rowHandle)
        {
            Grid.Rows[rowHandle].Selected = true;
        }

        /// <summary>Unselects the row; an unselected row is left alone, as the grid repaints a row whose selection is set.</summary>
        public void UnselectRow(int rowHandle)
        {
            if (Grid.Rows[rowHandle].Selected)
                Grid.Rows[rowHandle].Selected = false;
        }

        public void ClearSelection()
        {
            Grid.ClearSelection();
        }

        public void ClearColumnsFilter()
        {
            ActiveFilterString = "";
        }

        /// <summary>Commits the value in the open cell editor.</summary>
        public void CloseEditor()
        {
            if (Grid.IsCurrentCellInEditMode)
                Grid.EndEdit();
        }

        public GridViewInfo GetViewInfo()
        {
            return new GridViewInfo(Grid);
        }

        /// <summary>Writes the printable visible columns and all rows as a PDF table under the page header.</summary>
        public void ExportToPdf(string filePath)
        {
            var printingSystem = new XtraPrinting.PrintingSystemBase();
            PrintInitialize?.Invoke(this, new PrintInitializeEventArgs(printingSystem));
            GridExport.ToPdf(this, filePath, printingSystem.PageSettings);
        }

        /// <summary>Writes the printable visible columns (captions as header) and all rows to an xlsx file.</summary>
        public void ExportToXlsx(string filePath)
        {
            GridExport.ToXlsx(this, filePath);
        }

        internal GridColumn[] PrintColumns()
        {
            return Columns.Where(c => c.Visible && c.OptionsColumn.Printable != DefaultBoolean.False)
                .OrderBy(c => c.GridCol.DisplayIndex).ToArray();
        }

        internal void SetList(IList list)
        {
            Grid.CurrentCell = null;
            Grid.Rows.Clear();
            _list = list ?? new object[0];
            Grid.RowCount = _list.Count;
            Grid.ClearSelection();
            Grid.Invalidate();
        }

        private GridColumn ColumnAt(int columnIndex)
        {
            return (GridColumn)Grid.Columns[columnIndex].Tag;
        }

        /// <summary>Moves the current cell, keeping the row selection as it was.</summary>
        private void FocusCell(int rowHandle, int columnIndex)
        {
            int[] selected = GetSelectedRows();
            Grid.CurrentCell = Grid[columnIndex, rowHandle];
            if (!GetSelectedRows().SequenceEqual(selected))
            {
                Grid.ClearSelection();
                foreach (int i in selected)
                    Grid.Rows[i].Selected = true;
            }
        }

        private bool EditorAllowed()
        {
            var e = new CancelEventArgs();
            ShowingEditor?.Invoke(this, e);
            return !e.Cancel;
        }

        /// <summary>Presses a button of the focused cell's button editor, when the cell may be edited.</summary>
        private bool PressButton(ButtonPredefines kind)
        {
            GridColumn column = FocusedColumn;
            if (FocusedRowHandle < 0 || !(column?.ColumnEdit is RepositoryItemButtonEdit edit) || !column.OptionsColumn.AllowEdit || !EditorAllowed())
                return false;
            edit.PressButton(kind);
            return true;
        }

        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (!Grid.IsCurrentCellInEditMode)
                return;
            var args = new BaseContainerValidateEditorEventArgs(e.FormattedValue);
            ValidatingEditor?.Invoke(this, args);
            if (!args.Valid)
            {
                _refused = true;
                MessageBox.Show(args.ErrorText);
            }
        }

        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || CustomDrawCell == null)
                return;
            var appearance = new AppearanceObject { ForeColor = e.CellStyle.ForeColor, Font = e.CellStyle.Font };
            var args = new RowCellCustomDrawEventArgs(e.RowIndex, ColumnAt(e.ColumnIndex), e.CellBounds, appearance);
            CustomDrawCell(this, args);
            if (appearance.ForeColor != e.CellStyle.ForeColor)
                e.CellStyle.ForeColor = e.CellStyle.SelectionForeColor = appearance.ForeColor;
            e.CellStyle.Font = appearance.Font;
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
            foreach (var draw in args.Cache.Drawings)
                draw(e.Graphics);
            e.Handled = true;
        }
    }

    /// <summary>
    /// Mono's grid selects the row under the mouse on any button after raising CellMouseDown; here a right click
    /// raises only CellMouseDown, so that the selection stays as it was.
    /// </summary>
    internal sealed class RightClickGrid : DataGridView
    {
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                base.OnMouseDown(e);
                return;
            }
            HitTestInfo hit = HitTest(e.X, e.Y);
            if (hit.Type == DataGridViewHitTestType.Cell && EndEdit())
                OnCellMouseDown(new DataGridViewCellMouseEventArgs(hit.ColumnIndex, hit.RowIndex, e.X, e.Y, e));
        }
    }

    public class GridOptionsSelection
    {
        private readonly DataGridView _grid;

        internal GridOptionsSelection(DataGridView grid)
        {
            _grid = grid;
        }

        /// <summary>Several rows can be selected.</summary>
        public bool MultiSelect
        {
            get => _grid.MultiSelect;
            set => _grid.MultiSelect = value;
        }

        /// <summary>Kept for the caller; the grid has no check box column to export.</summary>
        public DefaultBoolean ShowCheckBoxSelectorInPrintExport { get; set; } = DefaultBoolean.Default;
    }

    public class GridOptionsPrint
    {
        /// <summary>The PDF page header text; RTF markup is stripped when printed.</summary>
        public string RtfPageHeader { get; set; } = "";

        /// <summary>Shades every other row in the PDF.</summary>
        public bool EnableAppearanceOddRow { get; set; }
    }
}
