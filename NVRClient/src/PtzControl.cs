/*
 * A Windows Forms panel turns the user's clicks into PTZ camera control commands for one selected
 * camera. Pressing a direction, zoom, focus, iris or menu control sends a move command through
 * PanTiltCmd, and releasing it sends the matching stop command through PanTiltCmdStop; preset,
 * pattern, swing and group buttons and combo boxes send one-shot commands. The two handlers share
 * SelectedCamera, which SetSelectedCamera sets, and bMenuOn, which the menu On/Off buttons toggle
 * and which picks the menu variant of each move and stop command. Every command passes through
 * SendPtzCommand, which either issues an HTTP GET itself or hands the query part to subscribers of
 * Event_SendPtzCommand. While a control is held, its skin image is swapped for a pressed-state
 * picture and restored on release.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using RALLEBEX;
using NVRClient.Ptz;

namespace NVRClient
{
    /// <summary>
    /// PTZ控制器
    /// </summary>
    public partial class PtzControl : UserControl
    {
        /// <summary>
        /// Stored by SetCameras and never read by the handlers; only GetCamera searches a list of
        /// this kind.
        /// </summary>
        private List<Camera> cameras;
        /// <summary>
        /// Target of every command; stays null until SetSelectedCamera gets a non-null camera, and
        /// each handler returns early while it is null.
        /// </summary>
        private Camera SelectedCamera;

        /// <summary>
        /// Raised by SendPtzCommand when DirectSend is false, carrying the camera and the query
        /// string without its path.
        /// </summary>
        public event EventHandler Event_SendPtzCommand;
        /// <summary>
        /// When true, commands go straight out as HTTP GETs through htmlCmd instead of through
        /// Event_SendPtzCommand.
        /// </summary>
        public bool DirectSend { get; set; }

        public PtzControl()
        {
            InitializeComponent();
            DirectSend = false; // 默认不直接发送

            // Must be created before any command can be sent in direct mode, because
            // SendPtzCommand calls it without a null check.
            htmlCmd = new HtmlCmd();

            //Initialize the comboboxes.
            for (int i = 1; i <= 128; i++)
            {
                this.cbPtzPreset.Items.Add(i.ToString());
            }
            // Setting SelectedIndex can raise SelectedIndexChanged, which InitializeComponent has
            // already wired; PanTiltCmd then returns at once because no camera is selected yet, so
            // no command leaves during construction.
            this.cbPtzPreset.SelectedIndex = 0;

            // 初始化速度预设
            for (int i = 1; i <= 8; i++)
            {
                this.cbSwing.Items.Add(i.ToString());
            }
            this.cbSwing.SelectedIndex = 0;

            // 初始化运动轨迹
            for (int i = 1; i <= 4; i++)
            {
                this.cbPattern.Items.Add(i.ToString());
            }
            this.cbPattern.SelectedIndex = 0;

            // 初始化速度组
            for (int i = 1; i <= 8; i++)
            {
                this.cbGroup.Items.Add(i.ToString());
            }
            this.cbGroup.SelectedIndex = 0;

            // 初始化pan速度
            for (int i = 1; i <= 8; i++)
            {
                this.cbPanSpeed.Items.Add(i.ToString());
            }
            // Index 3 is the item "4", so the default pan speed sent by PanTiltCmd is 8 × 4 = 32.
            this.cbPanSpeed.SelectedIndex = 3;

            // 初始化tilt速度
            for (int i = 1; i <= 8; i++)
            {
                this.cbTiltSpeed.Items.Add(i.ToString());
            }
            this.cbTiltSpeed.SelectedIndex = 3;
        }

        /// <summary>
        /// 根据名字获取Camera对象
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="list">camera列表</param>
        /// <returns></returns>
        private Camera GetCamera(string name, List<Camera> list)
        {
            // A null or empty list gives null, the same as a name that matches nothing.
            if (list == null || list.Count == 0) {
                return null;
            }

            // A linear scan that returns the first camera whose Name is equal, so when names are
            // duplicated the earlier entry wins.
            foreach (Camera c in list)
            {
                if (c.Name == name)
                {
                    return c;
                }
            }
            return null;
        }


        /// <summary>
        /// 设置camera列表
        /// </summary>
        public void SetCameras(List<Camera> list) 
        {
            // Keeps the caller's list reference rather than a copy, so later changes to that list
            // show through here.
            cameras = list;
        }
        /// <summary>
        /// 设置选中的camera
        /// </summary>
        public void SetSelectedCamera(Camera c)
        {
            // A null camera is ignored and the previous selection stays in place.
            if (c == null)
            {
                return;
            }
            SelectedCamera = c;

            // A PTZ id of 0 is replaced by 1 on the caller's own Camera object, so every later
            // command carries id=1 or higher.
            if (SelectedCamera.PtzId == 0)
            {
                SelectedCamera.PtzId = 1;
            }
            if (Program.mainWnd != null)
            {
                // The relay payload is the request enum's integer text followed directly by the
                // camera number, with no separator between them. This is skipped when the main
                // window does not exist yet.
                Program.mainWnd.netCmd.Send_RelayCommand(SelectedCamera.server, ((int)NVRClient_RelayCmd.NVRCLIENT_RELAYCMD_SELECTCAM_REQUEST).ToString() + SelectedCamera.No);
            }
        }

        public void SetPtzId(int camNo, int id)
        {
            // Only the selected camera's id is updated; a reply for any other camera number is
            // dropped. A camera must have been selected first, because SelectedCamera.No is read.
            if (camNo == SelectedCamera.No)
            {
                SelectedCamera.PtzId = id;
            }
        }

        /// <summary>
        /// Handles MouseDown for every control on the panel and is also called from the combo
        /// handlers with e null, which is safe because e is never read. It works out the command
        /// from which control was pressed, builds the query and sends it.
        /// </summary>
        private void PanTiltCmd(object sender, MouseEventArgs e)
        {
            if (this.SelectedCamera == null)
            {
                return;
            }
            if (!Program.mainWnd.CheckPermissionServer(this.SelectedCamera.server, (int)NVRClient_UserRight.NVRCLIENT_USERRIGHT_PTZ_CAMERA))
            {
                return;
            }
            // Speeds are 8 times the 1-based combo position: index 0 gives 8, and index 7 gives
            // 64. With no selection, the index is -1 and the speed is 0.
            int ps = 8*(cbPanSpeed.SelectedIndex + 1);
            int ts = 8*(cbTiltSpeed.SelectedIndex + 1);
            int pr = 0;
            // pr defaults to the selected preset number, for example item "5" gives pr=5; the
            // pattern, swing and group branches replace it below.
            if (!int.TryParse(this.cbPtzPreset.SelectedItem.ToString(), out pr))
            {
                return;
            }

            int nCmd = 0;
            // The current skin image is captured before any branch swaps it, so the finally block
            // can dispose the one that was replaced.
            Image old = ((Control)sender).BackgroundImage;
            try
            {
                string skinspath = Program.mainWnd.NVRCLIENT_SKINSPATH;
                string cmd = "/cnb-cgi/ptzCtl?";
                if (btnUp.Equals(sender)) 
                {
                    // bMenuOn chooses between the menu-mode and normal command for every
                    // direction, zoom, focus and iris control; PanTiltCmdStop makes the same
                    // choice, so press and release stay paired while the mode is unchanged.
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_UP_DIRECTION_MENU : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_UP;
                    btnUp.BackgroundImage = Image.FromFile(skinspath + "btnUp.BackgroundImage_2.png");
                }
                else if(btnDown.Equals(sender)) 
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_DOWN_DIRECTION_MENU : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_DOWN;
                    btnDown.BackgroundImage = Image.FromFile(skinspath + "btnDown.BackgroundImage_2.png");
                }
                else if (btnLeft.Equals(sender)) 
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_LEFT_DIRECTION_MENU : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_LEFT;
                    btnLeft.BackgroundImage = Image.FromFile(skinspath + "btnLeft.BackgroundImage_2.png");
                }
                else if (btnRight.Equals(sender)) 
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_RIGHT_DIRECTION_MENU : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_RIGHT;
                    btnRight.BackgroundImage = Image.FromFile(skinspath + "btnRight.BackgroundImage_2.png");
                }
                else if (btnLeftUp.Equals(sender)) 
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_LEFTUP_DIRECTION_MENU : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_LEFTUP;
                    btnLeftUp.BackgroundImage = Image.FromFile(skinspath + "btnLeftUp.BackgroundImage_2.png");
                }
                else if (btnRightUp.Equals(sender))
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_RIGHTUP_DIRECTION_MENU : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_RIGHTUP;
                    btnRightUp.BackgroundImage = Image.FromFile(skinspath + "btnRightUp.BackgroundImage_2.png");
                }
                else if (btnLeftDown.Equals(sender))
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_LEFTDOWN_DIRECTION_MENU : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_LEFTDOWN;
                    btnLeftDown.BackgroundImage = Image.FromFile(skinspath + "btnLeftDown.BackgroundImage_2.png");
                }
                else if (btnRightDown.Equals(sender))
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_RIGHTDOWN_DIRECTION_MENU : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_RIGHTDOWN;
                    btnRightDown.BackgroundImage = Image.FromFile(skinspath + "btnRightDown.BackgroundImage_2.png");
                }
                else if (btnHome.Equals(sender))
                {
                    // Home always sends the home-preset command, whatever the menu mode; its
                    // release only restores the image.
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_PRESET_HOME;
                    btnHome.BackgroundImage = Image.FromFile(skinspath + "btnHome.BackgroundImage_2.png");
                }
                else if (btnWide.Equals(sender)) 
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_ZOOM_WIDE_MENU : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_ZOOM_WIDE;
                    btnWide.BackgroundImage = Image.FromFile(skinspath + "Minus_2.png");
                }
                else if (btnTele.Equals(sender))
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_ZOOM_TELE_MENU : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_ZOOM_TELE;
                    btnTele.BackgroundImage = Image.FromFile(skinspath + "Plus_2.png");
                }
                else if (btnFocusNear.Equals(sender)) 
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_FOCUS_NEAR_MENU : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_FOCUS_NEAR;
                    if (btnFocusNear.Equals(sender)) {
                        btnFocusNear.BackgroundImage = Image.FromFile(skinspath + "Minus_2.png");
                    }
                }
                else if (btnMenuSet.Equals(sender)) {
                    // Set reuses the menu-mode focus-near command in both modes, and Back below
                    // reuses the menu-mode focus-far command.
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_MOVE_FOCUS_NEAR_MENU;
                }
                else if (btnFocusFar.Equals(sender)) 
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_FOCUS_FAR_MENU : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_FOCUS_FAR;
                    if (btnFocusFar.Equals(sender))
                    {
                        btnFocusFar.BackgroundImage = Image.FromFile(skinspath + "Plus_2.png");
                    }
                }
                else if (btnMenuBack.Equals(sender)) {
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_MOVE_FOCUS_FAR_MENU;
                }
                else if (btnIrisClose.Equals(sender)) 
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_IRIS_CLOSE_MENU : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_IRIS_CLOSE;
                    btnIrisClose.BackgroundImage = Image.FromFile(skinspath + "Minus_2.png");
                }
                else if (btnIrisOpen.Equals(sender))
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_IRIS_OPEN_MENU : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_IRIS_OPEN;
                    btnIrisOpen.BackgroundImage = Image.FromFile(skinspath + "Plus_2.png");
                }
                else if (btnMenuUp.Equals(sender))
                {
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_DIRECTION_UP_OSD;
                    btnMenuUp.BackgroundImage = Image.FromFile(skinspath + "OSD_Up2.png");
                }
                else if (btnMenuDown.Equals(sender))
                {
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_DIRECTION_DOWN_OSD;
                    btnMenuDown.BackgroundImage = Image.FromFile(skinspath + "OSD_Down2.png");
                }
                else if (this.btnMenuOn.Equals(sender))
                {
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_MENU_ON;
                    // The mode flag changes as soon as the command is built, even if sending fails
                    // later.
                    bMenuOn = true;
                }
                else if (this.btnMenuOff.Equals(sender))
                {
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_MENU_OFF;
                    bMenuOn = false;
                }
                else if (btnMenuLeft.Equals(sender))
                {
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_DIRECTION_LEFT_OSD;
                    btnMenuLeft.BackgroundImage = Image.FromFile(skinspath + "OSD_Left2.png");
                }
                else if (btnMenuRight.Equals(sender))
                {
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_DIRECTION_RIGHT_OSD;
                    btnMenuRight.BackgroundImage = Image.FromFile(skinspath + "OSD_Right2.png");
                }
                else if (btnPresetSet.Equals(sender))
                {
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_PRESET_SET;
                }
                else if (btnPresetDel.Equals(sender))
                {
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_PRESET_DEL;
                }
                else if (btnPresetGo.Equals(sender))
                {
                    // The preset set, delete and go buttons send the preset number parsed from
                    // cbPtzPreset as pr.
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_PRESET_GOTO;
                }
                else if (btnPatternRecord.Equals(sender))
                {
                    //开始记录
                    pr = this.cbPattern.SelectedIndex + 1;
                    // The three pattern buttons send the 1-based pattern slot from cbPattern as
                    // pr, from 1 to 4, instead of the preset number.
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_PATTEN_RECORD;
                }
                else if (btnPatternStop.Equals(sender))
                {
                    pr = this.cbPattern.SelectedIndex + 1;
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_PATTEN_RECORD_STOP;
                }
                else if (btnPatternRun.Equals(sender))
                {
                    pr = this.cbPattern.SelectedIndex + 1;
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_PATTEN_RECORD_RUN;
                }
                else if (btnSwingRun.Equals(sender))
                {
                    // Swing and group runs send their own combo's 1-based position as pr, from 1
                    // to 8.
                    pr = this.cbSwing.SelectedIndex + 1; //预设速度ID
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_SPEED_LEVEL_RUN;
                }
                else if (btnGroupRun.Equals(sender))
                {
                    pr = this.cbGroup.SelectedIndex + 1; //预设速度组ID
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_GROUP_LEVEL_RUN;
                }
                // Example: command N, PtzId 1, both speed combos at index 3 and preset "5" give
                // /cnb-cgi/ptzCtl?cmd=N&id=1&ps=32&ts=32&pr=5.
                cmd += string.Format("cmd={0}&id={1}&ps={2}&ts={3}&pr={4}", nCmd, this.SelectedCamera.PtzId, ps, ts, pr);
                Console.WriteLine(cmd);
                // The skin image is loaded before this call, so if that file is missing the
                // exception skips the send and no command goes out.
                SendPtzCommand(this.SelectedCamera, cmd);
            }
            catch (Exception ex)
            {
                // Failures are only logged; the control stays usable, and the finally block still
                // runs.
                DebugView.Out(ex.Message + "\r\n" + ex.StackTrace);
            }
            finally
            {
                // The replaced skin image is released, with its file.
                if (old != null && old != ((Control)sender).BackgroundImage)
                    old.Dispose();
            }
        }

        /// <summary>
        /// Handles MouseUp for the controls that start continuous motion and sends the matching
        /// stop command. The query carries only cmd and id, with no speeds or preset.
        /// </summary>
        private void PanTiltCmdStop(object sender, MouseEventArgs e)
        {
            if (this.SelectedCamera == null)
            {
                return;
            }
            if (!Program.mainWnd.CheckPermissionServer(this.SelectedCamera.server, (int)NVRClient_UserRight.NVRCLIENT_USERRIGHT_PTZ_CAMERA))
            {
                return;
            }
            int nCmd = 0;
            string cmd = "/cnb-cgi/ptzCtl?";
            // As in PanTiltCmd, the pressed-state image is captured so it can be disposed once the
            // normal image replaces it.
            Image old = ((Control)sender).BackgroundImage;
            try
            {
                string skinspath = Program.mainWnd.NVRCLIENT_SKINSPATH;
                if (btnUp.Equals(sender))
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_UP_DIRECTION_MENU_STOP : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_UP_STOP;
                    btnUp.BackgroundImage = Image.FromFile(skinspath + "btnUp.BackgroundImage.png");
                }
                else if (btnDown.Equals(sender))
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_DOWN_DIRECTION_MENU_STOP : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_DOWN_STOP;
                    btnDown.BackgroundImage = Image.FromFile(skinspath + "btnDown.BackgroundImage.png");
                }
                else if (btnLeft.Equals(sender))
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_LEFT_DIRECTION_MENU_STOP : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_LEFT_STOP;
                    btnLeft.BackgroundImage = Image.FromFile(skinspath + "btnLeft.BackgroundImage.png");
                }
                else if (btnRight.Equals(sender))
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_RIGHT_DIRECTION_MENU_STOP : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_RIGHT_STOP;
                    btnRight.BackgroundImage = Image.FromFile(skinspath + "btnRight.BackgroundImage.png");
                }
                else if (btnLeftUp.Equals(sender))
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_LEFTUP_DIRECTION_MENU_STOP : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_LEFTUP_STOP;
                    btnLeftUp.BackgroundImage = Image.FromFile(skinspath + "btnLeftUp.BackgroundImage.png");
                }
                else if (btnRightUp.Equals(sender))
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_RIGHTUP_DIRECTION_MENU_STOP : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_RIGHTUP_STOP;
                    btnRightUp.BackgroundImage = Image.FromFile(skinspath + "btnRightUp.BackgroundImage.png");
                }
                else if (btnLeftDown.Equals(sender))
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_LEFTDOWN_DIRECTION_MENU_STOP : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_LEFTDOWN_STOP;
                    btnLeftDown.BackgroundImage = Image.FromFile(skinspath + "btnLeftDown.BackgroundImage.png");
                }
                else if (btnRightDown.Equals(sender))
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_RIGHTDOWN_DIRECTION_MENU_STOP : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_RIGHTDOWN_STOP;
                    btnRightDown.BackgroundImage = Image.FromFile(skinspath + "btnRightDown.BackgroundImage.png");
                }
                else if(btnWide.Equals(sender)) {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_ZOOM_WIDE_MENU_STOP : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_ZOOM_WIDE_STOP;
                    btnWide.BackgroundImage = Image.FromFile(skinspath + "Minus.png");
                }
                else if (btnTele.Equals(sender)) {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_ZOOM_TELE_MENU_STOP : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_ZOOM_TELE_STOP;
                    btnTele.BackgroundImage = Image.FromFile(skinspath + "Plus.png");
                }
                else if (btnFocusNear.Equals(sender))
                {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_FOCUS_NEAR_MENU_STOP : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_FOCUS_NEAR_STOP;
                    btnFocusNear.BackgroundImage = Image.FromFile(skinspath + "Minus.png");
                }
                else if (btnFocusFar.Equals(sender)) {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_FOCUS_FAR_MENU_STOP : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_FOCUS_FAR_STOP;
                    btnFocusFar.BackgroundImage = Image.FromFile(skinspath + "Plus.png");
                }
                else if (btnIrisClose.Equals(sender)) {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_IRIS_CLOSE_MENU_STOP : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_IRIS_CLOSE_STOP;
                    btnIrisClose.BackgroundImage = Image.FromFile(skinspath + "Minus.png");
                }
                else if (btnIrisOpen.Equals(sender)) {
                    nCmd = bMenuOn ? (int)QUADANO_CommandType.QUADANO_CMD_MOVE_IRIS_OPEN_MENU_STOP : (int)QUADANO_CommandType.QUADANO_CMD_MOVE_IRIS_OPEN_STOP;
                    btnIrisOpen.BackgroundImage = Image.FromFile(skinspath + "Plus.png");
                }
                else if (this.btnMenuUp.Equals(sender))
                {
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_DIRECTION_UP_OSD_STOP;
                    btnMenuUp.BackgroundImage = Image.FromFile(skinspath + "OSD_Up.png");
                }
                else if (this.btnMenuDown.Equals(sender))
                {
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_DIRECTION_DOWN_OSD_STOP;
                    btnMenuDown.BackgroundImage = Image.FromFile(skinspath + "OSD_Down.png");
                }
                else if (this.btnMenuLeft.Equals(sender))
                {
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_DIRECTION_LEFT_OSD_STOP;
                    btnMenuLeft.BackgroundImage = Image.FromFile(skinspath + "OSD_Left.png");
                }
                else if (this.btnMenuRight.Equals(sender))
                {
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_DIRECTION_RIGHT_OSD_STOP;
                    btnMenuRight.BackgroundImage = Image.FromFile(skinspath + "OSD_Right.png");
                }
                else if (btnMenuSet.Equals(sender))
                {
                    // Set and Back send the menu-mode focus stop commands, mirroring the commands
                    // that PanTiltCmd used for them.
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_MOVE_FOCUS_NEAR_MENU_STOP;
                }
                else if (btnMenuBack.Equals(sender))
                {
                    nCmd = (int)QUADANO_CommandType.QUADANO_CMD_MOVE_FOCUS_FAR_MENU_STOP;
                }
                else if (this.btnHome.Equals(sender))
                {
                    // Home has no stop command: the image is restored and the method returns, and
                    // the finally block still disposes the pressed image.
                    btnHome.BackgroundImage = Image.FromFile(skinspath + "btnHome.BackgroundImage.png");
                    return;
                }
                // Example: a stop command S for PtzId 2 gives /cnb-cgi/ptzCtl?cmd=S&id=2.
                cmd += string.Format("cmd={0}&id={1}", nCmd, this.SelectedCamera.PtzId);
                SendPtzCommand(SelectedCamera, cmd);
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + "\r\n" + ex.StackTrace);
            }
            finally
            {
                // The replaced skin image is released, with its file.
                if (old != null && old != ((Control)sender).BackgroundImage)
                    old.Dispose();
            }
        }

        /// <summary>
        /// Returns without sending for a null camera or when the user lacks the PTZ right on that
        /// camera's server.
        /// </summary>
        private void LoginCamera(Camera c)
        {
            if (c == null)
            {
                return;
            }
            if (!Program.mainWnd.CheckPermissionServer(c.server, (int)NVRClient_UserRight.NVRCLIENT_USERRIGHT_PTZ_CAMERA))
            {
                return;
            }
            // The login request is built with the selected camera's PTZ id and sent to the
            // selected camera.
            string cmd = string.Format("/cnb-cgi/ptzCtrl?cmd={0}&id={1}", (int)QUADANO_CommandType.QUADANO_CMD_ASK_LOGIN, this.SelectedCamera.PtzId);
            SendPtzCommand(this.SelectedCamera, cmd);
        }

        private void cbPtzPreset_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing a preset moves the camera to it at once, because the Go command reads the
            // new selection. The null event args are never read.
            this.PanTiltCmd(this.btnPresetGo, null);
        }

        private void cbSwing_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking a speed level runs it straight away, with pr set from cbSwing.
            this.PanTiltCmd(btnSwingRun, null);
        }
        private void cbGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking a speed group runs it straight away, with pr set from cbGroup.
            this.PanTiltCmd(btnGroupRun, null);
        }

       
        // Variables used for the HTML commands.
        private HtmlCmd htmlCmd;
        /// <summary>
        /// Menu-mode flag shared by the press and release handlers; only the menu On and Off
        /// buttons change it.
        /// </summary>
        public bool bMenuOn;

        /// <summary>
        /// The permission check here repeats the handlers' check on the selected camera's server
        /// before any command is sent.
        /// </summary>
        private void SendPtzCommand(Camera c, string cmd)
        {
            if (!Program.mainWnd.CheckPermissionServer(this.SelectedCamera.server, (int)NVRClient_UserRight.NVRCLIENT_USERRIGHT_PTZ_CAMERA))
            {
                return;
            }
            if (this.DirectSend)
            {
                // In direct mode, the full path with its query is passed to the HTTP helper.
                htmlCmd.Send_Get(c, cmd);
            }
            else
            {
                // With no subscriber and no direct mode, the command is dropped silently.
                if (this.Event_SendPtzCommand != null)
                {
                    // Only the text after the first '?' goes to the event, so
                    // "/cnb-cgi/ptzCtl?cmd=5&id=1" becomes "cmd=5&id=1".
                    int i = cmd.IndexOf('?');
                    this.Event_SendPtzCommand(this, new PtzCmdEventArgs(c, cmd.Substring(i + 1)));
                }
            }
        }

        private void PtzControl_Load(object sender, EventArgs e)
        {
            // Language is applied first, and then skins; LoadSkins catches its own failures.
            UpdateLanguage();
            LoadSkins();
        }

        private void LoadSkins()
        {
            try
            {
                string skinspath = Program.mainWnd.NVRCLIENT_SKINSPATH;
                // With no skin folder, the background images from the designer resources are kept.
                if (skinspath == null)
                {
                    return;
                }
                // A missing file stops the remaining loads, so backgrounds that loaded earlier
                // stay in place and the rest keep their designer images.
                this.pictureBox1.BackgroundImage = Image.FromFile(skinspath + "PTZCameraControlBg.png");
                this.panel1.BackgroundImage = Image.FromFile(skinspath + "PTZSettingBg.png");
                this.panel2.BackgroundImage = Image.FromFile(skinspath + "PTZMenuBg2.png");
            }
            catch (Exception)
            {
            }
        }

        private void UpdateLanguage() 
        {
            try
            {
                // Reads the main window's resource manager and returns when it is null; any
                // exception, including one from a missing main window, is swallowed.
                System.Resources.ResourceManager rm = Program.mainWnd.m_ResourceManager;
                if (rm == null)
                {
                    return;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
