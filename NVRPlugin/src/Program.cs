/*
 * Starts the WinForms application with at most one running copy. Before creating MainForm it scans
 * running processes for ones named like this assembly and brings a window titled with that name to
 * the front. It exits when more than one such process exists. Command-line arguments go straight
 * to MainForm, which is kept in mainWnd.
 */
using System;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel; //For Daemon
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Management;

namespace NVRPlugin
{
    internal static class Program
    {
        /// <summary>
        /// Static so other code can reach the single main form once Main has created it.
        /// </summary>
        public static MainForm mainWnd;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            #region Check and Finish Same Program

            // 이미 시작된 프로세스이면 종료함.
            int count = 0;
            // The current process is in this list too, so count is 1 for a lone instance and above
            // 1 when another copy is running.
            Process[] processList = Process.GetProcesses();
            String _ProjectName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            IntPtr hd = IntPtr.Zero;
            foreach (Process p in processList)
            {
                String strProcessName;
                try { strProcessName = p.ProcessName; } catch (InvalidOperationException) { continue; } // 목록을 얻은 뒤 종료된 프로세스
                if (strProcessName.Equals(_ProjectName))
                {
                    try { hd = FindWindow(null, _ProjectName); } catch (EntryPointNotFoundException) { } // user32 없음 (Mono)
                    if (hd != IntPtr.Zero)
                    {
                        // nCmdShow 9 is the Win32 restore command, so a minimized window is
                        // restored before it is brought to the foreground.
                        ShowWindow(hd.ToInt32(), 9);
                        SetForegroundWindow(hd.ToInt32());
                    }
                    count++;
                }
            }

            //1개의 인스턴스만 허용하고 추가로 시작된 프로세스는 종료 한다.
            if (count > 1)
            {
                return;
            }
            #endregion

            // These must run before any form is created, which is why they come before MainForm.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            mainWnd = new MainForm(args);
            Application.Run(mainWnd);
        }

        [DllImport("user32", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32", EntryPoint = "SetForegroundWindow")]
        public static extern int SetForegroundWindow(int hwnd);

        [DllImport("user32", EntryPoint = "ShowWindow")]
        public static extern int ShowWindow(int hwnd, int nCmdShow);
    }
}
