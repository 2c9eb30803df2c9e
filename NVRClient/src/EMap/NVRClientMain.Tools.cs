using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using NVRClient.EMap;

namespace NVRClient
{
    /// <summary>
    /// 메인 화면의 도구: PTZ commands relayed to the camera's server, the e-map (emap.dll through
    /// EMapCtrl), the event viewer and the search (InstantPlayer in remote mode), each shown by the
    /// user's right (Emap, EventViewer, Search).
    /// </summary>
    public partial class NVRClientMain
    {
        /// <summary>
        /// The e-map's folder: it reads its device list (devices.txt: server, camera No and name
        /// separated by tabs, one camera a line) from here.
        /// </summary>
        public string NVRCLIENT_EMAPPATH = "C:\\ProgramData\\NVR\\NVRClient\\EMap\\";
        ToolStripButton btnEMap, btnEventViewer, btnSearch;
        Camera focusedCamera;

        void InitializeTools()
        {
            btnEMap = new ToolStripButton("E-Map", null, delegate { ShowEMap(!emapCtrl.bShow); });
            btnEventViewer = new ToolStripButton("Event Viewer", null, delegate { EventViewer.ShowEventViewer(); });
            btnSearch = new ToolStripButton("Search", null, delegate { StartSearch(focusedCamera); });
            toolMenu.Items.Insert(toolMenu.Items.IndexOf(btnServerMgr), btnSearch);
            toolMenu.Items.Insert(toolMenu.Items.IndexOf(btnServerMgr), btnEventViewer);
            toolMenu.Items.Insert(toolMenu.Items.IndexOf(btnServerMgr), btnEMap);

            ptzControl.Event_SendPtzCommand += new EventHandler(ptzControl_Event_SendPtzCommand);
            displayLive.Event_FocusCamera += delegate(object sender, EventArgs e) { SetFocusedCamera((Camera)sender); };
            treeServer.NodeMouseDoubleClick += delegate(object sender, TreeNodeMouseClickEventArgs e) { SetFocusedCamera(e.Node.Tag as Camera); };
            this.Move += delegate { if (emapCtrl.bShow) EMapCtrl.MoveDlg(); };
            this.FormClosing += delegate { CloseEMap(); };
        }

        void ApplyToolRights()
        {
            btnEMap.Visible = loginUser.Emap;
            btnEventViewer.Visible = loginUser.EventViewer;
            btnSearch.Visible = loginUser.Search;
        }

        /// <summary>
        /// The PTZ page's command goes to the camera's server, which hands it to the camera.
        /// </summary>
        void ptzControl_Event_SendPtzCommand(object sender, EventArgs e)
        {
            PtzCmdEventArgs arg = (PtzCmdEventArgs)e;
            netCmd.Send_RelayCommand(arg.cam.server, ((int)NVRClient_RelayCmd.NVRCLIENT_RELAYCMD_PTZ).ToString() + arg.cam.No.ToString("00") + arg.Command);
        }

        /// <summary>
        /// The camera clicked on the live panel or double-clicked in the tree: the one Search plays
        /// and the e-map shows.
        /// </summary>
        void SetFocusedCamera(Camera c)
        {
            if (c == null)
                return;
            focusedCamera = c;
            if (emapCtrl.bReady)
            {
                emapCtrl.cameraNo = c.No;
                emapCtrl.cameraName = c.Name;
                emapCtrl.bChangedCamera = true;
                emapCtrl.serverName = c.server.Name;
            }
        }

        /// <summary>
        /// Shows or hides the e-map, creating it the first time with the cameras of every server.
        /// </summary>
        public void ShowEMap(bool bShow)
        {
            if (loginUser == null || !loginUser.Emap)
                return;
            if (!emapCtrl.bReady)
            {
                Directory.CreateDirectory(NVRCLIENT_EMAPPATH);
                EMapCtrl.CreateEMap(this.Handle, NVRCLIENT_EMAPPATH);
                EMapCtrl.SetAuthority(1);
                emapCtrl.bReady = true;
                LoadEMapDevices();
                SetFocusedCamera(focusedCamera);
            }
            emapCtrl.bShow = bShow;
            EMapCtrl.ShowEMap(bShow ? 1 : 0);
            if (bShow)
                EMapCtrl.MoveDlg();
        }

        /// <summary>
        /// Writes the cameras of every server into the e-map's device list and has it read again.
        /// </summary>
        void LoadEMapDevices()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Camera c in GetAllCameras())
                sb.AppendFormat("{0}\t{1}\t{2}\r\n", c.server.Name, c.No, c.Name);
            File.WriteAllText(NVRCLIENT_EMAPPATH + "devices.txt", sb.ToString());
            EMapCtrl.LoadDeviceInfo();
        }

        void CloseEMap()
        {
            if (!emapCtrl.bReady)
                return;
            emapCtrl.bReady = false;
            emapCtrl.bShow = false;
            emapCtrl.serverName = null;
            EMapCtrl.ShowEMap(0);
            EMapCtrl.DestroyEMap();
        }

        /// <summary>
        /// Starts InstantPlayer on the camera's recordings, through its server: beside this program
        /// when installed, else in the build tree.
        /// </summary>
        public Process StartSearch(Camera c)
        {
            if (c == null || loginUser == null || !loginUser.Search)
                return null;
            string exe = Path.Combine(Application.StartupPath, "InstantPlayer.exe");
            if (!File.Exists(exe))
                exe = Path.GetFullPath(Path.Combine(Application.StartupPath, "../../../../InstantPlayer/bin/Debug/net48/InstantPlayer.exe"));
            string args = string.Format("Remote {0} {1} {2} {3} {4}", c.No, c.server.IP, c.server.Port, this.Left + 40, this.Top + 40);
            DebugView.Out("Search: " + exe + " " + args);
            try
            {
                return Process.Start(exe, args);
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
                return null;
            }
        }
    }
}
