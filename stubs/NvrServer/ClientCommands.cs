// Part of the NVR server stand-in: the relay commands of the live client (NVRClient) that the
// other features don't answer.
//   1002<file>    file download: "1002" + file name + "\0" + the contents of that file of the NVR's
//                 xml folder (device.xml, schedule.xml, system.xml, user.xml); "1002" + file name
//                 alone when there is no such file
//   1208<mask>    the channels the client shows (bit No-1 per camera); kept per session
//   1209<no>,<t>  the stream size the client asks for one camera (0 full, 1 half, 2 quarter); kept
// The setup pages' commands are in SetupCommands.cs, started from here.
using System.Collections.Concurrent;
using System.IO;

namespace NvrServer
{
    public static class ClientCommands
    {
        /// <summary>Channel mask last selected by each session.</summary>
        public static readonly ConcurrentDictionary<int, uint> SelectedChannels = new ConcurrentDictionary<int, uint>();
        /// <summary>Stream size by "session,camera".</summary>
        public static readonly ConcurrentDictionary<string, int> Transcoding = new ConcurrentDictionary<string, int>();

        public static void Start()
        {
            RelayServer.Handlers[1002] = (s, arg) => s.Send(Download(arg));
            RelayServer.Handlers[1208] = (s, arg) => SelectedChannels[s.SockIdx] = uint.Parse(arg);
            RelayServer.Handlers[1209] = (s, arg) =>
            {
                string[] f = arg.Split(',');
                Transcoding[s.SockIdx + "," + f[0]] = int.Parse(f[1]);
            };
            SetupCommands.Start();
        }

        static string Download(string name)
        {
            string file = NvrFiles.XmlFolder + name;
            if (name == "schedule.xml")
                SetupCommands.SyncSchedules();
            if (!File.Exists(file))
            {
                Program.Log("1002: no file " + name);
                return "1002" + name;
            }
            return "1002" + name + "\0" + File.ReadAllText(file);
        }
    }
}
