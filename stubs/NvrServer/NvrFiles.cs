// Part of the NVR server stand-in: its state, kept in the NVR's own files as the programs read them
// (C:\ProgramData\NVR\Web\xml\..., plain file names in the run folder under Mono). Missing files are
// created in their plainest working form. The files are read again for every request, so an edit
// of device.xml or schedule.xml shows in the next answer.
//   system.xml   <system> VerInfo, RelDate, WebPort, DDNSEn, DDNSName, DDNSID, DDNSPW, DiskRecycleEn,
//                PreEn, PreValue, PostEn, PostValue, NVRServer (relay port), MediaServer (media port)
//   device.xml   <devices><device> ChNo, CamName, CamAddr, CamMacAddress, CamPort, CamDesc,
//                CamManufacture, CamModel, CamVideoType, CamProtocol, UserID, UserPW
//   schedule.xml <schedules><schedule> ChNo, CamName, Sun..Sat, Hol (one character per hour: 1 record,
//                2 event, 3 none), PreEn, PreValue, PostEn, PostValue; <hoilday> children named
//                <Sun..Sat>_<MMDD>_<1 yearly|2 monthly|3 weekly> with the holiday's name
//   user.xml     <User><UserData> ID, PW, CommonCheck, LeftTabCheck, CameraEnable, SetupCheck
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace NvrServer
{
    public class Camera
    {
        public int ChNo;
        public string CamName, CamAddr, CamMacAddress, CamPort, CamDesc, CamManufacture, CamModel, CamVideoType, CamProtocol, UserID, UserPW;
    }

    public static class NvrFiles
    {
        public const string XmlFolder = @"C:\ProgramData\NVR\Web\xml\";
        public const string SystemXml = XmlFolder + "system.xml";
        public const string DeviceXml = XmlFolder + "device.xml";
        public const string ScheduleXml = XmlFolder + "schedule.xml";
        public const string UserXml = XmlFolder + "user.xml";

        static readonly string[] Days = { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };

        public static void CreateMissing()
        {
            CreateIfMissing(SystemXml, new XElement("system",
                new XElement("VerInfo", "1.0.0"),
                new XElement("RelDate", DateTime.Today.ToString("yyyy-MM-dd")),
                new XElement("WebPort", "80"),
                new XElement("DDNSEn", "0"),
                new XElement("DDNSName", ""),
                new XElement("DDNSID", ""),
                new XElement("DDNSPW", ""),
                new XElement("DiskRecycleEn", "1"),
                new XElement("PreEn", "0"),
                new XElement("PreValue", "10"),
                new XElement("PostEn", "0"),
                new XElement("PostValue", "10"),
                new XElement("NVRServer", "7500"),
                new XElement("MediaServer", "7502")));
            CreateIfMissing(DeviceXml, new XElement("devices"));
            CreateIfMissing(ScheduleXml, new XElement("schedules"));
            CreateIfMissing(UserXml, new XElement("User",
                new XElement("UserData",
                    new XElement("ID", "root"),
                    new XElement("PW", "admin"),
                    new XElement("CommonCheck", "1"),
                    new XElement("LeftTabCheck", "1111"),
                    new XElement("CameraEnable", new string('1', 32)),
                    new XElement("SetupCheck", "1111111"))));
        }

        static void CreateIfMissing(string file, XElement root)
        {
            if (File.Exists(file))
                return;
            root.Save(file);
            Program.Log("created " + file);
        }

        public static XElement LoadSystem()
        {
            return XElement.Load(SystemXml);
        }

        /// <summary>
        /// A port of system.xml (NVRServer or MediaServer), or the NVR's default when it can't be read.
        /// </summary>
        public static int Port(string element, int defaultPort)
        {
            try
            {
                return int.Parse(LoadSystem().Element(element).Value);
            }
            catch (Exception)
            {
                return defaultPort;
            }
        }

        public static List<Camera> LoadCameras()
        {
            return XElement.Load(DeviceXml).Elements("device").Select(d => new Camera
            {
                ChNo = int.Parse(d.Element("ChNo").Value),
                CamName = (string)d.Element("CamName") ?? "",
                CamAddr = (string)d.Element("CamAddr") ?? "",
                CamMacAddress = (string)d.Element("CamMacAddress") ?? "",
                CamPort = (string)d.Element("CamPort") ?? "",
                CamDesc = (string)d.Element("CamDesc") ?? "",
                CamManufacture = (string)d.Element("CamManufacture") ?? "",
                CamModel = (string)d.Element("CamModel") ?? "",
                CamVideoType = (string)d.Element("CamVideoType") ?? "",
                CamProtocol = (string)d.Element("CamProtocol") ?? "",
                UserID = (string)d.Element("UserID") ?? "",
                UserPW = (string)d.Element("UserPW") ?? "",
            }).ToList();
        }

        /// <summary>
        /// True when the ID and password are those of a user in user.xml.
        /// </summary>
        public static bool CheckUser(string id, string pw)
        {
            return XElement.Load(UserXml).Elements("UserData")
                .Any(u => (string)u.Element("ID") == id && (string)u.Element("PW") == pw);
        }

        /// <summary>
        /// The schedule's mark for a channel at a time: '1' record, '2' event, '3' none (also when the
        /// channel has no schedule). On a holiday of the hoilday list the Hol row counts.
        /// </summary>
        public static char ScheduleMark(XElement schedules, int chNo, DateTime time)
        {
            XElement schedule = schedules.Elements("schedule").FirstOrDefault(s => (string)s.Element("ChNo") == chNo.ToString());
            if (schedule == null)
                return '3';
            string row = (string)schedule.Element(IsHoliday(schedules, time) ? "Hol" : Days[(int)time.DayOfWeek]) ?? "";
            if (row.Length == 0)
                return '3';
            // One character per hour (24), or per shorter slot when the row is longer.
            int slot = (time.Hour * 60 + time.Minute) * row.Length / 1440;
            return row[slot];
        }

        static bool IsHoliday(XElement schedules, DateTime time)
        {
            foreach (XElement holiday in schedules.Elements("hoilday").Elements())
            {
                string[] parts = holiday.Name.LocalName.Split('_');
                if (parts.Length < 3 || parts[1].Length != 4)
                    continue;
                switch (parts[2])
                {
                    case "1":
                        if (parts[1] == time.ToString("MMdd")) return true;
                        break;
                    case "2":
                        if (parts[1].Substring(2) == time.ToString("dd")) return true;
                        break;
                    case "3":
                        if (parts[0] == Days[(int)time.DayOfWeek]) return true;
                        break;
                }
            }
            return false;
        }
    }
}
