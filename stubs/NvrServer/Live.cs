// Part of the NVR server stand-in: live view for the client (NVRClient), the stand-in for the
// recorder's live streams. Once a second every camera of the device list gets a JPEG frame drawn
// with its name and the time (Recorder.DrawFrame, 320x240: the cameras are 640x480), and each
// program on the relay port gets the frames of the channels it selected ("1208<mask>",
// ClientCommands.cs), at the size it asked for ("1209<no>,<t>": 0 full, 1 half, 2 quarter).
//   video frame     frame code CMD_VIDEO; payload int32 camera (zero-based), int32 codec (4 JPEG),
//                   int32 frame type (1 key frame), int32 width, int32 height of the camera's
//                   picture (before scaling), then the JPEG; NetRS hands it to the video callback
//   1200            camera event, sent to the live programs when "event <camera> <M|S|A> [0|1]"
//                   is typed on the console (camera one-based; 0 ends a sensor or alarm): a 124-byte
//                   header "<camera zero-based>,<M|S|A>,<yyyy-MM-dd HH:mm:ss>,<text length>,<on 1|off 0>"
//                   padded with zeros, then the text
//   1205            record types: asked with "1205", and sent again whenever the schedule's marks
//                   change: "<camera>,<1 record|2 event|3 none>,<PostValue>;" per camera (one-based)
//   1207            snapshots: a 124-byte header "<camera one-based>,<length>" padded with zeros,
//                   then the JPEG; one per camera to each live program when it first selects
//                   channels and once a minute after that
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace NvrServer
{
    public static class Live
    {
        public const int CMD_VIDEO = 0x01000003;
        const int CODEC_JPEG = 4;
        const int WIDTH = 640, HEIGHT = 480;
        const int SNAPSHOT_SECONDS = 60;

        /// <summary>Record types last sent to each session.</summary>
        static readonly Dictionary<int, string> sentTypes = new Dictionary<int, string>();
        /// <summary>Time of the last snapshots sent to each session.</summary>
        static readonly Dictionary<int, DateTime> sentSnapshots = new Dictionary<int, DateTime>();

        public static void Start()
        {
            RelayServer.Handlers[1205] = (s, arg) => s.Send("1205" + RecordTypes(XElement.Load(NvrFiles.ScheduleXml), NvrFiles.LoadCameras(), DateTime.Now));

            // The console's "event" also goes in the event log (Media.cs).
            Action<string[]> logEvent;
            Program.Commands.TryGetValue("event", out logEvent);
            Program.Commands["event"] = words =>
            {
                if (logEvent != null)
                    logEvent(words);
                SendEvent(int.Parse(words[1]), words[2].ToUpperInvariant(), words.Length > 3 ? words[3] != "0" : true, DateTime.Now);
            };

            Thread t = new Thread(Run) { IsBackground = true, Name = "Live" };
            t.Start();
        }

        static void Run()
        {
            while (true)
            {
                Thread.Sleep(1000 - DateTime.Now.Millisecond);
                try
                {
                    SendOnce(DateTime.Now);
                }
                catch (Exception ex)
                {
                    Program.Log("Live: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// The sessions that chose channels: the live programs.
        /// </summary>
        static List<Session> LiveSessions()
        {
            return RelayServer.Sessions.Where(s => ClientCommands.SelectedChannels.ContainsKey(s.SockIdx)).ToList();
        }

        static void SendOnce(DateTime now)
        {
            List<Session> sessions = LiveSessions();
            if (sessions.Count == 0)
                return;
            List<Camera> cameras = NvrFiles.LoadCameras();
            string types = RecordTypes(XElement.Load(NvrFiles.ScheduleXml), cameras, now);
            Dictionary<int, byte[]> frames = new Dictionary<int, byte[]>();
            foreach (Camera cam in cameras)
                frames[cam.ChNo] = Recorder.DrawFrame(cam.ChNo, cam.CamName, now);

            foreach (Session s in sessions)
            {
                uint mask = ClientCommands.SelectedChannels[s.SockIdx];
                foreach (Camera cam in cameras)
                {
                    if (cam.ChNo < 1 || cam.ChNo > 32 || ((mask >> (cam.ChNo - 1)) & 1) == 0)
                        continue;
                    int size;
                    ClientCommands.Transcoding.TryGetValue(s.SockIdx + "," + cam.ChNo, out size);
                    s.SendFrame(CMD_VIDEO, VideoFrame(cam.ChNo - 1, Scale(frames[cam.ChNo], size)));
                }

                string sent;
                if (!sentTypes.TryGetValue(s.SockIdx, out sent) || sent != types)
                {
                    sentTypes[s.SockIdx] = types;
                    s.Send("1205" + types);
                }

                DateTime last;
                if (!sentSnapshots.TryGetValue(s.SockIdx, out last) || (now - last).TotalSeconds >= SNAPSHOT_SECONDS)
                {
                    sentSnapshots[s.SockIdx] = now;
                    foreach (Camera cam in cameras)
                        s.SendBytes(Packet("1207", cam.ChNo + "," + frames[cam.ChNo].Length, frames[cam.ChNo]));
                }
            }
        }

        /// <summary>
        /// "ch,type,post;" per camera: the schedule's mark at that time and the camera's PostValue.
        /// </summary>
        public static string RecordTypes(XElement schedules, List<Camera> cameras, DateTime time)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Camera cam in cameras)
            {
                XElement schedule = schedules.Elements("schedule").FirstOrDefault(x => (string)x.Element("ChNo") == cam.ChNo.ToString());
                string post = schedule != null ? (string)schedule.Element("PostValue") ?? "0" : "0";
                sb.AppendFormat("{0},{1},{2};", cam.ChNo, NvrFiles.ScheduleMark(schedules, cam.ChNo, time), post);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Sends a camera event to every live program.
        /// </summary>
        public static void SendEvent(int camera, string type, bool on, DateTime time)
        {
            string text = (type == "S" ? "Sensor" : type == "A" ? "Alarm" : "Motion") + (on ? " on" : " off");
            byte[] data = Encoding.ASCII.GetBytes(text);
            string header = string.Format("{0},{1},{2:yyyy-MM-dd HH:mm:ss},{3},{4}", camera - 1, type, time, data.Length, on ? 1 : 0);
            foreach (Session s in LiveSessions())
                s.SendBytes(Packet("1200", header, data));
        }

        /// <summary>
        /// Code, header padded with zeros to 124 bytes, data.
        /// </summary>
        static byte[] Packet(string code, string header, byte[] data)
        {
            byte[] packet = new byte[128 + data.Length];
            Encoding.ASCII.GetBytes(code).CopyTo(packet, 0);
            Encoding.ASCII.GetBytes(header).CopyTo(packet, 4);
            data.CopyTo(packet, 128);
            return packet;
        }

        static byte[] VideoFrame(int camera, byte[] jpeg)
        {
            byte[] frame = new byte[20 + jpeg.Length];
            BitConverter.GetBytes(camera).CopyTo(frame, 0);
            BitConverter.GetBytes(CODEC_JPEG).CopyTo(frame, 4);
            BitConverter.GetBytes(1).CopyTo(frame, 8);
            BitConverter.GetBytes(WIDTH).CopyTo(frame, 12);
            BitConverter.GetBytes(HEIGHT).CopyTo(frame, 16);
            jpeg.CopyTo(frame, 20);
            return frame;
        }

        /// <summary>
        /// The frame at the stream size asked for: 0 full, 1 half, 2 quarter of the camera's size.
        /// </summary>
        static byte[] Scale(byte[] jpeg, int size)
        {
            using (MemoryStream src = new MemoryStream(jpeg))
            using (Image img = Image.FromStream(src))
            {
                if (img.Width == WIDTH >> size && img.Height == HEIGHT >> size)
                    return jpeg;
                using (Bitmap bmp = new Bitmap(img, WIDTH >> size, HEIGHT >> size))
                using (MemoryStream ms = new MemoryStream())
                {
                    bmp.Save(ms, ImageFormat.Jpeg);
                    return ms.ToArray();
                }
            }
        }
    }
}
