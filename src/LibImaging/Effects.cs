using System.Drawing;
using System.Windows.Forms;

namespace LibImaging
{
    /// <summary>
    /// 3D edges and faces.
    /// </summary>
    public static class Effects
    {
        /// <summary>
        /// 3D edge along the rectangle: light on top and left, dark on bottom and right.
        /// </summary>
        public static void Make3dEdge(Graphics g, Rectangle r)
        {
            ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
        }


        /// <summary>
        /// Raised frame of a whole face.
        /// </summary>
        public static void Make3dFace(Graphics g, Rectangle r)
        {
            ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised);
        }
    }
}
