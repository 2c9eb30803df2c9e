using System;
using System.Windows.Forms;

namespace InstantPlayer
{
    internal static class Program
    {
        public static MainForm mainWnd;

        /// <summary>
        /// The main entry point for the application. The arguments go to MainForm as they are:
        /// "Remote &lt;camera no&gt; &lt;server IP&gt; &lt;live port&gt; &lt;x&gt; &lt;y&gt;" for
        /// remote mode, anything else for local mode.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            DebugView.Init(0);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            mainWnd = new MainForm(args);
            Application.Run(mainWnd);
        }
    }
}
