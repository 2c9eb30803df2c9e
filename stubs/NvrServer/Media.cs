// Part of the NVR server stand-in: the media port (MediaServer of system.xml) on 127.0.0.1, where
// the playback programs connect through the media-relay library MediaRS (stubs/MediaRS/mediars.c):
// InstantPlayer in remote mode and NVRClient's search. It answers from the recording store
// (Store.cs) and from the stand-in's event log, and relays the NVR's XML files.
// Frames both ways as on the relay port: "|V4|", int32 length (little-endian) of what follows,
// int32 command code, 2 reserved bytes, then the payload.
//   CMD_LOGIN    "<id>\0<pw>\0<process>\0": "1" accepted, "0" refused (then the link is closed).
//                An ID is checked against user.xml; the instant player, started by the client
//                with no user, logs in without one.
//   CMD_SELECT   uint32 channel mask (bit n = camera n+1) whose frames the program takes
//   CMD_RELAY    a command, 4-digit code + arguments; replies "<code>|<packet>" and, for codes
//                above 3100, "<code>|<camera NN>|<packet>"
//   CMD_RECORD   (server) a frame: 52-byte header (as NvrFS reads it: UTC and local time, size,
//                channel number at byte 36, JPEG codec) + the JPEG
// Commands (NN = camera number in two digits, t = local time yyyyMMddHHmmss):
//   1000<file>            the file of the NVR's xml folder: "1000|<text>"; the server sends
//                         "1001|<file>" to every program when one of its xml files changes
//   3001 / 3002           open / close the store: "3001|1", "3002|1"
//   3101NN / 3102NN       open the camera / open it instead of the others: "310x|NN|1" ("|0": no
//                         such camera); 3103NN closes it: "3103|NN|1"
//   3104NN,yyyy,MM        days of the month with recordings: one char per day, '1' or '0'
//   3105NN,yyyy,MM,dd     the day's 1440 minutes: '0' none, '1' recorded, 'A' (64|1) recorded
//                         twice (a second recording of the same local time, see below)
//   3106NN,t,o            the frame at t or first after it that day (o 1: the second recording)
//   3107NN,t / 3108NN,t   the frame after / before t (any day)
//                         errors: 3022|NN nothing at t, 3023|NN nothing after, 3033|NN nothing
//                         before, 3032|NN camera not open
//   3109NN,yyyyMMdd,h1,h2 event search of that day from hour h1 up to h2 (all cameras):
//                         "3109|NN|<count>"
//   3110NN                the rows found, one reply each: a 128-byte block (zero-padded)
//                         "3110|NN|<row>,0,<camera>,<type 1 motion 2 sensor 4 alarm>,<local s>,
//                         <UTC s>,<dst>,<thumbnail bytes>" followed by a JPEG thumbnail
//   3111NN                cancels the rows still to send: "3111|NN|<rows sent>"
// Events: the console line "event <camera> <M|S|A>" records one, at the current time, in the event
// log C:\ProgramData\NVR\Event\event.txt (one line "camera,type,local s,UTC s,dst").
// A second recording of the same local second (a clock set back) is stored beside the first as
// <HHmmss>-2.jpg in the store's day folder.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace NvrServer
{
    public static class Media
    {
        public const int CMD_LOGIN = 0x02000001;
        public const int CMD_RELAY = 0x02000002;
        public const int CMD_SELECT = 0x02000003;
        public const int CMD_RECORD = 0x02000004;
        public const string EventFolder = @"C:\ProgramData\NVR\Event";
        public const string EventLog = EventFolder + @"\event.txt";
        const int HEADER_SIZE = 52;

        static readonly List<MediaSession> sessions = new List<MediaSession>();
        static readonly object eventLock = new object();

        public static void Start()
        {
            RelayServer.Listen("media", NvrFiles.Port("MediaServer", 7502), Serve);
            Program.Commands["event"] = words => AddEvent(int.Parse(words[1]), words[2], DateTime.Now);
            Thread watch = new Thread(WatchXml);
            watch.IsBackground = true;
            watch.Start();
        }

        /// <summary>
        /// Records an event of a camera (type M motion, S sensor, A alarm) in the event log.
        /// </summary>
        public static void AddEvent(int camera, string type, DateTime local)
        {
            int code;
            switch (type.ToUpperInvariant())
            {
                case "M": code = 1; break;
                case "S": code = 2; break;
                case "A": code = 4; break;
                default: throw new ArgumentException("the type is M (motion), S (sensor) or A (alarm)");
            }
            long utc = (long)(local.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            long loc = utc + (long)TimeZoneInfo.Local.GetUtcOffset(local).TotalSeconds;
            Directory.CreateDirectory(EventFolder);
            lock (eventLock)
                File.AppendAllText(EventLog, string.Format("{0},{1},{2},{3},{4}\n", camera, code, loc, utc, local.IsDaylightSavingTime() ? 1 : 0));
            Program.Log(string.Format("event camera {0} type {1} at {2:HH:mm:ss}", camera, code, local));
        }

        static void Serve(TcpClient client)
        {
            MediaSession session = null;
            try
            {
                client.NoDelay = true;
                NetworkStream stream = client.GetStream();
                int cmd;
                byte[] payload;
                while (RelayServer.ReadFrame(stream, out cmd, out payload))
                {
                    if (cmd == CMD_LOGIN && session == null)
                    {
                        string[] fields = Encoding.UTF8.GetString(payload).Split('\0');
                        bool ok = fields[0].Length == 0 || NvrFiles.CheckUser(fields[0], fields.Length > 1 ? fields[1] : "");
                        RelayServer.WriteFrame(stream, CMD_LOGIN, Encoding.ASCII.GetBytes(ok ? "1" : "0"));
                        if (!ok)
                        {
                            Program.Log("media login refused: " + fields[0]);
                            return;
                        }
                        session = new MediaSession(client, fields.Length > 2 ? fields[2] : "");
                        lock (sessions) sessions.Add(session);
                        Program.Log("media login " + fields[0] + " " + session.Process);
                    }
                    else if (cmd == CMD_SELECT && session != null && payload.Length >= 4)
                        session.Mask = BitConverter.ToUInt32(payload, 0);
                    else if (cmd == CMD_RELAY && session != null)
                        session.Dispatch(Encoding.UTF8.GetString(payload).TrimEnd('\0'));
                }
            }
            catch (Exception ex)
            {
                Program.Log("media link: " + ex.Message);
            }
            finally
            {
                if (session != null)
                {
                    session.CancelEvents = true;
                    lock (sessions) sessions.Remove(session);
                    Program.Log("media logout " + session.Process);
                }
                client.Close();
            }
        }

        /// <summary>
        /// Sends "1001|&lt;file&gt;" to every program when an xml file of the NVR changes.
        /// </summary>
        static void WatchXml()
        {
            string[] files = { NvrFiles.SystemXml, NvrFiles.DeviceXml, NvrFiles.ScheduleXml, NvrFiles.UserXml };
            DateTime[] times = files.Select(f => File.GetLastWriteTimeUtc(f)).ToArray();
            while (true)
            {
                Thread.Sleep(1000);
                for (int i = 0; i < files.Length; i++)
                {
                    DateTime t = File.GetLastWriteTimeUtc(files[i]);
                    if (t == times[i])
                        continue;
                    times[i] = t;
                    string name = files[i].Substring(NvrFiles.XmlFolder.Length);
                    lock (sessions)
                        foreach (MediaSession s in sessions)
                            s.SendText("1001|" + name);
                }
            }
        }

        /// <summary>
        /// The recorded seconds of a camera's day (0..86399), from the store's file names; with
        /// second set, those recorded a second time.
        /// </summary>
        public static SortedSet<int> DaySeconds(int camera, DateTime day, bool second)
        {
            SortedSet<int> set = new SortedSet<int>();
            string folder = Store.DayFolder(camera, day);
            if (!Directory.Exists(folder))
                return set;
            foreach (string file in Directory.GetFiles(folder, "*.jpg"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                if (second != name.EndsWith("-2"))
                    continue;
                int hms;
                if (name.Length >= 6 && int.TryParse(name.Substring(0, 6), out hms))
                    set.Add(hms / 10000 * 3600 + hms / 100 % 100 * 60 + hms % 100);
            }
            return set;
        }

        /// <summary>
        /// The days of a camera that have a day folder, in order.
        /// </summary>
        public static List<DateTime> Days(int camera)
        {
            string folder = Path.Combine(Store.Root, camera.ToString("00"));
            List<DateTime> days = new List<DateTime>();
            if (!Directory.Exists(folder))
                return days;
            foreach (string dir in Directory.GetDirectories(folder))
            {
                DateTime day;
                if (DateTime.TryParseExact(Path.GetFileName(dir), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
                    days.Add(day);
            }
            days.Sort();
            return days;
        }

        /// <summary>
        /// One char per day of the month: '1' when the camera recorded that day.
        /// </summary>
        public static string MonthMap(int camera, int year, int month)
        {
            StringBuilder sb = new StringBuilder();
            for (int d = 1; d <= DateTime.DaysInMonth(year, month); d++)
            {
                string folder = Store.DayFolder(camera, new DateTime(year, month, d));
                sb.Append(Directory.Exists(folder) && Directory.EnumerateFiles(folder, "*.jpg").Any() ? '1' : '0');
            }
            return sb.ToString();
        }

        /// <summary>
        /// The 1440 minutes of a day: '0' none, '1' recorded, 'A' (64|1) recorded twice.
        /// </summary>
        public static string DayMap(int camera, DateTime day)
        {
            char[] map = Enumerable.Repeat('0', 1440).ToArray();
            foreach (int s in DaySeconds(camera, day, false))
                map[s / 60] = '1';
            foreach (int s in DaySeconds(camera, day, true))
                map[s / 60] = (char)(64 | 1);
            return new string(map);
        }

        /// <summary>
        /// The recorded time nearest to t in a direction (+1 later, -1 earlier, 0 at t or later on
        /// t's day only), t itself excluded unless dir is 0; null when there is none.
        /// </summary>
        public static DateTime? FindFrame(int camera, DateTime t, int dir)
        {
            DateTime day = t.Date;
            int from = (int)t.TimeOfDay.TotalSeconds + (dir > 0 ? 1 : dir < 0 ? -1 : 0);
            // Recordings are one frame a second, so the next one is mostly a few seconds away.
            for (int s = from, n = 0; n < 10 && s >= 0 && s < 86400; s += dir < 0 ? -1 : 1, n++)
                if (File.Exists(Store.FramePath(camera, day.AddSeconds(s))))
                    return day.AddSeconds(s);
            SortedSet<int> secs = DaySeconds(camera, day, false);
            int? hit = dir < 0 ? secs.Where(s => s <= from).Select(s => (int?)s).LastOrDefault()
                               : secs.Where(s => s >= from).Select(s => (int?)s).FirstOrDefault();
            if (hit != null)
                return day.AddSeconds(hit.Value);
            if (dir == 0)
                return null;
            foreach (DateTime d in dir > 0 ? Days(camera).Where(x => x > day) : Days(camera).Where(x => x < day).Reverse())
            {
                secs = DaySeconds(camera, d, false);
                if (secs.Count > 0)
                    return d.AddSeconds(dir > 0 ? secs.Min : secs.Max);
            }
            return null;
        }

        /// <summary>
        /// The recorded frame of a camera at a time as the media port sends it: header + JPEG.
        /// With second set, the second recording of that time where there is one.
        /// </summary>
        public static byte[] FramePacket(int camera, DateTime t, bool second)
        {
            string path = Store.FramePath(camera, t);
            string path2 = Path.Combine(Path.GetDirectoryName(path), t.ToString("HHmmss") + "-2.jpg");
            byte[] jpeg = File.ReadAllBytes(second && File.Exists(path2) ? path2 : path);
            DateTime utc = t.ToUniversalTime();
            byte[] packet = new byte[HEADER_SIZE + jpeg.Length];
            PutTime(packet, 0, utc);
            PutTime(packet, 16, t);
            BitConverter.GetBytes(jpeg.Length).CopyTo(packet, 32);
            packet[36] = (byte)camera;
            packet[37] = 4;     // codec: JPEG
            packet[38] = 1;     // frame type: intra
            packet[46] = (byte)(t.IsDaylightSavingTime() ? 1 : 0);
            BitConverter.GetBytes((uint)(utc - new DateTime(1970, 1, 1)).TotalSeconds).CopyTo(packet, 48);
            jpeg.CopyTo(packet, HEADER_SIZE);
            return packet;
        }

        static void PutTime(byte[] b, int at, DateTime t)
        {
            int[] f = { t.Year, t.Month, (int)t.DayOfWeek, t.Day, t.Hour, t.Minute, t.Second, t.Millisecond };
            for (int i = 0; i < f.Length; i++)
                BitConverter.GetBytes((ushort)f[i]).CopyTo(b, at + i * 2);
        }

        /// <summary>
        /// The logged events of a day from hour h1 up to (not including) hour h2, in time order.
        /// </summary>
        public static List<string[]> FindEvents(DateTime day, int h1, int h2)
        {
            List<string[]> found = new List<string[]>();
            string[] lines;
            lock (eventLock)
                lines = File.Exists(EventLog) ? File.ReadAllLines(EventLog) : new string[0];
            DateTime origin = new DateTime(1970, 1, 1);
            foreach (string line in lines)
            {
                string[] f = line.Split(',');
                if (f.Length < 5)
                    continue;
                DateTime local = origin.AddSeconds(long.Parse(f[2]));
                if (local.Date == day.Date && local.Hour >= h1 && local.Hour < h2)
                    found.Add(f);
            }
            return found.OrderBy(f => long.Parse(f[2])).ToList();
        }

        /// <summary>
        /// A 96x72 JPEG of the camera's recorded frame at the event's time (or the last before it);
        /// a drawn picture of the camera when nothing was recorded.
        /// </summary>
        public static byte[] Thumbnail(int camera, DateTime local)
        {
            DateTime? t = FindFrame(camera, local, 0) == local ? local : FindFrame(camera, local, -1);
            byte[] jpeg = t != null ? File.ReadAllBytes(Store.FramePath(camera, t.Value)) : Recorder.DrawFrame(camera, "Camera " + camera, local);
            using (Image img = Image.FromStream(new MemoryStream(jpeg)))
            using (Bitmap small = new Bitmap(img, 96, 72))
            using (MemoryStream ms = new MemoryStream())
            {
                small.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// One program on the media port: its open cameras, read positions and event search.
    /// </summary>
    class MediaSession
    {
        public string Process;
        public uint Mask = uint.MaxValue;
        public volatile bool CancelEvents;
        readonly TcpClient client;
        readonly object sendLock = new object();
        readonly HashSet<int> openCameras = new HashSet<int>();
        readonly Dictionary<int, bool> secondRecording = new Dictionary<int, bool>();
        List<string[]> events = new List<string[]>();
        int eventsSent;

        public MediaSession(TcpClient client, string process)
        {
            this.client = client;
            Process = process;
        }

        void Send(int cmd, byte[] data)
        {
            lock (sendLock)
                RelayServer.WriteFrame(client.GetStream(), cmd, data);
        }

        public void SendText(string reply)
        {
            try
            {
                Send(Media.CMD_RELAY, Encoding.UTF8.GetBytes(reply));
            }
            catch (Exception ex)
            {
                Program.Log("media send: " + ex.Message);
            }
        }

        public void Dispatch(string command)
        {
            int code;
            if (command.Length < 4 || !int.TryParse(command.Substring(0, 4), out code))
                return;
            string arg = command.Substring(4);
            if (code == 1000)
            {
                string file = NvrFiles.XmlFolder + arg;
                if (File.Exists(file))
                    SendText("1000|" + File.ReadAllText(file));
                else
                    Program.Log("1000: no file " + arg);
                return;
            }
            if (code == 3001 || code == 3002)
            {
                if (code == 3002)
                    lock (openCameras) openCameras.Clear();
                SendText(code + "|1");
                return;
            }
            string[] f = arg.Split(',');
            int cam;
            if (!int.TryParse(f[0], out cam))
                return;
            string nn = cam.ToString("00");
            string head = code + "|" + nn + "|";
            switch (code)
            {
                case 3101:
                case 3102:
                    bool known = NvrFiles.LoadCameras().Any(c => c.ChNo == cam);
                    lock (openCameras)
                    {
                        if (code == 3102)
                            openCameras.Clear();
                        if (known)
                            openCameras.Add(cam);
                    }
                    SendText(head + (known ? "1" : "0"));
                    break;
                case 3103:
                    lock (openCameras) openCameras.Remove(cam);
                    SendText(head + "1");
                    break;
                case 3104:
                    SendText(head + Media.MonthMap(cam, int.Parse(f[1]), int.Parse(f[2])));
                    break;
                case 3105:
                    SendText(head + Media.DayMap(cam, new DateTime(int.Parse(f[1]), int.Parse(f[2]), int.Parse(f[3]))));
                    break;
                case 3106:
                case 3107:
                case 3108:
                    SendFrame(code, cam, DateTime.ParseExact(f[1], "yyyyMMddHHmmss", CultureInfo.InvariantCulture), f.Length > 2 && f[2] == "1");
                    break;
                case 3109:
                    events = Media.FindEvents(DateTime.ParseExact(f[1], "yyyyMMdd", CultureInfo.InvariantCulture), int.Parse(f[2]), int.Parse(f[3]));
                    eventsSent = 0;
                    SendText(head + events.Count);
                    break;
                case 3110:
                    CancelEvents = false;
                    List<string[]> rows = events;
                    Thread t = new Thread(() => SendEvents(nn, rows));
                    t.IsBackground = true;
                    t.Start();
                    break;
                case 3111:
                    CancelEvents = true;
                    SendText(head + eventsSent);
                    break;
            }
        }

        /// <summary>
        /// Sends the frame that a seek (3106), next (3107) or previous (3108) asks for, or the
        /// error code for it.
        /// </summary>
        void SendFrame(int code, int cam, DateTime t, bool second)
        {
            string nn = cam.ToString("00");
            bool open;
            lock (openCameras) open = openCameras.Contains(cam);
            if (!open)
            {
                SendText("3032|" + nn);
                return;
            }
            if (code == 3106)
                secondRecording[cam] = second;
            DateTime? at = Media.FindFrame(cam, t, code == 3106 ? 0 : code == 3107 ? 1 : -1);
            if (at == null)
            {
                SendText((code == 3106 ? "3022|" : code == 3107 ? "3023|" : "3033|") + nn);
                return;
            }
            if ((Mask & (1u << (cam - 1))) == 0)
                return;
            bool useSecond;
            secondRecording.TryGetValue(cam, out useSecond);
            Send(Media.CMD_RECORD, Media.FramePacket(cam, at.Value, useSecond));
        }

        void SendEvents(string nn, List<string[]> rows)
        {
            try
            {
                for (int i = 0; i < rows.Count && !CancelEvents; i++)
                {
                    string[] e = rows[i];
                    int cam = int.Parse(e[0]);
                    DateTime local = new DateTime(1970, 1, 1).AddSeconds(long.Parse(e[2]));
                    byte[] thumb = Media.Thumbnail(cam, local);
                    string text = string.Format("3110|{0}|{1},0,{2},{3},{4},{5},{6},{7}", nn, i + 1, e[0], e[1], e[2], e[3], e[4], thumb.Length);
                    byte[] packet = new byte[128 + thumb.Length];
                    Encoding.ASCII.GetBytes(text).CopyTo(packet, 0);
                    thumb.CopyTo(packet, 128);
                    Send(Media.CMD_RELAY, packet);
                    eventsSent = i + 1;
                }
            }
            catch (Exception ex)
            {
                Program.Log("media events: " + ex.Message);
            }
        }
    }
}
