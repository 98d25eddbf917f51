using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace LibTipPopup
{
    /// <summary>
    /// Tip window shown beside the cursor after a delay. The tip is plain text with commands
    /// between tildes: ~Font,family,size,bold,italic,underline~ (size in pixels) sets the font of
    /// the text after it, ~XTab,n~ the x of the next text and ~YTab,n~ its y, in pixels from the
    /// tip's top left, -1 meaning the line below the text drawn so far.
    /// </summary>
    public class TipPopup : Form
    {
        private const int pad = 3;      // pixels around the text
        private Timer timer;            // counts the on time, then the off time
        private string tip;             // tip text with commands
        private int t_off;              // display off time


        /// <summary>
        /// Form new.
        /// </summary>
        public TipPopup()
        {
            this.timer = new Timer();
            this.timer.Tick += new EventHandler(this.Timer_Tick);
            this.tip = "";
            this.BackColor = SystemColors.Info;
            this.ForeColor = SystemColors.InfoText;
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.TopMost = true;
        }


        /// <summary>
        /// Never take the focus.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return(true); }
        }


        /// <summary>
        /// Start the count again: after on tenths of a second show the tip at (x,y), after off
        /// tenths more hide it.
        /// </summary>
        public void DisplayTimer(bool show, Form owner, string tip, int x, int y, int on, int off)
        {
            DisplayOff();
            if (!show)
                return;
            this.Owner = owner;
            this.tip = tip;
            this.t_off = off;
            this.Location = new Point(x,y);
            this.timer.Interval = Math.Max(1,on*100);
            this.timer.Start();
        }


        /// <summary>
        /// Stop the count and hide the tip.
        /// </summary>
        public void DisplayOff()
        {
            this.timer.Stop();
            this.Hide();
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                this.timer.Dispose();
            base.Dispose(disposing);
        }


        private void Timer_Tick(object sender, EventArgs e)
        {
            this.timer.Stop();
            if (this.Visible)
            {
                this.Hide();
                return;
            }
            Graphics g = this.CreateGraphics();
            this.Size = LayoutTip(g,false);
            g.Dispose();
            this.Show();
            this.timer.Interval = Math.Max(1,this.t_off*100);
            this.timer.Start();
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            LayoutTip(e.Graphics,true);
            Pen p = new Pen(this.ForeColor);
            e.Graphics.DrawRectangle(p,0,0,this.Width-1,this.Height-1);
            p.Dispose();
        }


        /// <summary>
        /// Lay out, and draw if asked, the tip; returns the size of the window.
        /// </summary>
        private Size LayoutTip(Graphics g, bool draw)
        {
            Font font = this.Font;
            Brush b = new SolidBrush(this.ForeColor);
            int x = 0;
            int y = 0;
            int right = 0;
            int bottom = 0;
            string[] parts = this.tip.Split('~');
            for (int i=0; i<parts.Length; i++)
            {
                if (i%2 == 0)
                {
                    if (parts[i].Length == 0)
                        continue;
                    Size s = Size.Ceiling(g.MeasureString(parts[i],font));
                    if (draw)
                        g.DrawString(parts[i],font,b,pad+x,pad+y);
                    right = Math.Max(right,x+s.Width);
                    bottom = Math.Max(bottom,y+s.Height);
                    x += s.Width;
                    continue;
                }
                string[] c = parts[i].Split(',');
                if (c[0] == "Font")
                {
                    if (font != this.Font)
                        font.Dispose();
                    FontStyle style = FontStyle.Regular;
                    if (bool.Parse(c[3]))
                        style |= FontStyle.Bold;
                    if (bool.Parse(c[4]))
                        style |= FontStyle.Italic;
                    if (bool.Parse(c[5]))
                        style |= FontStyle.Underline;
                    font = new Font(c[1],float.Parse(c[2],CultureInfo.InvariantCulture),style,GraphicsUnit.Pixel);
                }
                else if (c[0] == "XTab")
                    x = int.Parse(c[1]);
                else if (c[0] == "YTab")
                    y = (c[1] == "-1") ? bottom : int.Parse(c[1]);
            }
            if (font != this.Font)
                font.Dispose();
            b.Dispose();
            return(new Size(right+2*pad,bottom+2*pad));
        }
    }
}
