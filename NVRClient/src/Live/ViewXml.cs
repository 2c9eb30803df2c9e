/*
 * Keeps the list of saved live views in an XML file whose root holds one View element per view,
 * each with Name, Mode and Cameras. Init must run first, because it sets the file path (a default
 * under APPDATA when given null) and creates an empty ViewList. LoadViewList reads the file into
 * View objects, SaveViewList writes a list back, and CreateViews writes a file with no views.
 * Failures are logged through DebugView and not passed to the caller.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.IO;
using System.Diagnostics;
using System.Linq;

namespace NVRClient.Live
{
    public class ViewXml
    {
        public List<View> ViewList;
        private String	  xmlFile;

        public void Init(String path)
        {
            if(path == null)
                xmlFile = System.Environment.GetEnvironmentVariable("APPDATA") + "\\NVR\\Web\\xml\\views.xml";
            else
                xmlFile = path;

            ViewList = new List<View>();
        }

        /// <summary>
        /// Returns null when the file is missing or cannot be loaded.
        /// </summary>
        public IEnumerable<View> LoadViewList()
        {            
            try
            {
                if(!File.Exists(xmlFile))
                    return null;

                //Load xml
                XElement doc = XElement.Load(xmlFile);
                if (doc == null)
                    return null;

                //Query the views
                var data = from view in doc.Elements("View")	                                              
                           select new View
                           {
                               Name = view.Element("Name").Value,
                               Mode = view.Element("Mode").Value,                               
                               Cameras = view.Element("Cameras").Value
                           };

                return data;
            }
            catch (Exception e)
            {
                DebugView.Out(e.Message + Environment.NewLine + e.StackTrace);                
            }
            return null;
        }

        public void SaveViewList(List<View> vList)        
        {                        
            try
            {
                XElement xml = new XElement("Views");
                // A null or empty list still writes a Views root with no children, which
                // LoadViewList reads as an empty sequence.
                if (vList != null && vList.Count > 0)
                {
                    XElement v;
                    foreach (View item in vList)
                    {
                        v = new XElement("View",
                                       new XElement("Name", item.Name),
                                       new XElement("Mode", item.Mode),
                                       new XElement("Cameras", item.Cameras)
                                        );
                        xml.Add(v);
                    }
                }
                // A missing folder (such as the default one under APPDATA) is made first.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(xmlFile)));
                // Save writes the XML declaration itself and replaces any existing file.
                xml.Save(xmlFile);
            }
            catch (Exception e)
            {
                DebugView.Out(e.Message + Environment.NewLine + e.StackTrace);                
            }
        }

        public void CreateViews()
        {            
            SaveViewList(null);            
        }
    }
}
