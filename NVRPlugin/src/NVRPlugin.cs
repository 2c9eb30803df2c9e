/*
 * Describes cameras and NVR servers as mutable records and reads their details from two sources.
 * One is the local device.xml channel list. The other is a UPnP device description fetched over
 * HTTP from a location URL, whose deviceType text is checked before model, serial number,
 * manufacturer and the host part of presentationURL are copied into a new object. The remaining
 * methods exchange state with other processes through text files in one shared folder: an
 * add-request flag file, a daemon enable file, and an append-only deny list that is read back
 * joined by semicolons.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace NVRPlugin
{
    /// <summary>
    /// One camera; LoadCameras and GetDeviceCount fill No, Name, Ip, Mac, Port, Model, Protocol, Id
    /// and Pw, LoadCamerasFromUrl fills only Model, Mac, Ip, Port and Manufacture, and the
    /// remaining members keep their defaults in this code.
    /// </summary>
    public class Camera
    {
        public int No { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// When filled from a URL this holds the host alone, with scheme, path and port stripped.
        /// </summary>
        public string Ip { get; set; }
        /// <summary>
        /// From device.xml this is CamMacAddress; from a UPnP description it holds the serialNumber
        /// text.
        /// </summary>
        public string Mac { get; set; }
        public int Port { get; set; }
        public string Desc { get; set; }
        public string Manufacture { get; set; }
        public string Model { get; set; }
        public string Id { get; set; }
        public string Pw { get; set; }
        public string Protocol { get; set; }
        public string gw { get; set; }
        public string subnet { get; set; }
        public bool CanConnect { get; set; }
        public bool Add { get; set; }
        public bool Edit { get; set; }
        public bool Deny { get; set; }

        public Camera() { }
    }

    /// <summary>
    /// One NVR; LoadNvrFromUrl fills Model, Mac, Ip, Manufacture and Port, taking Port from
    /// controlPort and not from the presentation URL.
    /// </summary>
    public class NvrServer
    {
        public string Name { get; set; }
        public string Ip { get; set; }
        public string Mac { get; set; }
        public int Port { get; set; }
        public string Manufacture { get; set; }
        public string Model { get; set; }
        public string Id { get; set; }
        public string Pw { get; set; }
        public bool LocalNvr { get; set; }
        public NvrNetwork NetInfo { get; set; }

        public NvrServer() { }
    }

    public class NvrNetwork
    {
        public string Ip;
        public string Submask;
        public string Gateway;
        public string Mac;
        public int StartIp;
        public int EndIp;
        public int Interface;
        public bool DhcpEnable;

        public string toString()
        {
            return Ip + ", " + Submask + ", " + Gateway;
        }
    }

    /// <summary>
    /// 라이브 테이블 구성을 위한 NVR의 device.xml 파일 정보
    /// </summary>
	public class NvrXmls
	{
		public NvrXmls()
		{
		}

        /// <summary>
        /// Returns null when the file is absent; otherwise returns a lazy query, so nothing is
        /// parsed until the caller enumerates it. A missing child element (NullReferenceException
        /// on .Value) or a non-numeric ChNo or CamPort (FormatException) therefore surfaces at
        /// enumeration, and each enumeration builds fresh Camera objects.
        /// </summary>
        public static IEnumerable<Camera> LoadCameras()
        {
            string fileName = @"C:\ProgramData\NVR\Web\xml\device.xml";

            if (File.Exists(fileName))
            {
                XElement xDeviceGroup = XElement.Load(fileName);
                if (xDeviceGroup == null) return null;

                var cameras = from c in xDeviceGroup.Elements("device")
                              select new Camera()
                              {
                                  No = int.Parse(c.Element("ChNo").Value),
                                  Name = c.Element("CamName").Value,
                                  Ip = c.Element("CamAddr").Value,
                                  Mac = c.Element("CamMacAddress").Value,
                                  Port = int.Parse(c.Element("CamPort").Value),
                                  Model = c.Element("CamModel").Value,
                                  Protocol = c.Element("CamProtocol").Value,
                                  Id = c.Element("UserID").Value,
                                  Pw = c.Element("UserPW").Value
                              };
                return cameras;
            }
            return null;
        }

        /// <summary>
        /// url을 통한 Camera 장비 정보 획득
        /// </summary>
        /// <param name="url">장비로부터 받은 Location</param>
        public static Camera LoadCamerasFromUrl(String url)
        {
            // Collects only friendlyName, used solely for the console line written on success.
            String strLog = "";
            Camera camera = new Camera();

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external DTDs or entities referenced by the fetched document
                // are not loaded.
                xmlDoc.XmlResolver = null;
                using (WebResponse response = HttpWebRequest.Create(url).GetResponse())
                    xmlDoc.Load(response.GetResponseStream());

                XmlNamespaceManager ns = new XmlNamespaceManager(xmlDoc.NameTable);
                // Description elements live in the UPnP device namespace, so every XPath below
                // uses the tns prefix bound here; without it the paths would match nothing.
                ns.AddNamespace("tns", "urn:schemas-upnp-org:device-1-0");
                XmlNode xmlNode;

                //DeviceType 정보가 맞지 않는 경우는 무시한다.
                xmlNode = xmlDoc.SelectSingleNode("//tns:device/tns:deviceType/text()", ns);
                // Keeps the device only if deviceType contains either substring (case-sensitive);
                // otherwise returns null. A missing node here or below leaves xmlNode null, and
                // the resulting exception is caught so the whole call returns null.
                if (!xmlNode.Value.Contains("tvdevice") && !xmlNode.Value.Contains("Basic"))
                    return null;

                xmlNode = xmlDoc.SelectSingleNode("//tns:device/tns:friendlyName/text()", ns);
                strLog += xmlNode.Value;

                xmlNode = xmlDoc.SelectSingleNode("//tns:device/tns:modelName/text()", ns);
                camera.Model = xmlNode.Value;

                xmlNode = xmlDoc.SelectSingleNode("//tns:device/tns:serialNumber/text()", ns);
                camera.Mac = xmlNode.Value;

                xmlNode = xmlDoc.SelectSingleNode("//tns:device/tns:presentationURL/text()", ns);
                camera.Ip = xmlNode.Value;

                xmlNode = xmlDoc.SelectSingleNode("//tns:device/tns:manufacturer/text()", ns);
                camera.Manufacture = xmlNode.Value;

                camera.Ip = camera.Ip.Replace("http://", "");
                camera.Ip = camera.Ip.Split('/')[0];

                String[] values = camera.Ip.Split(':');
                if (values.Length > 1)
                {
                    camera.Ip = values[0];
                    camera.Port = int.Parse(values[1]);
                }
                else camera.Port = 80; // 포트가 없는 URL은 http 기본 포트
            }catch(Exception e) 
            {
                Console.WriteLine(e.Message);
                return null;
            }

            Console.WriteLine(strLog + "," + camera.Model + "," + camera.Ip + "," + camera.Port + "," + camera.Manufacture);
            return camera;
        }

        /// <summary>
        /// url을 통한 NVR 장비 정보 획득
        /// </summary>
        /// <param name="url">장비로부터 받은 Location</param>
        public static NvrServer LoadNvrFromUrl(String url)
        {
            String strLog = "";
            NvrServer nvr = new NvrServer();

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                using (WebResponse response = HttpWebRequest.Create(url).GetResponse())
                    xmlDoc.Load(response.GetResponseStream());

                XmlNamespaceManager ns = new XmlNamespaceManager(xmlDoc.NameTable);
                ns.AddNamespace("tns", "urn:schemas-upnp-org:device-1-0");
                XmlNode xmlNode;

                //DeviceType 정보가 맞지 않는 경우는 무시한다.
                xmlNode = xmlDoc.SelectSingleNode("//tns:device/tns:deviceType/text()", ns);
                // Accepts the same tvdevice type as cameras, or nvrdevice.
                if (!xmlNode.Value.Contains("tvdevice") && !xmlNode.Value.Contains("nvrdevice"))
                    return null;

                xmlNode = xmlDoc.SelectSingleNode("//tns:device/tns:friendlyName/text()", ns);
                strLog += xmlNode.Value;

                xmlNode = xmlDoc.SelectSingleNode("//tns:device/tns:modelName/text()", ns);
                nvr.Model = xmlNode.Value;

                xmlNode = xmlDoc.SelectSingleNode("//tns:device/tns:serialNumber/text()", ns);
                nvr.Mac = xmlNode.Value;

                xmlNode = xmlDoc.SelectSingleNode("//tns:device/tns:presentationURL/text()", ns);
                nvr.Ip = xmlNode.Value;

                xmlNode = xmlDoc.SelectSingleNode("//tns:device/tns:manufacturer/text()", ns);
                nvr.Manufacture = xmlNode.Value;

                xmlNode = xmlDoc.SelectSingleNode("//tns:device/tns:controlPort/text()", ns);
                // A missing or non-numeric controlPort makes the whole call return null.
                nvr.Port = int.Parse(xmlNode.Value);

                nvr.Ip = nvr.Ip.Replace("http://", "");
                nvr.Ip = nvr.Ip.Split('/')[0];

                String[] values = nvr.Ip.Split(':');
                if (values.Length > 0)
                {
                    nvr.Ip = values[0];
                }

                xmlDoc = null;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }

            return nvr;
        }

        /// <summary>
        /// True only when the fetched deviceType contains InternetGatewayDevice; network, parse and
        /// missing-node failures are written to the console and give false.
        /// </summary>
        public static Boolean IsGatewayDevice(String url)
        {
            String strLog = String.Empty;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                using (WebResponse response = HttpWebRequest.Create(url).GetResponse())
                    xmlDoc.Load(response.GetResponseStream());

                XmlNamespaceManager ns = new XmlNamespaceManager(xmlDoc.NameTable);
                ns.AddNamespace("tns", "urn:schemas-upnp-org:device-1-0");
                XmlNode xmlNode;

                xmlNode = xmlDoc.SelectSingleNode("//tns:device/tns:deviceType/text()", ns);
                if (xmlNode.Value.Contains("InternetGatewayDevice"))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return false;
        }

        /// <summary>
        /// Counts device elements by building a Camera from each, so it returns 0 for a missing
        /// file. A device with a missing or non-numeric field throws out of this method instead of
        /// being skipped, since nothing here catches.
        /// </summary>
        public static int GetDeviceCount(String fileName)
        {
            int nDeviceCount = 0;

            if (File.Exists(fileName))
            {
                XElement xDeviceGroup = XElement.Load(fileName);
                if (xDeviceGroup == null) return 0;

                var cameras = from c in xDeviceGroup.Elements("device")
                              select new Camera()
                              {
                                  No = int.Parse(c.Element("ChNo").Value),
                                  Name = c.Element("CamName").Value,
                                  Ip = c.Element("CamAddr").Value,
                                  Mac = c.Element("CamMacAddress").Value,
                                  Port = int.Parse(c.Element("CamPort").Value),
                                  Model = c.Element("CamModel").Value,
                                  Protocol = c.Element("CamProtocol").Value,
                                  Id = c.Element("UserID").Value,
                                  Pw = c.Element("UserPW").Value
                              };

                // Enumerating forces the lazy query, so this is where parse errors surface.
                foreach (var c in cameras)
                {
                    nDeviceCount++;
                }
            }
            return nDeviceCount;
        }

        /// <summary>
        /// 사용자가 장비 Add 버튼을 선택했다 플래그 파일 여부 확인
        /// </summary>
        public static Boolean IsAddDeviceFile()
        {
            String fileName = @"C:\ProgramData\NVR\Web\xml\adddevice.txt";
            return File.Exists(fileName);
        }

        /// <summary>
        /// 장비 Add 플래그 파일 삭제
        /// </summary>
        public static void DeleteAddDeviceFile()
        {
            String fileName = @"C:\ProgramData\NVR\Web\xml\adddevice.txt";
            // File.Delete does not throw when the file is already gone, so repeated calls are
            // fine.
            File.Delete(fileName);
        }

        /// <summary>
        /// Writes only when no flag file exists, so a pending request is never overwritten; a
        /// second call before DeleteAddDeviceFile drops its data.
        /// </summary>
        public static void CreateAddDeviceFile(String strData)
        {
            String fileName = @"C:\ProgramData\NVR\Web\xml\adddevice.txt";

            //파일을 작성하여 자동추가 처리 요청
            if (!File.Exists(fileName))
            {
                using (StreamWriter sw = File.CreateText(fileName))
                {
                    sw.Write(strData);
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Bonjour Daemon 아이피 활성화
        /// </summary>
        public static void CreateBonjourFile(String strData)
        {
            // Any existing file is deleted first, so the file holds only the latest data.
            String fileName = @"C:\ProgramData\NVR\Web\xml\bonjour.txt";

            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            using (StreamWriter sw = File.CreateText(fileName))
            {
                sw.Write(strData);
                sw.Flush();
                sw.Close();
            }
        }

        /// <summary>
        /// 본조아 기능 끄기.
        /// </summary>
        public static void DeleteBonjourFile()
        {
            String fileName = @"C:\ProgramData\NVR\Web\xml\bonjour.txt";

            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
        }

        /// <summary>
        /// Deny된 장비 정보를 파일에 Add한다.(denyDevice.txt)
        /// </summary>
        public static void AddDenyDeviceFile(String strData)
        {
            // AppendText creates the file if needed and adds strData as is, with no separator.
            // Because ReadDenyDeviceFile splits on lines, callers must include line breaks to keep
            // entries apart.
            String fileName = @"C:\ProgramData\NVR\Web\xml\denyDevice.txt";

            //파일을 작성
                using (StreamWriter sw = File.AppendText(fileName))
                {
                    sw.Write(strData);
                    sw.Flush();
                    sw.Close();
                }
        }

        /// <summary>
        /// Deny된 장비 정보가 작성된 파일을 읽어들인다.
        /// </summary>
        public static String ReadDenyDeviceFile()
        {
            String fileName = @"C:\ProgramData\NVR\Web\xml\denyDevice.txt";
            try
            {
                //파일을 읽음
                if (File.Exists(fileName))
                {
                    // Each line is followed by ';', so lines "a" and "b" give "a;b;". An empty
                    // file gives an empty string; a missing file or a read error gives null.
                    StringBuilder strBuilder = new StringBuilder();
                    using (StreamReader sr = File.OpenText(fileName))
                    {
                        string s = "";
                        while ((s = sr.ReadLine()) != null)
                        {
                            Console.WriteLine(s);
                            strBuilder.Append(s + ";");
                        }
                    }
                    return strBuilder.ToString();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }
            return null;
        }
    }

    //네트워크 상태값 이벤트 인자
    public class NetworkStatusChangedArgs : EventArgs
    {
        // The available network connection status
        private bool isAvailable;

        /// <summary>
        /// The flag is set once here and exposed read-only, so handlers cannot change it.
        /// </summary>
        public NetworkStatusChangedArgs(bool isAvailable)
        {
            this.isAvailable = isAvailable;
        }

        public bool IsAvailable
        {
            get { return this.isAvailable; }
        }
    }
}
