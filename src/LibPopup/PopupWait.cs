using System.Threading;
using System.Windows.Forms;

namespace LibPopup
{
    /// <summary>
    /// Message pump for a popup that waits for its result.
    /// </summary>
    public static class PopupWait
    {
        /// <summary>
        /// Handle the waiting window messages, then yield a few milliseconds.
        /// </summary>
        public static void DoPump(Form f)
        {
            Application.DoEvents();
            Thread.Sleep(5);
        }
    }
}
