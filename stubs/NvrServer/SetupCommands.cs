// Part of the NVR server stand-in: the setup commands of the live client's setup pages (NVRClient's
// SetupMain, SetupDevice, SetupSchedules, SetupUser, ClientGeneral), answered from the NVR's files,
// which they change. Arguments are "key=value" pairs joined by '&' unless said otherwise; each
// reply is the command's own code followed by the text given here.
//   1213            record state of each camera of device.xml: "ch,state;" per camera, state 1
//                   recording, 2 waiting for an event, 4 disconnected, 5 not recording (from the
//                   hour's mark in schedule.xml, or a state a feature set in StatusCommands.CameraState)
//   1221            camera search: one reply per camera on the network, "n,model,address,port" (n
//                   from 1); the network's cameras are the <device> entries of upnp.xml (Upnp.cs)
//   1222Mode=1&ChNo&CamName&CamAddr&CamPort&CamDesc&CamModel&UserID&UserPW
//                   adds a camera to device.xml (MAC and maker from upnp.xml when the camera is on
//                   the network): "101"; a channel outside 1..32 or in use: "-101"
//   1223Mode=3&ChNo=a,b,   removes those channels: "103"
//   1224Mode=2&ChNo&...    edits the camera of ChNo (the same fields as adding): "102"; none: "-102"
//                   A camera added or removed gets or loses its schedule (all hours '3', none);
//                   an edited one keeps it under its new name. So do cameras put into device.xml
//                   otherwise, when the stand-in starts and when schedule.xml is asked for.
//   1228&ChNo&W1..W7&HO&PreEn&PreValue&PostEn&PostValue
//                   the week (W1 Sunday .. W7 Saturday) and holiday rows of the schedule of ChNo, or
//                   of every camera for ChNo=0, stored as sent: "401"; no such camera: "-401"
//   1229<Add|Edt|Rem>,<weekday>,<MMDD>,<1 yearly|2 monthly|3 weekly>,<name>
//                   holidays, kept in schedule.xml's <hoilday> as <weekday>_<MMDD>_<type> elements
//                   holding the name: "401"; Add of a name or key already there: "-402"; Edt or Rem
//                   of a name not there: "-404" (Edt finds the holiday by its name)
//   1231            asks whether the recorder's system.xml can be fetched: "501" (then "1002system.xml")
//   1236Index&ID&PW&GROUP&CommonCheck&LeftTabCheck&CameraEnable&SetupCheck
//                   a recorder user of user.xml added (Index=-1) or changed (Index = its place):
//                   "701"; an ID already there, another user changed by one not root: "-703";
//                   the user is logged in on another session: "-707". root keeps every right.
//   1237Index&ID&PW  deletes that user: "701"; root or no such user: "-703"; logged in: "-707"
//   1216<days>      log retention in days (0: logs are kept) into system.xml's LogSavedDays; no reply
// While one session's setup command is applied, another session's gets "-1000" (busy).
// upnp.xml's <device> entries may hold <Firmware>, the camera's firmware text: "1244<ch>" answers
// "ch,firmware;" for the camera of that channel when it is on the network, else "ch,0;".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace NvrServer
{
    public static class SetupCommands
    {
        static readonly string[] WeekRows = { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };
        static readonly object busy = new object();
        static readonly object saving = new object();

        public static void Start()
        {
            RelayServer.Handlers[1213] = (s, arg) => s.Send("1213" + RecordStates());
            RelayServer.Handlers[1221] = (s, arg) => Search(s);
            RelayServer.Handlers[1244] = (s, arg) => s.Send("1244" + arg + "," + Firmware(int.Parse(arg)) + ";");
            RelayServer.Handlers[1231] = (s, arg) => s.Send("1231" + (File.Exists(NvrFiles.SystemXml) ? "501" : "-501"));
            RelayServer.Handlers[1216] = (s, arg) => SetLogDays(int.Parse(arg));
            RelayServer.Handlers[1222] = (s, arg) => Setup(s, 1222, () => AddCamera(Args(arg)));
            RelayServer.Handlers[1223] = (s, arg) => Setup(s, 1223, () => RemoveCameras(Args(arg)["ChNo"]));
            RelayServer.Handlers[1224] = (s, arg) => Setup(s, 1224, () => EditCamera(Args(arg)));
            RelayServer.Handlers[1228] = (s, arg) => Setup(s, 1228, () => ApplySchedule(Args(arg)));
            RelayServer.Handlers[1229] = (s, arg) => Setup(s, 1229, () => Holiday(arg.Split(new[] { ',' }, 5)));
            RelayServer.Handlers[1236] = (s, arg) => Setup(s, 1236, () => ChangeUser(s, Args(arg)));
            RelayServer.Handlers[1237] = (s, arg) => Setup(s, 1237, () => DeleteUser(s, Args(arg)));
            SyncSchedules();
        }

        /// <summary>
        /// Applies a setup command, one at a time; the reply (null: none) goes back with the code.
        /// </summary>
        static void Setup(Session s, int code, Func<string> apply)
        {
            if (!Monitor.TryEnter(busy))
            {
                s.Send(code + "-1000");
                return;
            }
            try
            {
                string reply = apply();
                if (reply != null)
                    s.Send(code + reply);
            }
            finally
            {
                Monitor.Exit(busy);
            }
        }

        static Dictionary<string, string> Args(string arg)
        {
            Dictionary<string, string> args = new Dictionary<string, string>();
            foreach (string pair in arg.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    args[pair.Substring(0, eq)] = pair.Substring(eq + 1);
            }
            return args;
        }

        static string Arg(Dictionary<string, string> args, string key)
        {
            string value;
            return args.TryGetValue(key, out value) ? value : "";
        }

        #region cameras
        static string RecordStates()
        {
            XElement schedules = XElement.Load(NvrFiles.ScheduleXml);
            DateTime now = DateTime.Now;
            StringBuilder records = new StringBuilder();
            foreach (Camera c in NvrFiles.LoadCameras())
            {
                string state;
                if (!StatusCommands.CameraState.TryGetValue(c.ChNo, out state))
                    state = NvrFiles.ScheduleMark(schedules, c.ChNo, now).ToString();
                switch (state)
                {
                    case "1": case "R": case "E": state = "1"; break;
                    case "2": case "W": state = "2"; break;
                    case "D": state = "4"; break;
                    default: state = "5"; break;
                }
                records.Append(c.ChNo + "," + state + ";");
            }
            return records.ToString();
        }

        /// <summary>The cameras on the network: the device entries of upnp.xml.</summary>
        static List<XElement> Network()
        {
            return File.Exists(Upnp.UpnpXml) ? XElement.Load(Upnp.UpnpXml).Elements("device").ToList() : new List<XElement>();
        }

        static XElement OnNetwork(string address, string port)
        {
            return Network().FirstOrDefault(d => (string)d.Element("CamAddr") == address && (string)d.Element("CamPort") == port);
        }

        static void Search(Session s)
        {
            List<XElement> found = Network();
            for (int i = 0; i < found.Count; i++)
                s.Send("1221" + (i + 1) + "," + (string)found[i].Element("CamModel") + "," + (string)found[i].Element("CamAddr") + "," + (string)found[i].Element("CamPort"));
            Program.Log("1221: " + found.Count + " camera(s) found");
        }

        static string Firmware(int chNo)
        {
            Camera c = NvrFiles.LoadCameras().FirstOrDefault(x => x.ChNo == chNo);
            XElement device = c == null ? null : OnNetwork(c.CamAddr, c.CamPort);
            string firmware = device == null ? null : (string)device.Element("Firmware");
            return string.IsNullOrEmpty(firmware) ? "0" : firmware;
        }

        static readonly string[] CameraFields = { "CamName", "CamAddr", "CamPort", "CamDesc", "CamModel", "UserID", "UserPW" };

        /// <summary>
        /// The fields the client sends, and those the recorder learns from the camera on the network.
        /// </summary>
        static void SetCamera(XElement device, Dictionary<string, string> args)
        {
            foreach (string field in CameraFields)
                device.SetElementValue(field, Arg(args, field));
            XElement found = OnNetwork(Arg(args, "CamAddr"), Arg(args, "CamPort"));
            device.SetElementValue("CamMacAddress", found == null ? "" : (string)found.Element("CamMacAddress"));
            device.SetElementValue("CamManufacture", found == null ? "" : (string)found.Element("CamManufacture"));
        }

        static string AddCamera(Dictionary<string, string> args)
        {
            XElement devices = XElement.Load(NvrFiles.DeviceXml);
            int chNo;
            if (!int.TryParse(Arg(args, "ChNo"), out chNo) || chNo < 1 || chNo > 32 || Device(devices, chNo) != null)
                return "-101";
            // The children in device.xml's order.
            XElement device = new XElement("device", new XElement("ChNo", chNo), new XElement("CamName"), new XElement("CamAddr"),
                new XElement("CamMacAddress"), new XElement("CamPort"), new XElement("CamDesc"), new XElement("CamManufacture"),
                new XElement("CamModel"), new XElement("CamVideoType", ""), new XElement("CamProtocol", ""), new XElement("UserID"), new XElement("UserPW"));
            SetCamera(device, args);
            devices.Add(device);
            Save(devices, NvrFiles.DeviceXml);
            Program.Log("1222: camera " + chNo + " added");
            SyncSchedules();
            return "101";
        }

        static XElement Device(XElement devices, int chNo)
        {
            return devices.Elements("device").FirstOrDefault(d => (string)d.Element("ChNo") == chNo.ToString());
        }

        static string EditCamera(Dictionary<string, string> args)
        {
            XElement devices = XElement.Load(NvrFiles.DeviceXml);
            int chNo;
            int.TryParse(Arg(args, "ChNo"), out chNo);
            XElement device = Device(devices, chNo);
            if (device == null)
                return "-102";
            SetCamera(device, args);
            Save(devices, NvrFiles.DeviceXml);
            Program.Log("1224: camera " + chNo + " changed");
            SyncSchedules();
            return "102";
        }

        static string RemoveCameras(string channels)
        {
            XElement devices = XElement.Load(NvrFiles.DeviceXml);
            foreach (string ch in channels.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                XElement device = devices.Elements("device").FirstOrDefault(d => (string)d.Element("ChNo") == ch);
                if (device != null)
                    device.Remove();
            }
            Save(devices, NvrFiles.DeviceXml);
            Program.Log("1223: camera(s) " + channels + " removed");
            SyncSchedules();
            return "103";
        }
        #endregion

        #region schedules
        /// <summary>
        /// One schedule per camera of device.xml, under the camera's name: missing ones are added
        /// (no recording), those of cameras no longer there removed.
        /// </summary>
        public static void SyncSchedules()
        {
            List<Camera> cameras = NvrFiles.LoadCameras();
            XElement schedules = XElement.Load(NvrFiles.ScheduleXml);
            string before = schedules.ToString();
            foreach (XElement schedule in schedules.Elements("schedule").ToList())
            {
                if (!cameras.Any(c => c.ChNo.ToString() == (string)schedule.Element("ChNo")))
                    schedule.Remove();
            }
            foreach (Camera c in cameras)
            {
                XElement schedule = schedules.Elements("schedule").FirstOrDefault(x => (string)x.Element("ChNo") == c.ChNo.ToString());
                if (schedule == null)
                {
                    schedule = new XElement("schedule", new XElement("ChNo", c.ChNo), new XElement("CamName"));
                    foreach (string row in WeekRows.Concat(new[] { "Hol" }))
                        schedule.Add(new XElement(row, new string('3', 24)));
                    schedule.Add(new XElement("PreEn", "1"), new XElement("PreValue", "1"), new XElement("PostEn", "1"), new XElement("PostValue", "5"));
                    // Before the holidays, in channel order.
                    XElement after = schedules.Elements("schedule").FirstOrDefault(x => (int)x.Element("ChNo") > c.ChNo);
                    if (after != null)
                        after.AddBeforeSelf(schedule);
                    else if (schedules.Element("schedule") != null)
                        schedules.Elements("schedule").Last().AddAfterSelf(schedule);
                    else
                        schedules.AddFirst(schedule);
                }
                schedule.SetElementValue("CamName", c.CamName);
            }
            if (schedules.ToString() != before)
                Save(schedules, NvrFiles.ScheduleXml);
        }

        static string ApplySchedule(Dictionary<string, string> args)
        {
            XElement schedules = XElement.Load(NvrFiles.ScheduleXml);
            string chNo = Arg(args, "ChNo");
            List<XElement> targets = schedules.Elements("schedule").Where(x => chNo == "0" || (string)x.Element("ChNo") == chNo).ToList();
            if (targets.Count == 0)
                return "-401";
            foreach (XElement schedule in targets)
            {
                for (int i = 0; i < WeekRows.Length; i++)
                    schedule.SetElementValue(WeekRows[i], Arg(args, "W" + (i + 1)));
                schedule.SetElementValue("Hol", Arg(args, "HO"));
                foreach (string field in new[] { "PreEn", "PreValue", "PostEn", "PostValue" })
                    schedule.SetElementValue(field, Arg(args, field));
            }
            Save(schedules, NvrFiles.ScheduleXml);
            Program.Log("1228: schedule of " + (chNo == "0" ? "every camera" : "camera " + chNo) + " applied");
            return "401";
        }

        static string Holiday(string[] f)
        {
            if (f.Length < 5)
                return "-404";
            XElement schedules = XElement.Load(NvrFiles.ScheduleXml);
            XElement holidays = schedules.Element("hoilday");
            if (holidays == null)
                schedules.Add(holidays = new XElement("hoilday"));
            string key = f[1] + "_" + f[2] + "_" + f[3];
            XElement named = holidays.Elements().FirstOrDefault(h => h.Value == f[4]);
            switch (f[0])
            {
                case "Add":
                    if (named != null || holidays.Element(key) != null)
                        return "-402";
                    holidays.Add(new XElement(key, f[4]));
                    break;
                case "Edt":
                    if (named == null)
                        return "-404";
                    named.ReplaceWith(new XElement(key, f[4]));
                    break;
                case "Rem":
                    if (named == null)
                        return "-404";
                    named.Remove();
                    break;
                default:
                    return "-404";
            }
            Save(schedules, NvrFiles.ScheduleXml);
            Program.Log("1229: holiday " + f[0] + " " + key + " " + f[4]);
            return "401";
        }
        #endregion

        #region users
        static readonly string[] Rights = { "CommonCheck", "LeftTabCheck", "CameraEnable", "SetupCheck" };

        /// <summary>True when the user is logged in on a session other than s.</summary>
        static bool LoggedInElsewhere(Session s, string id)
        {
            return RelayServer.Sessions.Any(x => x != s && x.UserID == id);
        }

        static string ChangeUser(Session s, Dictionary<string, string> args)
        {
            XElement users = XElement.Load(NvrFiles.UserXml);
            List<XElement> list = users.Elements("UserData").ToList();
            string id = Arg(args, "ID");
            int index;
            int.TryParse(Arg(args, "Index"), out index);
            XElement user;
            if (index < 0)
            {
                if (s.UserID != "root" || id == "" || list.Any(u => (string)u.Element("ID") == id))
                    return "-703";
                users.Add(user = new XElement("UserData", new XElement("ID", id), new XElement("PW")));
            }
            else
            {
                user = index < list.Count ? list[index] : null;
                if (user == null || (string)user.Element("ID") != id || (s.UserID != "root" && s.UserID != id))
                    return "-703";
                if (LoggedInElsewhere(s, id))
                    return "-707";
            }
            user.SetElementValue("PW", Arg(args, "PW"));
            foreach (string right in Rights)
                user.SetElementValue(right, id == "root" ? new string('1', Arg(args, right).Length) : Arg(args, right));
            Save(users, NvrFiles.UserXml);
            Program.Log("1236: user " + id + (index < 0 ? " added" : " changed"));
            return "701";
        }

        static string DeleteUser(Session s, Dictionary<string, string> args)
        {
            XElement users = XElement.Load(NvrFiles.UserXml);
            string id = Arg(args, "ID");
            XElement user = users.Elements("UserData").FirstOrDefault(u => (string)u.Element("ID") == id);
            if (user == null || id == "root" || s.UserID != "root")
                return "-703";
            if (LoggedInElsewhere(s, id))
                return "-707";
            user.Remove();
            Save(users, NvrFiles.UserXml);
            Program.Log("1237: user " + id + " deleted");
            return "701";
        }
        #endregion

        /// <summary>
        /// Writes a file whole at once (a new file put in its place), so that the features reading
        /// it at the same time never see it half written.
        /// </summary>
        static void Save(XElement root, string file)
        {
            lock (saving)
            {
                root.Save(file + ".new");
                File.Replace(file + ".new", file, null);
            }
        }

        static void SetLogDays(int days)
        {
            lock (saving)
            {
                XElement system = NvrFiles.LoadSystem();
                system.SetElementValue("LogSavedDays", days);
                Save(system, NvrFiles.SystemXml);
            }
            Program.Log("1216: logs kept " + (days == 0 ? "always" : days + " days"));
        }
    }
}
