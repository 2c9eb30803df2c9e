/*
 * Turns each device element of a camera-list XML file into a Camera, kept in file order.
 */
namespace InstantPlayer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// Reads the recorder's camera list (device.xml: a devices root with one device element per
    /// camera and its twelve settings).
    /// </summary>
    public class CameraInfo
    {
        public CameraInfo()
        {
        }

        public List<Camera> Load(string fileName)
        {
            // Throws if the file is missing or is not XML; nothing here catches the error.
            var xele = XElement.Load(fileName);

            var camera = from c in xele.Elements("device")
                         select new Camera()
                         {
                             // ChNo and CamName are required, and a missing one or a non-numeric
                             // ChNo throws. The other settings use casts, so a missing one becomes
                             // null, or 0 for the port.
                             No = Int32.Parse(c.Element("ChNo").Value),
                             Name = c.Element("CamName").Value,
                             Ip = (string)c.Element("CamAddr"),
                             Mac = (string)c.Element("CamMacAddress"),
                             Port = (int?)c.Element("CamPort") ?? 0,
                             Desc = (string)c.Element("CamDesc"),
                             Manufacture = (string)c.Element("CamManufacture"),
                             Model = (string)c.Element("CamModel"),
                             VideoType = (string)c.Element("CamVideoType"),
                             Protocol = (string)c.Element("CamProtocol"),
                             Id = (string)c.Element("UserID"),
                             Pw = (string)c.Element("UserPW")
                         };

            // ToList runs the query right away, so any parse error is thrown from Load.
            return camera.ToList();
        }
    }
}
