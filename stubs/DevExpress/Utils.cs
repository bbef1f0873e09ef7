// Stands in for the grid/editor library (DevExpress.Utils): three-state options, cell appearance and cell drawing.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }

    public class AppearanceObject
    {
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
    }

    /// <summary>Records what a custom-draw handler draws; the grid replays it over the painted cell.</summary>
    public class GraphicsCache
    {
        internal readonly List<Action<Graphics>> Drawings = new List<Action<Graphics>>();

        public void DrawRectangle(Pen pen, Rectangle r)
        {
            Color color = pen.Color;
            float width = pen.Width;
            Drawings.Add(g =>
            {
                using (var p = new Pen(color, width))
                {
                    g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
                }
            });
        }
    }
}
