// Stand-in for AUTHUSER, the suite's native login dialog library (Windows only). A small modal
// WinForms dialog takes an ID and a password and checks them against the user list: the users
// handed in with SetUserInfo, or those read from the user file named to CreateAuthCheckerLocal
// (read here in the plain form of the NVR's user.xml: <User><UserData><ID/><PW/></UserData>...).
// The caller then reads the outcome with GetResult, GetAuthType, GetID, GetServerName, GetData.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

public static class AUTHUSER
{
    /// <summary>CreateAuthCheckerLocal's answer when the user file can't be read.</summary>
    const int NO_USER_FILE = 4;
    const int RESULT_OK = 0;
    const int RESULT_REFUSED = 1;
    const int RESULT_CANCELLED = 2;

    static IntPtr owner;
    static int authType;
    static int result = RESULT_CANCELLED;
    static List<KeyValuePair<string, string>> users = new List<KeyValuePair<string, string>>();
    static Dictionary<string, string> data = new Dictionary<string, string>();

    /// <summary>
    /// Reads the user file and shows the dialog (returns what ShowAuthChecker returns); returns
    /// 4 without a dialog when the file is missing or can't be read.
    /// </summary>
    public static int CreateAuthCheckerLocal(IntPtr hWnd, int type, bool bLocal, string userFile)
    {
        CreateAuthCheckerLocal2(hWnd, type);
        try
        {
            foreach (XElement user in XElement.Load(userFile).Elements("UserData"))
                SetUserInfo(user.Element("ID").Value, user.Element("PW").Value);
        }
        catch (Exception)
        {
            return NO_USER_FILE;
        }
        return ShowAuthChecker();
    }

    /// <summary>
    /// Starts an empty user list: the caller hands the users in with SetUserInfo.
    /// </summary>
    public static int CreateAuthCheckerLocal2(IntPtr hWnd, int type)
    {
        owner = hWnd;
        authType = type;
        result = RESULT_CANCELLED;
        users.Clear();
        data.Clear();
        return 0;
    }

    public static void SetUserInfo(string id, string pw)
    {
        users.Add(new KeyValuePair<string, string>(id, pw));
    }

    /// <summary>
    /// Shows the dialog. Returns 1 (OK) or 2 (cancelled); GetResult tells whether the ID and
    /// password were right. A wrong ID or password is told to the user in a message box.
    /// </summary>
    public static int ShowAuthChecker()
    {
        using (AuthCheckerForm form = new AuthCheckerForm(authType))
        {
            Control parent = Control.FromHandle(owner);
            DialogResult answer = parent != null ? form.ShowDialog(parent) : form.ShowDialog();
            if (answer != DialogResult.OK)
            {
                result = RESULT_CANCELLED;
                return 2;
            }

            data["ID"] = form.ID;
            data["PW"] = form.PW;
            result = users.Contains(new KeyValuePair<string, string>(form.ID, form.PW)) ? RESULT_OK : RESULT_REFUSED;
            if (result == RESULT_REFUSED)
                MessageBox.Show("The ID or password is wrong.", form.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return 1;
        }
    }

    public static int GetResult()
    {
        return result;
    }

    public static int GetAuthType()
    {
        return authType;
    }

    public static void GetID(StringBuilder sb)
    {
        GetData("ID", sb);
    }

    /// <summary>
    /// The local checker logs in on this machine.
    /// </summary>
    public static void GetServerName(StringBuilder sb)
    {
        sb.Clear();
        sb.Append(Environment.MachineName);
    }

    public static void GetData(string key, StringBuilder sb)
    {
        string value;
        sb.Clear();
        if (data.TryGetValue(key, out value))
            sb.Append(value);
    }

    class AuthCheckerForm : Form
    {
        TextBox tbID = new TextBox();
        TextBox tbPW = new TextBox();

        public string ID { get { return tbID.Text; } }
        public string PW { get { return tbPW.Text; } }

        public AuthCheckerForm(int type)
        {
            string[] titles = { "Login", "Logout", "Exit" };
            Text = type >= 0 && type < titles.Length ? titles[type] : "Login";
            Name = "AuthCheckerForm";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            ClientSize = new Size(260, 110);

            Label lbID = new Label { Text = "ID", Location = new Point(12, 15), AutoSize = true };
            Label lbPW = new Label { Text = "Password", Location = new Point(12, 45), AutoSize = true };
            tbID.Name = "tbID";
            tbID.SetBounds(90, 12, 155, 21);
            tbPW.Name = "tbPW";
            tbPW.SetBounds(90, 42, 155, 21);
            tbPW.UseSystemPasswordChar = true;
            Button btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK };
            btnOK.SetBounds(90, 75, 75, 25);
            Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnCancel.SetBounds(170, 75, 75, 25);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lbID, tbID, lbPW, tbPW, btnOK, btnCancel });
        }
    }
}
