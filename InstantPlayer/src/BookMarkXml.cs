/*
 * Maps a list of BookMark objects to and from an XML file whose path Init derives from the server
 * IP and live port, so Init must run before the other methods. Loading returns null when the file
 * is missing or cannot be loaded. Saving rewrites the whole file from the given list, and
 * DeleteFile removes it. Errors caught here are logged through DebugView and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.IO;
using System.Linq;

namespace InstantPlay
{
    /// <summary>
    /// Keeps one server's bookmarks as BookMark elements under a BookMarks root, in bookmark.xml
    /// beside that server's camera list (Remote\&lt;server IP&gt;_&lt;live port&gt;\).
    /// </summary>
    public class BookMarkXml
    {
        private String xmlFile;

        public void Init(String serverIp, uint livePort)
        {
            // Only the IP and port vary in the path, so each server keeps its own file; nothing
            // here creates the folder.
            xmlFile = @"C:\ProgramData\\NVR" + @"\Remote\" + serverIp + "_" + livePort.ToString() + @"\bookmark.xml";
        }

        public IEnumerable<BookMark> LoadBookMarkList()
        {
            try
            {
                // A missing file gives null rather than an empty sequence, so callers must check
                // for null.
                if (!File.Exists(xmlFile))
                    return null;

                XElement doc = XElement.Load(xmlFile);
                if (doc == null)
                    return null;

                // The query is lazy: elements become BookMarks only when the result is enumerated,
                // so a missing or malformed Index, CameraNo or Time element throws then, in the
                // caller, not inside this try.
                var data = from bm in doc.Elements("BookMark")
                           select new BookMark((int)bm.Element("Index"), (int)bm.Element("CameraNo"), (string)bm.Element("Name"), (DateTime)bm.Element("Time"))
                           {
                               // An absent Comment element reads as null; Save writes null as
                               // empty text, so after a round trip it comes back as "".
                               Comment = (string)bm.Element("Comment")
                           };

                return data;
            }
            catch (Exception e)
            {
                DebugView.Out(e.Message + Environment.NewLine + e.StackTrace);
            }
            return null;
        }

        public void SaveBookMarkList(List<BookMark> bmList)
        {
            try
            {
                // A null or empty list still saves an empty BookMarks root, which replaces
                // whatever the file held.
                XElement xml = new XElement("BookMarks");
                if (bmList != null && bmList.Count > 0)
                {
                    XElement v;
                    foreach (BookMark item in bmList)
                    {
                        // Time is written in XML date format, which the DateTime cast in
                        // LoadBookMarkList reads back.
                        v = new XElement("BookMark",
                                       new XElement("Index", item.Index),
                                       new XElement("CameraNo", item.CameraNo),
                                       new XElement("Name", item.Name),
                                       new XElement("Comment", item.Comment ?? ""),
                                       new XElement("Time", item.tmBookMark)
                                        );
                        xml.Add(v);
                    }
                }
                // Save overwrites the file in full; if it fails, for example because the folder is
                // missing, the error is only logged.
                xml.Save(xmlFile);
            }
            catch (Exception e)
            {
                DebugView.Out(e.Message + Environment.NewLine + e.StackTrace);
            }
        }

        public void DeleteFile()
        {
            try
            {
                // An absent file is skipped, so calling this twice does no harm.
                if (File.Exists(xmlFile))
                    File.Delete(xmlFile);
            }
            catch (Exception e)
            {
                DebugView.Out(e.Message + Environment.NewLine + e.StackTrace);
            }
        }
    }
}
