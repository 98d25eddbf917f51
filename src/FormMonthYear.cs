/*
 * Shows a borderless popup where the user picks a month (01..12) and a year from a ten-row
 * scrolling list, with the mouse or the arrow keys. A caller runs Start to place and show the form
 * and disable the owner, then Wait to capture the mouse and pump messages until a result is set,
 * then Stop to re-enable the owner and hide the form. Mouse presses are read from raw window
 * messages in WndProc. They are matched against hit rectangles that only the Paint handler
 * computes. The selection lives in the_month, the_year and the list top i_year. The property
 * setters, the click handler and the key handler all update these, and each change is followed by
 * a repaint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using LibPopup;
using LibImaging;
using LibTipPopup;

namespace Library
{
    /// <summary>
    /// Summary description for FormMonthYear.
    /// </summary>
    public class FormMonthYear : Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Scaled outer width and height: the designer size times the ratio of the requested point
        /// size to 8.25. They are computed once in the constructor and used by Start and Paint.
        /// </summary>
        private int wx;
        private int wy;
        private TipPopup t_popup;       // tool tips
        private int t_offset;           // x-offset from cursor position
        private int t_on;               // display on time
        private int t_off;              // display off time
        private int hit_x;              // last mouse position
        private int hit_y;              // last mouse position
        private int min_year;           // minimum year
        private int max_year;           // maximum year
        private int the_month;          // current month
        private int the_year;           // current year
        private int i_year;             // (year-1) item at top of list
        /// <summary>
        /// All four hit rectangles start Empty and are rebuilt on every paint, so Contains fails on
        /// each of them until the form has painted once.
        /// </summary>
        private Rectangle h_month;      // hit rectangle: month - location of item (1) = (1..12)
        private Rectangle h_year;       // hit rectangle: year - location of item (1) = (i_year..max_year)
        private Rectangle h_y_down;     // year - down hit rectangle
        private Rectangle h_y_up;       // year - up hit rectangle


        /// <summary>
        /// Mouse button window messages.
        /// </summary>
        private static class Win32
        {
            /// <summary>
            /// Standard Win32 mouse message numbers; WndProc handles the press and double-click
            /// messages itself and swallows the release messages.
            /// </summary>
            public const int WM_LBUTTONDOWN = 0x0201;
            public const int WM_LBUTTONUP = 0x0202;
            public const int WM_LBUTTONDBLCLK = 0x0203;
            public const int WM_RBUTTONDOWN = 0x0204;
            public const int WM_RBUTTONUP = 0x0205;
            public const int WM_RBUTTONDBLCLK = 0x0206;
            public const int WM_MBUTTONDOWN = 0x0207;
            public const int WM_MBUTTONUP = 0x0208;
            public const int WM_MBUTTONDBLCLK = 0x0209;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose (disposing);
        }


                #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.ClientSize = new System.Drawing.Size(80, 164);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMonthYear";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormMonthYear_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormMonthYear_MouseMove);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMonthYear_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// Form new.
        /// </summary>
        public FormMonthYear(float FontPoint, int MinYear, int MaxYear)
        {
            InitializeComponent();
            this.Font = new Font("Microsoft Sans Serif", FontPoint, FontStyle.Bold, GraphicsUnit.Point);
            // The designer client size of 80x164 is laid out for 8.25 points, and with no border
            // Size equals that client size. For FontPoint 12 the width becomes (int)(80*12/8.25) =
            // 116 and the height (int)(164*12/8.25) = 238.
            wx = (int)(this.Size.Width*FontPoint/8.25f);
            wy = (int)(this.Size.Height*FontPoint/8.25f);
            this.Size = new Size(wx,wy);
            t_popup = new TipPopup();
            t_offset = 24;
            t_on = 10;          // 1.00 second
            t_off = 200;        // 20.0 seconds
            hit_x = -1;
            hit_y = -1;
            min_year = MinYear;
            // Raising max_year to at least min_year keeps the range non-empty, so the two year
            // clamps in TheYear never conflict.
            max_year = Math.Max(min_year,MaxYear);
            DateTime now;
            now = DateTime.Today;
            // The month is set before the year because the year setter overrides the month with 1
            // or 12 when today's year lies outside the range. min_year and max_year must already
            // be set here for that clamp and for i_year.
            this.TheMonth = now.Month;
            this.TheYear = now.Year;
            h_month = Rectangle.Empty;
            h_year = Rectangle.Empty;
            h_y_down = Rectangle.Empty;
            h_y_up = Rectangle.Empty;
        }


        /// <summary>
        /// Access: TheMonth
        /// </summary>
        public int TheMonth
        {
            get { return(the_month); }
            set
            {
                the_month = value;
                // Out-of-range values are clamped rather than rejected, so 0 becomes 1 and 13
                // becomes 12.
                if (the_month < 1)
                    the_month = 1;
                if (the_month > 12)
                    the_month = 12;
            }
        }


        /// <summary>
        /// Access: TheYear
        /// </summary>
        public int TheYear
        {
            get { return(the_year); }
            set
            {
                the_year = value;
                // Clamping below moves the selection to the first month of min_year, and clamping
                // above moves it to the last month of max_year.
                if (the_year < min_year)
                {
                    the_year = min_year;
                    the_month = 1;
                }
                if (the_year > max_year)
                {
                    the_year = max_year;
                    the_month = 12;
                }
                // Puts the selected year fifth in the ten-row list where possible, limited so the
                // list neither starts before min_year nor runs past max_year. With range
                // 1990..2030, year 2024 gives min(2020, 2021) = 2020 (rows 2020..2029), while 2030
                // gives min(2026, 2021) = 2021 (rows 2021..2030).
                i_year = Math.Max(min_year,Math.Min(the_year-5+1,max_year-10+1));
            }
        }


        /// <summary>
        /// Start window.
        /// </summary>
        public void Start(Form f, int x_pos, int y_pos)
        {
            // set size
            this.Owner = f;
            Rectangle r;
            r = Screen.GetWorkingArea(f.Bounds);
            // Clamps the requested corner so the whole form stays inside the working area of the
            // owner's screen. With a 1920-wide area at X 0 and a 116-wide form, x_pos 1900 becomes
            // min(1804, 1900) = 1804.
            x_pos = Math.Max(r.X,Math.Min(r.X+r.Width-this.Size.Width,x_pos));
            y_pos = Math.Max(r.Y,Math.Min(r.Y+r.Height-this.Size.Height,y_pos));
            this.SetBounds(x_pos,y_pos,this.Size.Width,this.Size.Height);

            // start window
            this.Show();
            this.Size = new Size(wx,wy);
            // The owner stays disabled until Stop, so it ignores input while the popup is open.
            if (f != null)
                f.Enabled = false;
        }


        /// <summary>
        /// Wait for the result.
        /// </summary>
        public DialogResult Wait()
        {
            // Cleared first so a result left from an earlier run does not end the loop at once.
            DialogResult = DialogResult.None;
            // Capturing the mouse routes every press to WndProc, including presses outside the
            // form. IsValid reads this flag, so the handlers ignore input once capture is gone.
            this.Capture = true;
            for (;;)
            {
                // Keeps pumping messages until a click or key handler sets DialogResult to
                // something other than None, or capture is lost (e.g. the user switches to another
                // application), which cancels as a click outside does.
                PopupWait.DoPump(this);
                if (DialogResult == DialogResult.None && !IsValid())
                    DialogResult = DialogResult.Cancel;
                if (DialogResult != DialogResult.None)
                    break;
            }
            this.Capture = false;
            // Turns the tool tip off so it does not stay on screen after the popup's session ends.
            t_popup.DisplayOff();
            return(DialogResult);
        }


        /// <summary>
        /// Stop window.
        /// </summary>
        public void Stop()
        {
            Form f;
            f = this.Owner;
            if (f != null)
            {
                // Re-enables the owner that Start disabled and activates it before hiding, so
                // focus returns to the owner.
                f.Enabled = true;
                f.Activate();
            }
            this.Hide();
        }


        /// <summary>
        /// WndProc heredity
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch(m.Msg)
            {
            case Win32.WM_LBUTTONDOWN:
            case Win32.WM_LBUTTONDBLCLK:
            case Win32.WM_RBUTTONDOWN:
            case Win32.WM_RBUTTONDBLCLK:
            case Win32.WM_MBUTTONDOWN:
            case Win32.WM_MBUTTONDBLCLK:
                // Presses are acted on only while the mouse is captured, that is while Wait is
                // running.
                if (IsValid())
                {
                    t_popup.DisplayOff();
                    int x;
                    int y;
                    // LParam carries client coordinates, with x in the low 16 bits and y in the
                    // high 16 bits. Masking without sign extension turns a press left of or above
                    // the form, such as x = -5, into 65531. That value fails the Contains test, so
                    // the press cancels like any other press outside the client area.
                    x = m.LParam.ToInt32() & 0xFFFF;
                    y = (m.LParam.ToInt32()>>16) & 0xFFFF;
                    if (this.ClientRectangle.Contains(x,y))
                    {
                        int mon;
                        mon = HitMonth(x,y);
                        // A single press only selects. Only a left double-click on a month or year
                        // also sets OK, which ends Wait; right and middle double-clicks just
                        // select.
                        if (mon != 0)
                        {
                            the_month = mon;
                            this.Invalidate();
                            this.Update();
                            if (m.Msg == Win32.WM_LBUTTONDBLCLK)
                                DialogResult = DialogResult.OK;
                        }
                        int year;
                        year = HitYear(x,y);
                        if (year != 0)
                        {
                            // The clicked year is always a visible row, so i_year needs no
                            // adjustment here, unlike in the key handler.
                            the_year = year;
                            this.Invalidate();
                            this.Update();
                            if (m.Msg == Win32.WM_LBUTTONDBLCLK)
                                DialogResult = DialogResult.OK;
                        }
                        // HitYDown and HitYUp return true only while the list can still scroll
                        // that way. So i_year stays between min_year and max_year-9, or at
                        // min_year when the range spans fewer than ten years.
                        if (HitYDown(x,y))
                        {
                            i_year--;
                            this.Invalidate();
                            this.Update();
                        }
                        if (HitYUp(x,y))
                        {
                            i_year++;
                            this.Invalidate();
                            this.Update();
                        }
                    }
                    else
                        DialogResult = DialogResult.Cancel;
                }
                break;
            // Releases are swallowed without reaching the base handler, since every action happens
            // on the press.
            case Win32.WM_LBUTTONUP:
            case Win32.WM_RBUTTONUP:
            case Win32.WM_MBUTTONUP:
                break;
            default:
                base.WndProc (ref m);
                break;
            }
        }


        /// <summary>
        /// Suppress background painting.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // Leaving the background unpainted avoids flicker, because Paint copies a single
            // off-screen bitmap over the form.
            return;
        }


        /// <summary>
        /// Paint window.
        /// </summary>
        private void FormMonthYear_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            int i;
            int j;

            // get size
            int width;
            int height;
            width = wx;
            height = wy;

            // layout
            int xpad;
            int ypad;
            int xtcl;
            int ytcl;
            xpad = 4;
            ypad = 2;
            xtcl = 4;
            ytcl = 2;

            // layout
            int width_left;
            int width_rght;
            // The left column gets a third of the width left after four pad-plus-edge margins,
            // plus two of those margins. For width 80 that is (80-32)*2/6 + 16 = 32, leaving 48
            // for the year column.
            width_left = (width-(xpad+xtcl)*4)*2/6 + (xpad+xtcl)*2;
            width_rght = width - width_left;

            // set on background
            Rectangle r_left;
            Rectangle r_rght;
            r_left = new Rectangle(0,0,width_left,height);
            r_rght = new Rectangle(width_left,0,width_rght,height);
            Bitmap bm;
            Graphics g;
            bm = new Bitmap(width,height);
            g = Graphics.FromImage(bm);

            // clear array to background secondary color
            Brush b;
            b = new SolidBrush(Color.FromKnownColor(KnownColor.InactiveCaption));
            g.FillRectangle(b,0,0,width,height);
            b.Dispose();

            // set modes
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            // edges
            Effects.Make3dEdge(g,r_left);
            Effects.Make3dEdge(g,r_rght);

            // layout
            int cx;
            int cy;
            // The truncated point size is used as the width of one character, and the font height
            // as the height of one row. HitMonth and HitYear divide by the same Font.Height, so
            // drawing and hit testing line up.
            cx = (int)this.Font.Size;
            cy = this.Font.Height;

            // hit rectangles
            this.h_month = new Rectangle(r_left.X+xpad+xtcl,r_left.Y+ypad+ytcl,cx*2,cy*12);
            // The year column leaves one row on top for the down arrow and holds ten rows of four
            // characters. h_y_up sits one row below those rows. Both arrow rectangles are then
            // shrunk by 2 pixels per side horizontally and 1 vertically.
            this.h_year = new Rectangle(r_rght.X+xpad+xtcl,r_rght.Y+ypad+cy+ytcl,cx*4,cy*10);
            this.h_y_down = new Rectangle(r_rght.X+xpad+xtcl+cx,r_rght.Y+ypad,cx*2,cy);
            this.h_y_up = new Rectangle(r_rght.X+xpad+xtcl+cx,r_rght.Y+ypad+cy+ytcl+cy*10+ytcl,cx*2,cy);
            this.h_y_down.Inflate(-2,-1);
            this.h_y_up.Inflate(-2,-1);

            // set colors
            Brush b_inactive;
            Brush b_active_text;
            Brush b_active;
            Brush b_arrow;
            Color c_high;
            Color c_low;
            Color c_dark;
            b_inactive  = new SolidBrush(Color.FromKnownColor(KnownColor.InactiveCaptionText));
            b_active_text = new SolidBrush(Color.FromKnownColor(KnownColor.ActiveCaptionText));
            b_active    = new SolidBrush(Color.FromKnownColor(KnownColor.ActiveCaption));
            b_arrow     = new SolidBrush(Color.FromKnownColor(KnownColor.ActiveCaption));
            c_high      = Color.FromArgb(0x80,0xFF,0xFF,0xFF);
            c_low       = Color.FromArgb(0x40,0x00,0x00,0x00);
            c_dark      = Color.FromArgb(0x80,0x00,0x00,0x00);
            Pen e_high;
            Pen e_low;
            Pen e_dark;
            e_high = new Pen(c_high,2.0f);
            e_low = new Pen(c_low,2.0f);
            e_dark = new Pen(c_dark,2.0f);

            // (x,y) location of items
            int x;
            int y;
            x = 0;
            y = 0;

            // months
            for (i=0; i<12; i++)
            {
                // text
                j = i + 1;

                // (x,y) of text
                x = this.h_month.X;
                y = this.h_month.Y + i*cy;

                // draw text
                string str;
                Brush b_text;
                str = j.ToString().PadLeft(2,'0');
                b_text = b_inactive;
                // The selected item gets a filled, edged highlight grown by 2 and 1 pixels around
                // its text cell.
                if (j == the_month)
                {
                    Rectangle r;
                    r = new Rectangle(x,y,cx*2,cy);
                    r.Inflate(2,1);
                    g.FillRectangle(b_active,r);
                    Effects.Make3dEdge(g,r);
                    b_text = b_active_text;
                }
                g.DrawString(str,this.Font,b_text,x,y);
            }

            // years
            for (i=0; i<10; i++)
            {
                // text
                j = this.i_year + i;

                // (x,y) of text
                if (j > max_year)
                    break;
                x = this.h_year.X;
                y = this.h_year.Y + i*cy;

                // draw text
                string str;
                Brush b_text;
                str = j.ToString().PadLeft(4,'0');
                b_text = b_inactive;
                if (j == the_year)
                {
                    Rectangle r;
                    r = new Rectangle(x,y,cx*4,cy);
                    r.Inflate(2,1);
                    g.FillRectangle(b_active,r);
                    Effects.Make3dEdge(g,r);
                    b_text = b_active_text;
                }
                g.DrawString(str,this.Font,b_text,x,y);
            }

            // arrows
            if (this.i_year > this.min_year)
                this.ArrowDown(g,this.h_y_down,b_arrow,e_high,e_low,e_dark);
            if (this.i_year+10-1 < this.max_year)
                this.ArrowUp(g,this.h_y_up,b_arrow,e_high,e_low,e_dark);

            // clean up
            e_high.Dispose();
            e_low.Dispose();
            e_dark.Dispose();
            b_active_text.Dispose();
            b_inactive.Dispose();
            b_active.Dispose();
            b_arrow.Dispose();

            // window edges
            Effects.Make3dFace(g,new Rectangle(0,0,width,height));

            // show off background
            g.Dispose();
            // Draws the bitmap aligned to the bottom-right corner of the client area; when the
            // client size equals wx by wy, that is the origin.
            e.Graphics.DrawImage(bm,this.ClientSize.Width-width,this.ClientSize.Height-height);
            bm.Dispose();
        }


        /// <summary>
        /// esc or return key
        /// </summary>
        private void FormMonthYear_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (IsValid())
            {
                t_popup.DisplayOff();
                // KeyData includes modifier flags, so a key pressed with Shift, Ctrl or Alt
                // matches none of these cases.
                switch(e.KeyData)
                {
                case Keys.Return:
                    DialogResult = DialogResult.OK;
                    break;
                case Keys.Escape:
                    DialogResult = DialogResult.Cancel;
                    break;
                case Keys.Left:
                case Keys.Up:
                    // Steps back one month, wrapping January to December of the previous year, but
                    // never before January of min_year.
                    if (the_year > min_year || (the_year == min_year && the_month > 1))
                    {
                        if (the_month == 1)
                        {
                            the_month = 12;
                            the_year--;
                            // Scrolls the list only if the new year lies above its top row, and
                            // then makes that year the top row.
                            this.i_year = Math.Min(this.i_year,this.the_year);
                        }
                        else
                            the_month--;
                        this.Invalidate();
                        this.Update();
                    }
                    break;
                case Keys.Right:
                case Keys.Down:
                    if (the_year < max_year || (the_year == max_year && the_month < 12))
                    {
                        if (the_month == 12)
                        {
                            the_month = 1;
                            the_year++;
                            // Scrolls so the new year becomes the bottom row when it would fall
                            // below the list. With i_year 2020, moving into 2030 makes i_year
                            // max(2020, 2021) = 2021.
                            this.i_year = Math.Max(this.i_year,this.the_year-10+1);
                        }
                        else
                            the_month++;
                        this.Invalidate();
                        this.Update();
                    }
                    break;
                }
            }
        }


        /// <summary>
        /// on mouse move
        /// </summary>
        private void FormMonthYear_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (IsValid())
            {
                // dont't allow redundant WM_MOUSEMOVE
                if (hit_x != e.X || hit_y != e.Y)
                {
                    // Remembering the last position filters repeated move events at the same
                    // point, which would otherwise call DisplayTimer again each time.
                    hit_x = e.X;
                    hit_y = e.Y;

                    // display tool tip
                    if (this.ClientRectangle.Contains(e.X,e.Y))
                    {
                        string tip;
                        // The tip text is passed as TipPopup markup built from ~...~ fields. The
                        // font field uses this form's font height, and two key hints follow it.
                        tip  = "~Font,Microsoft Sans Serif," + this.Font.Height.ToString() + ",false,false,false~";                        
                        tip += "~XTab,0~~YTab,-1~Press [Enter] for OK";
                        tip += "~XTab,0~~YTab,-1~Press [Esc] for Cancel";
                        // The tip is placed t_offset pixels right of and below the screen cursor
                        // position, with t_on and t_off as its timings.
                        t_popup.DisplayTimer(true,this,tip,Cursor.Position.X+t_offset,Cursor.Position.Y+t_offset,t_on,t_off);
                        // The hand cursor marks exactly the points a press in WndProc would act
                        // on, since the same hit tests are used.
                        if (HitMonth(e.X,e.Y) !=0 || HitYear(e.X,e.Y) != 0 || HitYDown(e.X,e.Y) || HitYUp(e.X,e.Y))
                            this.Cursor = Cursors.Hand;
                        else
                            this.Cursor = Cursors.Default;
                    }
                    else
                    {
                        t_popup.DisplayOff();
                        this.Cursor = Cursors.Default;
                    }
                }
            }
        }


        /// <summary>
        /// Draw arrow
        /// </summary>
        private void ArrowDown(Graphics g, Rectangle r, Brush b, Pen e_high, Pen e_low, Pen e_dark)
        {
            // Draws a triangle with its base along the bottom edge and its apex at the top centre.
            // Its edges use the light, faint and dark pens for a bevelled look.
            Point[] t_arrow = new Point[3];
            t_arrow[0].X = r.Left;
            t_arrow[0].Y = r.Bottom;
            t_arrow[1].X = (r.Left+r.Right)/2;
            t_arrow[1].Y = r.Top;
            t_arrow[2].X = r.Right;
            t_arrow[2].Y = r.Bottom;
            g.FillPolygon(b,t_arrow);
            g.DrawLine(e_high,t_arrow[0],t_arrow[1]);
            g.DrawLine(e_low,t_arrow[1],t_arrow[2]);
            g.DrawLine(e_dark,t_arrow[2],t_arrow[0]);
        }


        /// <summary>
        /// Draw arrow up
        /// </summary>
        private void ArrowUp(Graphics g, Rectangle r, Brush b, Pen e_high, Pen e_low, Pen e_dark)
        {
            // Mirrors ArrowDown: the base runs along the top edge and the apex sits at the bottom
            // centre.
            Point[] t_arrow = new Point[3];
            t_arrow[0].X = r.Left;
            t_arrow[0].Y = r.Top;
            t_arrow[1].X = r.Right;
            t_arrow[1].Y = r.Top;
            t_arrow[2].X = (r.Left+r.Right)/2;
            t_arrow[2].Y = r.Bottom;
            g.FillPolygon(b,t_arrow);
            g.DrawLine(e_high,t_arrow[0],t_arrow[1]);
            g.DrawLine(e_dark,t_arrow[1],t_arrow[2]);
            g.DrawLine(e_low,t_arrow[2],t_arrow[0]);
        }


        /// <summary>
        /// window is active
        /// </summary>
        private bool IsValid()
        {
            bool b = false;
            // Capture is the only sign of an active session. Wait sets and clears it, and when it
            // is lost every handler ignores input.
            if (this.Capture)
                b = true;
            return(b);
        }


        /// <summary>
        /// Return the month (1..12);
        /// </summary>
        private int HitMonth(int x, int y)
        {
            // find the index
            int n;
            n = 0;
            if (this.h_month.Contains(x,y))
            {
                int i;
                // Finds the row from the vertical offset: with top 4 and Font.Height 13, y = 30
                // gives 1 + 26/13 = 3. A result of 0 means no month.
                i = 1 + (y-this.h_month.Top)/this.Font.Height;
                if (i >= 1 && i <= 12)
                    n = i;
            }
            return(n);
        }


        /// <summary>
        /// Return the year (min_year..max_year);
        /// </summary>
        private int HitYear(int x, int y)
        {
            // find the index
            int n;
            n = 0;
            if (this.h_year.Contains(x,y))
            {
                int i;
                // Row 0 is i_year. Rows past max_year are blank and return 0, which callers treat
                // as no hit.
                i = this.i_year + (y-this.h_year.Top)/this.Font.Height;
                if (i >= this.min_year && i <= this.max_year)
                    n = i;
            }
            return(n);
        }


        /// <summary>
        /// Return the year down arrow hit
        /// </summary>
        private bool HitYDown(int x, int y)
        {
            // find the index
            bool b;
            b = false;
            // Needs i_year above min_year, so the top arrow cannot scroll before the first year.
            if (this.h_y_down.Contains(x,y) && this.i_year > this.min_year)
                b = true;
            return(b);
        }


        /// <summary>
        /// Return the year up arrow hit
        /// </summary>
        private bool HitYUp(int x, int y)
        {
            // find the index
            bool b;
            b = false;
            // Needs the last visible row, i_year+9, to be below max_year, so the list never
            // scrolls past the last year.
            if (this.h_y_up.Contains(x,y) && this.i_year+10-1 < this.max_year)
                b = true;
            return(b);
        }
    }
}
