using System;
using System.Drawing;
using System.Windows.Forms;

namespace InstantPlay
{
    /// <summary>
    /// The start-up window: the program's name and a status line. It lives on its own thread, so
    /// SetStatus may be called from any other thread.
    /// </summary>
    public class SplashForm : Form
    {
        private Label lbTitle;
        private Label lbStatus;

        /// <summary>
        /// bTopMost keeps the splash above the other windows while the program loads.
        /// </summary>
        public SplashForm(bool bTopMost)
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.TopMost = bTopMost;
            this.BackColor = Color.FromArgb(51, 51, 51);
            this.ClientSize = new Size(360, 120);

            lbTitle = new Label();
            lbTitle.Text = "InstantPlayer";
            lbTitle.ForeColor = Color.White;
            lbTitle.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Bold);
            lbTitle.TextAlign = ContentAlignment.MiddleCenter;
            lbTitle.SetBounds(0, 15, 360, 50);

            lbStatus = new Label();
            lbStatus.ForeColor = Color.Silver;
            lbStatus.TextAlign = ContentAlignment.MiddleCenter;
            lbStatus.SetBounds(0, 80, 360, 24);

            this.Controls.Add(lbTitle);
            this.Controls.Add(lbStatus);
        }

        delegate void SafeSetStatus(string strMsg);
        public void SetStatus(string strMsg)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new SafeSetStatus(SetStatus), new object[] { strMsg });
                return;
            }
            lbStatus.Text = strMsg;
            lbStatus.Refresh();
        }
    }
}
