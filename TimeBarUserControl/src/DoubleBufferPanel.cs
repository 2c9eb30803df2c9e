using System.Windows.Forms;

namespace TimeBarUserControl
{
    /// <summary>
    /// Panel that paints double-buffered, so the time bar redraws without flicker.
    /// </summary>
    public class DoubleBufferPanel : Panel
    {
        public DoubleBufferPanel()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            this.UpdateStyles();
        }
    }
}
