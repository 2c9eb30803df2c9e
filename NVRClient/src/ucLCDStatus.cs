/*
 * LCD-style status strip showing date and time, a frame-rate string, CPU load, the logged-in user
 * and a version string. Other code sets FPS, LoginUser and VersionInfo and calls timer1sec_Tick
 * with the current time; the tick copies those values to labels and samples CPU through
 * getCurrentCpuUsage. Load creates the performance counter and sets bInit, so ticks that arrive
 * before Load change nothing.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Globalization;

namespace NVRClient
{
    public partial class ucLCDStatus : UserControl
    {
        bool bInit = false;
        PerformanceCounter cpuCounter;
        CultureInfo m_ci;

        public ucLCDStatus()
        {
            InitializeComponent();
            // Gives the frame-rate label a value until a caller sets FPS.
            FPS = " 0";
        }

        public string FPS { get; set; }
        public string LoginUser { get; set; }
        public string VersionInfo { get; set; }
        private void ucLCDStatus_Load(object sender, EventArgs e)
        {
            try
            {
                cpuCounter = new PerformanceCounter();

                // The processor category follows the main window's OS flag; both categories offer
                // "% Processor Time" for the _Total instance.
                if (Program.mainWnd != null && Program.mainWnd.m_bIsXPorVista)
                    cpuCounter.CategoryName = "Processor";
                else
                    cpuCounter.CategoryName = "Processor Information";

                cpuCounter.CounterName = "% Processor Time";
                cpuCounter.InstanceName = "_Total";

                bInit = true;
                // lbDate shows the time along with the date, so the separate time label is hidden.
                lbTime.Hide();

                CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
                if (ci != null)
                {
                    // Trims the CPU bar so it ends 5 pixels inside the control: at width 200 with
                    // the bar at x 108, 200 < 204, so its width becomes 87.
                    if (this.Width < (cpuProgress.Width + cpuProgress.Location.X))
                        cpuProgress.Width = this.Width - cpuProgress.Location.X - 5;
                }

            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        public void timer1sec_Tick(System.DateTime now)
        {
            if (!bInit)
                return;

            lbDate.Text = now.ToShortDateString() + "   " + now.ToLongTimeString();
            lbfps.Text = FPS;
            cpuProgress.Text = "CPU: " + getCurrentCpuUsage();

            // A null or empty user shows "Logout"; a null VersionInfo leaves the version label
            // unchanged.
            if (LoginUser != null && LoginUser != "")
                lbLoginUser.Text = LoginUser;
            else
                lbLoginUser.Text = "Logout";

            if (VersionInfo != null)
                lbVersion.Text = VersionInfo;
        }

        public string getCurrentCpuUsage()
        {
            try
            {
                if (cpuCounter == null)
                    return 0 + " %";

                float f = cpuCounter.NextValue();

                // Bar colour follows the sampled load: 75 gives yellow, and 95 gives red plus a
                // log line. The value is truncated, so 59.7 shows as "59%" in green.
                if (f < 60) cpuProgress.ColorBarCenter = Color.Green;
                else if (f < 80) cpuProgress.ColorBarCenter = Color.Yellow;
                else if (f < 90) cpuProgress.ColorBarCenter = Color.Orange;
                else 
                {
                    cpuProgress.ColorBarCenter = Color.Red;
                    DebugView.Out(string.Format("Check CPU : {0}%", f));
                }

                cpuProgress.Position = (int)f;
                return ((int)f).ToString() + "%";
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
                // A failed sample raises the main window's restart counter and returns null, which
                // the tick joins as an empty string, showing "CPU: ".
                Program.mainWnd.m_nNeedRestart++;
            }

            return null;
        }

        private class State
        {
            public CultureInfo Result { get; set; }
        }
        
        private void ucLCDStatus_Resize(object sender, EventArgs e)
        {

        }
    }
}
