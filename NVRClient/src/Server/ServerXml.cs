/*
 * Keeps a per-user server list on disk as an encrypted .dat file, with a plain XML file that
 * exists only while the list is being read or written. Init sets both paths and an empty list, and
 * must run before anything else. LoadServerList turns the .dat into XML and then into Server
 * objects; SaveServerList does the reverse and backs up the result. createLocalServer seeds a
 * loopback entry whose port comes from GetNvrServerPort, which reads the NVR web system settings.
 * Errors are logged through DebugView rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace NVRClient.Server
{
    class ServerXml
    {
        //local servers
        public List<Server> serverList;

        public string xmlFile; //서버 리스트 파일
        public string datFile; //서버 암호화 파일

        public void Init(string userID)
        {
            // Both names carry the user ID, so "u1" gives ServerList_u1.xml and ServerList_u1.dat
            // in the same folder, and each user keeps a separate list.
            xmlFile = string.Format("C:\\ProgramData\\NVR\\Remote\\ServerList_{0}.xml", userID);
            datFile = string.Format("C:\\ProgramData\\NVR\\Remote\\ServerList_{0}.dat", userID);

            serverList = new List<Server>();
        }

        public IEnumerable<Server> LoadServerList()
        {
            IEnumerable<Server> servers = null;

            try
            {
                Crypto.MakeCrypto("D", datFile, xmlFile);

                XElement doc = XElement.Load(xmlFile);
                // Deleting the file here is safe because the whole tree is already held in doc.
                File.Delete(xmlFile);   // 복호화한 평문 파일은 남기지 않는다
                if (null == doc)
                {
                    return null;
                }

                // The query is deferred, so elements are read and Port and AutoConnect are parsed
                // only when the caller enumerates it. A missing element or an unparsable value
                // therefore throws there, outside this catch.
                servers = from s in doc.Elements("Server")
                          select new Server
                          {
                              Name = s.Element("Name").Value,
                              IP = s.Element("IP").Value,
                              Port = uint.Parse(s.Element("Port").Value),
                              ServerID = s.Element("ServerID").Value,
                              ServerPW = s.Element("ServerPW").Value,
                              bAutoConnect = bool.Parse(s.Element("AutoConnect").Value),
                          };
            }
            catch (Exception e)
            {
                DebugView.Out(e.Message + Environment.NewLine + e.StackTrace);
                // Any failure to decrypt or load gives null, so callers must handle null as well
                // as an empty sequence.
                return null;
            }
            return servers;
        }

        /// <summary>
        /// The order is fixed. The plain XML is written first, then encrypted into the .dat and
        /// deleted, and only then is the .dat backed up. Errors are logged, not thrown.
        /// </summary>
        public void SaveServerList(List<Server> sList)
        {
            try
            {
                XElement xServers = new XElement("Servers");

                //서버리스트 저장
                foreach (Server s in sList)
                {
                    // The element names must match those read in LoadServerList, and AutoConnect
                    // is written as the bool's text so that bool.Parse can read it back.
                    XElement xServer = new XElement("Server",
                                  new XElement("Name", s.Name),
                                  new XElement("IP", s.IP),
                                  new XElement("Port", s.Port.ToString()),
                                  new XElement("ServerID", s.ServerID),
                                  new XElement("ServerPW", s.ServerPW),
                                  new XElement("AutoConnect", s.bAutoConnect));
                    xServers.Add(xServer);
                }
                xServers.Save(xmlFile);    //xml파일 생성 및 저장

                Crypto.MakeCrypto("E", xmlFile, datFile);//서버 리스트 암호화
                File.Delete(xmlFile);   // 암호화 후 평문 파일 삭제

                //설정 백업
                if (Program.mainWnd != null)
                {
                    // Only the encrypted file is backed up, after the plain one is gone.
                    Program.mainWnd.backupSetupFile(datFile, true);
                }
            }
            catch (Exception e)
            {
                DebugView.Out(e.Message + Environment.NewLine + e.StackTrace);
            }
        }

        public void createLocalServer()
        {
            DebugView.Out("create Default LocalServer Info................");
            Server localServer = new Server();
            localServer.Name = Program.mainWnd.mainServer;
            localServer.IP = "127.0.0.1";
            localServer.Port = 7500;
            localServer.ServerID = "root";
            localServer.ServerPW = "admin";
            localServer.bAutoConnect = true;

            // This replaces the 7500 set above with the configured port, and GetNvrServerPort
            // itself falls back to 7500.
            localServer.Port = GetNvrServerPort();

            serverList.Add(localServer);
            // The whole list is saved, so any entries already in serverList are written along with
            // the new one.
            SaveServerList(serverList);
        }

        public uint GetNvrServerPort()
        {
            string file = "C:\\ProgramData\\NVR\\Web\\xml\\system.xml";
            uint Port = 7500;

            if (!File.Exists(file))
            {
                return Port;
            }

            try
            {
                XElement xSystem = XElement.Load(file);
                if (null == xSystem)
                {
                    return Port;
                }


                //NVRServer 포트
                Port = Convert.ToUInt32(xSystem.Element("NVRServer") == null ? "false" : xSystem.Element("NVRServer").Value);
            }
            catch (Exception e)
            {
                DebugView.Out(e.Message + Environment.NewLine + e.StackTrace);
                return Port;
            }
            return Port;
        }
    }
}
