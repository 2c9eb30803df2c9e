/*
 * Reads camera entries from an XML file whose root holds device elements, each with children such
 * as ChNo, CamName and CamPort. Load hands back a deferred query of Camera objects. GetDeviceCount
 * runs the same projection and counts the results. When the file is absent, Load gives null and
 * GetDeviceCount gives 0.
 */
namespace RunAfterInstall
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System.Xml.Linq;

    public class CameraInfo
    {
        public CameraInfo()
        {
        }

        public IEnumerable<Camera> Load(string fileName)
        {
            if (File.Exists(fileName))
            {
                var xele = XElement.Load(fileName);

                if (xele == null)
                {
                    return null;
                }

                // The query is deferred, so each device's fields are parsed only when the caller
                // enumerates the result. A missing child element (Element returns null) or a
                // non-numeric ChNo or CamPort throws at that point, not here.
                var camera = from c in xele.Elements("device")
                             select new Camera()
                             { No = Int32.Parse(c.Element("ChNo").Value),
                                 Name = c.Element("CamName").Value,
                                 Ip = c.Element("CamAddr").Value,
                                 Mac = c.Element("CamMacAddress").Value,
                                 Port = Int32.Parse(c.Element("CamPort").Value),
                                 Model = c.Element("CamModel").Value,
                                 Protocol = c.Element("CamProtocol").Value,
                                 Id = c.Element("UserID").Value,
                                 Pw = c.Element("UserPW").Value
                             };

                return camera;
            }

            // A missing file gives null rather than an empty sequence, so callers must check
            // before enumerating.
            return null;
        }

        /// <summary>
        /// 카메라 갯수 반환
        /// </summary>
        /// <returns></returns>
        public int GetDeviceCount(string fileName)
        {
            int deviceCount = 0;

            if (File.Exists(fileName))
            {
                var xele = XElement.Load(fileName);

                if (xele == null)
                {
                    return 0;
                }

                var camera = from c in xele.Elements("device")
                             select new Camera()
                             {
                                 No = Int32.Parse(c.Element("ChNo").Value),
                                 Name = c.Element("CamName").Value,
                                 Ip = c.Element("CamAddr").Value,
                                 Mac = c.Element("CamMacAddress").Value,
                                 Port = Int32.Parse(c.Element("CamPort").Value),
                                 Model = c.Element("CamModel").Value,
                                 Protocol = c.Element("CamProtocol").Value,
                                 Id = c.Element("UserID").Value,
                                 Pw = c.Element("UserPW").Value
                             };

                // Counting by enumeration forces every device to be fully parsed, so one malformed
                // entry throws instead of being skipped; three well-formed device elements give 3.
                foreach (var cc in camera)
                {
                    deviceCount++;
                }
            }

            return deviceCount;
        }
    }
}
