// Stand-in for the NVR server (the recorder's server program, NVRServerApp on the recorder), which
// can't be had here. A console program run under Mono from the run folder (see the README); the
// native launcher stubs/NVRServerApp runs it as its child under the name the control window looks for.
// It keeps its state in the NVR's own files (NvrFiles.cs), answers the relay commands of the
// programs on 127.0.0.1 (RelayServer.cs, StatusCommands.cs), and ends on the stop frame.
// Each feature lives in its own file and is started from Main by one line.
using System;
using System.Collections.Generic;
using System.Threading;

namespace NvrServer
{
    public static class Program
    {
        static readonly ManualResetEvent stopped = new ManualResetEvent(false);

        /// <summary>
        /// Console commands, one line each on stdin: the first word picks the handler, which gets the
        /// other words. Features add their own (e.g. "event").
        /// </summary>
        public static readonly Dictionary<string, Action<string[]>> Commands = new Dictionary<string, Action<string[]>>(StringComparer.OrdinalIgnoreCase);

        public static int Main(string[] args)
        {
            NvrFiles.CreateMissing();
            StatusCommands.Start();
            ClientCommands.Start();
            RelayServer.Start();
            Upnp.Start();
            Recorder.Start();
            Media.Start();
            Live.Start();
            Ptz.Start();
            StartConsole();

            stopped.WaitOne();
            Log("stopped");
            return 0;
        }

        /// <summary>
        /// Ends the server: Main returns and the process exits (every other thread is a background one).
        /// </summary>
        public static void Stop()
        {
            stopped.Set();
        }

        public static void Log(string text)
        {
            Console.WriteLine("[{0:HH:mm:ss}] {1}", DateTime.Now, text);
        }

        static void StartConsole()
        {
            Thread thread = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 0)
                        continue;
                    Action<string[]> command;
                    if (Commands.TryGetValue(words[0], out command))
                    {
                        try { command(words); }
                        catch (Exception ex) { Log(words[0] + ": " + ex.Message); }
                    }
                    else
                        Log("commands: " + string.Join(", ", Commands.Keys));
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
