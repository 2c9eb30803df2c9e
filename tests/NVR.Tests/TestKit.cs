using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace NVR.Tests
{
    /// <summary>
    /// Helpers the tests share (used with "using static NVR.Tests.TestKit;"): message-pumping waits,
    /// the NVR stand-in process in the run folder, reflection on private members, free ports.
    /// </summary>
    static class TestKit
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>Pumps the UI thread (every 50 ms) until the condition holds or the time is up.</summary>
        public static bool WaitFor(Func<bool> done, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return done();
        }

        /// <summary>Pumps the UI thread (every 20 ms) until the condition holds or the time is up.</summary>
        public static bool Pump(Func<bool> until, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return until();
        }

        /// <summary>Starts the NVR stand-in (NvrServer.exe under mono) in the current (run) folder.</summary>
        public static Process StartNvr()
        {
            return Process.Start(new ProcessStartInfo("mono", "\"" + typeof(NvrServer.RelayServer).Assembly.Location + "\"")
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = Environment.CurrentDirectory });
        }

        public static void Stop(Process nvr)
        {
            if (!nvr.HasExited)
                nvr.Kill();
            nvr.WaitForExit();
        }

        /// <summary>
        /// Answers every message box with the given result (a question's Yes or No, OK for the
        /// others) within 100 ms; their texts are kept.
        /// </summary>
        public sealed class MessageBoxes : IDisposable
        {
            readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            public readonly List<string> Messages = new List<string>();

            public MessageBoxes(DialogResult answer)
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToArray())
                    {
                        Messages.Add(Field<string>(f, "msgbox_text"));
                        f.DialogResult = answer;
                        f.Close();
                    }
                };
                timer.Start();
            }

            public void Dispose() { timer.Dispose(); }
        }

        public static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }
        public static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, Any).Invoke(o, args); }

        /// <summary>True while something accepts links on the port of 127.0.0.1.</summary>
        public static bool Listening(int port)
        {
            try { using (new TcpClient("127.0.0.1", port)) return true; }
            catch (SocketException) { return false; }
        }

        /// <summary>
        /// Starts and ends short processes one after another on a second thread until disposed,
        /// so that a process list is out of date by the time its names are read.
        /// </summary>
        public sealed class Churn : IDisposable
        {
            volatile bool done;
            readonly Thread thread;

            public Churn()
            {
                thread = new Thread(() => { while (!done) Process.Start(new ProcessStartInfo("true") { UseShellExecute = false }).WaitForExit(); });
                thread.Start();
            }

            public void Dispose() { done = true; thread.Join(); }
        }

        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
