// Stands in for the grid/editor library (DevExpress.XtraGrid.Views.Base): the grid view's event data.
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(int rowHandle, GridColumn column, Rectangle bounds, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            Column = column;
            Bounds = bounds;
            Appearance = appearance;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        /// <summary>The cell's rectangle, relative to the grid.</summary>
        public Rectangle Bounds { get; }
        /// <summary>Colour and font the cell is painted with.</summary>
        public AppearanceObject Appearance { get; }
        /// <summary>Drawn over the painted cell.</summary>
        public GraphicsCache Cache { get; } = new GraphicsCache();
    }

    public class PrintInitializeEventArgs : EventArgs
    {
        public PrintInitializeEventArgs(object printingSystem)
        {
            PrintingSystem = printingSystem;
        }

        /// <summary>A DevExpress.XtraPrinting.PrintingSystemBase whose PageSettings the export uses.</summary>
        public object PrintingSystem { get; }
    }
}
