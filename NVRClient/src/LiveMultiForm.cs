/*
 * Hosts a single DisplayLive control that fills the form and shows live video for a chosen set of
 * cameras. Each SetInfo variant first sets DisplayPos2nd to -1 on the previously selected cameras.
 * It then numbers the new selection from 0, passes the NetCmd and the list to the control, starts
 * live display and sets Ready. A full-screen request from the control saves the form's bounds and
 * maximizes it, while the return to Normal is deferred to the timer tick through bRestorePos. On
 * closing, connected servers get SecondMask 0 and a channel-select command, and the control is
 * shut down and disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace NVRClient
{
    public partial class LiveMultiForm : Form
    {
        // 选中的摄像头
        private List<Camera> SelectedCameras;
        /// <summary>
        /// Still null when the constructor runs, so the check always passes there and one control
        /// is created per form.
        /// </summary>
        DisplayLive displayLive1; 

        // 切换大小用
        private bool bFullScreen = false;
        /// <summary>
        /// Location and size recorded at the moment full screen is entered.
        /// </summary>
        private Point restorePosition;
        private int restoreWidth;
        private int restoreHeight;
        /// <summary>
        /// Set when leaving full screen; timer1_Tick reads it, clears it and puts WindowState back
        /// to Normal.
        /// </summary>
        private bool bRestorePos;

        public LiveMultiForm()
        {
            InitializeComponent();

            if (displayLive1 == null)
            {
                displayLive1 = new DisplayLive(true);
                displayLive1.Dock = DockStyle.Fill;
                displayLive1.Event_FocusCamera += new EventHandler(displayLive1_Event_FocusCamera);
                displayLive1.Event_FullScreen += new EventHandler(displayLive1_Event_FullScreen);
            }

            // 记录选中
            SelectedCameras = new List<Camera>();
            Controls.Add(displayLive1);
        }


        /// <summary>
        /// The sender here is the requested full-screen state as a boxed bool, not the control, so
        /// anything else passed would make the cast throw. The form is hidden while its layout is
        /// suspended and its state changes, then laid out and shown again.
        /// </summary>
        private void displayLive1_Event_FullScreen(object sender, EventArgs e)
        {
            bFullScreen = (bool)sender;
            Hide();
            SuspendLayout();
            if (bFullScreen)
            {
                restorePosition = Location;
                restoreWidth = Width;
                restoreHeight = Height;
                WindowState = FormWindowState.Maximized;
            }
            else
            {
                // 由定时器延时后再进行复原
                bRestorePos = true;
            }
            ResumeLayout(true);
            PerformLayout();
            Show();
        }

        private void LiveMultiForm_Load(object sender, EventArgs e)
        {
            // Started at Load so that its ticks can apply a deferred restore from full screen.
            timer1.Start();
        }

        private void displayLive1_Event_FocusCamera(object sender, EventArgs e)
        {
        }

        // 需要指定 排序 列表
        // <summary>,<server>:<no>,<server>:<no>,...
        public void SetInfo(NVRClient.Live.View view, NetCmd netCmd)
        {
            // 第1步，退出原来选中的摄像头
            if (SelectedCameras != null && SelectedCameras.Count > 0)
            {
                foreach (Camera cam in SelectedCameras)
                {
                    cam.DisplayPos2nd = -1;
                }
                SelectedCameras.Clear();
            }

            // 第2步，根据view的设置增加摄像头
            String[] cams = view.Cameras.Split(',');
            int displayPos = 0;
            // Entries with two fields are looked up by server and name, for example "A:1" calls
            // GetCameraByServer("A", "1"). Entries with three or more fields use the first and
            // third, for example "A:x:3" calls GetCameraByServerByNo("A", 3). An entry is skipped
            // without using up a position if it has one field, if its number does not parse or if
            // no camera is found, so positions stay contiguous.
            foreach (String camStr in cams)
            {
                int camNo = -1;
                Camera cam = null;
                String[] camInfo = camStr.Split(':');
                if (camInfo.Length > 2)
                {
                    if (camInfo[0] == null || camInfo[2] == null)
                        continue;

                    if (int.TryParse(camInfo[2], out camNo))
                    {
                        cam = Program.mainWnd.GetCameraByServerByNo(camInfo[0], camNo);
                    }
                }
                else if (camInfo.Length == 2)
                {
                    if (camInfo[0] == null || camInfo[1] == null)
                        continue;

                    cam = Program.mainWnd.GetCameraByServer(camInfo[0], camInfo[1]);
                }

                if (cam != null)
                {
                    // The camera's server has its SecondMask reset to 0 before the camera takes
                    // its position.
                    cam.server.SecondMask = 0;
                    cam.DisplayPos2nd = displayPos;
                    displayPos++;

                    // 添加选中摄像头
                    SelectedCameras.Add(cam);
                }
            }

            // Ready is set only after the command, the camera list and live display are in place.
            displayLive1.SetNetCmd(netCmd);
            displayLive1.SetCameras(SelectedCameras);
            displayLive1.ShowLive(true);
            displayLive1.Ready = true;    // 允许 display_client 接收服务器返回的数据
        }

        // 需要指定 排序 列表
        public void SetInfoByCameras(NVRClient.Server.Server s, List<Camera> list, NetCmd netCmd)
        {
            // Returns before touching the old selection if the server has no cameras or the list
            // is empty; s is only checked here, not otherwise used.
            if (s == null || s.cameras == null || s.cameras.Count == 0 || list == null || list.Count == 0)
                return;

            // 第1步，退出原来选中的摄像头
            if (SelectedCameras != null && SelectedCameras.Count > 0)
            {
                foreach (Camera cam in SelectedCameras)
                {
                    cam.DisplayPos2nd = -1;
                }
                SelectedCameras.Clear();
            }

            // 第2步，添加摄像头
            {
                int displayPos = 0;
                // Positions follow list order, for example [c1, c2, c3] gets 0, 1, 2; a null item
                // would throw when its position is set.
                foreach (Camera cam in list)
                {
                    SelectedCameras.Add(cam);
                    cam.DisplayPos2nd = displayPos;
                    displayPos++;
                }
            }

            displayLive1.SetNetCmd(netCmd);
            displayLive1.SetCameras(SelectedCameras);
            displayLive1.ShowLive(true);
            displayLive1.Ready = true;    // 允许 display_client 接收服务器返回的数据
        }

        public void SetInfoByCamera(NVRClient.Server.Server s, Camera cam, NetCmd netCmd)
        {
            // Same flow as SetInfoByCameras for one camera, which always gets position 0.
            if (s == null || s.cameras == null || s.cameras.Count == 0 || cam == null)
                return;

            // 第1步，退出原来选中的摄像头
            if (SelectedCameras != null && SelectedCameras.Count > 0)
            {
                foreach (Camera c in SelectedCameras)
                {
                    c.DisplayPos2nd = -1;
                }
                SelectedCameras.Clear();
            }

            // 第2步，添加摄像头
            {
                cam.DisplayPos2nd = 0;
                SelectedCameras.Add(cam);
            }

            displayLive1.SetNetCmd(netCmd);
            displayLive1.SetCameras(SelectedCameras);
            displayLive1.ShowLive(true);
            displayLive1.Ready = true;    // 允许 display_client 接收服务器返回的数据
        }

        private void LiveMultiForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopped first so that a pending restore cannot change the window during shutdown.
            timer1.Stop();
            // 禁止 display_client 接收服务器返回的数据
            if (displayLive1 != null)
                displayLive1.Ready = false;

            try
            {
                // --------------------------------------------
                // 退出所有摄像头
                if (displayLive1.servList != null && displayLive1.servList.Count > 0)
                {
                    // Only connected servers in the control's servList get SecondMask 0 and a
                    // SendSelectChannel through the main window's netCmd. Every camera of such a
                    // server is set to -1, not just those selected here.
                    foreach (NVRClient.Server.Server s in displayLive1.servList)
                    {
                        if (s.bConnected)
                        {
                            s.SecondMask = 0;
                            Program.mainWnd.netCmd.SendSelectChannel(s);
                            foreach (Camera cam in s.cameras)
                            {
                                if (cam != null)
                                {
                                    cam.DisplayPos2nd = -1;
                                }
                            }
                        }
                    }
                }

                // Blocks the UI thread for 500 ms, then pumps pending window messages before the
                // control is torn down.
                System.Threading.Thread.Sleep(500);
                Application.DoEvents();

                if (displayLive1 != null)
                {
                    // The net command is detached before live display stops and the control is
                    // closed and disposed. Any exception in this block is only logged, and the
                    // form still closes because e.Cancel is never set.
                    displayLive1.SetNetCmd(null);
                    displayLive1.ShowLive(false);
                    displayLive1.Close();
                    displayLive1.Dispose();
                }
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        private void LiveMultiForm_Resize(object sender, EventArgs e)
        {
            // Tells the control whether its parent is minimized; every other window state clears
            // the flag.
            if (this.WindowState == FormWindowState.Minimized)
            {
                if (displayLive1 != null)
                    displayLive1.ParentFormMinimized = true;
            }
            else
            {
                if (displayLive1 != null)
                    displayLive1.ParentFormMinimized = false;
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The flag is cleared first, so only the first tick after leaving full screen restores
            // the window.
            if (bRestorePos)
            {
                bRestorePos = false;
                this.WindowState = FormWindowState.Normal;
            }
        }

        private void LiveMultiForm_SizeChanged(object sender, EventArgs e)
        {
        }

        private void LiveMultiForm_Activated(object sender, EventArgs e)
        {
            DebugView.Out("LiveMultiForm_Activated.......................");
        }
    }
}
