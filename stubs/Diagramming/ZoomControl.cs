// Stand-in for the diagramming library's zoom control (MindFusion.Common.WinForms.ZoomControl):
// a small working replacement written for this program, not the library itself.
using System;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Diagramming.WinForms;

namespace MindFusion.Common.WinForms
{
    /// <summary>Zoom-in and zoom-out buttons that change Target.ZoomFactor by 10 within
    /// MinZoomFactor and 400.</summary>
    public class ZoomControl : Control
    {
        private const float MaxZoomFactor = 400;

        public ZoomControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            MaximumSize = new Size(32, 68);
            Button zoomIn = new Button { Text = "+", Bounds = new Rectangle(0, 0, 32, 32) };
            Button zoomOut = new Button { Text = "-", Bounds = new Rectangle(0, 36, 32, 32) };
            zoomIn.Click += delegate { Zoom(10); };
            zoomOut.Click += delegate { Zoom(-10); };
            Controls.Add(zoomIn);
            Controls.Add(zoomOut);
        }

        public DiagramView Target { get; set; }
        public float MinZoomFactor { get; set; }
        public TickPosition TickPosition { get; set; }

        private void Zoom(float step)
        {
            if (Target != null)
                Target.ZoomFactor = Math.Max(MinZoomFactor, Math.Min(MaxZoomFactor, Target.ZoomFactor + step));
        }
    }
}
