/*
 * Manages the user accounts of the selected NVR server. It lists the users in a grid, lets the
 * operator add, edit or delete accounts, and shows each account's permissions as a checkable tree.
 * StartUser asks the server to download user.xml. When the reply reaches UpdateUserMsg,
 * main.LoadXML2User fills SelectedServer.userData, and this control's LoadXML2User rebuilds the
 * camera nodes from device.xml and fills the tree and grid. Add and Edit encode the tree with
 * TransCommand into a "1236"-prefixed command sent on the server socket, and Delete relays a
 * "1237" command. Each request disables the panels through ControlUsed(false), and a 10-second
 * timer re-enables them. Tree nodes are addressed by fixed position: 0 common, 1 site (its child 0
 * holds one node per camera), 2 search, 3 PTZ, 4 setup.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Xml;
using System.Collections;

namespace NVRClient
{
    public partial class SetupUser : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// One document object shared by LoadXML2User and LoadXML2UserGroup; each Load replaces
        /// whatever the previous call read.
        /// </summary>
        private XmlDocument xmlDoc = new XmlDocument();                             // XML 문서
        public string[,] strNode;                                                   // XML 노트 저장
        private string m_strXMLpath;                                                // XML 경로 초기화
        /// <summary>
        /// Element names; the last four match the keys that TransCommand writes into the command
        /// string.
        /// </summary>
        private string[] m_strXMLNode = { "ID", "PW", "CommonCheck", "LeftTabCheck", "CameraEnable", "SetupCheck" };

        // 관제 설정
        private string[] m_strTree = { Program.mainWnd.m_ResourceManager.GetString("SU_TR_COMMON"), Program.mainWnd.m_ResourceManager.GetString("SU_TR_SITE"), Program.mainWnd.m_ResourceManager.GetString("SU_TR_SEARCH"), Program.mainWnd.m_ResourceManager.GetString("SU_TR_PTZ"), Program.mainWnd.m_ResourceManager.GetString("SU_TR_SETUP") };
        /// <summary>
        /// The order of these child arrays fixes the node positions that LoadTreeCheck,
        /// GetUserDataFromTree and TransCommand read by index, so inserting or reordering an entry
        /// shifts which permission each node means.
        /// </summary>
        private string[] m_strTreeCommon = { Program.mainWnd.m_ResourceManager.GetString("SU_TR_BACKUP") };
        /// <summary>
        /// The single site child becomes the "all cameras" node: LoadXML2User adds one camera node
        /// under it, and treeViewUser_AfterCheck recognises it by comparing node text with this
        /// label.
        /// </summary>
        private string[] m_strTreeSite = { Program.mainWnd.m_ResourceManager.GetString("SU_TR_CAMERA_VIEW") };
        /// <summary>
        /// Search and PTZ each have one child, but only their top-level Checked state is read or
        /// written elsewhere.
        /// </summary>
        private string[] m_strTreeSearch = { Program.mainWnd.m_ResourceManager.GetString("SU_TR_SEARCH_ENABLE") };
        private string[] m_strTreePTZ = { Program.mainWnd.m_ResourceManager.GetString("SU_TR_PTZ_ENABLE") };
        /// <summary>
        /// Seven setup children read by position 0 to 6; position 3 is stored in
        /// setupCheck.m_bNetwork, and the others map to device, storage, schedule, camera setting,
        /// camera condition and user flags in that order.
        /// </summary>
        private string[] m_strTreeSetup = { Program.mainWnd.m_ResourceManager.GetString("SU_TR_DEVICE_MANAGER"), Program.mainWnd.m_ResourceManager.GetString("SU_TR_STORAGE_MANAGER"),
                                            Program.mainWnd.m_ResourceManager.GetString("SU_TR_SCHEDULT_MANAGER"),Program.mainWnd.m_ResourceManager.GetString("SU_TR_SYSTEM_MANAGER"),
                                            Program.mainWnd.m_ResourceManager.GetString("SU_TR_CAMERA_MAIN_SETTING"),Program.mainWnd.m_ResourceManager.GetString("SU_TR_CAMERA_CONDITION"),
                                            Program.mainWnd.m_ResourceManager.GetString("SU_TR_USER_MANAGER")};

        public int m_nSelectUser;                                                   // 선택된 사용자
        /// <summary>
        /// Group records read by LoadUserListGroup, SearchUserGroup and isGroupNameCheck; each
        /// group is identified by its m_strUserID.
        /// </summary>
        private USER_DATA[] userGroupData;                                          // 사용자 그룹 데이터
        /// <summary>
        /// False means the next header click sorts descending; each click flips it.
        /// </summary>
        private bool m_bSortingFlagGridUser;                                        // 사용자 정렬 기준
        /// <summary>
        /// One-based number from the grid's "No" column of the chosen user, or -1 before any
        /// choice; Edit and Delete send it minus one as the Index field, and Delete needs it above
        /// zero.
        /// </summary>
        private int m_nSelectedList = -1;

        /// <summary>
        /// A Windows Forms timer, so its Tick runs on the UI thread and can touch controls
        /// directly.
        /// </summary>
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer(); // 제어 사용 타이머
        /// <summary>
        /// True while the panels are enabled; UpdateUserMsg shows error boxes only while it is
        /// false, that is, while a request from this control is still waiting.
        /// </summary>
        private bool BControlUsed = true;
        private volatile bool bNoRootUserCheck;
        /// <summary>
        /// Owner window that supplies the selected server, the network command object, the shared
        /// cursor and enable switches, and the text-length check.
        /// </summary>
        private  NVRClientMain main;

        /// <summary>
        /// Builds the permission tree and the grid once, then localises every caption; the panels
        /// start enabled and no user data is loaded until StartUser gets a reply.
        /// </summary>
        public SetupUser(NVRClientMain clientMain)
        {
            main = clientMain;
            this.InitializeComponent();
            this.BackColor = Color.White;

            // 관제 설정
            treeViewUser.CheckBoxes = true;
            // Top-level nodes are added in m_strTree order, so Nodes[0] to Nodes[4] below refer to
            // common, site, search, PTZ and setup.
            for (int i = 0; i < m_strTree.Length; ++i)
            {
                treeViewUser.Nodes.Add(m_strTree[i]);                               // 설정 트리노드 추가
            }

            for (int i = 0; i < m_strTreeCommon.Length; ++i)
            {
                treeViewUser.Nodes[0].Nodes.Add(m_strTreeCommon[i]);                // 백업 설정 추가
            }

            for (int i = 0; i < m_strTreeSite.Length; ++i)
            {
                treeViewUser.Nodes[1].Nodes.Add(m_strTreeSite[i]);                  // 사이트 설정 추가
            }

            for (int i = 0; i < m_strTreeSearch.Length; ++i)
            {
                treeViewUser.Nodes[2].Nodes.Add(m_strTreeSearch[i]);                // 검색 설정 추가
            }

            for (int i = 0; i < m_strTreePTZ.Length; ++i)
            {
                treeViewUser.Nodes[3].Nodes.Add(m_strTreePTZ[i]);                   // 팬틸트줌 설정 추가
            }

            for (int i = 0; i < m_strTreeSetup.Length; ++i)
            {
                treeViewUser.Nodes[4].Nodes.Add(m_strTreeSetup[i]);                 // 셋업 설정 추가
            }
            // Expanded so that camera and setup children are visible without clicking;
            // UpdateUserMsg expands again after the camera nodes are rebuilt.
            treeViewUser.ExpandAll();

            // 사용자 설정
            dataGridViewUser.RowHeadersVisible = false;
            dataGridViewUser.BackgroundColor = Color.White;
            dataGridViewUser.AlternatingRowsDefaultCellStyle.BackColor = Color.Azure;
            dataGridViewUser.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Columns are defined by hand and rows are added as plain values, so each row has
            // exactly a number cell and an ID cell.
            dataGridViewUser.AutoGenerateColumns = false;
            dataGridViewUser.AllowUserToAddRows = false;
            dataGridViewUser.MultiSelect = false;
            // Read-only and single-select, so a row can only be chosen, never edited in place;
            // handlers read the first selected row.
            dataGridViewUser.ReadOnly = true;

            // Column 0 holds the one-based position of the user in userData as text, and column 1
            // holds the user ID; most handlers below look up users through Cells[1].
            dataGridViewUser.Columns.Add("No", Program.mainWnd.m_ResourceManager.GetString("SU_LB_NO"));
            dataGridViewUser.Columns.Add("User Name", Program.mainWnd.m_ResourceManager.GetString("SU_LB_USER_NAME"));

            dataGridViewUser.Columns[0].Width = 70;
            // Fills the rest of the grid width: with the designer width of 441, column 1 gets 441
            // - 70 - 5 = 366.
            dataGridViewUser.Columns[1].Width = dataGridViewUser.Width - 70 - 5;

            for (int i = 0; i < dataGridViewUser.ColumnCount; ++i)
            {
                // Programmatic mode stops the grid from sorting by itself on a header click;
                // dataGridViewUser_ColumnHeaderMouseClick sorts with RowComparer instead.
                dataGridViewUser.Columns[i].SortMode = DataGridViewColumnSortMode.Programmatic;
            }

            m_strXMLpath = "C:\\ProgramData\\";
            timer.Tick += new EventHandler(timer_ControlUsed);
            // 10000 ms, so the panels come back at most 10 seconds after a request disabled them.
            timer.Interval = 10000;

            labelTitle.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_USER_MAIN");
            labelSubUserList.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_USER_LIST");
            labelSubUserSetting.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_USER_SETTING");
            labelSubUserPermission.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_USER_PERMISSION");

            labelUserName.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_USER_NAME");
            labelPassword.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_USER_PW");
            labelConfirm.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_CONFIRM");
            dataGridViewUser.ClearSelection();

            button_Add.Text = Program.mainWnd.m_ResourceManager.GetString("SU_BTN_USER_ADD");
            button_Edit.Text = Program.mainWnd.m_ResourceManager.GetString("SU_BTN_USER_EDIT");
            button_Delete.Text = Program.mainWnd.m_ResourceManager.GetString("SU_BTN_USER_DELETE");
            buttonRefresh.Text = Program.mainWnd.m_ResourceManager.GetString("SU_BTN_TREE_REFRESH");
        }
        #region 제어 사용
        // 제어 사용 타이머
        void timer_ControlUsed(object sender, EventArgs e)
        {
            // Stopped first so the tick fires once per request; ControlUsed(false) starts it
            // again.
            timer.Stop();
            ControlUsed(true);                                                    // 제어 사용
        }

        // 제어 사용
        private delegate void ControlUsed_Invoke(bool bUsed);
        /// <summary>
        /// Enables or disables this control's panels together with the main window's controls and
        /// cursor; from another thread it re-enters itself on the UI thread through a blocking
        /// Invoke.
        /// </summary>
        private void ControlUsed(bool bUsed)
        {
            if (this.InvokeRequired)
            {
                ControlUsed_Invoke cb = new ControlUsed_Invoke(ControlUsed);
                this.Invoke(cb, new object[] { bUsed });
            }
            else
            {
                BControlUsed = bUsed;

                // The owner's cursor and controls change with the panels, so a pending request
                // locks the whole window, not only this page.
                main.CursorEnable(bUsed);
                panelUserList.Enabled = bUsed;
                panelUserSetting.Enabled = bUsed;
                panelUserPermission.Enabled = bUsed;
                main.MainControlEnable(bUsed);

                // Stop followed by Start resets the countdown, so the 10 seconds are counted from
                // the latest request.
                if (!bUsed)
                {
                    timer.Stop();
                    timer.Start();
                }
            }
        }
        #endregion

        // 동작 정지
        public void HideUser()
        {
            // Leaving the page cancels the pending timeout and unlocks the window at once instead
            // of waiting for the tick.
            timer.Stop();
            ControlUsed(true);                                                          // 제어 사용
        }

        #region xml user 파일 다운
        // xml user 파일 다운
        public void StartUser()
        {
            // Does nothing without a selected server, so the panels stay enabled.
            if (main.SelectedServer != null)
            {
                // Set before sending so UpdateUserMsg can tell that the download reply is for
                // user.xml.
                main.SelectedServer.RequestXml = "user.xml";
                // The command is the decimal value of CMD_GET_LOCAL_DOWNLOADFILE followed directly
                // by the file name, with no separator.
                main.netCmd.Send_RelayCommand(main.SelectedServer, ((int)NetRS.CMD_LIST.CMD_GET_LOCAL_DOWNLOADFILE).ToString() + "user.xml");
                ControlUsed(false);                                               // 제어 사용
            }
        }
        #endregion
        #region 명령 메시지
        // 명령 메시지 갱신
        public void UpdateUserMsg(int cmd, string strRet)
        {
            // Handles server replies routed to this page: download replies reload the users, and
            // user-change replies either fetch user.xml again or show an error; every handled
            // reply re-enables the panels.
            string sPath;

            switch (cmd)
            {
                // The enum values are cast to ushort for the case labels and compared with the int
                // code passed in.
                case (ushort)NetRS.CMD_LIST.CMD_GET_LOCAL_DOWNLOADFILE:
                    // Downloads of other files skip the reload but still fall through to
                    // re-enabling the panels.
                    if (main.SelectedServer.RequestXml == "user.xml")
                    {
                        sPath = m_strXMLpath + "\\" + "NVR" + "\\" + "Remote" + "\\" + main.SelectedServer.IP + "_" + main.SelectedServer.Port + "\\" + "user.xml";
                        // The owner must parse the file into SelectedServer.userData first,
                        // because this control's LoadXML2User and LoadUserList read only that
                        // array.
                        main.LoadXML2User(sPath, main.SelectedServer);                            // xml 파일 사용자 불러오기 
                        LoadXML2User();
                        treeViewUser.ExpandAll();
                        // Lets the owner refresh its device tree for the same server from the
                        // newly loaded data.
                        main.SetupDeviceTreeUpdate(main.SelectedServer);

                    }
                    ControlUsed(true);
                    break;

                case (ushort)NetRS.CMD_LIST.CMD_CHANGE_USER_4WIN_PROCESS:
                case (ushort)NetRS.CMD_LIST.CMD_CHANGE_USER_4LINUX_PROCESS:
                    // On "701" the list is refreshed by requesting user.xml again, and the ID and
                    // password now in the text boxes are handed to main.SaveServerList for this
                    // server.
                    if (strRet == "701")
                    { // 성공

                        main.SelectedServer.RequestXml = "user.xml";
                        main.netCmd.Send_RelayCommand(main.SelectedServer, ((int)NetRS.CMD_LIST.CMD_GET_LOCAL_DOWNLOADFILE).ToString() + "user.xml");
                        System.Console.Write("ChangeUser S-{0}, U-{1}", main.SelectedServer.ToString(), textBoxUserID.Text);
                        main.SaveServerList(main.SelectedServer, textBoxUserID.Text, textBoxUserPW.Text);
                    }
                    else if (strRet == "-1000")
                    {
                        // Shown only while a request from this page is pending; a reply that
                        // arrives after the timer has re-enabled the panels is dropped silently.
                        if (!BControlUsed)
                        {
                            TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_SETUP_WORKING"));
                        }
                    }
                    else if (strRet == "-703")
                    {
                        if (!BControlUsed)
                        {
                            TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG17"));
                        }
                    }
                    else if (strRet == "-707")
                    {
                        if (!BControlUsed)
                        {
                            TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_USER_CHECK_USING_USER"));
                        }
                    }
                    else
                    {
                        if (!BControlUsed)
                        {
                            // Any other reply code is shown with the raw reply text appended after
                            // a colon.
                            TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_FAILED") + ":" + strRet);
                        }
                    }
                    // Runs for every reply of these two commands, including "701", so the panels
                    // unlock before the follow-up download has answered.
                    ControlUsed(true);
                    break;
            }
        }
        #endregion
        #region 사용자 관련 메소드
        #region user list 장치 불러오기
        // user list 장치 불러오기
        private delegate void LoadUserList_Invoke();
        /// <summary>
        /// Rebuilds the grid from SelectedServer.userData in array order, numbering rows from 1,
        /// preselects the row of the logged-in account, and updates the buttons for it.
        /// </summary>
        private void LoadUserList()
        {
            if (this.InvokeRequired)
            {
                LoadUserList_Invoke cb = new LoadUserList_Invoke(LoadUserList);
                this.Invoke(cb, new object[] { });
            }
            else
            {
                // Starts from an empty grid, so during the loop the row at index i is the one just
                // added for userData[i].
                dataGridViewUser.Rows.Clear();

                main.GetServerIndex(main.SelectedServer);

                for (int i = 0; i < main.SelectedServer.userData.Length; ++i)
                {
                    // The account matching both the server's login ID and password is the
                    // logged-in one; its row also fills the text boxes and m_nSelectedList.
                    if (main.SelectedServer.ServerID == main.SelectedServer.userData[i].m_strUserID &&
                        main.SelectedServer.ServerPW == main.SelectedServer.userData[i].m_strUserPW)
                    {
                        // The grid has no group column (Mono refuses a value beyond the columns).
                        dataGridViewUser.Rows.Add((i + 1).ToString(),
                                                  main.SelectedServer.userData[i].m_strUserID);

                        // Reads back the number just written, so m_nSelectedList becomes i + 1.
                        int.TryParse(dataGridViewUser.Rows[i].Cells[0].Value.ToString(),
                                     out m_nSelectedList);
                        // Setting the ID fires textBoxUserID_TextChanged, which finds this row
                        // among those added so far, loads its permissions into the tree and sets
                        // the password box.
                        textBoxUserID.Text = main.SelectedServer.userData[i].m_strUserID;
                        textBoxUserPW.Text = main.SelectedServer.userData[i].m_strUserPW;
                    }
                    else
                    {
                        dataGridViewUser.Rows.Add((i + 1).ToString(),
                                                  main.SelectedServer.userData[i].m_strUserID);
                    }
                }
                // Selects the first row whose ID equals the text box and returns after updating
                // the buttons; when nothing matches, selection and button states stay as they
                // were.
                for (int i = 0; i < dataGridViewUser.Rows.Count; ++i)
                {
                    if (dataGridViewUser.Rows[i].Cells[1].Value.ToString() == textBoxUserID.Text)
                    {
                        dataGridViewUser.Rows[i].Selected = true;

                        SetButtonEnableForUser();
                        return;
                    }
                }
            }
        }
        #endregion
        #region 그룹 선택시 로드
        // 그룹 선택시 로드
        private delegate void LoadUserListGroup_Invoke();
        /// <summary>
        /// Replaces the grid rows with one row per entry of userGroupData, numbered from 1 and
        /// showing the group ID.
        /// </summary>
        private void LoadUserListGroup()
        {
            if (this.InvokeRequired)
            {
                LoadUserListGroup_Invoke cb = new LoadUserListGroup_Invoke(LoadUserListGroup);
                this.Invoke(cb, new object[] { });
            }
            else
            {
                dataGridViewUser.Rows.Clear();

                for (int i = 0; i < userGroupData.Length; ++i)
                {
                    dataGridViewUser.Rows.Add((i + 1).ToString(),
                                              userGroupData[i].m_strUserID,
                                              "");
                }
            }
        }
        #endregion
        #region 유저 데이터 비교
        // 유저 데이터 비교
        private bool CompareUserData(ref USER_DATA userData1, ref USER_DATA userData2, bool bCompareAll)
        {
            // With bCompareAll false only permission flags are compared, so two accounts with
            // different IDs and passwords can still match; the first difference returns false.
            if (bCompareAll)
            {
                if (userData1.m_strUserID != userData2.m_strUserID)
                {
                    return false;
                }

                if (userData1.m_strUserPW != userData2.m_strUserPW)
                {
                    return false;
                }
            }

            if (userData1.commCheck.m_bBackup != userData2.commCheck.m_bBackup)
            {
                return false;
            }

            if (userData1.leftTabCheck.m_bSite != userData2.leftTabCheck.m_bSite)
            {
                return false;
            }
            if (userData1.leftTabCheck.m_bSearch != userData2.leftTabCheck.m_bSearch)
            {
                return false;
            }
            if (userData1.leftTabCheck.m_bPTZ != userData2.leftTabCheck.m_bPTZ)
            {
                return false;
            }
            if (userData1.leftTabCheck.m_bSetup != userData2.leftTabCheck.m_bSetup)
            {
                return false;
            }
            // The camera counts must be equal before the per-channel loop, which then checks only
            // the first m_nCameraNum flags of each.
            if (userData1.cameraEnable.m_nCameraNum != userData2.cameraEnable.m_nCameraNum)
            {
                return false;
            }
            for (int i = 0; i < userData1.cameraEnable.m_nCameraNum; ++i)
            {
                if (userData1.cameraEnable.m_bCameraEnable[i] != userData2.cameraEnable.m_bCameraEnable[i])
                {
                    return false;
                }
            }

            if (userData1.setupCheck.m_bDevice != userData2.setupCheck.m_bDevice)
            {
                return false;
            }
            if (userData1.setupCheck.m_bStorage != userData2.setupCheck.m_bStorage)
            {
                return false;
            }
            if (userData1.setupCheck.m_bSchedule != userData2.setupCheck.m_bSchedule)
            {
                return false;
            }
            if (userData1.setupCheck.m_bNetwork != userData2.setupCheck.m_bNetwork)
            {
                return false;
            }
            if (userData1.setupCheck.m_bCameraSetting != userData2.setupCheck.m_bCameraSetting)
            {
                return false;
            }
            if (userData1.setupCheck.m_bCameraCondition != userData2.setupCheck.m_bCameraCondition)
            {
                return false;
            }
            if (userData1.setupCheck.m_bUser != userData2.setupCheck.m_bUser)
            {
                return false;
            }

            return true;
        }
        #endregion
        #region 유저 그룹 검색
        // 유저 그룹 검색
        private string SearchUserGroup(ref USER_DATA userData)
        {
            // Returns the ID of the first group whose permissions equal the user's, ignoring ID
            // and password, or an empty string when none matches or the list is empty.
            for (int i = 0; i < userGroupData.Length; ++i)
            {
                if (CompareUserData(ref userData, ref userGroupData[i], false))
                {
                    return userGroupData[i].m_strUserID;
                }
            }
            return "";
        }
        #endregion
        #region tree check
        // tree check
        private delegate void LoadTreeCheck_Invoke(ref USER_DATA userData);
        /// <summary>
        /// Copies one account's permission flags into the tree. Every Checked assignment fires
        /// treeViewUser_AfterCheck, and treeViewUser_BeforeCheck lets these programmatic changes
        /// through.
        /// </summary>
        private void LoadTreeCheck(ref USER_DATA userData)
        {
            if (this.InvokeRequired)
            {
                LoadTreeCheck_Invoke cb = new LoadTreeCheck_Invoke(LoadTreeCheck);
                this.Invoke(cb, new object[] { userData });
            }
            else
            {
                // The common node is given the same state as its backup child, so its cascade in
                // AfterCheck writes back the same value.
                treeViewUser.Nodes[0].Nodes[0].Checked = userData.commCheck.m_bBackup;

                treeViewUser.Nodes[0].Checked = treeViewUser.Nodes[0].Nodes[0].Checked;

                // Checking the site node cascades through SetTreeAllCheck to every camera node, so
                // the exact per-camera values have to be set afterwards.
                treeViewUser.Nodes[1].Checked = userData.leftTabCheck.m_bSite;

                // 사이트 카메라 선택
                int nCount = 0;
                for (int i = 0; i < treeViewUser.Nodes[1].Nodes[0].Nodes.Count; ++i)
                {
                    // A camera node reads "[3] Name": splitting on ']' gives "[3", replacing '['
                    // gives " 3", and TryParse accepts the leading space, giving channel 3 and
                    // flag index 2.
                    string[] strText = treeViewUser.Nodes[1].Nodes[0].Nodes[i].Text.Split(']');
                    int nCh = 0;
                    int.TryParse(strText[0].Replace('[', ' '), out nCh);
                    if (userData.cameraEnable.m_bCameraEnable[nCh - 1])
                    {
                        ++nCount;
                    }
                }

                // The "all cameras" node is checked only when every listed camera is enabled; with
                // no camera nodes the count is 0 = 0, so it is checked.
                if (nCount == treeViewUser.Nodes[1].Nodes[0].Nodes.Count)
                {
                    treeViewUser.Nodes[1].Nodes[0].Checked = true;
                }
                else
                {
                    treeViewUser.Nodes[1].Nodes[0].Checked = false;
                }

                // Must run after the "all cameras" assignment above, because that assignment's
                // AfterCheck cascade sets every camera to the same value.
                for (int i = 0; i < treeViewUser.Nodes[1].Nodes[0].Nodes.Count; ++i)
                {
                    string[] strText = treeViewUser.Nodes[1].Nodes[0].Nodes[i].Text.Split(']');
                    string strTextTmp = strText[0].Replace('[', ' ');
                    int nCh = 0;
                    int.TryParse(strTextTmp, out nCh);
                    treeViewUser.Nodes[1].Nodes[0].Nodes[i].Checked = userData.cameraEnable.m_bCameraEnable[nCh - 1];
                }

                treeViewUser.Nodes[2].Checked = userData.leftTabCheck.m_bSearch;
                treeViewUser.Nodes[3].Checked = userData.leftTabCheck.m_bPTZ;
                // Setup is assigned before its seven children for the same reason: its cascade
                // overwrites them, and the following lines restore each flag.
                treeViewUser.Nodes[4].Checked = userData.leftTabCheck.m_bSetup;
                treeViewUser.Nodes[4].Nodes[0].Checked = userData.setupCheck.m_bDevice;
                treeViewUser.Nodes[4].Nodes[1].Checked = userData.setupCheck.m_bStorage;
                treeViewUser.Nodes[4].Nodes[2].Checked = userData.setupCheck.m_bSchedule;
                treeViewUser.Nodes[4].Nodes[3].Checked = userData.setupCheck.m_bNetwork;
                treeViewUser.Nodes[4].Nodes[4].Checked = userData.setupCheck.m_bCameraSetting;
                treeViewUser.Nodes[4].Nodes[5].Checked = userData.setupCheck.m_bCameraCondition;
                treeViewUser.Nodes[4].Nodes[6].Checked = userData.setupCheck.m_bUser;
            }
        }
        #endregion
        #region xml 파일로부터 사용자 불러오기
        private delegate void LoadXML2User_Invoke();
        /// <summary>
        /// Rebuilds the camera nodes from the server's cached device.xml, then shows the
        /// permissions of the logged-in account and refreshes the grid; it runs on the UI thread.
        /// </summary>
        public void LoadXML2User()
        {
            if (this.InvokeRequired)
            {
                LoadXML2User_Invoke cb = new LoadXML2User_Invoke(LoadXML2User);
                this.Invoke(cb, new object[] { });
            }
            else
            {
                // 기존 사이트 없앰
                treeViewUser.Nodes[1].Nodes[0].Nodes.Clear();

                // Built from its own literal base rather than m_strXMLpath, for example
                // C:\ProgramData\\NVR\Remote\<IP>_<Port>\device.xml.
                string filepath = "C:\\ProgramData\\" + "\\NVR\\Remote\\" + main.SelectedServer.IP + "_" + main.SelectedServer.Port + "\\device.xml";
                
                xmlDoc.Load(filepath);

                XmlNodeList xmlNode = xmlDoc.SelectNodes("/devices/device");
                // When the server has no camera list object, no camera nodes are added even if
                // device.xml lists devices.
                if (main.SelectedServer.cameras != null)
                {
                    foreach (XmlNode nodes in xmlNode)
                    {
                        string strTree;

                        // The "[ChNo] CamName" text is what LoadTreeCheck, TransCommand and
                        // GetUserDataFromTree parse back into a channel number.
                        strTree = "[" + nodes["ChNo"].InnerText + "] " + nodes["CamName"].InnerText;

                        treeViewUser.Nodes[1].Nodes[0].Nodes.Add(strTree);
                    }
                }
                int nUserIndex = -1;
                // No break, so when several entries share the login ID the last one wins.
                for (int i = 0; i < main.SelectedServer.userData.Length; ++i)
                {
                    if (main.SelectedServer.ServerID ==
                        main.SelectedServer.userData[i].m_strUserID)
                    {
                        nUserIndex = i;
                    }
                }
                // When the login ID is missing from userData a message is shown and the grid is
                // left unchanged, while the camera nodes have already been rebuilt.
                if(nUserIndex < 0)
                {
                    TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_NOTFOUND_INFO_USER"));
                    return;
                }
                // The tree is filled before the grid is rebuilt; LoadUserList then sets the ID
                // box, whose TextChanged handler loads the same account into the tree again.
                LoadTreeCheck(ref main.SelectedServer.userData[nUserIndex]);
                LoadUserList();
            }
        }
        #endregion

        #region xml 파일로부터 사용자 그룹 불러오기
        private delegate void LoadXML2UserGroup_Invoke(string path);
        /// <summary>
        /// Loads the given group file into the shared document and then deletes the file, so each
        /// downloaded copy is read once.
        /// </summary>
        public void LoadXML2UserGroup(string path)
        {
            if (this.InvokeRequired)
            {
                LoadXML2UserGroup_Invoke cb = new LoadXML2UserGroup_Invoke(LoadXML2UserGroup);
                this.Invoke(cb, new object[] { path });
            }
            else
            {
                xmlDoc.Load(path);

                XmlNodeList xmlNode = xmlDoc.SelectNodes("/User/UserData");

                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
            }
        }
        #endregion
        #endregion
        #region tree event
        private void button1_Click(object sender, EventArgs e)
        {
        }

        // tree node select
        private void treeViewUser_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
        }

        // tree set all check
        private delegate void SetTreeAllCheck_Invoke(int nTreeIndex, bool bCheck);
        /// <summary>
        /// Sets every child of one top-level node; for the site node it also sets each camera under
        /// child 0.
        /// </summary>
        private void SetTreeAllCheck(int nTreeIndex, bool bCheck)
        {
            if (this.InvokeRequired)
            {
                SetTreeAllCheck_Invoke cb = new SetTreeAllCheck_Invoke(SetTreeAllCheck);
                this.Invoke(cb, new object[] { nTreeIndex, bCheck });
            }
            else
            {
                for (int i = 0; i < treeViewUser.Nodes[nTreeIndex].Nodes.Count; ++i)
                {
                    // Each assignment fires AfterCheck; for the site node's child 0 that handler
                    // already cascades to the cameras, and the inner loop sets them again.
                    treeViewUser.Nodes[nTreeIndex].Nodes[i].Checked = bCheck;
                    if (nTreeIndex == 1)
                    {
                        for (int j = 0; j < treeViewUser.Nodes[nTreeIndex].Nodes[0].Nodes.Count; ++j)
                        {
                            treeViewUser.Nodes[nTreeIndex].Nodes[0].Nodes[j].Checked = bCheck;
                        }
                    }
                }
            }
        }

        // tree node check
        private delegate void treeViewUser_AfterCheck_Invoke(object sender, TreeViewEventArgs e);
        /// <summary>
        /// Propagates a node's state to its children, whether the change came from a click or from
        /// code.
        /// </summary>
        private void treeViewUser_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (this.InvokeRequired)
            {
                treeViewUser_AfterCheck_Invoke cb = new treeViewUser_AfterCheck_Invoke(treeViewUser_AfterCheck);
                this.Invoke(cb, new object[] { sender, e });
            }
            else
            {
                // The "all cameras" node is found by its text, so a camera named exactly like that
                // label would also cascade.
                if (e.Node.Text == m_strTreeSite[0]) // select all
                {
                    for (int i = 0; i < treeViewUser.Nodes[1].Nodes[0].Nodes.Count; ++i)
                    {
                        treeViewUser.Nodes[1].Nodes[0].Nodes[i].Checked = e.Node.Checked;
                    }
                }

                // A top-level node is found by comparing text with m_strTree; for example,
                // unchecking setup unchecks all seven setup children.
                for (int i = 0; i < m_strTree.Length; ++i)
                {
                    if (e.Node.Text == m_strTree[i])
                    {
                        SetTreeAllCheck(i, e.Node.Checked);
                    }
                }
            }
        }
        #endregion

        #region user data grid event
        // cell click
        private delegate void dataGridViewUser_CellClick_Invoke(object sender, DataGridViewCellEventArgs e);
        /// <summary>
        /// Loads the clicked user into the text boxes; header clicks (row or column -1) are
        /// ignored.
        /// </summary>
        private void dataGridViewUser_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            
            if (e.ColumnIndex < 0)
            {
                return;
            }
            
            int nRealRowIndex = -1;

            // The user is found by ID rather than by row position because sorting reorders the
            // grid; the last matching entry is kept.
            for (int i = 0; i < main.SelectedServer.userData.Length; ++i)
            {
                if (main.SelectedServer.userData[i].m_strUserID ==
                    dataGridViewUser.Rows[e.RowIndex].Cells[1].Value.ToString())
                {
                    nRealRowIndex = i;
                }
            }

            for (int i = 0; i < dataGridViewUser.Rows.Count; ++i)
            {
                if (i == e.RowIndex)
                {
                    int.TryParse(dataGridViewUser.Rows[i].Cells[0].Value.ToString(), out m_nSelectedList);
                    // Setting the ID fires textBoxUserID_TextChanged, which loads the permissions
                    // and selects the row before the password is set from userData.
                    textBoxUserID.Text = dataGridViewUser[1, e.RowIndex].Value.ToString();
                    textBoxUserPW.Text 
                        = main.SelectedServer.userData[nRealRowIndex].m_strUserPW;
                    // Cleared so that Edit's equality check passes only after the confirm box is
                    // filled again to match the password box.
                    textBoxUserPWConfirm.Text = "";

                    SetButtonEnableForUser();
                    break;
                }
            }
        }

        #region 사람 관련 xml 명령어 전환
        // 사람 관련 xml 명령어 전환
        private string TransCommand(int nRowIndex)
        {
            // Encodes the tree as key=value pairs joined by '&', for example
            // CommonCheck=1&LeftTabCheck=1011&CameraEnable=<32 digits>&SetupCheck=1100000;
            // LeftTabCheck takes the site, search, PTZ and setup nodes in that order.
            string strCmd = "";
            strCmd += "CommonCheck=";
            for (int i = 0; i < treeViewUser.Nodes[0].Nodes.Count; ++i)
            {
                if (treeViewUser.Nodes[0].Nodes[i].Checked)
                {
                    strCmd += "1";
                }
                else
                {
                    strCmd += "0";
                }
            }
            strCmd += "&";
            strCmd += "LeftTabCheck=";
            for (int i = 1; i < treeViewUser.Nodes.Count; ++i)
            {
                if (treeViewUser.Nodes[i].Checked)
                {
                    strCmd += "1";
                }
                else
                {
                    strCmd += "0";
                }
            }
            strCmd += "&";
            strCmd += "CameraEnable=";
            // Always 32 slots preset to '1', so channels with no tree node are sent as enabled.
            char[] cameraEnable = new char[32];
            for (int i = 0; i < 32; ++i)
            {
                cameraEnable[i] = '1';
            }

            for (int i = 0; i < treeViewUser.Nodes[1].Nodes[0].Nodes.Count; ++i)
            {
                string[] strText = treeViewUser.Nodes[1].Nodes[0].Nodes[i].Text.Split(']');
                string strTextTmp = strText[0].Replace('[', ' ');
                int nCh = 0;
                int.TryParse(strTextTmp, out nCh);
                if (treeViewUser.Nodes[1].Nodes[0].Nodes[i].Checked)
                {
                    // Channel n goes to slot n - 1; a node "[5] Cam" that is unchecked makes the
                    // fifth digit '0'.
                    cameraEnable[nCh - 1] = '1';
                }
                else
                {
                    cameraEnable[nCh - 1] = '0';
                }
            }

            // Every slot holds '0' or '1', so exactly 32 digits are appended.
            for (int i = 0; i < 32; ++i)
            {
                if (cameraEnable[i] == '0')
                {
                    strCmd += "0";
                }
                else if (cameraEnable[i] == '1')
                {
                    strCmd += "1";
                }
            }
            strCmd += "&";
            strCmd += "SetupCheck=";
            for (int i = 0; i < treeViewUser.Nodes[4].Nodes.Count; ++i)
            {
                if (treeViewUser.Nodes[4].Nodes[i].Checked)
                {
                    strCmd += "1";
                }
                else
                {
                    strCmd += "0";
                }
            }

            return strCmd;
        }
        #endregion

        // set button enable
        private void SetButtonEnableForUser()
        {
            // The root login may edit any account and delete any account except root. Any other
            // login may edit only its own account and may not delete. Add is disabled in every
            // case, because this runs only for an ID that already exists.
            if (main.SelectedServer.ServerID == "root")
            {
                if (textBoxUserID.Text == "root")
                {
                    button_Add.Enabled = false;
                    button_Edit.Enabled = true;
                    button_Delete.Enabled = false;
                }
                else
                {
                    button_Add.Enabled = false;
                    button_Edit.Enabled = true;
                    button_Delete.Enabled = true;
                }
            }
            else
            {
                if (textBoxUserID.Text == "root")
                {
                    button_Add.Enabled = false;
                    button_Edit.Enabled = false;
                    button_Delete.Enabled = false;
                }
                else if (textBoxUserID.Text == main.SelectedServer.ServerID)
                {
                    button_Add.Enabled = false;
                    button_Edit.Enabled = true;
                    button_Delete.Enabled = false;
                }
                else
                {
                    button_Add.Enabled = false;
                    button_Edit.Enabled = false;
                    button_Delete.Enabled = false;
                }
            }
        }

        // user refresh
        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            // Reloads the tree from the stored data of the selected user, which discards tree
            // changes that were not sent; with no selection it does nothing.
            DataGridViewSelectedRowCollection selectedRow = dataGridViewUser.SelectedRows;
            if (selectedRow.Count > 0)
            {
                string strSelectedRow = dataGridViewUser.Rows[selectedRow[0].Index].Cells[1].Value.ToString();

                for (int i = 0; i < main.SelectedServer.userData.Length; ++i)
                {
                    if (strSelectedRow == main.SelectedServer.userData[i].m_strUserID)
                    {
                        LoadTreeCheck(ref main.SelectedServer.userData[i]);
                        break;
                    }
                }
            }
        }

        // check confirm pw 
        bool checkConfirmUser()
        {
            // Plain string equality, so two empty boxes count as a match.
            string strpw1 = textBoxUserPW.Text;
            string strpw2 = textBoxUserPWConfirm.Text;
            bool FlagSame = false;

            if (strpw1 == strpw2)
            {
                FlagSame = true;
            }
            else
            {
                FlagSame = false;
            }

            return FlagSame;
        }
        
        private void button_Add_Click(object sender, EventArgs e)
        {
            // An add needs a connected server, the root login, all three fields, an ID not already
            // in the grid, and matching passwords, checked in that order.
            if(main.SelectedServer == null || !main.SelectedServer.bConnected)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG2"));
                return;
            }

            if(main.SelectedServer.ServerID != "root")
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_NOT_ROOT_USER_ADD"));
                return;
            }
            if (textBoxUserID.Text != "" && textBoxUserPW.Text != "" && textBoxUserPWConfirm.Text != "")
            {
                for (int i = 0; i < dataGridViewUser.Rows.Count; ++i)
                {
                    if (dataGridViewUser.Rows[i].Cells[1].Value.ToString() == textBoxUserID.Text)
                    {
                        TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_ID_ALREADY"));
                        return;
                    }
                }

                if (textBoxUserPW.Text != textBoxUserPWConfirm.Text)
                {
                    TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_PASSWORD_NOTMATCH"));
                    return;
                }

                // Index=-1 is sent for an add, where Edit sends the selected user's zero-based
                // index.
                string strCmd = TransCommand(-1);

                // Produces, for example,
                // "1236Index=-1&ID=newuser&PW=secret&GROUP=&CommonCheck=..."; the key-press
                // filters on the password boxes refuse '&', which would split a field.
                string strSend = "1236" + "Index=-1" + "&ID=" + textBoxUserID.Text
                                          + "&PW=" + textBoxUserPW.Text
                                          + "&GROUP=" + ""
                                          + "&" + strCmd;
                main.SelectedServer.RequestXml = "user.xml";
                byte[] msg = Encoding.UTF8.GetBytes(strSend);
                // Sent straight to the server's socket as UTF-8 bytes, unlike Delete and the
                // download request, which go through main.netCmd.Send_RelayCommand.
                NetRS.NET_SendCommand(main.SelectedServer.SockIdx, msg, msg.Length);
                // The reply arrives in UpdateUserMsg, which reloads user.xml on success and
                // re-enables the panels.
                ControlUsed(false);                                                  // 제어 사용
            }
            else
            {
                if (textBoxUserID.Text == "")
                {
                    TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_ID"));
                }
                else if (textBoxUserPW.Text == "")
                {
                    TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_PW"));
                }
                else if (textBoxUserPWConfirm.Text == "")
                {
                    TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_CONFIRM"));
                }
            }
        }

        /// <summary>
        /// Returns 0 for a root login, 1 when the login edits its own account, and -1 otherwise;
        /// callers only test for a negative result.
        /// </summary>
        private int checkUserPermission(Server.Server s, string strSelectedUserID)
        {
            if (s.ServerID == "root")
            {
                return 0;
            }
            else if(s.ServerID == strSelectedUserID)
            {
                return 1;
            }
            return -1;
        }

        // user edit
        private void button_Edit_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection selectedRow = dataGridViewUser.SelectedRows;
            // The command is built before any check from m_nSelectedList and the text boxes; for
            // the row numbered 3 it carries Index=2.
            string strCmd = TransCommand(m_nSelectedList);

            string strSend = "1236" + "Index=" + (m_nSelectedList - 1).ToString() +
                                            "&ID=" + textBoxUserID.Text +
                                            "&PW=" + textBoxUserPW.Text +
                                            "&GROUP=" + "" +
                                            "&" + strCmd;

            if(main.SelectedServer == null || !main.SelectedServer.bConnected)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG2"));
                return;
            }
            // Returns without a message when no row is selected.
            if (selectedRow.Count == 0)
                return;
            // The permission check uses the selected row's ID, while the ID sent comes from the
            // text box.
            string strSelectedUserID = dataGridViewUser.Rows[selectedRow[0].Index].Cells[1].Value.ToString();
            int result = checkUserPermission(main.SelectedServer, strSelectedUserID);
            if (result < 0)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_USER_CHECK_EDIT"));
                return;
            }

            bool bConfirm = checkConfirmUser();
            if (!bConfirm)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_PASSWORD_NOTMATCH"));
                return;
            }
            main.SelectedServer.RequestXml = "user.xml";
            byte[] msg = Encoding.UTF8.GetBytes(strSend);
            NetRS.NET_SendCommand(main.SelectedServer.SockIdx, msg, msg.Length);

            ControlUsed(false);                                                      // 제어 사용
        }

        // user delete
        private void button_Delete_Click(object sender, EventArgs e)
        {
            // Builds "1237Index=<n-1>&ID=<id>&PW=<pw>" and relays it after the connection, root,
            // selection, permission and confirmation checks all pass.
            DataGridViewSelectedRowCollection selectedRow = dataGridViewUser.SelectedRows;

            string strSend = "1237" + "Index=" + (m_nSelectedList - 1).ToString() + "&ID=" + textBoxUserID.Text + "&PW=" + textBoxUserPW.Text;
            
            if (main.SelectedServer == null || !main.SelectedServer.bConnected)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG2"));
                return;
            }
            if (main.SelectedServer.ServerID != "root")
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_NOT_ROOT_USER_DELETE"));
                return;

            }

            // Without a chosen user (m_nSelectedList still -1) or a selected row the click does
            // nothing and shows no message.
            if (m_nSelectedList > 0 && selectedRow.Count > 0)
            {
                string strSelectedUserID = dataGridViewUser.Rows[selectedRow[0].Index].Cells[1].Value.ToString();
                int result = checkUserPermission(main.SelectedServer, strSelectedUserID);
                if (result < 0)
                {
                    TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_USER_CHECK_DELETE"));
                    return;

                }

                // Root can never be deleted, even by the root login.
                if (textBoxUserID.Text == "root")
                {
                    TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_NOT_DELETE_ROOT"));
                    return;
                }

                // Choosing No cancels before any state changes or command is sent.
                if (TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_DEL_APPLY")
                                            , Program.mainWnd.m_ResourceManager.GetString("SU_BTN_DELETE"), MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
                main.SelectedServer.RequestXml = "user.xml";
                main.netCmd.Send_RelayCommand(main.SelectedServer, strSend);
                ControlUsed(false);                                                      // 제어 사용         
            }
        }

        // data error
        private void dataGridViewUser_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        // tree -> user data
        private void TreeOut(ref USER_DATA data)
        {
            // Every common child writes the same flag, so the last child's state is the one kept.
            for (int i = 0; i < treeViewUser.Nodes[0].Nodes.Count; ++i)
            {
                data.commCheck.m_bBackup = treeViewUser.Nodes[0].Nodes[i].Checked;
            }

            // Camera flags are written by node position, not by the channel number in the node
            // text.
            for (int i = 0; i < treeViewUser.Nodes[1].Nodes[0].Nodes.Count; ++i)
            {
                data.cameraEnable.m_bCameraEnable[i] = treeViewUser.Nodes[1].Nodes[0].Nodes[i].Checked;
            }
        }

        #endregion

        //---------------
        // event
        //---------------

        // userGroup add button
        private void buttonGroupAdd_Click(object sender, EventArgs e)
        {
        }

        // userGroup Edit button
        private void buttonGroupEdit_Click(object sender, EventArgs e)
        {
        }

        // userGroup search
        private bool isGroupNameCheck(string strGroupName)
        {
            // Scans the whole list and returns true when any group ID equals the name, and false
            // for an empty list.
            bool bFlagRet = false;
            for (int i = 0; i < userGroupData.Length; ++i)
            {
                if (strGroupName == userGroupData[i].m_strUserID)
                {
                    bFlagRet = true;
                }
            }
            return bFlagRet;
        }

        // userGroup Delete button
        private void buttonGroupDelete_Click(object sender, EventArgs e)
        {
        }
        //---------------

        //---------------
        // initialize
        //---------------

        // tree uncheck
        private void SetTreeAllCheckFalse()
        {
            // Clears each top-level node and then each of its children explicitly, beyond what the
            // AfterCheck cascade already does.
            for (int i = 0; i < treeViewUser.Nodes.Count; ++i)
            {
                treeViewUser.Nodes[i].Checked = false;
                SetTreeAllCheck(i, false);
            }
        }

        // datagridview column header click
        private void dataGridViewUser_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The first click on a header sorts descending and the next ascending, whatever column
            // was clicked before.
            if (!m_bSortingFlagGridUser)
            {
                bool bFlagNum = false;
                // Column 0 is compared as numbers, so "10" comes after "9" instead of before "2".
                if (e.ColumnIndex == 0)
                {
                    bFlagNum = true;
                }
                dataGridViewUser.Sort(new RowComparer(SortOrder.Descending, e.ColumnIndex,bFlagNum));
                m_bSortingFlagGridUser = true;
            }
            else
            {
                bool bFlagNum = false;
                if (e.ColumnIndex == 0)
                {
                    bFlagNum = true;
                }
                dataGridViewUser.Sort(new RowComparer(SortOrder.Ascending, e.ColumnIndex,bFlagNum));
                m_bSortingFlagGridUser = false;
            }
        }

        // dataGridView compare class
        private class RowComparer : System.Collections.IComparer
        {
            /// <summary>
            /// Static, so it is shared by every comparer; each new comparer sets the order for all
            /// of them.
            /// </summary>
            private static int sortOrderModifier = 1;
            private int m_nColumnIndex;
            private bool m_bFlagNum;

            public RowComparer(SortOrder sortOrder, int nColumnIndex, bool bFlagNum)
            {
                m_nColumnIndex = nColumnIndex;
                m_bFlagNum = bFlagNum;

                if (sortOrder == SortOrder.Descending)
                {
                    sortOrderModifier = -1;
                }
                else if (sortOrder == SortOrder.Ascending)
                {
                    sortOrderModifier = 1;
                }
            }

            /// <summary>
            /// Compares two grid rows on the chosen column and multiplies the result by
            /// sortOrderModifier to apply the sort direction.
            /// </summary>
            public int Compare(object x, object y)
            {
                DataGridViewRow DataGridViewRow1 = (DataGridViewRow)x;
                DataGridViewRow DataGridViewRow2 = (DataGridViewRow)y;

                int CompareResult = 1;

                if (m_bFlagNum)
                {
                    int nResult1 = 0, nResult2 = 0;
                    // A cell that does not parse counts as 0.
                    int.TryParse(DataGridViewRow1.Cells[m_nColumnIndex].Value.ToString(), out nResult1);
                    int.TryParse(DataGridViewRow2.Cells[m_nColumnIndex].Value.ToString(), out nResult2);
                    if (nResult1 > nResult2)
                    {
                        CompareResult = 1;
                    }
                    else if (nResult1 < nResult2)
                    {
                        CompareResult = -1;
                    }
                    else
                    {
                        CompareResult = 0;
                    }
                }
                else
                {
                    // Text columns use culture-sensitive String.Compare.
                    CompareResult = System.String.Compare(DataGridViewRow1.Cells[m_nColumnIndex].Value.ToString(),
                        DataGridViewRow2.Cells[m_nColumnIndex].Value.ToString());
                }
                return CompareResult * sortOrderModifier;
            }
        }

        // user id text changed
        private void textBoxUserID_TextChanged(object sender, EventArgs e)
        {
            // Looks for an exact ID match in column 1; a match loads that user and a miss prepares
            // the form for adding.
            bool bFlagSame = false;
            int i = 0;
            for (i = 0; i < dataGridViewUser.Rows.Count; ++i )
            {
                if (textBoxUserID.Text == dataGridViewUser.Rows[i].Cells[1].Value.ToString())
                {
                    bFlagSame = true;
                    break;
                }
            }

            if (bFlagSame)
            {
                button_Add.Enabled = false;
                button_Edit.Enabled = true;
                button_Delete.Enabled = true;

                int nID = -1;
                // The "No" cell gives the position in userData, so nID - 1 finds the right entry
                // even after the grid has been sorted.
                int.TryParse(dataGridViewUser.Rows[i].Cells[0].Value.ToString(), out nID);
                // Raised only while this handler loads the tree for the matched user.
                bNoRootUserCheck = true;
                LoadTreeCheck(ref main.SelectedServer.userData[nID - 1]);
                bNoRootUserCheck = false;
                textBoxUserPW.Text = main.SelectedServer.userData[nID - 1].m_strUserPW;

                dataGridViewUser.Rows[i].Selected = true;

                // Replaces the enables set just above with the rules for the current login.
                SetButtonEnableForUser();
            }
            else
            {
                // For a new ID only the root login may add; the password boxes are cleared so that
                // an old password is not sent with the new ID.
                if (main.SelectedServer.ServerID == "root")
                {
                    button_Add.Enabled = true;
                    button_Edit.Enabled = false;
                    button_Delete.Enabled = false;
                }
                else
                {
                    button_Add.Enabled = false;
                    button_Edit.Enabled = false;
                    button_Delete.Enabled = false;
                }

                textBoxUserPW.Text = "";
                textBoxUserPWConfirm.Text = "";
            }
        }

        // userpw textbox keypress confirm
        private void textBoxUserPWConfirm_KeyPress(object sender, KeyPressEventArgs e)
        {
            // '&' separates the command's fields, so it is refused as in the ID.
            if ((e.KeyChar < '!' || e.KeyChar > '~' || e.KeyChar == '&')
                && e.KeyChar != 0x08)
            {
                // Only printable ASCII from '!' to '~' other than '&' is accepted, so spaces and
                // non-ASCII characters are refused.
                e.Handled = true;
            }

            // Backspace returns before the length check, so text at the maximum length can still
            // be shortened.
            if (e.KeyChar == 0x08)
            {
                e.Handled = false;
                return;
            }

            // main.CheckTextLength gets the length before the key is added and decides whether one
            // more character is allowed.
            if (!main.CheckTextLength(textBoxUserPWConfirm.Text.Length, main.MAX_TEXT_LENGTH))
            {
                e.Handled = true;
            }
        }

        // userpw textbox keypress
        private void textBoxUserPW_KeyPress(object sender, KeyPressEventArgs e)
        {
            // '&' separates the command's fields, so it is refused as in the ID.
            if ((e.KeyChar < '!' || e.KeyChar > '~' || e.KeyChar == '&')
                && e.KeyChar != 0x08)
            {
                // Same filter as the confirm box, so both boxes accept the same characters.
                e.Handled = true;
            }

            if (e.KeyChar == 0x08)
            {
                e.Handled = false;
                return;
            }

            if (!main.CheckTextLength(textBoxUserPW.Text.Length, main.MAX_TEXT_LENGTH))
            {
                e.Handled = true;
            }
        }

        // userid textbox keypress
        private void textBoxUserID_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Refuses any key whose text equals an entry of main.m_strProhibitText; the whole list
            // is scanned.
            for (int i = 0; i < main.m_strProhibitText.Length; ++i)
            {
                if (e.KeyChar.ToString() == main.m_strProhibitText[i])
                {
                    e.Handled = true;
                }
            }

            if (e.KeyChar == 0x08)
            {
                e.Handled = false;
                return;
            }

            // The same length limit as the password boxes, checked against the length before the
            // key.
            if (!main.CheckTextLength(textBoxUserID.Text.Length, main.MAX_TEXT_LENGTH))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Reverse of LoadTreeCheck: reads the tree back into the permission fields at the same
        /// node positions.
        /// </summary>
        private void GetUserDataFromTree(ref USER_DATA userData)
        {
            userData.commCheck.m_bBackup = treeViewUser.Nodes[0].Nodes[0].Checked;

            userData.leftTabCheck.m_bSite = treeViewUser.Nodes[1].Checked;

            // 사이트 카메라 선택
            for (int i = 0; i < userData.cameraEnable.m_nCameraNum; ++i)
            {
                // Every known camera is first set to enabled, so channels with no tree node stay
                // enabled, as in TransCommand's default.
                userData.cameraEnable.m_bCameraEnable[i] = true;
            }
            for (int i = 0; i < treeViewUser.Nodes[1].Nodes[0].Nodes.Count; ++i)
            {
                string[] strText = treeViewUser.Nodes[1].Nodes[0].Nodes[i].Text.Split(']');
                string strTextTmp = strText[0].Replace('[', ' ');
                int nCh = 0;
                int.TryParse(strTextTmp, out nCh);
                // Channel n from the node text goes to flag index n - 1, as in TransCommand.
                userData.cameraEnable.m_bCameraEnable[nCh - 1] = treeViewUser.Nodes[1].Nodes[0].Nodes[i].Checked;
            }

            userData.leftTabCheck.m_bSearch = treeViewUser.Nodes[2].Checked;
            userData.leftTabCheck.m_bPTZ = treeViewUser.Nodes[3].Checked;
            userData.leftTabCheck.m_bSetup = treeViewUser.Nodes[4].Checked;
            userData.setupCheck.m_bDevice = treeViewUser.Nodes[4].Nodes[0].Checked;
            userData.setupCheck.m_bStorage = treeViewUser.Nodes[4].Nodes[1].Checked;
            userData.setupCheck.m_bSchedule = treeViewUser.Nodes[4].Nodes[2].Checked;
            userData.setupCheck.m_bNetwork = treeViewUser.Nodes[4].Nodes[3].Checked;
            userData.setupCheck.m_bCameraSetting = treeViewUser.Nodes[4].Nodes[4].Checked;
            userData.setupCheck.m_bCameraCondition = treeViewUser.Nodes[4].Nodes[5].Checked;
            userData.setupCheck.m_bUser = treeViewUser.Nodes[4].Nodes[6].Checked;
        }

        private void treeViewUser_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {

        }

        private void treeViewUser_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
           
            // Only clicks and key presses are checked; changes made from code have Action Unknown
            // and pass, so LoadTreeCheck and the cascades are never blocked.
            if (e.Action != TreeViewAction.Unknown)
            {
                // The root login may change any account's permissions except root's own; any other
                // login is shown a message and every change is cancelled.
                if (main.SelectedServer.ServerID == "root")
                {
                    if (textBoxUserID.Text == "root")
                    {
                        TopMostMessageBox.Show(main.m_ResourceManager.GetString("MSG30"));
                        e.Cancel = true;
                    }
                    else
                    {
                        e.Cancel = false;
                    }
                }
                else
                {
                    TopMostMessageBox.Show(main.m_ResourceManager.GetString("MSG15"));
                    e.Cancel = true;
                }
            }
        }

    }
}
