/*
 * Shows a month-and-year picker over a parent form, dimmed by a shadow form, and returns the
 * choice through ref parameters. Each call to User builds a new shadow and popup, slides the popup
 * in, blocks on its Wait, then tears both down.
 */
using System.Windows.Forms;

namespace Library
{
    public class PopupMonthYear
    {
        Form ParentForm;
        float FontPoint;
        FormShadow TheShadow;
        FormMonthYear ThePopup;

        public PopupMonthYear(Form parent_form)
        {
            this.ParentForm = parent_form;
            // Font size used when the caller gives none.
            this.FontPoint = 8.25f;
            this.TheShadow = null;
            this.ThePopup = null;
        }

        public PopupMonthYear(Form parent_form, float font_point)
        {
            this.ParentForm = parent_form;
            this.FontPoint = font_point;
            this.TheShadow = null;
            this.ThePopup = null;
        }

        public DialogResult User(int x_pos, int y_pos, int min_year, int max_year, ref int the_month, ref int the_year)
        {
            this.TheShadow = new FormShadow();
            this.TheShadow.Start(this.ParentForm);

            this.ThePopup = new FormMonthYear(FontPoint, min_year, max_year);
            // The incoming ref values set the popup's starting selection.
            this.ThePopup.TheMonth = the_month;
            this.ThePopup.TheYear = the_year;
            this.ThePopup.Start(this.ParentForm, x_pos, y_pos);

            this.TheShadow.ShadowTo(this.ThePopup);
            this.TheShadow.SlideIn(this.ThePopup, PopupSlide.ToTopCenter);

            DialogResult result = this.ThePopup.Wait();

            // Only OK copies the selection back; any other result leaves the caller's month and
            // year unchanged.
            switch (result)
            {
                default:
                    // Other results hide both forms at once rather than sliding, and DoEvents lets
                    // that repaint happen before they stop.
                    this.TheShadow.Opacity = 0;
                    this.ThePopup.Opacity = 0;
                    Application.DoEvents();
                    break;
                case DialogResult.OK:
                    the_month = this.ThePopup.TheMonth;
                    the_year = this.ThePopup.TheYear;
                    this.TheShadow.SlideOut(this.ThePopup, PopupSlide.ToBottom);
                    break;
            }

            // Stop and Dispose run for every result.
            this.TheShadow.Stop();
            this.ThePopup.Stop();

            this.TheShadow.Dispose();
            this.ThePopup.Dispose();

            this.TheShadow = null;
            this.ThePopup = null;

            return result;
        }
    }
}
