// Stands in for the grid/editor library (DevExpress.Data): the selection-changed event data of the grid view.
using System;

namespace DevExpress.Data
{
    public class SelectionChangedEventArgs : EventArgs
    {
    }
}
