/*
 * Keeps the client's user accounts and their permissions in a .dat file, passing through a
 * temporary XML file on each load and save. Loading has Crypto turn the .dat file into the XML
 * file, maps each ClientUser element to a UserAuthority and deletes the XML file. Saving writes
 * the XML, has Crypto produce the .dat from it and deletes the XML again. Each user's server list
 * is stored as one SERVERINFO string of records separated by semicolons, with fields separated by
 * commas. ConvertServerArgs parses that string into ServerAccounts, and saving rebuilds it from
 * them. createUserList appends a default administrator to cliUsers and saves the whole list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace NVRClient
{
    class UserAuthorityXml
    {        
        /// <summary>
        /// Working list that createUserList appends to and saves. LoadClientUserList returns its
        /// result without storing it here.
        /// </summary>
        public List<UserAuthority> cliUsers;

        /// <summary>
        /// Temporary XML form of datFile, written and removed within a single load or save.
        /// </summary>
        string xmlFile;
        string datFile;

        public UserAuthorityXml()
        {
            Init();
        }

        /// <summary>
        /// Also called to recover a null cliUsers. It replaces the list with an empty one, so any
        /// users already held are dropped.
        /// </summary>
        public void Init()
        {
            xmlFile = "C:\\ProgramData\\NVR\\Remote\\ClientUsers.xml";
            datFile = "C:\\ProgramData\\NVR\\Remote\\ClientUsers.dat";
            
            cliUsers = new List<UserAuthority>();
        }
        /// <summary>
        /// Returns null when the .dat file is absent or when converting or loading it throws, so
        /// callers cannot tell a missing file from an unreadable one.
        /// </summary>
        public IEnumerable<UserAuthority> LoadClientUserList()
        {
            IEnumerable<UserAuthority> lst = null;            

            if (File.Exists(datFile) == false)
            {
                return null;
            }

            try
            {
                Crypto.MakeCrypto("D", datFile, xmlFile);

                XElement xmlLoad = XElement.Load(xmlFile);

                if (xmlLoad == null)
                    return null;

                // The query is lazy and reads the in-memory XElement only when the caller
                // enumerates it. So a missing required element, or text that is not a boolean or
                // number, throws there, outside this try. Each enumeration also builds fresh
                // UserAuthority objects.
                lst = from s in xmlLoad.Elements("ClientUser")
                      select new UserAuthority
                      {
                          // Every element except LOGDELETE and LOGSAVEDDAYS must be present. A
                          // user without LOGDELETE loads with it enabled, without LOGSAVEDDAYS with 0.
                          ID = s.Element("ID").Value,
                          PW = s.Element("PW").Value,
                          Emap = Convert.ToBoolean(s.Element("EMAP").Value),
                          ViewGroup = Convert.ToBoolean(s.Element("VIEWGROUP").Value),
                          ServerMgr = Convert.ToBoolean(s.Element("SERVERMGR").Value),
                          PTZ = Convert.ToBoolean(s.Element("PTZ").Value),
                          Search = Convert.ToBoolean(s.Element("SEARCH").Value),
                          SetupGeneral = Convert.ToBoolean(s.Element("SETUPGENERAL").Value),
                          SetupUser = Convert.ToBoolean(s.Element("SETUPUSER").Value),
                          EventViewer = Convert.ToBoolean(s.Element("EVENTVIEWER").Value),
                          EventList = Convert.ToBoolean(s.Element("EVENTLIST").Value),
                          AutoLogin = Convert.ToBoolean(s.Element("AUTOLOGIN").Value),
                          ServInfo = s.Element("SERVERINFO").Value,
                          LogDelete = Convert.ToBoolean(s.Element("LOGDELETE") == null ? "true" : s.Element("LOGDELETE").Value),
                          LogSavedDays = Convert.ToInt32(s.Element("LOGSAVEDDAYS") == null ? "0" : s.Element("LOGSAVEDDAYS").Value),
                      };
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                return null;
            }
            // Deleting here does not affect the pending query, which reads the already loaded
            // XElement rather than the file.
            File.Delete(xmlFile);
            return lst;
        }

        //사용자 계정 정보 파일 저장
        public void SaveClientUserList(List<UserAuthority> sList)
        {
            try
            {
                XElement root = new XElement("ClientUsers");

                foreach (var uAuth in sList)
                {
                    // ServInfo is rebuilt from ServerAccounts, so the account list is what gets
                    // saved. A loaded user has only ServInfo, which is parsed into the accounts
                    // first.
                    if (uAuth.ServerAccounts == null)
                        ConvertServerArgs(uAuth);
                    // Cleared first so the concatenation below does not append to the old string.
                    // An account parsed with only four or five fields is never added to
                    // ServerAccounts, so it drops out of ServInfo here. A user whose ServInfo and
                    // ServerAccounts are both null makes this loop throw, and nothing is written.
                    uAuth.ServInfo = "";
                    foreach (var serverInfo in uAuth.ServerAccounts)
                    {
                        uAuth.ServInfo += serverInfo.ToString();
                    }

                    XElement node = new XElement("ClientUser",
                       new XElement("ID", uAuth.ID),
                       new XElement("PW", uAuth.PW),
                       new XElement("EMAP", uAuth.Emap.ToString()),
                       new XElement("VIEWGROUP", uAuth.ViewGroup.ToString()),
                       new XElement("SERVERMGR", uAuth.ServerMgr.ToString()),
                       new XElement("PTZ", uAuth.PTZ.ToString()),
                       new XElement("SEARCH", uAuth.Search.ToString()),
                       new XElement("SETUPGENERAL", uAuth.SetupGeneral.ToString()),
                       new XElement("SETUPUSER", uAuth.SetupUser.ToString()),
                       new XElement("EVENTVIEWER", uAuth.EventViewer.ToString()),
                       new XElement("EVENTLIST", uAuth.EventList.ToString()),
                       new XElement("AUTOLOGIN", uAuth.AutoLogin.ToString()),
                       new XElement("LOGDELETE", uAuth.LogDelete.ToString()),
                       new XElement("LOGSAVEDDAYS", uAuth.LogSavedDays.ToString()),
                       new XElement("SERVERINFO", uAuth.ServInfo)
                       );
                    root.Add(node);
                }

                // The XML is only an intermediate: Crypto writes the .dat from it, and it is then
                // deleted.
                root.Save(xmlFile);
                Crypto.MakeCrypto("E", xmlFile, datFile);
                File.Delete(xmlFile);
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the caller gets no sign of a failed save.
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        //디폴트 권한 정보 생성
        public void createUserList()
        {
            try
            {
                UserAuthority ua = new UserAuthority();
                ua.ID = "root";
                ua.PW = "admin";
                ua.Emap = true;
                ua.ViewGroup = true;
                ua.ServerMgr = true;
                ua.PTZ = true;
                ua.Search = true;
                ua.SetupUser = true;
                ua.SetupGeneral = true;
                ua.EventViewer = true;
                ua.EventList = true;
                ua.AutoLogin = true;

                // 부모 NVRClient를 통해 현재 기본 권한 계정으로 로그인 될 서버주소(mainServer)에 접속 가능한 설정으로 수정.
                if (Program.mainWnd != null && Program.mainWnd.mainServer != null)
                {
                    ua.ServInfo = Program.mainWnd.mainServer + ",true,root,admin,127.0.0.1,7500;";
                }
                else {
                    ua.ServInfo = "LocalServer,true,root,admin,127.0.0.1,7500;";
                }

                ua.LogDelete = true;
                ua.LogSavedDays = 30;

                // 계정 추가가 아닌 기본 관리자 계정 생성 시에만 서버 정보 형식 변경.
                ConvertServerArgs(ua);

                if (cliUsers == null)
                {
                    Init();
                }

                // The default user is added to whatever cliUsers already holds, and the whole list
                // is passed to SaveClientUserList.
                cliUsers.Add(ua);
                SaveClientUserList(cliUsers);
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);

            }

        }

        /// <summary>
        /// Records are split on ';' and fields on ','. A record must have at least six fields, read
        /// as Name, Use, ID, PW, IP and Port, to be added. Shorter ones are skipped, including the
        /// empty piece after a trailing ';'. Use must read True or False in any case and Port must
        /// be an integer, or Convert throws to the caller.
        /// </summary>
        private void ConvertServerArgs(UserAuthority ua)
        {
            // A null ServInfo leaves ServerAccounts untouched, and it may still be null.
            if (ua.ServInfo == null)
            {
                return;
            }

            if (ua.ServerAccounts == null)
            {
                ua.ServerAccounts = new List<ServerAccount>();
            }

            // Cleared so repeated calls replace the accounts rather than duplicate them.
            ua.ServerAccounts.Clear();

            string[] serverArgs = ua.ServInfo.Split(new char[] { ';' });
            foreach (var account in serverArgs)
            {
                string[] accountArgs = account.Split(new char[] { ',' });
                if (accountArgs.Length >= 4)
                {
                    ServerAccount serverAccount = new ServerAccount();
                    serverAccount.Name = accountArgs[0];
                    serverAccount.Use = Convert.ToBoolean(accountArgs[1]);
                    serverAccount.ID = accountArgs[2];
                    serverAccount.PW = accountArgs[3];

                    if (accountArgs.Length >= 6)
                    {
                        serverAccount.IP = accountArgs[4];
                        serverAccount.Port = Convert.ToInt32(accountArgs[5]);
                        ua.ServerAccounts.Add(serverAccount);
                    }
                    
                }
            }
        }
    }
}
