/*
 * Edits one camera entry in a dialog. The caller sets m_Device, m_bEditMode and DeviceUI_List
 * before showing it. OnLoaded copies the device into the boxes, and Find can overwrite the address
 * and port with a camera picked in FindCameraWindow. OK checks every box in turn, writes the boxes
 * into m_Device, raises SubmitClicked and closes with DialogResult true. Cancel closes with false
 * and leaves m_Device as it was.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.Generic;

namespace NvrSetup
{
    public partial class DeviceForm : ChildWindow
    {
        public DeviceForm()
        {
            InitializeComponent();

            this.Title = App.GetString("STR_TITLE_DEVICE");
            labName.Content = App.GetString("STR_DEVICE_LAB_NAME");
            labAddress.Content = App.GetString("STR_DEVICE_LAB_ADDRESS");
            labPort.Content = App.GetString("STR_FINDCAMERA_PORT");
            labDescription.Content = App.GetString("STR_DEVICE_LAB_DESCRIPTION");
            labUserID.Content = App.GetString("STR_USER_LAB_NAME");
            labPassword.Content = App.GetString("STR_USER_LAB_PASSWORD");
            btnFind.Content = App.GetString("STR_FINDCAMERA_TITLE");
            OKButton.Content = App.GetString("STR_USER_BTN_OK");
            CancelButton.Content = App.GetString("STR_USER_BTN_CANCEL");
        }

        ///////////////////////////////////////////////////////////////////////////////////
        // 카메라 등록/수정
        public event EventHandler SubmitClicked;
        /// <summary>
        /// The device edited. MainPage gives a new device with only ChNo set when adding, and the
        /// stored device itself when editing; OK writes the fields into it.
        /// </summary>
        public device m_Device;
        public int m_nIdx = -1;
        /// <summary>
        /// These are the other channels' devices, read only by the duplicate address check in OK;
        /// null skips that check.
        /// </summary>
        public List<device_ui> DeviceUI_List;
        public bool m_bEditMode;

        /// <summary>
        /// Kept in a field so FindCamera_Submit can read the selection of the window opened here;
        /// each press of Find replaces it with a new window.
        /// </summary>
        private FindCameraWindow wndFindCamera = null;

        ///////////////////////////////////////////////////////////////////////////////////
        // Load 시
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // m_Device must be set before loading. ChNo is shown in both modes; in add mode the
            // other boxes are left as they are.
            edtChNo.Text = m_Device.ChNo;
            if (m_bEditMode == true)
            {
                edtCamName.Text = m_Device.CamName;
                edtCamAddr.Text = m_Device.CamAddr;
                edtCamPort.Text = m_Device.CamPort;
                edtCamDesc.Text = m_Device.CamDesc;
                edtUserID.Text = m_Device.UserID;
                edtUserPW.Text = m_Device.UserPW;
            }
        }

        ///////////////////////////////////////////////////////////////////////////////////
        // 카메라 찾기: the chosen camera's address and port go into the boxes
        private void OnBtnFind(object sender, RoutedEventArgs e)
        {
            wndFindCamera = new FindCameraWindow();
            wndFindCamera.SubmitClicked += FindCamera_Submit;
            wndFindCamera.Show();
        }

        private void FindCamera_Submit(object sender, EventArgs e)
        {
            // Relies on FindCameraWindow having set m_nIdx to a valid position in searchdeviceLst
            // before raising SubmitClicked. Only the boxes change; m_Device waits for OK.
            searchdevice found = wndFindCamera.searchdeviceLst[wndFindCamera.m_nIdx];
            edtCamAddr.Text = found.CamIP;
            edtCamPort.Text = found.CamPort;
        }

        ///////////////////////////////////////////////////////////////////////////////////
        // OKButton.Click 시
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            string strCamName = edtCamName.Text;
            string strCamAddr = edtCamAddr.Text;
            string strCamPort = edtCamPort.Text;
            string strCamDesc = edtCamDesc.Text;
            string strUserID = edtUserID.Text;
            string strUserPW = edtUserPW.Text;

            // Each check shows its message, focuses its box and returns at the first failure, so
            // m_Device changes only when all checks pass. The name may be empty; only its length
            // is limited.
            if (GetStringLength(strCamName) > 32)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_LENGTH"));
                edtCamName.Focus();
                return;
            }

            // 주소 검사: required, and not used by another channel
            if (strCamAddr.Length < 1)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_HOST_NAME"), "Warning", MessageBoxButton.OK);
                edtCamAddr.Focus();
                return;
            }
            if (GetStringLength(strCamAddr) > 32)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_LENGTH"));
                edtCamAddr.Focus();
                return;
            }
            if (DeviceUI_List != null)
            {
                for (int i = 0; i < DeviceUI_List.Count(); i++)
                {
                    // A match with the same ChNo is the entry being edited and is allowed, so
                    // saving without changing the address passes. The comparison is exact and
                    // case-sensitive, so "Cam" and "cam" differ.
                    if (DeviceUI_List[i].CamAddr == strCamAddr && DeviceUI_List[i].ChNo != m_Device.ChNo)
                    {
                        MessageBox.Show(App.GetString("MSG_INPUT_ADDRESS_ALREADY"));
                        edtCamAddr.Focus();
                        return;
                    }
                }
            }

            // Port 검사
            int nPort = 0;
            // "abc", "0" and "70000" fail and "554" passes. The typed text, not nPort, is what
            // gets stored.
            if (!int.TryParse(strCamPort, out nPort) || nPort < 1 || nPort > 65535)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_PORT_RANGE"));
                edtCamPort.Focus();
                return;
            }

            if (GetStringLength(strCamDesc) > 32)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_LENGTH"));
                edtCamDesc.Focus();
                return;
            }
            if (GetStringLength(strUserID) > 32)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_LENGTH"));
                edtUserID.Focus();
                return;
            }
            if (GetStringLength(strUserPW) > 32)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_LENGTH"));
                edtUserPW.Focus();
                return;
            }

            m_Device.CamName = strCamName;
            m_Device.CamAddr = strCamAddr;
            m_Device.CamPort = strCamPort;
            m_Device.CamDesc = strCamDesc;
            m_Device.UserID = strUserID;
            m_Device.UserPW = strUserPW;

            // Raised before DialogResult is set, so the handler sees the updated m_Device while
            // the window is still open.
            if (SubmitClicked != null)
                SubmitClicked(this, new EventArgs());

            this.DialogResult = true;
        }

        ///////////////////////////////////////////////////////////////////////////////////
        // CancelButton_Click시
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Counts "OtherLetter" characters (for example CJK ideographs and Hangul) as 2 units and
        /// every other character as 1, as UserForm does.
        /// </summary>
        public int GetStringLength(string src)
        {
            // Example: "카메라1" is three Hangul syllables at 2 units plus one digit, 7 units, so 32
            // units allow 16 Hangul. A character outside the Basic Multilingual Plane is two
            // surrogate chars, each counted 1. Empty text gives 0; null throws.
            int iTotalByteLength = 0;

            for (int i = 0; i < src.Length; i++)
            {
                if (char.GetUnicodeCategory(src[i]).ToString() == "OtherLetter")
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
