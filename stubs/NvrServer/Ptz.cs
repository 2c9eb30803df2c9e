// Part of the NVR server stand-in: the stand-in for the recorder's PTZ cameras and their speakers.
// Each camera of the device list has a pan/tilt head and a lens (pan, tilt, zoom, focus, iris),
// presets, patterns and an on-screen menu; the frames drawn for it (Recorder.DrawFrame, which calls
// Draw) show them, so the live picture follows the client's PTZ buttons.
// Commands (the query the client's PTZ page builds: cmd=<code>&id=<PTZ id>&ps=<pan speed 8..64>&
// ts=<tilt speed>&pr=<preset / pattern / speed number>; a stop carries cmd and id only) reach a
// camera two ways:
//   1240<no>            the client selected camera <no> (PTZ page); kept per session
//   1241<NN><query>     a PTZ command relayed by the client for camera NN (two digits)
//   HTTP GET /cnb-cgi/ptzCtl?<query> on the camera's own address and port (CamAddr/CamPort of
//                       device.xml; only 127.0.0.1 is served), with Basic authentication by the
//                       camera's UserID/UserPW when it has a UserID
// A move, lens or menu key is held from its code until its own stop (the code after it); speeds
// are degrees per second ps/2 and ts/2. Two-way audio, to the camera's speaker:
//   1217NN   open   -> "1217NN,<0 opened | 1 no such camera | 2 already open>"
//   1218NN   + int32 length + PCM: counted while open (the relay port hands the payload over as
//            text, so the count is the length each packet gives)
//   1219NN   close  -> "1219NN,<0 closed | 2 not open>"
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace NvrServer
{
    public static class Ptz
    {
        const int MOVE_UP = 10, MOVE_LAST = 25, ZOOM_WIDE = 30, LENS_LAST = 41;
        const int PRESET_HOME = 50, PRESET_SET = 51, PRESET_DEL = 52, PRESET_GOTO = 53;
        const int PATTEN_RECORD = 54, PATTEN_RECORD_STOP = 55, PATTEN_RECORD_RUN = 56, SPEED_LEVEL_RUN = 57, GROUP_LEVEL_RUN = 58;
        const int MENU_ON = 70, MENU_OFF = 71, OSD_UP = 72, MENU_LAST = 107;
        const int ASK_LOGIN = 1;

        // pan, tilt of the moves Up, Down, Left, Right, LeftUp, RightUp, LeftDown, RightDown
        static readonly int[,] Directions = { { 0, 1 }, { 0, -1 }, { -1, 0 }, { 1, 0 }, { -1, 1 }, { 1, 1 }, { -1, -1 }, { 1, -1 } };
        // zoom, focus, iris of Wide, Tele, Far, Near, Open, Close
        static readonly int[,] Lens = { { -1, 0, 0 }, { 1, 0, 0 }, { 0, 1, 0 }, { 0, -1, 0 }, { 0, 0, 1 }, { 0, 0, -1 } };
        // menu keys: OSD Up, Down, Left, Right (72..78), then the moves and lens keys while the menu is on (80..106)
        static readonly string[] Keys = { "UP", "DOWN", "LEFT", "RIGHT",
            "UP", "DOWN", "LEFT", "RIGHT", "LEFTUP", "RIGHTUP", "LEFTDOWN", "RIGHTDOWN", "WIDE", "TELE", "BACK", "SET", "OPEN", "CLOSE" };
        const int MENU_ROWS = 5;

        public class Position
        {
            public double Pan, Tilt, Zoom = 1, Focus = 50, Iris = 50;
            public Position Copy() { return (Position)MemberwiseClone(); }
        }

        public class State
        {
            public Position Pos = new Position();
            public int Held;                // the held move / lens / menu code, 0 for none
            public int PanSpeed, TiltSpeed;
            public DateTime Since;          // held from, or last settled
            public Dictionary<int, Position> Presets = new Dictionary<int, Position>();
            public Dictionary<int, List<Position>> Patterns = new Dictionary<int, List<Position>>();
            public int Recording, Running;  // pattern numbers, 0 for none
            public DateTime RunSince;
            public int SpeedLevel, Group, LastPreset;
            public bool MenuOn, MenuEntered;
            public int MenuRow;
            public int[] MenuValues = new int[MENU_ROWS];
            public DateTime NextKeyStep;
            // two-way audio
            public int AudioSession = -1, AudioPackets, AudioBytes;
        }

        static readonly object stateLock = new object();
        static readonly Dictionary<int, State> states = new Dictionary<int, State>();
        /// <summary>Camera last selected by each session (1240).</summary>
        static readonly Dictionary<int, int> selected = new Dictionary<int, int>();
        static readonly HashSet<int> httpPorts = new HashSet<int>();

        public static void Start()
        {
            RelayServer.Handlers[1240] = (s, arg) =>
            {
                lock (stateLock)
                    selected[s.SockIdx] = int.Parse(arg);
                Program.Log("ptz: session " + s.SockIdx + " selected camera " + arg);
            };
            RelayServer.Handlers[1241] = (s, arg) => Command(int.Parse(arg.Substring(0, 2)), arg.Substring(2));
            RelayServer.Handlers[1217] = (s, arg) => s.Send("1217" + arg.Substring(0, 2) + "," + OpenAudio(int.Parse(arg.Substring(0, 2)), s.SockIdx));
            RelayServer.Handlers[1218] = (s, arg) => AudioData(int.Parse(arg.Substring(0, 2)), arg);
            RelayServer.Handlers[1219] = (s, arg) => s.Send("1219" + arg.Substring(0, 2) + "," + CloseAudio(int.Parse(arg.Substring(0, 2))));

            Thread t = new Thread(ServeCameras) { IsBackground = true, Name = "PtzHttp" };
            t.Start();
        }

        static State Get(int camera)
        {
            State st;
            if (!states.TryGetValue(camera, out st))
                states[camera] = st = new State { Since = DateTime.Now };
            return st;
        }

        /// <summary>
        /// Carries out one PTZ query on a camera; returns the camera's state after it.
        /// </summary>
        public static string Command(int camera, string query)
        {
            Dictionary<string, int> q = new Dictionary<string, int>();
            foreach (string pair in query.Split('&'))
            {
                string[] kv = pair.Split('=');
                int v;
                if (kv.Length == 2 && int.TryParse(kv[1], out v))
                    q[kv[0]] = v;
            }
            int cmd, ps, ts, pr;
            q.TryGetValue("cmd", out cmd);
            q.TryGetValue("ps", out ps);
            q.TryGetValue("ts", out ts);
            q.TryGetValue("pr", out pr);
            DateTime now = DateTime.Now;
            string done, state;
            lock (stateLock)
            {
                State st = Get(camera);
                Settle(st, now);
                done = Execute(st, cmd, ps, ts, pr, now);
                state = Describe(st);
            }
            Program.Log(string.Format("ptz camera {0}: cmd {1} {2} -> {3}", camera, cmd, done, state));
            return state;
        }

        static string Execute(State st, int cmd, int ps, int ts, int pr, DateTime now)
        {
            bool menuKey = cmd >= OSD_UP && cmd <= MENU_LAST;
            bool press = (cmd >= MOVE_UP && cmd <= MOVE_LAST) || (cmd >= ZOOM_WIDE && cmd <= LENS_LAST) || menuKey;
            if (press && cmd % 2 == 1)
            {
                // A stop ends the key it belongs to, and only that one.
                if (st.Held != cmd - 1)
                    return "stop of a key not held";
                st.Held = 0;
                if (st.Recording != 0 && !menuKey)
                    st.Patterns[st.Recording].Add(st.Pos.Copy());
                return "stop";
            }
            if (menuKey)
            {
                if (!st.MenuOn)
                    return "menu key with the menu off";
                st.Held = cmd;
                st.NextKeyStep = now;
                Settle(st, now);
                return "menu key " + Keys[(cmd - OSD_UP) / 2];
            }
            if (press)
            {
                st.Held = cmd;
                st.PanSpeed = ps;
                st.TiltSpeed = ts;
                st.Running = 0;
                return "start";
            }
            switch (cmd)
            {
                case ASK_LOGIN:
                    return "login";
                case PRESET_HOME:
                    st.Held = st.Running = 0;
                    st.Pos = new Position { Focus = st.Pos.Focus, Iris = st.Pos.Iris };
                    return "home";
                case PRESET_SET:
                    st.Presets[pr] = st.Pos.Copy();
                    return "preset " + pr + " set";
                case PRESET_DEL:
                    return st.Presets.Remove(pr) ? "preset " + pr + " deleted" : "no preset " + pr;
                case PRESET_GOTO:
                    Position p;
                    if (!st.Presets.TryGetValue(pr, out p))
                        return "no preset " + pr;
                    st.Held = st.Running = 0;
                    st.Pos = p.Copy();
                    st.LastPreset = pr;
                    return "preset " + pr;
                case PATTEN_RECORD:
                    st.Recording = pr;
                    st.Patterns[pr] = new List<Position> { st.Pos.Copy() };
                    return "pattern " + pr + " recording";
                case PATTEN_RECORD_STOP:
                    st.Recording = 0;
                    return "pattern " + pr + " recorded";
                case PATTEN_RECORD_RUN:
                    if (!st.Patterns.ContainsKey(pr))
                        return "no pattern " + pr;
                    st.Held = 0;
                    st.Running = pr;
                    st.RunSince = now;
                    return "pattern " + pr + " running";
                case SPEED_LEVEL_RUN:
                    st.SpeedLevel = pr;
                    return "speed level " + pr;
                case GROUP_LEVEL_RUN:
                    st.Group = pr;
                    return "group " + pr;
                case MENU_ON:
                    st.MenuOn = true;
                    return "menu on";
                case MENU_OFF:
                    st.MenuOn = st.MenuEntered = false;
                    if (st.Held >= OSD_UP)
                        st.Held = 0;
                    return "menu off";
            }
            return "unknown command";
        }

        /// <summary>
        /// Brings the camera to the given time: a held move or lens key moves it, a held menu key
        /// steps the menu (at once, then twice a second), a running pattern goes to its next point
        /// each second.
        /// </summary>
        static void Settle(State st, DateTime now)
        {
            double sec = (now - st.Since).TotalSeconds;
            st.Since = now;
            Position p = st.Pos;
            if (st.Held >= MOVE_UP && st.Held <= MOVE_LAST)
            {
                int d = (st.Held - MOVE_UP) / 2;
                p.Pan = ((p.Pan + Directions[d, 0] * st.PanSpeed / 2.0 * sec) % 360 + 360) % 360;
                p.Tilt = Math.Max(-90, Math.Min(90, p.Tilt + Directions[d, 1] * st.TiltSpeed / 2.0 * sec));
            }
            else if (st.Held >= ZOOM_WIDE && st.Held <= LENS_LAST)
            {
                int l = (st.Held - ZOOM_WIDE) / 2;
                p.Zoom = Math.Max(1, Math.Min(10, p.Zoom + Lens[l, 0] * sec));
                p.Focus = Math.Max(0, Math.Min(100, p.Focus + Lens[l, 1] * 20 * sec));
                p.Iris = Math.Max(0, Math.Min(100, p.Iris + Lens[l, 2] * 20 * sec));
            }
            else if (st.Held >= OSD_UP)
            {
                for (; st.NextKeyStep <= now; st.NextKeyStep = st.NextKeyStep.AddMilliseconds(500))
                {
                    switch (Keys[(st.Held - OSD_UP) / 2])
                    {
                        case "UP": st.MenuRow = (st.MenuRow + MENU_ROWS - 1) % MENU_ROWS; break;
                        case "DOWN": st.MenuRow = (st.MenuRow + 1) % MENU_ROWS; break;
                        case "LEFT": st.MenuValues[st.MenuRow] = Math.Max(0, st.MenuValues[st.MenuRow] - 1); break;
                        case "RIGHT": st.MenuValues[st.MenuRow] = Math.Min(9, st.MenuValues[st.MenuRow] + 1); break;
                        case "SET": st.MenuEntered = true; break;
                        case "BACK": st.MenuEntered = false; break;
                    }
                }
            }
            if (st.Running != 0)
            {
                List<Position> points = st.Patterns[st.Running];
                int i = (int)(now - st.RunSince).TotalSeconds;
                st.Pos = points[Math.Min(i, points.Count - 1)].Copy();
                if (i >= points.Count - 1)
                    st.Running = 0;
            }
        }

        static string Describe(State st)
        {
            Position p = st.Pos;
            return string.Format("pan {0:0.0} tilt {1:0.0} zoom {2:0.0} focus {3:0} iris {4:0}{5}{6}{7}{8}",
                p.Pan, p.Tilt, p.Zoom, p.Focus, p.Iris,
                st.Held != 0 ? " held " + st.Held : "",
                st.Presets.Count > 0 ? " presets " + string.Join(",", st.Presets.Keys.OrderBy(k => k)) : "",
                st.Recording != 0 ? " recording " + st.Recording : st.Running != 0 ? " running " + st.Running : "",
                st.MenuOn ? " menu row " + st.MenuRow + (st.MenuEntered ? " entered" : "") : "");
        }

        /// <summary>
        /// Draws what the camera's head and lens show on its 320x240 frame, under the texts: posts
        /// every 30 degrees on a horizon, placed by pan, tilt and zoom, doubled when out of focus,
        /// lighter or darker by the iris, the state line, and the menu when it is on (below where
        /// the client's tile puts its title). The top left corner keeps the camera's colour.
        /// </summary>
        public static void Draw(Graphics g, int camera)
        {
            Position p;
            int lastPreset, menuRow;
            bool menuOn, menuEntered;
            int[] menuValues;
            lock (stateLock)
            {
                State st = Get(camera);
                Settle(st, DateTime.Now);
                p = st.Pos.Copy();
                lastPreset = st.LastPreset;
                menuOn = st.MenuOn;
                menuEntered = st.MenuEntered;
                menuRow = st.MenuRow;
                menuValues = (int[])st.MenuValues.Clone();
            }
            double fov = 60 / p.Zoom, vfov = 45 / p.Zoom;
            int horizon = (int)(120 + p.Tilt * 240 / vfov);
            int blur = (int)Math.Abs(p.Focus - 50) / 10;
            using (Pen pen = new Pen(Color.FromArgb(200, 230, 230, 230), 3))
            using (Font font = new Font(FontFamily.GenericSansSerif, 8F))
            {
                if (horizon > 8 && horizon < 232)
                    g.DrawLine(pen, 0, horizon, 319, horizon);
                for (int a = 0; a < 360; a += 30)
                {
                    double d = ((a - p.Pan) % 360 + 540) % 360 - 180;
                    int x = (int)(160 + d * 320 / fov);
                    if (x < -20 || x > 340)
                        continue;
                    int top = Math.Max(8, horizon - 40), bottom = Math.Min(239, horizon);
                    for (int b = 0; b <= blur; b += Math.Max(1, blur))
                    {
                        if (top < bottom)
                            g.DrawLine(pen, x + b, top, x + b, bottom);
                    }
                    if (horizon - 40 > 8 && horizon < 232)
                        g.DrawString(a + "°", font, Brushes.White, x + 3, horizon - 40);
                }
                if (Math.Abs(p.Iris - 50) >= 1)
                {
                    using (Brush veil = new SolidBrush(Color.FromArgb((int)(Math.Abs(p.Iris - 50) * 4), p.Iris > 50 ? Color.White : Color.Black)))
                        g.FillRectangle(veil, 0, 0, 320, 240);
                }
                g.DrawString(string.Format("P{0:0} T{1:0} Z{2:0.0}x F{3:0} I{4:0}{5}", p.Pan, p.Tilt, p.Zoom, p.Focus, p.Iris,
                    lastPreset != 0 ? " PRESET " + lastPreset : ""), font, Brushes.Yellow, 10, 205);
                if (menuOn)
                {
                    g.FillRectangle(Brushes.Black, 200, 30, 110, 14 * MENU_ROWS + 6);
                    for (int i = 0; i < MENU_ROWS; i++)
                    {
                        string row = (i == menuRow ? (menuEntered ? "* " : "> ") : "  ") + "MENU " + (i + 1) + "  " + menuValues[i];
                        g.DrawString(row, font, i == menuRow ? Brushes.Yellow : Brushes.White, 204, 33 + 14 * i);
                    }
                }
            }
        }

        static string OpenAudio(int camera, int session)
        {
            if (!NvrFiles.LoadCameras().Any(c => c.ChNo == camera))
                return "1";
            lock (stateLock)
            {
                State st = Get(camera);
                if (st.AudioSession != -1)
                    return "2";
                st.AudioSession = session;
                st.AudioPackets = st.AudioBytes = 0;
            }
            Program.Log("two-way audio camera " + camera + ": opened");
            return "0";
        }

        static void AudioData(int camera, string arg)
        {
            lock (stateLock)
            {
                State st = Get(camera);
                if (st.AudioSession == -1 || arg.Length < 6)
                    return;
                st.AudioPackets++;
                st.AudioBytes += arg[2] | arg[3] << 8 | arg[4] << 16 | arg[5] << 24;
            }
        }

        static string CloseAudio(int camera)
        {
            int packets, bytes;
            lock (stateLock)
            {
                State st = Get(camera);
                if (st.AudioSession == -1)
                    return "2";
                st.AudioSession = -1;
                packets = st.AudioPackets;
                bytes = st.AudioBytes;
            }
            Program.Log(string.Format("two-way audio camera {0}: closed, {1} packets, {2} bytes received", camera, packets, bytes));
            return "0";
        }

        /// <summary>
        /// Every 5 s: a web server on each port of the cameras at 127.0.0.1 in device.xml that has
        /// none yet (CamPort, 80 when empty).
        /// </summary>
        static void ServeCameras()
        {
            HashSet<int> failed = new HashSet<int>();
            while (true)
            {
                try
                {
                    foreach (Camera cam in NvrFiles.LoadCameras())
                    {
                        int port;
                        if (cam.CamAddr != "127.0.0.1" || !int.TryParse(cam.CamPort == "" ? "80" : cam.CamPort, out port) || httpPorts.Contains(port))
                            continue;
                        try
                        {
                            HttpListener http = new HttpListener();
                            http.Prefixes.Add("http://" + IPAddress.Loopback + ":" + port + "/");
                            http.AuthenticationSchemeSelectorDelegate = req => CameraAt(port) != null && CameraAt(port).UserID != "" ? AuthenticationSchemes.Basic : AuthenticationSchemes.Anonymous;
                            http.Start();
                            httpPorts.Add(port);
                            Program.Log("ptz: camera web server 127.0.0.1:" + port);
                            Thread t = new Thread(() => ServeHttp(http, port)) { IsBackground = true };
                            t.Start();
                        }
                        catch (Exception ex)
                        {
                            // Tried again next time (a port may still be held by a closed server).
                            if (failed.Add(port))
                                Program.Log("ptz: camera port " + port + ": " + ex.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Program.Log("ptz: " + ex.Message);
                }
                Thread.Sleep(5000);
            }
        }

        static Camera CameraAt(int port)
        {
            return NvrFiles.LoadCameras().FirstOrDefault(c => c.CamAddr == "127.0.0.1" && (c.CamPort == "" ? "80" : c.CamPort) == port.ToString());
        }

        static void ServeHttp(HttpListener http, int port)
        {
            while (true)
            {
                HttpListenerContext ctx = http.GetContext();
                try
                {
                    Camera cam = CameraAt(port);
                    HttpListenerBasicIdentity who = ctx.User != null ? ctx.User.Identity as HttpListenerBasicIdentity : null;
                    string answer;
                    if (cam == null || ctx.Request.Url.AbsolutePath != "/cnb-cgi/ptzCtl")
                        ctx.Response.StatusCode = 404;
                    else if (cam.UserID != "" && (who == null || who.Name != cam.UserID || who.Password != cam.UserPW))
                        ctx.Response.StatusCode = 401;
                    else
                    {
                        answer = Command(cam.ChNo, ctx.Request.Url.Query.TrimStart('?'));
                        byte[] body = Encoding.UTF8.GetBytes(answer);
                        ctx.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    ctx.Response.Close();
                }
                catch (Exception ex)
                {
                    Program.Log("ptz http: " + ex.Message);
                }
            }
        }
    }
}
