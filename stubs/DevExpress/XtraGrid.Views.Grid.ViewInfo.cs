// Stands in for the grid/editor library (DevExpress.XtraGrid.Views.Grid.ViewInfo): where a grid cell is drawn.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridViewInfo
    {
        private readonly DataGridView _grid;

        internal GridViewInfo(DataGridView grid)
        {
            _grid = grid;
        }

        /// <summary>The cell's display rectangle relative to the grid; null for no column or a hidden one.</summary>
        public GridCellInfo GetGridCellInfo(int rowHandle, GridColumn column)
        {
            if (column == null || !column.Visible || rowHandle < 0 || rowHandle >= _grid.RowCount)
                return null;
            return new GridCellInfo(_grid.GetCellDisplayRectangle(column.GridCol.Index, rowHandle, false));
        }
    }

    public class GridCellInfo
    {
        internal GridCellInfo(Rectangle bounds)
        {
            Bounds = bounds;
        }

        public Rectangle Bounds { get; }
    }
}
