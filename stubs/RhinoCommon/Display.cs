// Stand-in for Rhino (RhinoCommon): views and their capture; no renderer, so a capture is a blank bitmap.
using System.Drawing;

namespace Rhino.Display
{
    public class RhinoView
    {
    }

    public class ViewCapture
    {
        public int Width { get; set; }

        public int Height { get; set; }

        public bool ScaleScreenItems { get; set; }

        public bool DrawAxes { get; set; }

        public bool DrawGrid { get; set; }

        public bool DrawGridAxes { get; set; }

        public bool TransparentBackground { get; set; }

        /// <summary>
        /// Ignores the view and options; Rhino renders the view.
        /// </summary>
        public Bitmap CaptureToBitmap(RhinoView view)
        {
            return new Bitmap(Width, Height);
        }
    }
}
