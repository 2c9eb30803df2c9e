/*
 * Keeps one running copy of the program per session. The mutex name and the broadcast message name
 * are both built from the assembly GUID, so every copy of the same build agrees on them. The first
 * copy holds the mutex from Start until Stop. WinApi wraps each user32 call so that a missing
 * user32 falls back instead of throwing.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace NVRServiceController
{
    /// <summary>
    /// A named mutex marks the running instance. A second instance broadcasts the registered
    /// message WM_SHOWFIRSTINSTANCE, which the first instance's window answers.
    /// Where user32 is missing (Mono), the message gets a value of the registered-message range
    /// and the broadcast is skipped.
    /// </summary>
    public static class SingleInstance
    {
        /// <summary>
        /// Computed once in the static initializer; the same string gives the same id to every
        /// process that registers it, which is how the first copy recognises the broadcast.
        /// </summary>
        public static readonly int WM_SHOWFIRSTINSTANCE = WinApi.RegisterWindowMessage("WM_SHOWFIRSTINSTANCE|{0}", ProgramInfo.AssemblyGuid);

        /// <summary>
        /// Held in a static field so the mutex object stays reachable, and the name stays claimed,
        /// for the life of the process.
        /// </summary>
        static Mutex mutex;

        public static bool Start()
        {
            bool onlyInstance = false;
            string mutexName = String.Format("Local\\{0}", ProgramInfo.AssemblyGuid);

            // With initiallyOwned true, the calling thread owns the mutex only when it creates it;
            // onlyInstance is false when the name already exists.
            mutex = new Mutex(true, mutexName, out onlyInstance);
            return onlyInstance;
        }

        public static void ShowFirstInstance()
        {
            WinApi.PostMessage((IntPtr)WinApi.HWND_BROADCAST, WM_SHOWFIRSTINSTANCE, IntPtr.Zero, IntPtr.Zero);
        }

        public static void Stop()
        {
            // Must run on the thread that called Start, and only after Start returned true,
            // because ReleaseMutex throws when the thread does not own the mutex.
            mutex.ReleaseMutex();
        }
    }

    public static class WinApi
    {
        public const int HWND_BROADCAST = 0xffff;
        const int SW_SHOWNORMAL = 1;

        [DllImport("user32", EntryPoint = "RegisterWindowMessage")]
        static extern int RegisterWindowMessageApi(string message);

        [DllImport("user32", EntryPoint = "PostMessage")]
        static extern bool PostMessageApi(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        [DllImport("user32")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        public static int RegisterWindowMessage(string format, params object[] args)
        {
            string message = String.Format(format, args);
            // When user32 can't be loaded, the catch hashes the name into that range. The uint
            // cast keeps a negative hash from going negative: a hash of -1 becomes 0xFFFFFFFF, %
            // 0x4000 gives 0x3FFF, and the result is 0xFFFF.
            try
            {
                return RegisterWindowMessageApi(message);
            }
            catch (Exception)
            {
                // Registered messages lie in 0xC000..0xFFFF.
                return 0xC000 + (int)((uint)message.GetHashCode() % 0x4000);
            }
        }

        public static bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam)
        {
            try
            {
                return PostMessageApi(hwnd, msg, wparam, lparam);
            }
            catch (Exception)
            {
                // A failed load reads as a message not posted, so ShowFirstInstance does nothing.
                return false;
            }
        }

        public static void ShowToFront(IntPtr window)
        {
            try
            {
                ShowWindow(window, SW_SHOWNORMAL);
                SetForegroundWindow(window);
            }
            catch (Exception)
            {
                // FromHandle finds only windows created by this process's WinForms; for any other
                // handle it returns null and nothing happens.
                System.Windows.Forms.Form form = System.Windows.Forms.Control.FromHandle(window) as System.Windows.Forms.Form;
                if (form != null)
                {
                    form.WindowState = System.Windows.Forms.FormWindowState.Normal;
                    form.Activate();
                }
            }
        }
    }

    public static class ProgramInfo
    {
        public static string AssemblyGuid
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(GuidAttribute), false);
                if (attributes.Length == 0)
                {
                    return String.Empty;
                }
                return ((GuidAttribute)attributes[0]).Value;
            }
        }

        public static string AssemblyTitle
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    if (titleAttribute.Title != "")
                    {
                        return titleAttribute.Title;
                    }
                }
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }
    }
}
