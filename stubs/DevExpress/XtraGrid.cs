// Stands in for the grid/editor library (DevExpress.XtraGrid): the grid control, a Control hosting its view's DataGridView.
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : Control
    {
        private GridView _mainView;
        private object _dataSource;

        public GridView MainView
        {
            get => _mainView;
            set
            {
                Controls.Clear();
                _mainView = value;
                Controls.Add(value.Grid);
                value.Grid.ContextMenuStrip = ContextMenuStrip;
                value.SetList(_dataSource as IList);
            }
        }

        /// <summary>The list whose items are the view's rows.</summary>
        public object DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                _mainView?.SetList(value as IList);
            }
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            if (_mainView != null)
                _mainView.Grid.ContextMenuStrip = ContextMenuStrip;
        }
    }
}
