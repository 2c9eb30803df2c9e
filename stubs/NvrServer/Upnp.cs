// Part of the NVR server stand-in: the UPnP side of the network the NVR plug-in (NVRPlugin)
// searches. It stands in for the cameras on the LAN and for the NVR itself, which answer an SSDP
// M-SEARCH with the LOCATION of their UPnP device description, and for the NVR's handling of
// adddevice.txt (the plug-in's request to add a camera: the NVR adds it to device.xml and deletes
// the file). Its settings are upnp.xml in the run folder (created when missing):
//   <upnp> SsdpPort (SSDP, 1900 as on a LAN), HttpPort (device descriptions), and <device> children
//          shaped as device.xml's (CamName, CamAddr, CamPort, CamMacAddress, CamModel, CamManufacture):
//          the cameras on the network, answered for until device.xml holds their CamMacAddress.
// Both sockets are bound to 127.0.0.1 only. The cameras of device.xml are answered for too.
// adddevice.txt holds one line "address,port,mac,model,manufacturer" as the plug-in writes it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace NvrServer
{
    public static class Upnp
    {
        public const string UpnpXml = "upnp.xml";
        public const string AddDeviceFile = NvrFiles.XmlFolder + "adddevice.txt";

        static readonly XNamespace ns = "urn:schemas-upnp-org:device-1-0";
        static int httpPort;
        static Timer addTimer;

        public static void Start()
        {
            if (!File.Exists(UpnpXml))
                new XElement("upnp", new XElement("SsdpPort", "1900"), new XElement("HttpPort", "7580")).Save(UpnpXml);
            XElement settings = XElement.Load(UpnpXml);
            httpPort = int.Parse(settings.Element("HttpPort").Value);

            HttpListener http = new HttpListener();
            http.Prefixes.Add("http://" + IPAddress.Loopback + ":" + httpPort + "/");
            http.Start();
            UdpClient ssdp = new UdpClient(new IPEndPoint(IPAddress.Loopback, int.Parse(settings.Element("SsdpPort").Value)));
            Background(() => ServeSsdp(ssdp));
            Background(() => ServeHttp(http));
            addTimer = new Timer(_ => AddRequested(), null, 500, 500);
            Program.Log("upnp: ssdp " + ssdp.Client.LocalEndPoint + ", descriptions on port " + httpPort);
        }

        static void Background(ThreadStart start)
        {
            Thread thread = new Thread(start);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// The devices answered for, each as (description path, description): the NVR, the cameras of
        /// device.xml, and the cameras of upnp.xml that device.xml does not hold yet.
        /// </summary>
        static List<KeyValuePair<string, XElement>> Devices()
        {
            XElement system = NvrFiles.LoadSystem();
            List<KeyValuePair<string, XElement>> devices = new List<KeyValuePair<string, XElement>>();
            devices.Add(new KeyValuePair<string, XElement>("/nvr.xml", Description("urn:schemas-upnp-org:device:nvrdevice:1",
                "NVR", "NVR", "NVR " + (string)system.Element("VerInfo"), Dns.GetHostName(),
                IPAddress.Loopback.ToString(), int.Parse(system.Element("WebPort").Value),
                new XElement(ns + "controlPort", NvrFiles.Port("NVRServer", 7500)))));

            List<Camera> cameras = NvrFiles.LoadCameras();
            cameras.AddRange(XElement.Load(UpnpXml).Elements("device")
                .Where(d => !cameras.Any(c => c.CamMacAddress == (string)d.Element("CamMacAddress")))
                .Select(d => new Camera
                {
                    CamName = (string)d.Element("CamName"),
                    CamAddr = (string)d.Element("CamAddr"),
                    CamPort = (string)d.Element("CamPort"),
                    CamMacAddress = (string)d.Element("CamMacAddress"),
                    CamModel = (string)d.Element("CamModel"),
                    CamManufacture = (string)d.Element("CamManufacture"),
                }).ToList());
            foreach (Camera c in cameras)
                devices.Add(new KeyValuePair<string, XElement>("/camera/" + new string(c.CamMacAddress.Where(char.IsLetterOrDigit).ToArray()) + ".xml",
                    Description("urn:schemas-upnp-org:device:Basic:1", c.CamName, c.CamManufacture, c.CamModel, c.CamMacAddress,
                        c.CamAddr, int.Parse(c.CamPort), null)));
            return devices;
        }

        static XElement Description(string type, string name, string manufacturer, string model, string serial, string address, int port, XElement extra)
        {
            return new XElement(ns + "root",
                new XElement(ns + "specVersion", new XElement(ns + "major", "1"), new XElement(ns + "minor", "0")),
                new XElement(ns + "device",
                    new XElement(ns + "deviceType", type),
                    new XElement(ns + "friendlyName", name),
                    new XElement(ns + "manufacturer", manufacturer),
                    new XElement(ns + "modelName", model),
                    new XElement(ns + "serialNumber", serial),
                    new XElement(ns + "UDN", "uuid:" + serial),
                    new XElement(ns + "presentationURL", new UriBuilder("http", address, port, "index.html").Uri.ToString()),
                    extra));
        }

        /// <summary>
        /// Answers each M-SEARCH with one response per device whose type matches ST.
        /// </summary>
        static void ServeSsdp(UdpClient ssdp)
        {
            while (true)
            {
                IPEndPoint from = null;
                string request = Encoding.ASCII.GetString(ssdp.Receive(ref from));
                if (!request.StartsWith("M-SEARCH", StringComparison.OrdinalIgnoreCase))
                    continue;
                string st = request.Split(new[] { "\r\n" }, StringSplitOptions.None)
                    .Where(l => l.StartsWith("ST:", StringComparison.OrdinalIgnoreCase))
                    .Select(l => l.Substring(3).Trim()).FirstOrDefault() ?? "";
                try
                {
                    foreach (KeyValuePair<string, XElement> device in Devices())
                    {
                        string type = device.Value.Element(ns + "device").Element(ns + "deviceType").Value;
                        if (st != "ssdp:all" && st != "upnp:rootdevice" && st != type)
                            continue;
                        byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nCACHE-CONTROL: max-age=1800\r\nEXT:\r\n" +
                            "LOCATION: http://" + IPAddress.Loopback + ":" + httpPort + device.Key + "\r\n" +
                            "SERVER: NvrServer UPnP/1.0\r\nST: " + (st == "ssdp:all" ? type : st) + "\r\n" +
                            "USN: " + device.Value.Element(ns + "device").Element(ns + "UDN").Value + "::" + type + "\r\n\r\n");
                        ssdp.Send(response, response.Length, from);
                    }
                }
                catch (Exception ex)
                {
                    Program.Log("upnp: " + ex.Message);
                }
            }
        }

        static void ServeHttp(HttpListener http)
        {
            while (true)
            {
                HttpListenerContext context = http.GetContext();
                try
                {
                    XElement description = Devices().Where(d => d.Key == context.Request.Url.AbsolutePath).Select(d => d.Value).FirstOrDefault();
                    context.Response.StatusCode = description == null ? 404 : 200;
                    if (description != null)
                    {
                        byte[] body = Encoding.UTF8.GetBytes(description.ToString());
                        context.Response.ContentType = "text/xml; charset=utf-8";
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                }
                catch (Exception ex)
                {
                    Program.Log("upnp: " + ex.Message);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        /// <summary>
        /// The plug-in's add request: the camera goes into device.xml on the next channel, and the file is deleted.
        /// </summary>
        static void AddRequested()
        {
            if (!File.Exists(AddDeviceFile))
                return;
            try
            {
                string[] values = File.ReadAllText(AddDeviceFile).Trim().Split(',');
                XElement devices = XElement.Load(NvrFiles.DeviceXml);
                if (!devices.Elements("device").Any(d => (string)d.Element("CamMacAddress") == values[2]))
                {
                    int chNo = devices.Elements("device").Select(d => int.Parse(d.Element("ChNo").Value)).DefaultIfEmpty(0).Max() + 1;
                    devices.Add(new XElement("device",
                        new XElement("ChNo", chNo),
                        new XElement("CamName", values[3]),
                        new XElement("CamAddr", values[0]),
                        new XElement("CamMacAddress", values[2]),
                        new XElement("CamPort", values[1]),
                        new XElement("CamDesc", ""),
                        new XElement("CamManufacture", values[4]),
                        new XElement("CamModel", values[3]),
                        new XElement("CamVideoType", ""),
                        new XElement("CamProtocol", ""),
                        new XElement("UserID", ""),
                        new XElement("UserPW", "")));
                    devices.Save(NvrFiles.DeviceXml);
                    Program.Log("upnp: added " + values[2] + " as channel " + chNo);
                }
                File.Delete(AddDeviceFile);
            }
            catch (Exception ex)
            {
                Program.Log("upnp: " + ex.Message);
            }
        }
    }
}
