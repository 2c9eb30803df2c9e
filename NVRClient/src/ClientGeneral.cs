/*
 * Settings page for picking one account to log in automatically and for choosing whether, and
 * after how many days, logs are deleted. Its handlers write straight into the main window's shared
 * user list and setup object. Log changes go to the servers at once through SendCommandServer,
 * while the apply button writes setup and user list to disk. Initialize must run after the user
 * list and setup are loaded, and its own assignments fire the change handlers.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NVRClient
{
    public partial class ClientGeneral: UserControl
    {
        public ClientGeneral()
        {
            InitializeComponent();
        }

        private void UpdateLanguage()
        {
            try
            {
                // Strings come from the main window's resource manager, so they follow whatever
                // language it holds; an exception stops midway and leaves the remaining controls
                // with their earlier text.
                System.Resources.ResourceManager resources = Program.mainWnd.m_ResourceManager;

                lbGeneralSetup.Text = resources.GetString("SU_TR_GENERAL");

                ckAutoLogin.Text = resources.GetString("SG_LB_AUTOLOGIN");
                lbUserID.Text = resources.GetString("SU_LB_USER_ID");
                lbLogSavedDay.Text = resources.GetString("SG_LB_SAVED_DAYS");
                btnApply.Text = resources.GetString("SU_BTN_APPLY");

                ckLogDelete.Text = resources.GetString("SG_CK_DELETE_LOG");
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        private void ShowAutoLoginControl(bool bShow)
        {
            lbUserID.Visible = bShow;
            cbAutoLoginUser.Visible = bShow;
        }

        private void ckAutoLogin_CheckedChanged(object sender, EventArgs e)
        {
            // Checking flags only the selected ID for auto login and clears every other user, so
            // at most one account logs in automatically; unchecking clears all, and both paths
            // save the user list at once.
            if (ckAutoLogin.Checked)
            {
                string id = cbAutoLoginUser.SelectedItem.ToString();
                foreach (UserAuthority obj in Program.mainWnd.userList)
                {
                    if (obj.ID == id)
                        obj.AutoLogin = true;
                    else
                        obj.AutoLogin = false;
                }
            }
            else
            {
                foreach (UserAuthority obj in Program.mainWnd.userList)
                    obj.AutoLogin = false;
            }

            Program.mainWnd.SaveClientUserList();
        }

        public void Initialize()
        {
            UserAuthority user = null;

            cbAutoLoginUser.Items.Clear();
            foreach (UserAuthority obj in Program.mainWnd.userList)
            {
                if (obj.AutoLogin == true)
                    user = obj;

                cbAutoLoginUser.Items.Add(obj.ID);
            }

            // SelectedIndex is set before Checked so that, when Checked changes and fires
            // ckAutoLogin_CheckedChanged, the handler reads the auto-login user rather than an
            // earlier selection.
            if (user != null)
            {
                cbAutoLoginUser.SelectedIndex = cbAutoLoginUser.Items.IndexOf(user.ID);
                ckAutoLogin.Checked = true;
            }
            else
            {
                ckAutoLogin.Checked = false;
                // With no flagged user the first entry is preselected; an empty list leaves no
                // selection.
                if (cbAutoLoginUser.Items.Count > 0)
                    cbAutoLoginUser.SelectedIndex = 0;
            }

            if (Program.mainWnd.setup != null)
            {
                ckLogDelete.Checked = Program.mainWnd.setup.LogDelete;
                // IndexOf gives -1 when the stored day count is not a listed value, leaving no
                // selection; these assignments fire the change handlers, which send the log
                // command to the servers.
                cbSavedDays.SelectedIndex = cbSavedDays.Items.IndexOf(Program.mainWnd.setup.LogSavedDays.ToString());
            }
            else
            {
                // Defaults when no setup has been loaded: deletion on, 30 days.
                ckLogDelete.Checked = true;
                cbSavedDays.SelectedIndex = cbSavedDays.Items.IndexOf("30");
            }
        }

        private void ClientGeneral_Load(object sender, EventArgs e)
        {
            UpdateLanguage();
        }

        private void cbAutoLoginUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the in-memory flags change here, and the chosen user stays flagged only while
            // the checkbox is on; nothing is saved until Apply or a checkbox toggle.
            string id = cbAutoLoginUser.SelectedItem.ToString();
            foreach (UserAuthority obj in Program.mainWnd.userList)
            {
                if (obj.ID == id)
                    obj.AutoLogin = ckAutoLogin.Checked;
                else
                    obj.AutoLogin = false;
            }
        }

        private void ckLogDelete_CheckedChanged(object sender, EventArgs e)
        {
            Program.mainWnd.setup.LogDelete = ckLogDelete.Checked;

            SendCommandServer();
        }

        private void cbSavedDays_SelectedIndexChanged(object sender, EventArgs e)
        {
            int days = 30;

            // Falls back to 30 days when the selected text does not parse.
            if (!int.TryParse(cbSavedDays.SelectedItem.ToString(), out days))
                days = 30;
            Program.mainWnd.setup.LogSavedDays = days;

            SendCommandServer();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            SetupXml xml = new SetupXml();

            // Logging is set up again with the kept days before SetupXml writes the setup, and
            // then the user list is saved too.
            DebugView.Init(Program.mainWnd.setup.LogSavedDays);
            xml.SaveSetup(Program.mainWnd.setup);

            Program.mainWnd.SaveClientUserList();
        }

        private void SendCommandServer()
        {
            // The command is this prefix followed by the day count, or 0 when deletion is off:
            // with deletion on and 30 days it becomes "121630", with it off "12160".
            string strCmd = "1216";

            if (Program.mainWnd.setup.LogDelete == true)
                strCmd += Program.mainWnd.setup.LogSavedDays.ToString();  // 로그 보관 기간  - (일) 단위
            else
                strCmd += "0"; // 로그 보관 기간  - 삭제 하지 않을 경우
            
            Program.mainWnd.SendCommandAll(strCmd);
        }
    }
}
