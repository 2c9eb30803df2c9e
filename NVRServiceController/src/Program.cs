using System;
using System.Windows.Forms;

namespace NVRServiceController
{
    static class Program
    {
        /// <summary>
        /// Only one instance runs. A second start asks the first one to come forward
        /// (NSCForm.WndProc answers SingleInstance.WM_SHOWFIRSTINSTANCE) and ends.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (!SingleInstance.Start())
            {
                SingleInstance.ShowFirstInstance();
                return;
            }

            DebugView.Init(0);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new NSCForm());

            SingleInstance.Stop();
        }
    }
}
