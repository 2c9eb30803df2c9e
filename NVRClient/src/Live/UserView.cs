/*
 * Builds or edits a named camera view in a dialog. Every server's cameras are listed as "server :
 * camera" strings, and the user copies them into an ordered second list with buttons or by two
 * quick left clicks on the same row. A caller must call one SetInfo overload before showing the
 * form, because the Load handler fills both lists from what SetInfo stored. Selecting or clicking
 * a row turns its string back into a Camera through the main window and shows that camera's
 * details and snapshot. Saving rebuilds the camera list from the second list box in row order, and
 * callers then read GetSelectedCameras, GetViewName and GetViewMode.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;


using NVRClient.Server;


namespace NVRClient.Live
{
    public partial class UserView : Form
    {
        /// <summary>
        /// Set by SetInfo. While it is null, the Load handler adds nothing and the selected-list
        /// selection handler does nothing.
        /// </summary>
        private List<NVRClient.Server.Server> serverList;

        /// <summary>
        /// Index n holds the layout size used for n+1 cameras, so 7 cameras read index 6 and give
        /// 8. Its 32 entries cover counts 1 to 32.
        /// </summary>
        private int[] viewForcameras = {
                                           1,//0,
                                           4,//1,
                                           4,//2,
										   4,//3,
                                           6,//4,
                                           6,//5,
                                           8,//6,
                                           8,//7,
                                           9, //8,
                                           10,// 9,
                                           12, //10,
                                           12, //11,
                                           16, //12,
                                           16, //13,
                                           16, //14,
                                           16, //15,
                                           25, //16,
                                           25, //17,
                                           25, //18,
                                           25, //19,
                                           25, //20,
                                           25, //21,
                                           25, //22,
                                           25, //23,
                                           25, //24,
                                           32, //25,
                                           32, //26,
                                           32, //27,
                                           32, //28,
                                           32, //29,
                                           32, //30,
                                           32, // 31,
        };

        /// <summary>
        /// SetInfo adds the caller's cameras to this list one by one, so clearing it later leaves
        /// the caller's list untouched. SetSelectedCameras replaces it with the caller's list
        /// object itself.
        /// </summary>
        private List<Camera> SelectedCameras = new List<Camera>();
        
        int selectedNo = 0;

        /// <summary>
        /// Position of the last mouse-down in either list box.
        /// </summary>
        Point sLastPoint;
        /// <summary>
        /// Both MouseDown handlers share this and SelectedItem to detect a second click. A click in
        /// one list is therefore compared with the last recorded click, even if that was in the
        /// other list.
        /// </summary>
        DateTime tmMouseDown = DateTime.Now;

        object SelectedItem = null;

        /// <summary>
        /// Both SetInfo overloads end up leaving this true, because the edit overload calls the
        /// other overload. An edit is told apart in btnSave_Click by viewList being null.
        /// </summary>
        bool bNewView = false;

        /// <summary>
        /// Existing views, used to reject a duplicate name. The edit overload passes null, which
        /// turns that check off.
        /// </summary>
        List<View> viewList;

        public UserView()
        {
            // The designer code fills the name box with "View1", caps it at 32 characters and
            // hides the view-mode combo box.
            InitializeComponent();
        }

        public void SetInfo(List<NVRClient.Server.Server> servList, List<Camera> selectedCameras, int nMode, List<View> views)
        {
            serverList = servList;
            
            if (selectedCameras != null)
            {
                foreach (Camera Cam in selectedCameras)
                {
                    SelectedCameras.Add(Cam);
                }
            }

            // FindString matches the start of an item's text and returns -1 when nothing matches.
            // For example, nMode 2 gives -1, so no item is selected and GetViewMode falls back to
            // the table.
            int selInd = this.cbViewMode.FindString(nMode.ToString());
            this.cbViewMode.SelectedIndex = selInd;

            bNewView = true;
            viewList = views;
        }

        public void SetInfo(List<NVRClient.Server.Server> servList, List<Camera> selectedCameras, View view)
        {
            try
            {
                // The nested call at the end sets this back to true.
                bNewView = false;
                tbViewName.Text = view.Name;
                // A non-numeric Mode throws here, and the nested call never runs. The name box is
                // still filled, but serverList stays null, so the Load handler leaves both lists
                // empty.
                SetInfo(servList, selectedCameras, int.Parse(view.Mode), null);
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Localized texts are applied first, so they replace the designer texts even when there is
        /// no server list. The "server : camera" format written here is what
        /// GetCameraBySelectedItem splits apart again.
        /// </summary>
        private void UserView_Load(object sender, EventArgs e)
        {
            UpdateLanguage();

            if (serverList == null)
                return;

            // add all cameras
            foreach (NVRClient.Server.Server server in serverList)
            {
                // Servers with a null or empty camera list add no rows.
                if (server.cameras == null || server.cameras.Count == 0)
                    continue;

                foreach (Camera camera in server.cameras)
                {
                    this.lbAllCameras.Items.Add(server.Name + " : " + camera.Name);
                }
            }

            // This is null only after SetSelectedCameras(null).
            if (SelectedCameras == null)
                return;

            foreach (Camera c in SelectedCameras)
            {
                this.lbSelectedCameras.Items.Add(c.server.Name + " : " + c.Name);
            }
            tbCamInfo.ContextMenuStrip = null;
        }

        /// <summary>
        /// Each label and button gets a localized string from the main window's resource manager.
        /// An exception part way through is logged, and the controls not yet reached keep their
        /// designer text.
        /// </summary>
        void UpdateLanguage()
        {
            try
            {
                System.Resources.ResourceManager res = Program.mainWnd.m_ResourceManager;
                this.lbViewName.Text = res.GetString("UV_LB_NAME");
                this.lbViewMode.Text = res.GetString("UV_LB_MODE");
                this.lbCameraAllList.Text = res.GetString("UV_LB_CAM_ALL_LIST");
                this.lbSelectedCameraList.Text = res.GetString("UV_LB_CAM_SEL_LIST");
                this.btnAdd.Text = res.GetString("UV_BTN_ADD");
                this.btnRemove.Text = res.GetString("UV_BTN_REMOVE");
                this.btnCancel.Text = res.GetString("UV_BTN_CANCEL");
                this.btnSave.Text = res.GetString("UV_BTN_SAVE");
                this.lbCameraInfo.Text = res.GetString("UV_LB_INFO");
               
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        #region listbox event_handler

        /// <summary>
        /// Adds one row unless the identical string is already listed. When the row count then
        /// exceeds the chosen mode, it raises the mode from the table. For example, with mode "4" a
        /// fifth row gives 5 &gt; 4, so table[4] = 6 selects "6". With no mode item chosen, the
        /// parse throws after the row is added, and the exception is logged.
        /// </summary>
        private void AddSelectedListBox(string sel)
        {
            try
            {
                Console.WriteLine("Selected Item={0}", sel);

                if (lbSelectedCameras.Items.IndexOf(sel) >= 0)
                    return;

                lbSelectedCameras.BeginUpdate();

                lbSelectedCameras.Items.Add(sel);

                lbSelectedCameras.EndUpdate();

                if (lbSelectedCameras.Items.Count > int.Parse(cbViewMode.SelectedItem.ToString()))
                    cbViewMode.SelectedItem = viewForcameras[lbSelectedCameras.Items.Count - 1].ToString();

            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Items.Remove finds the item by equality, so passing the row's string removes the
        /// matching string row. A string that is not listed changes nothing.
        /// </summary>
        private void RemoveSelectedListBox(object o)
        {
            try
            {
                Console.WriteLine("Selected Item Remove={0}", o.ToString());
                lbSelectedCameras.BeginUpdate();                
                lbSelectedCameras.Items.Remove(o);
                lbSelectedCameras.EndUpdate();
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Adds every highlighted row in its list order. Rows already in the selected list are
        /// skipped by AddSelectedListBox.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (lbAllCameras.SelectedIndex == -1 || lbAllCameras.SelectedItems == null)
                return;

            DebugView.Out(lbAllCameras.SelectedItems.ToString());

            string selected = string.Empty;
            List<object> objectList = new List<object>();
            try
            {               
                if (lbAllCameras.SelectedItems != null)
                {
                    foreach (object item in lbAllCameras.SelectedItems)
                    {
                        objectList.Add(item.ToString());
                    }
                }
                else
                {
                    selected = lbAllCameras.SelectedItem.ToString();
                    objectList.Add(selected);
                }

                foreach (object o in objectList)
                {
                    AddSelectedListBox(o.ToString());
                }
                
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// The highlighted rows are copied out first, because removing rows while enumerating
        /// SelectedItems would change that collection under the loop.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lbSelectedCameras.SelectedIndex == -1)
                return;

            string selected = string.Empty;

            List<object> objectList = new List<object>();
            try
            {

                if (lbSelectedCameras.SelectedItems != null)
                {
                    foreach (object item in lbSelectedCameras.SelectedItems)
                    {
                        objectList.Add(item.ToString());
                    }
                }
                else
                    objectList.Add(lbSelectedCameras.SelectedItem);
                // The selection is cleared before the rows are removed, so the selection handler
                // does not run for rows that are about to disappear.
                lbSelectedCameras.SelectedIndex = -1;
                foreach (object o in objectList)
                {
                    RemoveSelectedListBox(o);
                }
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        #endregion

        /// <summary>
        /// Returns the first camera in list whose Name equals name, or null when none does.
        /// </summary>
        private Camera GetCamera(string name, List<Camera> list)
        {
            foreach (Camera c in list)
            {
                if (c.Name == name)
                    return c;
            }
            return null;
        }

        /// <summary>
        /// Returns the live list. After OK it holds the saved cameras in row order; after a
        /// duplicate-name warning it is empty, because btnSave_Click clears it first.
        /// </summary>
        public List<Camera> GetSelectedCameras()
        {
            return SelectedCameras;
        }

        /// <summary>
        /// The list is stored by reference, so btnSave_Click will clear and refill the caller's own
        /// list object.
        /// </summary>
        public void SetSelectedCameras(List<Camera> cameras)
        {
            SelectedCameras = cameras;
        }

        public string GetViewName()
        {
            return tbViewName.Text;
        }

        /// <summary>
        /// Returns 0 for an empty selection. Otherwise the chosen mode, or, with none chosen, the
        /// size from the table. For example, 7 cameras give 8.
        /// </summary>
        public int GetViewMode()
        {
            if (lbSelectedCameras.Items.Count == 0)
                return 0;

            // The combo box is a drop-down list, so its Text is empty only when no item is
            // selected.
            if (cbViewMode.Text == "")
                return viewForcameras[this.lbSelectedCameras.Items.Count-1];
            else
                return int.Parse(cbViewMode.Text);
        }

        #region message Event handler

        private void btnUp_Click(object sender, EventArgs e)
        {
            // A result of 0 or less covers both no selection and the first row. With several rows
            // selected, SelectedIndex is the lowest selected index, so only that row moves.
            if (lbSelectedCameras.SelectedIndex <= 0)
                return;

            string sel = lbSelectedCameras.SelectedItem.ToString();

            int i = lbSelectedCameras.SelectedIndex;

            Console.WriteLine("Selected Item Up={0} index={1}", sel, i);
            
            lbSelectedCameras.BeginUpdate();
            lbSelectedCameras.Items.RemoveAt(i);
            // For example, with rows A, B, C and B at index 1, B is removed and reinserted at 0,
            // giving B, A, C with B selected.
            lbSelectedCameras.Items.Insert(i-1, sel);
            lbSelectedCameras.SetSelected(i - 1, true);
            lbSelectedCameras.EndUpdate();
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            if (lbSelectedCameras.SelectedIndex == -1)
                return;

            // For example, with 3 rows and index 2 selected, 3 == 2 + 1, so the last row stays in
            // place.
            if (lbSelectedCameras.Items.Count == lbSelectedCameras.SelectedIndex + 1)
                return;

            string sel = lbSelectedCameras.SelectedItem.ToString();

            int i = lbSelectedCameras.SelectedIndex;
            Console.WriteLine("Selected Item Up={0} index={1}", sel, i);

            lbSelectedCameras.BeginUpdate();
            lbSelectedCameras.Items.RemoveAt(i);
            lbSelectedCameras.Items.Insert(i + 1, sel);
            lbSelectedCameras.SetSelected(i + 1, true);
            lbSelectedCameras.EndUpdate();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The list is cleared before the name check, so a rejected name also leaves it empty.
            SelectedCameras.Clear();

            // The name comparison is exact and case-sensitive, and it runs only while viewList is
            // non-null, which means for new views only.
            if (bNewView && viewList != null)
            {
                foreach (View view in viewList)
                {
                    if (view.Name == GetViewName())
                    {
                        TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG35"));
                        return;
                    }
                }
            }


            // Rows whose string no longer resolves to a camera are dropped without a message.
            foreach (object selected in lbSelectedCameras.Items)
            {
                Camera Cam = GetCameraBySelectedItem(selected.ToString());
                if (Cam != null)
                    SelectedCameras.Add(Cam);
            }

            // OK is set only when at least one listed item resolves to a camera, so the dialog
            // stays open after the warning.
            if (SelectedCameras.Count == 0)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG31"));
            }
            else
                this.DialogResult = DialogResult.OK;
        }

        private Camera GetCameraBySelectedItem(string strItem)
        {
            // "Srv1 : Cam A" splits into "Srv1 " and " Cam A", and both parts are trimmed below.
            // Only the first two parts are used, so in a name containing ':' the text after that
            // colon is lost.
            string[] ret = strItem.Split(':');
            if (ret[0] == null || ret[1] == null)
                return null;

            // The lookup goes through the main window by server name and camera name, not through
            // serverList.
            Camera Cam = Program.mainWnd.GetCameraByServer(ret[0].Trim(), ret[1].Trim());
            if (Cam == null)
                return null;

            return Cam;
        }

        private void lbAllCameras_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        private void lbSelectedCameras_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Clicking empty space clears the selection and returns without recording a click. A left
        /// click on a row shows that camera's information and then checks whether this is a second
        /// click.
        /// </summary>
        private void lbSelectedCameras_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                ListBox lb = (ListBox)sender;
                sLastPoint = new Point(e.X, e.Y);

                if (e.Button != MouseButtons.Left)
                    return;

                int pos = this.lbSelectedCameras.IndexFromPoint(e.Location);
                if (pos == -1)
                {
                    lbSelectedCameras.SelectedIndex = -1;
                    return;
                }

                if (lbSelectedCameras.SelectedItem == null)
                    return;

                DateTime dCur = DateTime.Now;

                Camera Cam = GetCameraBySelectedItem(lbSelectedCameras.SelectedItem.ToString());
                if (Cam != null)
                    DrawCameraInfo(Cam);

                // Two clicks count only when they fall in the same minute and second and are less
                // than 300 ms apart. For example, 30.100 and 30.350 count, but 30.950 and 31.050
                // do not, because their seconds differ.
                if (tmMouseDown.Minute == dCur.Minute &&
                    tmMouseDown.Second == dCur.Second &&
                    dCur.Millisecond - tmMouseDown.Millisecond < 300)
                {

                    // The selected item is compared by reference with the one recorded at the last
                    // click. When they differ, this returns before recording, so the earlier click
                    // time is kept.
                    if (SelectedItem != lb.SelectedItem)
                        return;

                    Console.WriteLine("lbSelectedCameras_MouseDoubleClick ==> {0}", lbSelectedCameras.SelectedItem.ToString());
                    // A quick second click on the same row removes it from the selected list.
                    RemoveSelectedListBox(lbSelectedCameras.SelectedItem.ToString());
                }
                tmMouseDown = dCur;
                SelectedItem = lb.SelectedItem;
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }

        }

        /// <summary>
        /// Works like lbSelectedCameras_MouseDown, but a quick second click adds the row to the
        /// selected list instead of removing it.
        /// </summary>
        private void lbAllCameras_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                ListBox lb = (ListBox)sender;
                sLastPoint = new Point(e.X, e.Y);

                if (e.Button != MouseButtons.Left)
                    return;

                int pos = lb.IndexFromPoint(e.Location);
                if (pos == -1)
                {
                    lbAllCameras.SelectedIndex = -1;
                    return;
                }

                Console.WriteLine("1. lbAllCameras_MouseDown....{0}", sender.ToString());
                if (lbAllCameras.SelectedItem == null)
                    return;

                DateTime dCur = DateTime.Now;
                Camera Cam = GetCameraBySelectedItem(lbAllCameras.SelectedItem.ToString());
                if (Cam != null)
                    DrawCameraInfo(Cam);
                

                if (tmMouseDown.Minute == dCur.Minute &&
                    tmMouseDown.Second == dCur.Second &&
                    dCur.Millisecond - tmMouseDown.Millisecond < 300)
                {

                    if (SelectedItem != lb.SelectedItem)
                        return;

                    Console.WriteLine("lbAllCameras_MouseDoubleClick ==> {0}", lbAllCameras.SelectedItem.ToString());
                    AddSelectedListBox(lbAllCameras.SelectedItem.ToString());
                }

                tmMouseDown = dCur;
                SelectedItem = lb.SelectedItem;
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        private void DrawCameraInfo(Camera c)
        {
            // The snapshot file is named from the camera number with two digits, so No 7 gives
            // "C07.jpg" and No 12 gives "C12.jpg". A null camera gives an empty path, which
            // File.Exists rejects, so the picture is cleared.
            string fileName = c != null ? "C:\\ProgramData\\\\NVR\\Remote\\jpg\\C" + c.No.ToString("00") + ".jpg" : string.Empty;
            if (c != null)
            {
                // A null camera leaves the text box showing the previous camera's details.
                tbCamInfo.Text = "Name : " + c.Name + Environment.NewLine +
                                "Model : " + c.Model + Environment.NewLine +
                                "IP : " + c.Ip + Environment.NewLine +
                                "Port : " + c.Port;
            }

            // The previous image is disposed only after the picture box stops using it, so the
            // control never draws a disposed image.
            Image old = pictureBox1.Image;
            if (System.IO.File.Exists(fileName))
            {
                // A copy is shown: an image read from a stream needs the stream open to be drawn.
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                using (Image img = Image.FromStream(fs))
                    pictureBox1.Image = new Bitmap(img);
            }
            else
            {
                pictureBox1.Image = null;
            }
            if (old != null)
                old.Dispose();
        }

        private void lbAllCameras_DragDrop(object sender, DragEventArgs e)
        {
        }

        private void lbAllCameras_DragEnter(object sender, DragEventArgs e)
        {
        }

        private void lbSelectedCameras_DragDrop(object sender, DragEventArgs e)
        {
        }

        private void lbSelectedCameras_DragEnter(object sender, DragEventArgs e)
        {
        }

        private void lbAllCameras_MouseMove(object sender, MouseEventArgs e)
        {
            return;
        }

        private void lbSelectedCameras_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void lbAllCameras_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (lbAllCameras.SelectedItem == null || lbAllCameras.SelectedIndex == -1)
                    return;
                
                // The camera may be null here, which clears the picture but keeps the old text.
                // The handler for the selected list instead skips unresolved rows.
                Camera Cam = GetCameraBySelectedItem(lbAllCameras.SelectedItem.ToString());
                DrawCameraInfo(Cam);
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        private void lbSelectedCameras_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {

                // Unlike the all-cameras handler, this one also needs a server list.
                if (serverList == null || lbSelectedCameras.SelectedItem == null || lbSelectedCameras.SelectedIndex == -1)
                    return;

                Camera Cam = GetCameraBySelectedItem(lbSelectedCameras.SelectedItem.ToString());
                if (Cam != null)
                    DrawCameraInfo(Cam);
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        #endregion
    }
}
