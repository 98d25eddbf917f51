using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Library
{
    /// <summary>
    /// Dark, half-transparent window lying under a popup, a few pixels right of and below it.
    /// </summary>
    public class FormShadow : Form
    {
        private const int offset = 4;           // pixels right of and below the popup
        private const double shadow = 0.5;      // opacity of the shadow
        private const int distance = 16;        // pixels a slide moves
        private const int steps = 8;            // steps of a slide
        private const int step_time = 20;       // milliseconds a step


        /// <summary>
        /// Form new.
        /// </summary>
        public FormShadow()
        {
            this.BackColor = Color.Black;
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Opacity = 0D;
        }


        /// <summary>
        /// Never take the focus.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return(true); }
        }


        /// <summary>
        /// Show, still fully transparent, owned by the owner form.
        /// </summary>
        public void Start(Form owner)
        {
            this.Owner = owner;
            this.Opacity = 0D;
            this.Show();
        }


        /// <summary>
        /// Place the shadow after the popup's bounds.
        /// </summary>
        public void ShadowTo(Form popup)
        {
            this.SetBounds(popup.Left+offset,popup.Top+offset,popup.Width,popup.Height);
        }


        /// <summary>
        /// Move the popup into the place where it stands, the way named, while it fades in.
        /// </summary>
        public void SlideIn(Form popup, PopupSlide slide)
        {
            Point at = popup.Location;
            Slide(popup,at-Way(slide),at,0D,1D);
        }


        /// <summary>
        /// Move the popup from its place, the way named, while it fades out.
        /// </summary>
        public void SlideOut(Form popup, PopupSlide slide)
        {
            Point at = popup.Location;
            Slide(popup,at,at+Way(slide),1D,0D);
        }


        /// <summary>
        /// Hide the shadow.
        /// </summary>
        public void Stop()
        {
            this.Hide();
        }


        private static Size Way(PopupSlide slide)
        {
            if (slide == PopupSlide.ToBottom)
                return(new Size(0,distance));
            return(new Size(0,-distance));
        }


        private void Slide(Form popup, Point from, Point to, double o_from, double o_to)
        {
            for (int i=1; i<=steps; i++)
            {
                popup.Location = new Point(from.X+(to.X-from.X)*i/steps,from.Y+(to.Y-from.Y)*i/steps);
                popup.Opacity = o_from+(o_to-o_from)*i/steps;
                this.Opacity = shadow*popup.Opacity;
                this.ShadowTo(popup);
                Application.DoEvents();
                Thread.Sleep(step_time);
            }
        }
    }
}
