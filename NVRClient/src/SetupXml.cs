/*
 * Reads and writes a small XML settings file at a fixed path, mapping five child elements of a
 * Setup root to fields of Setup. LoadSetup returns null if the file is missing or any value fails
 * to read. SaveSetup writes all five elements, and createSetup builds a default Setup and saves
 * it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace NVRClient
{
    public class SetupXml
    {
        public List<UserAuthority> cliUsers;// 用户

        public String xmlFile;
        public SetupXml()
        {
            // 初始化
            Init();
        }

        public void Init()
        {
            // Fixed path assigned by Init, which the constructor calls.
            xmlFile = "C:\\ProgramData\\\\NVR\\NVRClient\\Setup.xml";
        }

        public Setup LoadSetup()
        {
            // 如果不存在则返回null
            if (!System.IO.File.Exists(xmlFile))
                return null;

            Setup setup = new Setup();
            try
            {
                XElement doc = XElement.Load(xmlFile);
                if (doc == null)
                {
                    return null;
                }

                // LogDelete and LogSavedDays are required: if either is missing, reading Value
                // throws and the catch returns null. RunStatus and LastScreen default to true and
                // EmbeddedType to false when absent. A value such as "yes" makes Convert.ToBoolean
                // throw, which also returns null.
                setup.LogDelete = System.Convert.ToBoolean((doc.Element("LogDelete")).Value);
                setup.LogSavedDays = int.Parse((doc.Element("LogSavedDays")).Value);
                setup.RunStatus = System.Convert.ToBoolean(doc.Element("RunStatus") == null ? "true" : doc.Element("RunStatus").Value);
                setup.bLastScreen = System.Convert.ToBoolean(doc.Element("LastScreen") == null ? "true" : doc.Element("LastScreen").Value);
                setup.bEmbeddedType = System.Convert.ToBoolean(doc.Element("EmbeddedType") == null ? "false" : doc.Element("EmbeddedType").Value);
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
                return null;
            }

            return setup;
        }

        public void SaveSetup(Setup setup)
        {
            // bool.ToString writes "True" or "False", which Convert.ToBoolean reads back because
            // it ignores case.
            XElement doc = new XElement("Setup",
                new XElement("LogDelete", setup.LogDelete.ToString()),
                new XElement("LogSavedDays", setup.LogSavedDays.ToString()),
                new XElement("RunStatus", setup.RunStatus.ToString()),
                new XElement("LastScreen", setup.bLastScreen.ToString()),
                new XElement("EmbeddedType", setup.bEmbeddedType.ToString())
                );

            // Overwrites any existing file; nothing here creates the folder.
            doc.Save(xmlFile);
        }

        public void createSetup()
        {
            // Defaults are log deletion on, 30 saved days, RunStatus on and the last screen shown.
            var setup = new Setup();
            setup.LogDelete = true;
            setup.LogSavedDays = 30;

            setup.RunStatus = true;

            // 显示最后一个打开的画面
            setup.bLastScreen = true;

            // 判断是全屏还是客户端，默认是客户端
            setup.bEmbeddedType = false;

            SaveSetup(setup);
        }

    }
}
