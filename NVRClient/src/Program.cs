using System;
using System.Windows.Forms;

namespace NVRClient
{
    static class Program
    {
        /// <summary>
        /// 메인 화면. Set by the NVRClientMain constructor before it builds its pages.
        /// </summary>
        public static NVRClientMain mainWnd;

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            NVRClientMain main = new NVRClientMain();
            if (!main.Login())
                return;
            Application.Run(main);
        }
    }
}
