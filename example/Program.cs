using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Library;

namespace Example
{
    /// <summary>
    /// Example caller of PopupMonthYear. Arguments: [font_point [min_year max_year]]
    /// </summary>
    public class FormMain : Form
    {
        private PopupMonthYear picker;
        private Button button;
        private Label label;
        private int min_year = 2000;
        private int max_year = 2030;
        private int the_month = DateTime.Today.Month;
        private int the_year = DateTime.Today.Year;

        public FormMain(string[] args)
        {
            this.Text = "Example";
            this.ClientSize = new Size(240,80);
            this.button = new Button();
            this.button.Text = "Month/Year...";
            this.button.SetBounds(12,12,120,26);
            this.button.Click += new EventHandler(this.Button_Click);
            this.label = new Label();
            this.label.SetBounds(12,48,220,20);
            this.label.Text = the_month.ToString("00") + "/" + the_year.ToString("0000");
            this.Controls.Add(this.button);
            this.Controls.Add(this.label);
            if (args.Length > 0)
                this.picker = new PopupMonthYear(this,float.Parse(args[0],CultureInfo.InvariantCulture));
            else
                this.picker = new PopupMonthYear(this);
            if (args.Length > 2)
            {
                this.min_year = int.Parse(args[1]);
                this.max_year = int.Parse(args[2]);
            }
        }

        private void Button_Click(object sender, EventArgs e)
        {
            Point p = this.button.PointToScreen(new Point(0,this.button.Height));
            DialogResult result = this.picker.User(p.X,p.Y,min_year,max_year,ref the_month,ref the_year);
            this.label.Text = result + " " + the_month.ToString("00") + "/" + the_year.ToString("0000");
            Console.WriteLine(this.label.Text);
        }

        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new FormMain(args));
        }
    }
}
