/*
 * Loads the NVR server and media ports from a fixed XML file into an NVRInfo, with defaults on
 * failure; Init must set xmlFile before Load reads it.
 */
using System;
using System.Xml.Linq;

namespace NVRServiceController
{
    public class NVRInfoXml
    {
        public string xmlFile;

        public NVRInfo nvrInfo;

        public NVRInfoXml()
        {
            Init();
        }

        public void Init()
        {
            xmlFile = @"C:\ProgramData\NVR\Web\xml\system.xml";
            nvrInfo = Load();
        }

        /// <summary>
        /// 从xml配置文件读取NVR配置
        /// </summary>
        public NVRInfo Load()
        {
            // Load fills the existing object in place, so the field and the returned value are the
            // same instance.
            if (nvrInfo == null)
            {
                nvrInfo = new NVRInfo();
            }

            try
            {
                XElement xelem = XElement.Load(xmlFile);
                if (xelem == null)
                {
                    InitNvrInfo(ref nvrInfo);
                    return null;
                }
                // A missing element or non-integer text throws here; the catch then resets both
                // ports, even one already parsed.
                nvrInfo.NVRServerPort = int.Parse(xelem.Element("NVRServer").Value);
                nvrInfo.NVRMediaPort = int.Parse(xelem.Element("MediaServer").Value);
            }
            catch (System.Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
                InitNvrInfo(ref nvrInfo);
            }
            return nvrInfo;
        }

        private void InitNvrInfo(ref NVRInfo nvrInfo)
        {
            nvrInfo.NVRServerPort = 7500;
            nvrInfo.NVRMediaPort = 7502;
        }
    }
}
