using System;
using System.Xml.Linq;

namespace NVRServiceController
{
    /// <summary>
    /// The controller's own settings: the auto logout choice (index into cbAutoLogout) and the
    /// NVR port.
    /// </summary>
    public class Setup
    {
        public int LogoutValue;
        public int NVRPort;
    }

    public class SetupXml
    {
        public String xmlFile;

        public SetupXml()
        {
            Init();
        }

        public void Init()
        {
            xmlFile = "C:\\ProgramData\\NVR\\NVRServiceController\\Setup.xml";
        }

        /// <summary>
        /// Returns null when the file is missing or can't be read.
        /// </summary>
        public Setup Load()
        {
            if (!System.IO.File.Exists(xmlFile))
                return null;

            Setup setup = new Setup();
            try
            {
                XElement doc = XElement.Load(xmlFile);

                setup.LogoutValue = int.Parse(doc.Element("LogoutValue").Value);
                setup.NVRPort = int.Parse(doc.Element("NVRPort").Value);
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
                return null;
            }

            return setup;
        }

        public void Save(Setup setup)
        {
            XElement doc = new XElement("Setup",
                new XElement("LogoutValue", setup.LogoutValue.ToString()),
                new XElement("NVRPort", setup.NVRPort.ToString())
                );

            doc.Save(xmlFile);
        }
    }
}
