// Part of the NVR server stand-in: the status commands of the control window (NVRServiceController),
// answered from the NVR's files and the relay sessions.
//   1100          -> "1100" + VerInfo of system.xml
//   1101          -> "1101" + "1" when a camera of device.xml records now by schedule.xml, else "2"
//   1102          -> "1102" + one record per camera "ChNo,status,CamName,CamAddr,CamPort;"
//                    (status: R recording, W waiting for an event, X not recording by the schedule,
//                    or the letter a feature set in CameraState, e.g. D disconnected, E event recording)
//   1104          -> "1104" + one record per logged-in program "sock,ip,user,process", joined by ';'
//   1210<type>    the program says what it is (the control window sends "1"); no answer
//   1105          shows the server's view (its sessions and cameras) on its console; no answer
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace NvrServer
{
    public static class StatusCommands
    {
        /// <summary>
        /// Status letters set by other features by channel number; they take the place of the schedule's.
        /// </summary>
        public static readonly ConcurrentDictionary<int, string> CameraState = new ConcurrentDictionary<int, string>();

        public static void Start()
        {
            RelayServer.Handlers[1100] = (s, arg) => s.Send("1100" + (string)NvrFiles.LoadSystem().Element("VerInfo"));
            RelayServer.Handlers[1101] = (s, arg) => s.Send("1101" + (AnyRecordingNow() ? "1" : "2"));
            RelayServer.Handlers[1102] = (s, arg) => s.Send("1102" + CameraRecords());
            RelayServer.Handlers[1104] = (s, arg) => s.Send("1104" + ClientRecords());
            RelayServer.Handlers[1210] = (s, arg) => s.ClientType = arg;
            RelayServer.Handlers[1105] = (s, arg) => ShowView();
        }

        static bool AnyRecordingNow()
        {
            XElement schedules = XElement.Load(NvrFiles.ScheduleXml);
            DateTime now = DateTime.Now;
            return NvrFiles.LoadCameras().Any(c => NvrFiles.ScheduleMark(schedules, c.ChNo, now) == '1');
        }

        static string Status(Camera camera, XElement schedules, DateTime now)
        {
            string state;
            if (CameraState.TryGetValue(camera.ChNo, out state))
                return state;
            switch (NvrFiles.ScheduleMark(schedules, camera.ChNo, now))
            {
                case '1': return "R";
                case '2': return "W";
                default: return "X";
            }
        }

        static string CameraRecords()
        {
            XElement schedules = XElement.Load(NvrFiles.ScheduleXml);
            DateTime now = DateTime.Now;
            StringBuilder records = new StringBuilder();
            foreach (Camera c in NvrFiles.LoadCameras())
                records.Append(c.ChNo + "," + Status(c, schedules, now) + "," + c.CamName + "," + c.CamAddr + "," + c.CamPort + ";");
            return records.ToString();
        }

        static string ClientRecords()
        {
            return string.Join(";", RelayServer.Sessions.Select(s => s.SockIdx + "," + s.IP + "," + s.UserID + "," + s.Process));
        }

        static void ShowView()
        {
            Program.Log("sessions:");
            foreach (Session s in RelayServer.Sessions)
                Program.Log("  " + s.SockIdx + " " + s.IP + " " + s.UserID + " " + s.Process + " type " + s.ClientType);
            Program.Log("cameras: " + CameraRecords());
        }
    }
}
