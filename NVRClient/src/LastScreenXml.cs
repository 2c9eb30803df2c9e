/*
 * Reads and writes the client's last screen layout as a small XML file at a fixed path under
 * ProgramData. LoadLastScreen turns each child element of the root into a field of a LastScreen,
 * using a fixed default for any element that is absent. SaveLastScreen writes every field back as
 * a child element under a LastScreen root. createLastScreen builds a starting layout and passes it
 * to SaveLastScreen, so one call leaves a readable file behind. The path lives in a public field
 * that both the constructor and Init set to the same value.
 */
using System;
using System.Xml.Linq;
using System.IO;
using System.Text;
using System.Diagnostics;

namespace NVRClient
{
    public class LastScreenXml
    {
        /// <summary>
        /// Both SaveLastScreen and LoadLastScreen read this path; calling Init puts the built-in
        /// path back.
        /// </summary>
        public String xmlFile = "C:\\ProgramData\\\\NVR\\NVRClient\\LastScreen.xml";
        public LastScreenXml()
        {
            Init();
        }

        public void Init()
        {
            xmlFile = "C:\\ProgramData\\\\NVR\\NVRClient\\LastScreen.xml";
        }

        public LastScreen LoadLastScreen()
        {
            // A missing file gives null rather than defaults, so callers can tell that nothing was
            // saved yet.
            if (!File.Exists(xmlFile))
            {
                return null;
            }
            LastScreen last = new LastScreen();
            try
            {
                XElement doc = XElement.Load(xmlFile);
                if(doc == null)
                {
                    return null;
                }
                // Absent elements fall back per field: ViewInterval, ViewIndex and ViewMode to 0,
                // FullScreen and MultiView to false, ShowMenu and AutoVideoSize to true, and both
                // positions to a 1024 by 768 rectangle at the origin. A value that is present but
                // not an integer makes int.Parse throw, which lands in the catch.
                last.ViewInterval = doc.Element("ViewInterval") == null ? 0 : int.Parse(doc.Element("ViewInterval").Value);
                last.ViewIndex    = doc.Element("ViewIndex") == null ? 0 : int.Parse(doc.Element("ViewIndex").Value);
                last.ViewMode     = doc.Element("ViewMode") == null ? 0 : int.Parse(doc.Element("ViewMode").Value);
                last.Cameras      = doc.Element("Cameras") == null ? "" : doc.Element("Cameras").Value;
                // Convert.ToBoolean accepts "True" and "False" in any case, so the text
                // bool.ToString writes in SaveLastScreen reads back. Any other text throws into
                // the catch.
                last.FullScreen   = Convert.ToBoolean(doc.Element("FullScreen") == null ? "false" : doc.Element("FullScreen").Value);
                last.ShowMenu     = Convert.ToBoolean(doc.Element("ShowMenu") == null ? "true" : doc.Element("ShowMenu").Value);
                last.AutoVideoSize= Convert.ToBoolean(doc.Element("AutoVideoSize") == null ? "true" : doc.Element("AutoVideoSize").Value);
                last.MultiView     = Convert.ToBoolean(doc.Element("MultiView") == null ? "false" : doc.Element("MultiView").Value);
                last.MultiCameras  = doc.Element("MultiCameras") == null ? "" : doc.Element("MultiCameras").Value;
                last.MainPosition  = doc.Element("MainPosition") == null ? "0,0,1024,768" : doc.Element("MainPosition").Value;
                last.MultiPosition = doc.Element("MultiPosition") == null ? "0,0,1024,768" : doc.Element("MultiPosition").Value;
            }
            catch (Exception e)
            {
                last.ViewInterval = 0;
                last.ViewIndex = -1;
                last.ViewMode = 32;
                last.Cameras = "";
                last.FullScreen = false;
                last.ShowMenu = true;
                last.AutoVideoSize = true;
                last.MultiView = false;
                last.MultiCameras = "";
                last.MainPosition = "0,0,1024,768";
                last.MultiPosition = "0,0,1024,768";
                DebugView.Out(e.Message + Environment.NewLine + e.StackTrace);
                // Any parse or load failure is logged and the caller receives null, the same
                // result as a missing file.
                return null;
            }
            return last;
        }

        public void SaveLastScreen(LastScreen last)
        {
            // The element names must match the ones LoadLastScreen looks up, or those fields read
            // back as their defaults. A null argument throws here, before the try, so it is not
            // logged.
            XElement xml = new XElement("LastScreen",
                new XElement("ViewInterval", last.ViewInterval.ToString()),
                new XElement("ViewIndex", last.ViewIndex.ToString()),
                new XElement("ViewMode", last.ViewMode.ToString()),
                new XElement("Cameras", last.Cameras),
                new XElement("FullScreen", last.FullScreen.ToString()),
                new XElement("ShowMenu", last.ShowMenu.ToString()),
                new XElement("AutoVideoSize", last.AutoVideoSize.ToString()),
                new XElement("MultiView", last.MultiView.ToString()),
                new XElement("MultiCameras", last.MultiCameras),
                new XElement("MainPosition", last.MainPosition),
                new XElement("MultiPosition", last.MultiPosition)
                );
            FileStream fileStream = null;
            try
            {
                // File.Create replaces any existing file. WriteThrough asks the OS to skip its
                // write cache, so the bytes are on disk once Close returns.
                fileStream = File.Create(xmlFile, 1024, FileOptions.WriteThrough);

                // XElement.ToString leaves out the XML declaration, so it is written by hand ahead
                // of the element text.
                string header = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";

                //convert the header and the xml to a byte array so it can be written to the
                //file stream
                UTF8Encoding encoding = new UTF8Encoding(true);
                // GetBytes does not add the byte order mark, even though the encoding was built
                // with one, so the file starts directly with the declaration.
                Byte[] encodedHeader = encoding.GetBytes(header);

                //write the header
                fileStream.Write(encodedHeader, 0, encodedHeader.Length);

                Byte[] encodedBytes = encoding.GetBytes(xml.ToString());

                //write the xml
                fileStream.Write(encodedBytes, 0, encodedBytes.Length);

                // If a Write throws, the stream is closed in the catch below.
                fileStream.Close();
            }
            catch (Exception e)
            {
                DebugView.Out(e.Message + Environment.NewLine + e.StackTrace);
                // Close releases the file even when the data left in its buffer cannot be
                // written; that second failure is the one already logged.
                if (fileStream != null)
                {
                    try { fileStream.Close(); } catch { }
                }
            }
        }

        public void createLastScreen()
        {
            LastScreen last = new LastScreen();
            last.ViewInterval = 0;
            last.ViewIndex = -1;
            // This starting layout uses ViewMode 16 and ViewIndex -1. Saving it overwrites any
            // file already at the path.
            last.ViewMode = 16;
            last.Cameras = "";
            last.FullScreen = false;
            last.ShowMenu = true;
            last.AutoVideoSize = true;            
            last.MultiView = false;
            last.MultiCameras = "";
            last.MainPosition = "0,0,1024,768";
            last.MultiPosition = "0,0,1024,768";
            SaveLastScreen(last);
        }

    }
}
