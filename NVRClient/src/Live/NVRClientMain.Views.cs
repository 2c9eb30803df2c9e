using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NVRClient.Live;
using View = NVRClient.Live.View;

namespace NVRClient
{
    /// <summary>
    /// 메인 화면의 저장된 화면(뷰): UserView makes and edits them, ViewXml keeps them
    /// (View.Cameras = "server:camera:No,..." in tile order), choosing one shows its cameras on the
    /// live panel (LastScreen.ViewIndex; -1 = all cameras) or on the second window (LiveMultiForm);
    /// and the single-camera pop-up (LiveOneForm) from the server tree.
    /// </summary>
    public partial class NVRClientMain
    {
        ViewXml viewXml = new ViewXml();
        public List<View> viewList = new List<View>();
        public LiveMultiForm liveMultiForm;
        ToolStripDropDownButton btnViews;
        ToolStripMenuItem miPopup;

        void InitializeViews()
        {
            // ViewXml's own default is under %APPDATA%, which Mono leaves unset: the views are kept
            // in the NVR's xml folder.
            viewXml.Init("C:\\ProgramData\\NVR\\Web\\xml\\views.xml");
            IEnumerable<View> views = viewXml.LoadViewList();
            if (views == null)
                viewXml.CreateViews();
            else
                viewList.AddRange(views);

            btnViews = new ToolStripDropDownButton("Views");
            btnViews.DropDownOpening += new EventHandler(btnViews_DropDownOpening);
            btnViews.DropDownItems.Add("-");
            toolMenu.Items.Insert(toolMenu.Items.IndexOf(btnLayout) + 1, btnViews);

            miPopup = new ToolStripMenuItem("Pop-up", null, delegate
            {
                Camera c = treeServer.SelectedNode != null ? treeServer.SelectedNode.Tag as Camera : null;
                if (c != null)
                    ShowLiveOneForm(c);
            });
            menuServer.Items.Add(miPopup);
            // 오른쪽 클릭도 노드를 선택
            treeServer.NodeMouseClick += delegate (object sender, TreeNodeMouseClickEventArgs e)
            {
                if (e.Button == MouseButtons.Right)
                    treeServer.SelectedNode = e.Node;
            };
        }

        void btnViews_DropDownOpening(object sender, EventArgs e)
        {
            bool bEdit = loginUser != null && loginUser.ViewGroup;
            btnViews.DropDownItems.Clear();
            ToolStripMenuItem all = new ToolStripMenuItem("All Cameras", null, delegate { ShowAllCameras(); });
            all.Checked = !IsViewShown();
            btnViews.DropDownItems.Add(all);
            btnViews.DropDownItems.Add(new ToolStripMenuItem("New View...", null, delegate { NewView(); }) { Enabled = bEdit });
            if (viewList.Count > 0)
                btnViews.DropDownItems.Add(new ToolStripSeparator());
            for (int i = 0; i < viewList.Count; i++)
            {
                int index = i;
                ToolStripMenuItem item = new ToolStripMenuItem(viewList[i].Name);
                item.Checked = IsViewShown() && setup.lastScreen.ViewIndex == i;
                item.DropDownItems.Add("Show", null, delegate { ApplyView(index); });
                item.DropDownItems.Add("Second Window", null, delegate { ShowViewOnSecondWindow(index); });
                item.DropDownItems.Add(new ToolStripMenuItem("Edit...", null, delegate { EditView(index); }) { Enabled = bEdit });
                btnViews.DropDownItems.Add(item);
            }
        }

        /// <summary>
        /// Whether the live panel shows a saved view rather than all cameras.
        /// </summary>
        bool IsViewShown()
        {
            return setup.lastScreen.ViewIndex >= 0 && setup.lastScreen.ViewIndex < viewList.Count;
        }

        public static string ViewCameras(List<Camera> cameras)
        {
            return string.Join(",", cameras.Select(c => c.server.Name + ":" + c.Name + ":" + c.No).ToArray());
        }

        /// <summary>
        /// The cameras of a view that are known now, in tile order ("server:camera:No" or
        /// "server:camera", as LiveMultiForm reads them).
        /// </summary>
        public List<Camera> GetViewCameras(View view)
        {
            List<Camera> list = new List<Camera>();
            foreach (string item in view.Cameras.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = item.Split(':');
                int no;
                Camera c = null;
                if (f.Length > 2 && int.TryParse(f[2], out no))
                    c = GetCameraByServerByNo(f[0], no);
                else if (f.Length == 2)
                    c = GetCameraByServer(f[0], f[1]);
                if (c != null && !list.Contains(c))
                    list.Add(c);
            }
            return list;
        }

