/*
 * Dialog for adding a user or editing an existing one. Before it is shown, the caller sets
 * m_bEditMode, the current UserID, UserPW and Description, and, for new users, SecurityUI_List.
 * OnLoaded fills the fields in edit mode and locks the ID. OK trims every field and checks it in
 * order: ID, reserved name and duplicate (new users only), password, confirmation, match,
 * description. Each length is measured with GetStringLength. Only when every check passes are the
 * public fields overwritten and SubmitClicked raised.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using NvrSetup.Resources;
using System.Collections.Generic;

namespace NvrSetup
{
    public partial class UserForm : ChildWindow
    {
        public UserForm()
        {
            InitializeComponent();

            this.Title = App.GetString("STR_USER_TITLE");
            labName.Content = App.GetString("STR_USER_LAB_NAME");
            labPassword.Content = App.GetString("STR_USER_LAB_PASSWORD");
            labConfirm.Content = App.GetString("STR_USER_LAB_CONFIRM");
            labDescription.Content = App.GetString("STR_USER_LAB_DESCRIPTION");
            OKButton.Content = App.GetString("STR_USER_BTN_OK");
            CancelButton.Content = App.GetString("STR_USER_BTN_CANCEL");
        }

        ///////////////////////////////////////////////////////////////////////////////////
        // Load 시
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // In edit mode the confirmation box is prefilled with the password, so OK passes the
            // match check unless the user changes one of them.
            if (m_bEditMode == true)
            {
                edtUserID.Text = UserID;
                edtUserPW.Text = UserPW;
                edtUserPW_Check.Text = UserPW;
                edtDesc.Text = Description;
                edtUserID.IsReadOnly = true;
            }
            else
            {
                // A new entry gets an explanatory tooltip on the ID box, and the ID stays
                // editable.
                System.Windows.Controls.ToolTipService.SetToolTip(edtUserID, App.GetString("MSG_NOTALLOW_ID"));
                edtUserID.IsReadOnly = false;
            }
        }

        ///////////////////////////////////////////////////////////////////////////////////
        // 사용자 등록/수정
        public event EventHandler SubmitClicked;
        public int m_nIdx = -1;
        public List<security_ui> SecurityUI_List;

        /// <summary>
        /// Inputs the caller sets before showing the dialog. After OK they also carry the validated
        /// result back.
        /// </summary>
        public bool m_bEditMode;
        public string UserID;
        public string UserPW;
        public string Description;

        ///////////////////////////////////////////////////////////////////////////////////
        // OKButton.Click 시
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            string strUserID = edtUserID.Text;
            string strUserPW = edtUserPW.Text;
            string strUserPW_Check = edtUserPW_Check.Text;
            string strDescription = edtDesc.Text;
            // Leading and trailing spaces are trimmed before the checks below, the confirmation's
            // too, so it is compared with the trimmed password.
            strUserID = strUserID.Trim();
            strUserPW = strUserPW.Trim();
            strUserPW_Check = strUserPW_Check.Trim();
            strDescription = strDescription.Trim();

            if (strUserID.Length < 1)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_ID"), "Warning", MessageBoxButton.OK);
                edtUserID.Focus();
                return;
            }
            // The limit is 32 units by GetStringLength's weighting. With wide letters counting 2,
            // an ID of sixteen of them already reaches the limit.
            if (GetStringLength(strUserID) > 32)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_LENGTH"));
                edtUserID.Focus();
                return;
            }

            if (m_bEditMode == false)       // 신규등록
            {
                string strTemp = strUserID;
                // The reserved name is compared after lower-casing, so "Admin" and "ADMIN" are
                // rejected too.
                strTemp = strTemp.ToLower();

                // "admin" 계정은 신규 생성할수 없다
                if (strTemp.CompareTo("admin") == 0)
                {
                    MessageBox.Show(App.GetString("MSG_RESERVED_ID"), "Warning", MessageBoxButton.OK);
                    edtUserID.Focus();
                    return;
                }

                // The duplicate check is exact and case-sensitive against SecUserID. A null list
                // skips it, and edit mode skips it entirely.
                if (SecurityUI_List != null)
                {
                    for (int i = 0; i < SecurityUI_List.Count(); i++)
                    {
                        if (SecurityUI_List[i].SecUserID == strUserID)
                        {
                            MessageBox.Show(App.GetString("MSG_INPUT_ID_REGISTER"));
                            edtUserID.Focus();
                            return;
                        }
                    }
                }
            }

            // PW검사
            if (strUserPW.Length < 1)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_PW"), "Warning", MessageBoxButton.OK);
                edtUserPW.Focus();
                return;
            }
            // The password and its confirmation get the same empty and 32-unit checks as the ID.
            if (GetStringLength(strUserPW) > 32)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_LENGTH"));
                edtUserPW.Focus();
                return;
            }

            // Password와 Confirm 비교
            if (strUserPW_Check.Length < 1)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_PW"), "Warning", MessageBoxButton.OK);
                edtUserPW_Check.Focus();
                return;
            }
            if (GetStringLength(strUserPW_Check) > 32)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_LENGTH"));
                edtUserPW_Check.Focus();
                return;
            }
            // On a mismatch, focus goes back to the password box and not to the confirmation box.
            if (strUserPW != strUserPW_Check)
            {
                MessageBox.Show(App.GetString("MSG_PASSWORD_NOTMATCH"));
                edtUserPW.Focus();
                return;
            }

            // Desc검사
            if (GetStringLength(strDescription) > 32)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_LENGTH"));
                edtDesc.Focus();
                return;
            }

            // An empty description is accepted; only its weighted length is limited. The public
            // fields are written only when there is a subscriber, so without one they keep their
            // earlier values even though DialogResult is set true.
            if (SubmitClicked != null)
            {
                UserID = strUserID;
                UserPW = strUserPW;
                Description = strDescription;
                SubmitClicked(this, new EventArgs());
            }
            this.DialogResult = true;
        }

        ///////////////////////////////////////////////////////////////////////////////////
        // CancelButton_Click시
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Counts each character in the Unicode category OtherLetter as 2 and every other character
        /// as 1.
        /// </summary>
        public int GetStringLength(string src)
        {
            int iTotalByteLength = 0;

            //string형식을 char형식의 배열처럼 취급가능하다.
            for (int i = 0; i < src.Length; i++)
            {
                char oneChar = src[i];

                // Hangul syllables fall in OtherLetter and Latin letters and digits do not, so
                // three Hangul syllables followed by "1" gives 2+2+2+1 = 7.
                if (char.GetUnicodeCategory(oneChar).ToString() == "OtherLetter")
                {
                    iTotalByteLength += 2;
                }
                else
                {
                    iTotalByteLength += 1;
                }
            }

            return iTotalByteLength;
        }
    }
}
