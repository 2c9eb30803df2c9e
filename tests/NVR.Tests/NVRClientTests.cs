/*
 * Tests the client's main window apart from the setup pages: first-start defaults, permission
 * checks, the encrypted user and server-list files, general settings, and the live connection to
 * the NvrServer process. Each test runs in its own RunFolder with files from NvrFiles. State
 * passes between two NVRClientMain instances only through the files they save, so each read-back
 * test disposes the first window before it creates the second. The recorder port is fixed here,
 * and expected strings and folder names contain it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using NVRClient;
using Xunit;
using static NVR.Tests.TestKit;

namespace NVR.Tests
{
    /// <summary>
    /// NVRClient's main window in a run folder: its users, rights and server lists in the encrypted
    /// files, and its connection to the NVR stand-in (stubs/NvrServer) started in the same folder.
    /// Ports are set in the folder's system.xml and upnp.xml, apart from the defaults.
    /// </summary>
    public class NVRClientTests
    {
        const string Xml = @"C:\ProgramData\NVR\Web\xml\";
        /// <summary>
        /// Folder for the client's own files: ClientUsers.dat, ServerList_&lt;user&gt;.dat, the
        /// per-server copies and LastScreen.xml's neighbours.
        /// </summary>
        const string Remote = @"C:\ProgramData\NVR\Remote\";
        /// <summary>
        /// Appears literally as 37621 in expected strings and paths below, so the two must change
        /// together.
        /// </summary>
        const int Port = 37621;

        /// <summary>
        /// xunit runs a shadow copy of the assemblies, and Mono looks for the native stand-ins
        /// beside NVRClient.exe: they are copied there.
        /// </summary>
        static NVRClientTests()
        {
            Assembly client = typeof(NVRClientMain).Assembly;
            foreach (string lib in new[] { "libNetRS.so", "libAUDIO.so" })
            {
                // Copied from the build folder beside the running NVRClient.exe, and only when it
                // is missing.
                string to = Path.Combine(Path.GetDirectoryName(client.Location), lib);
                if (!File.Exists(to))
                    File.Copy(Path.Combine(Path.GetDirectoryName(new Uri(client.CodeBase).LocalPath), lib), to);
            }
        }

        static void NvrFiles()
        {
            // Only the version and the two server ports; the local server entry takes its port
            // from NVRServer.
            new XElement("system", new XElement("VerInfo", "1.0.0"), new XElement("NVRServer", Port), new XElement("MediaServer", Port + 2)).Save(Xml + "system.xml");
            new XElement("upnp", new XElement("SsdpPort", Port + 3), new XElement("HttpPort", Port + 4)).Save("upnp.xml");
            new XElement("User", new XElement("UserData", new XElement("ID", "root"), new XElement("PW", "admin"))).Save(Xml + "user.xml");
            // Two cameras, channels 1 and 2, on ports 8081 and 8082.
            new XElement("devices",
                new[] { "Front Door", "Parking" }.Select((name, i) => new XElement("device",
                    new XElement("ChNo", i + 1), new XElement("CamName", name), new XElement("CamAddr", "127.0.0.1"), new XElement("CamMacAddress", ""),
                    new XElement("CamPort", 8081 + i), new XElement("CamDesc", ""), new XElement("CamManufacture", ""), new XElement("CamModel", "SIM"),
                    new XElement("CamVideoType", ""), new XElement("CamProtocol", ""), new XElement("UserID", ""), new XElement("UserPW", "")))).Save(Xml + "device.xml");
        }

        [Fact]
        public void FirstStartCreatesRootWithAllRightsAndLocalServerFromSystemXml()
        {
            using (new RunFolder())
            {
                NvrFiles();
                using (NVRClientMain main = new NVRClientMain())
                {
                    // The run folder has no client user file, so this root/admin user comes from
                    // the client's first start.
                    UserAuthority root = main.FindUser("root", "admin");
                    Assert.NotNull(root);
                    Assert.Null(main.FindUser("root", "wrong"));
                    Assert.True(root.AutoLogin && root.PTZ && root.ServerMgr && root.SetupUser);
                    // Root is the auto-login user, so Login needs no dialog.
                    Assert.True(main.Login());      // the auto-login user: no dialog

                    // The single server is built from system.xml's NVRServer port with root/admin
                    // and auto-connect on.
                    NVRClient.Server.Server local = main.serverList.Single();
                    Assert.Equal(new object[] { "LocalServer", "127.0.0.1", (uint)Port, "root", "admin", true },
                        new object[] { local.Name, local.IP, local.Port, local.ServerID, local.ServerPW, local.bAutoConnect });

                    // PTZ needs the client user's right and, once known, the recorder user's.
                    Assert.True(main.CheckPermissionServer(local, (int)NVRClient_UserRight.NVRCLIENT_USERRIGHT_PTZ_CAMERA));
                    local.ServerID = "guest";
                    local.UserData = new USER_DATA();
                    // For another recorder user, the fresh USER_DATA has m_bPTZ unset, so the
                    // check fails until that flag is set.
                    Assert.False(main.CheckPermissionServer(local, (int)NVRClient_UserRight.NVRCLIENT_USERRIGHT_PTZ_CAMERA));
                    local.UserData.leftTabCheck.m_bPTZ = true;
                    Assert.True(main.CheckPermissionServer(local, (int)NVRClient_UserRight.NVRCLIENT_USERRIGHT_PTZ_CAMERA));
                    // Once the client user loses PTZ, the recorder user's right alone does not
                    // pass.
                    root.PTZ = false;
                    Assert.False(main.CheckPermissionServer(local, (int)NVRClient_UserRight.NVRCLIENT_USERRIGHT_PTZ_CAMERA));
                }
            }
        }

        [Fact]
        public void UsersAndServerListsComeBackFromTheirEncryptedFiles()
        {
            using (new RunFolder())
            {
                NvrFiles();
                using (NVRClientMain main = new NVRClientMain())
                {
                    // Logging root in first makes SaveServerList write root's file,
                    // ServerList_root.dat.
                    main.SetLoginUser(main.FindUser("root", "admin"));
                    main.serverList.Add(new NVRClient.Server.Server { Name = "Second", IP = "127.0.0.1", Port = 7600, ServerID = "op", ServerPW = "pw", bAutoConnect = false });
                    main.SaveServerList();

                    UserAuthority root = main.userList.Single();
                    root.PTZ = false;
                    root.AutoLogin = false;
                    root.LogSavedDays = 7;
                    // "Short,true,x;" has only three fields, so it is dropped when the file is
                    // read back.
                    main.userList.Add(new UserAuthority { ID = "guest", PW = "1234", Search = true, ServInfo = "Second,true,op,pw,127.0.0.1,7600;Short,true,x;" });
                    main.SaveClientUserList();
                }
                // The saved files hold no plain XML tags, while the plain paths are not left on
                // disk.
                Assert.DoesNotContain("<ClientUsers>", File.ReadAllText(Remote + "ClientUsers.dat"));
                Assert.DoesNotContain("<Servers>", File.ReadAllText(Remote + "ServerList_root.dat"));
                Assert.False(File.Exists(Remote + "ServerList_root.xml"));   // no plain copy beside it

                using (NVRClientMain main = new NVRClientMain())
                {
                    UserAuthority root = main.FindUser("root", "admin");
                    UserAuthority guest = main.FindUser("guest", "1234");
                    Assert.False(root.PTZ || root.AutoLogin);
                    Assert.True(root.ServerMgr);
                    Assert.Equal(7, root.LogSavedDays);
                    // Each account keeps name, use, ID, PW, IP and port; one of fewer fields is dropped.
                    Assert.Equal("LocalServer,True,root,admin,127.0.0.1,7500;", root.ServInfo);
                    Assert.Equal("Second,True,op,pw,127.0.0.1,7600;", guest.ServInfo);
                    Assert.True(guest.Search && !guest.PTZ);

                    main.SetLoginUser(root);
                    // Each server's string form is its name, IP, port and ID; the password and
                    // auto-connect are checked on their own.
                    Assert.Equal("LocalServer,127.0.0.1,37621,root|Second,127.0.0.1,7600,op", string.Join("|", main.serverList));
                    Assert.Equal("pw", main.serverList[1].ServerPW);
                    Assert.False(main.serverList[1].bAutoConnect);
                    Assert.False(File.Exists(Remote + "ServerList_root.xml"));
                }
            }
        }

        /// <summary>
        /// First match of a recursive search by name; it throws when nothing matches.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void GeneralSettingsSaveAutoLoginUserAndLogRetention()
        {
            using (new RunFolder())
            {
                NvrFiles();
                using (NVRClientMain main = new NVRClientMain())
                {
                    main.Login();
                    main.userList.Add(new UserAuthority { ID = "guest", PW = "1234", ServInfo = "" });
                    // The ClientGeneral control is found as the parent of its panelGeneral.
                    ClientGeneral general = main.Controls.Find("panelGeneral", true)[0].Parent as ClientGeneral;
                    // Initialize fills the combos, including the guest just added to userList.
                    general.Initialize();
                    Find<ComboBox>(general, "cbAutoLoginUser").SelectedItem = "guest";
                    Find<CheckBox>(general, "ckLogDelete").Checked = false;
                    Find<ComboBox>(general, "cbSavedDays").SelectedItem = "7";
                    // The private Apply handler saves the settings, which the second window then
                    // reads back.
                    typeof(ClientGeneral).GetMethod("btnApply_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(general, new object[] { null, EventArgs.Empty });
                }
                using (NVRClientMain main = new NVRClientMain())
                {
                    Assert.False(main.setup.LogDelete);
                    Assert.Equal(7, main.setup.LogSavedDays);
                    // Guest is now the only auto-login user; root has lost the flag.
                    Assert.Equal("guest", main.userList.Single(u => u.AutoLogin).ID);
                }
            }
        }

        [Fact]
        public void ConnectsToTheNvrListsItsCamerasAndReconnects()
        {
            using (new RunFolder())
            {
                NvrFiles();
                Process nvr = StartNvr();
                NVRClientMain main = null;
                try
                {
                    // Gives the started process time before the client is created and connects.
                    Thread.Sleep(1500);
                    main = new NVRClientMain();
                    Assert.True(main.Login());
                    main.Show();
                    NVRClient.Server.Server local = main.serverList.Single();

                    Assert.True(WaitFor(() => local.cameras != null && local.cameras.Count == 2, 15));
                    // The client keeps a copy of the recorder's device.xml in a folder named by
                    // the server's address and port.
                    Assert.True(File.Exists(@"C:\ProgramData\\NVR\Remote\127.0.0.1_37621\device.xml"));
                    Camera door = main.GetCameraByServerByNo("LocalServer", 1);
                    // Door is channel 1, on port 8081, at display position 0, and linked to the
                    // local server object.
                    Assert.Equal(new object[] { "Front Door", "127.0.0.1", 8081, 0, local }, new object[] { door.Name, door.Ip, door.Port, door.DisplayPos, door.server });
                    // Lookup by name returns the same Camera object as the server's list.
                    Assert.Same(local.cameras[1], main.GetCameraByServer("LocalServer", "Parking"));

                    // A server that stops is disconnected, and connects again when it is back.
                    main.netCmd.ReconnectInterval = 1;
                    Stop(nvr);
                    Assert.True(WaitFor(() => !local.bConnected, 10));
                    nvr = StartNvr();
                    Assert.True(WaitFor(() => local.bConnected, 15));
                }
                finally
                {
                    if (main != null)
                        main.Close();
                    // Runs even after a failure, so the process does not outlive the test.
                    Stop(nvr);
                }
                // Closing the window writes LastScreen.xml, which must hold an entry for
                // LocalServer's cameras.
                Assert.Contains("LocalServer:2:1,", File.ReadAllText(@"C:\ProgramData\\NVR\NVRClient\LastScreen.xml"));
            }
        }
    }
}