        public void SaveViews()
        {
            viewXml.SaveViewList(viewList);
        }

        /// <summary>
        /// A new view of the cameras on the live panel, in the current layout, edited in UserView.
        /// </summary>
        public void NewView()
        {
            List<Camera> shown = GetAllCameras().Where(c => c.DisplayPos != -1).OrderBy(c => c.DisplayPos).ToList();
            using (UserView form = new UserView())
            {
                form.SetInfo(serverList, shown, displayLive.viewMode, viewList);
                if (form.ShowDialog(this) != DialogResult.OK || form.GetSelectedCameras().Count == 0)
                    return;
                View view = new View();
                view.Name = form.GetViewName();
                view.Mode = form.GetViewMode().ToString();
                view.Cameras = ViewCameras(form.GetSelectedCameras());
                viewList.Add(view);
            }
            SaveViews();
        }

        public void EditView(int index)
        {
            View view = viewList[index];
            using (UserView form = new UserView())
            {
                form.SetInfo(serverList, GetViewCameras(view), view);
                if (form.ShowDialog(this) != DialogResult.OK || form.GetSelectedCameras().Count == 0)
                    return;
                view.Name = form.GetViewName();
                view.Mode = form.GetViewMode().ToString();
                view.Cameras = ViewCameras(form.GetSelectedCameras());
            }
            SaveViews();
            if (setup.lastScreen.ViewIndex == index)
                ApplyView(index);
        }

        /// <summary>
        /// Shows the view's cameras on the live panel, in its order and layout.
        /// </summary>
        public void ApplyView(int index)
        {
            View view = viewList[index];
            List<Camera> cameras = GetViewCameras(view);
            foreach (Camera c in GetAllCameras())
                c.DisplayPos = cameras.IndexOf(c);
            setup.lastScreen.ViewIndex = index;

            IsSwitchingView = true;
            displayLive.SetCameras(cameras);
            IsSwitchingView = false;
            int mode;
            if (int.TryParse(view.Mode, out mode) && mode > 0)
                viewModeForm_Event_SelectedLayout(mode, EventArgs.Empty);
            else
                SaveLastScreen();
        }

        /// <summary>
        /// Back to every camera of every server on the live panel.
        /// </summary>
        public void ShowAllCameras()
        {
            setup.lastScreen.ViewIndex = -1;
            PlaceCameras();
            IsSwitchingView = true;
            UpdateLiveCameras();
            IsSwitchingView = false;
            SaveLastScreen();
        }

        /// <summary>
        /// The view on the second window (on the second monitor when there is one).
        /// </summary>
        public void ShowViewOnSecondWindow(int index)
        {
            View view = viewList[index];
            if (liveMultiForm == null || liveMultiForm.IsDisposed)
            {
                liveMultiForm = new LiveMultiForm();
                liveMultiForm.StartPosition = FormStartPosition.Manual;
                Screen[] screens = Screen.AllScreens;
                if (screens.Length > 1)
                    liveMultiForm.Bounds = screens[1].WorkingArea;
                else
                    liveMultiForm.Location = new Point(Left + 40, Top + 40);
                liveMultiForm.FormClosed += delegate { liveMultiForm = null; };
            }
            liveMultiForm.Text = view.Name;
            liveMultiForm.SetInfo(view, netCmd);
            liveMultiForm.Show();
        }

        /// <summary>
        /// The single-camera pop-up: it takes the camera's pictures once ServerName, CamNo and
        /// Ready are set.
        /// </summary>
        public void ShowLiveOneForm(Camera c)
        {
            if (liveOneForm == null || liveOneForm.IsDisposed)
            {
                liveOneForm = new LiveOneForm();
                liveOneForm.Location = new Point(Left + 80, Top + 80);
                liveOneForm.FormClosing += delegate { liveOneForm.Ready = false; netCmd.SendSelectChannel(serverList.Find(s => s.Name == liveOneForm.ServerName)); liveOneForm = null; };
            }
            Camera before = liveOneForm.GetCamera();
            liveOneForm.Ready = false;
            liveOneForm.ServerName = c.server.Name;
            liveOneForm.CamName = c.Name;
            liveOneForm.CamNo = c.No;
            liveOneForm.SetInfo(c);
            liveOneForm.Ready = true;
            liveOneForm.Show();
            // The pop-up's camera is selected at its server while shown (NetCmd.SendSelectChannel).
            netCmd.SendSelectChannel(c.server);
            if (before != null && before.server != c.server)
                netCmd.SendSelectChannel(before.server);
        }
    }
}
