using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace NVRServiceController
{
    public class User
    {
        public string ID;
        public string PW;
    }

    /// <summary>
    /// Reads the NVR's user list, user.xml: &lt;User&gt; with one &lt;UserData&gt; per user,
    /// each holding &lt;ID&gt; and &lt;PW&gt; (and the user's rights, not read here).
    /// </summary>
    public class UserXml
    {
        public String xmlFile;

        public UserXml()
        {
            Init();
        }

        public void Init()
        {
            xmlFile = "C:\\ProgramData\\NVR\\Web\\xml\\user.xml";
        }

        /// <summary>
        /// Returns null when the file is missing or can't be read.
        /// </summary>
        public IEnumerable<User> LoadUserList()
        {
            if (!System.IO.File.Exists(xmlFile))
                return null;

            try
            {
                XElement xmlLoad = XElement.Load(xmlFile);

                return (from s in xmlLoad.Elements("UserData")
                        select new User
                        {
                            ID = s.Element("ID").Value,
                            PW = s.Element("PW").Value,
                        }).ToList();
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
                return null;
            }
        }
    }
}
