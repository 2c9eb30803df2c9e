/*
 * Dialog that asks the recorder at App.g_strParam to search for cameras and lists what it finds.
 * OnLoaded builds the four grid columns and starts a one-second one-shot timer. When it fires, a
 * SearchDevice CGI request is sent on the UI thread. A reply of 1001 starts a second ten-second
 * timer, and searchdevice.xml is then fetched and deserialized into searchdeviceLst, which becomes
 * the grid's source. Refresh runs the same request again. OK stores the chosen row's position in
 * m_nIdx and raises SubmitClicked before closing. The timer field is shared by both timers, and
 * m_bFindNow keeps OK, Cancel and Refresh idle while a search is outstanding.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace NvrSetup
{
    public partial class FindCameraWindow : ChildWindow
    {
        /// <summary>
        /// Replaced on each successful fetch and bound to the grid. A caller can read it together
        /// with m_nIdx after SubmitClicked.
        /// </summary>
        public List<searchdevice> searchdeviceLst;
        /// <summary>
        /// Holds whichever one-shot timer is pending, so each timer callback disposes the field and
        /// not a local reference.
        /// </summary>
        public System.Threading.Timer timer;
        /// <summary>
        /// Stays true from the moment a search request is sent until its CGI reply is handled
        /// (on 1001, until the result fetch is started). While it is set, OK, Cancel and Refresh
        /// do nothing.
        /// </summary>
        public bool m_bFindNow;
        public int m_nCount;
        /// <summary>
        /// Stays -1 until OK succeeds, then holds the position in searchdeviceLst of the entry
        /// whose SearchIndex matches the selected row.
        /// </summary>
        public int m_nIdx = -1;

        public FindCameraWindow()
        {
            InitializeComponent();

            // 다국어 지원
            this.Title = App.GetString("STR_FINDCAMERA_TITLE");
            btnRefresh.Content = App.GetString("STR_FINDCAMERA_BTN_REFRESH");
            OKButton.Content = App.GetString("STR_FINDCAMERA_BTN_OK");
            CancelButton.Content = App.GetString("STR_FINDCAMERA_BTN_CANCEL");
        }

        ///////////////////////////////////////////////////////////////////////////////////
        // Load 시
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // 목록 그리드 등록
            DataGridTextColumn col1 = new DataGridTextColumn();
            col1.Header = "-";
            col1.Binding = new System.Windows.Data.Binding("SearchIndex");
            col1.Width = new DataGridLength(50);
            gridFind.Columns.Add(col1);

            DataGridTextColumn col2 = new DataGridTextColumn();
            col2.Header = App.GetString("STR_FINDCAMERA_MODEL");
            col2.Binding = new System.Windows.Data.Binding("CamModel");
            col2.Width = new DataGridLength(100);
            gridFind.Columns.Add(col2);

            DataGridTextColumn col3 = new DataGridTextColumn();
            col3.Header = App.GetString("STR_FINDCAMERA_ADDRESS");
            col3.Binding = new System.Windows.Data.Binding("CamIP");
            col3.Width = new DataGridLength(200);
            gridFind.Columns.Add(col3);

            DataGridTextColumn col4 = new DataGridTextColumn();
            col4.Header = App.GetString("STR_FINDCAMERA_PORT");
            col4.Binding = new System.Windows.Data.Binding("CamPort");
            col4.Width = new DataGridLength(80);
            gridFind.Columns.Add(col4);

            // Due time 1000 ms with period -1 makes this fire once, one second after load.
            timer = new System.Threading.Timer(timerFired, null, 1000, -1);
        }

        private void timerFired(Object o)
        {
            // Timer callbacks run on a thread-pool thread, so the cursor and controls are only
            // touched inside the dispatcher call below.
            timer.Dispose();
            this.Dispatcher.BeginInvoke(() =>
                {
                    // busy indicator 올리기
                    this.Cursor = System.Windows.Input.Cursors.Wait;

                    Request_FindCamera();
                }
            );

        }

        /// <summary>
        /// Locks the dialog buttons before sending the request. They are unlocked again in
        /// RequestFindCameraComplete, on every path (on 1001, when its wait ends).
        /// </summary>
        private void Request_FindCamera()
        {
            m_bFindNow = true;
            btnRefresh.IsEnabled = false;
            OKButton.IsEnabled = false;
            CancelButton.IsEnabled = false;

            GetCGI("act=SearchDevice", new DownloadStringCompletedEventHandler(RequestFindCameraComplete));
        }

        private void RequestFindCameraComplete(object sender, DownloadStringCompletedEventArgs e)
        {
            // A failed download gives an empty string, which lacks the prefix and takes the "(1)"
            // path.
            string str = (e.Error == null) ? e.Result.ToString() : "";
            if (str.IndexOf("RetValue = ") < 0)
            {
                this.Cursor = Cursors.Arrow;
                MessageBox.Show(App.GetString("MSG_NOTFOUND_INFO") + " (1)");

                m_bFindNow = false;
                btnRefresh.IsEnabled = true;
                OKButton.IsEnabled = true;
                CancelButton.IsEnabled = true;
                return;
            }
            // For a reply "RetValue = 1001", replacing the prefix with a space gives " 1001", Trim
            // gives "1001", and ToInt32 gives 1001.
            string strRetValue = str.Replace("RetValue = ", " ").Trim();
            int nRetValue = Convert.ToInt32(strRetValue);

            if (nRetValue == 1001)
            {
                // The recorder gets 10 seconds to finish the search before searchdevice.xml is
                // fetched. A one-shot timer waits, not the UI thread. The buttons are re-enabled
                // right after the fetch is started, not after it completes.
                timer = new System.Threading.Timer(o =>
                {
                    timer.Dispose();
                    this.Dispatcher.BeginInvoke(() =>
                        {
                            GetHttpXml("searchdevice.xml", SearchDeviceResponseHandler);

                            m_bFindNow = false;
                            btnRefresh.IsEnabled = true;
                            OKButton.IsEnabled = true;
                            CancelButton.IsEnabled = true;
                        }
                    );
                }, null, 10000, -1);
                return;
            }
            else
            {
                // Any return code other than 1001 is reported as "(2)", and no list is fetched.
                this.Cursor = Cursors.Arrow;
                MessageBox.Show(App.GetString("MSG_NOTFOUND_INFO") + " (2)");
            }

            // Both failure paths unlock the dialog so that Refresh can retry.
            m_bFindNow = false;
            btnRefresh.IsEnabled = true;
            OKButton.IsEnabled = true;
            CancelButton.IsEnabled = true;
        }

        private bool GetHttpXml(string strXml, AsyncCallback callback)
        {
            // With no base address nothing is requested and false is returned.
            if (App.g_strParam.Length < 1)
                return false;

            App.g_nCount++;
            string strUrl = App.g_strParam + "/xml/" + strXml + "." + App.g_nCount;
            var uri = new Uri(strUrl);
            var req = (HttpWebRequest)WebRequest.Create(uri);
            try
            {
                // The request object is passed as state so that the callback can call
                // EndGetResponse on it.
                req.BeginGetResponse(callback, req);
            }
            catch (Exception)
            {
                // Only a synchronous failure of BeginGetResponse is caught here. Errors that
                // arrive later come through the callback's own catch.
                this.Dispatcher.BeginInvoke(new Action(() => 
                {
                    this.Cursor = Cursors.Arrow;
                    MessageBox.Show(App.GetString("MSG_SERVER_REQUEST"), "Error", MessageBoxButton.OK);
                }));
                return false;
            }
            return true;
        }

        private void SearchDeviceResponseHandler(IAsyncResult asyncResult)
        {
            // Runs off the UI thread. EndGetResponse throws for network or HTTP errors, which
            // lands in the catch below.
            HttpWebRequest req = (HttpWebRequest)asyncResult.AsyncState;
            try
            {
                var res = (HttpWebResponse)req.EndGetResponse(asyncResult);
                Stream streamResponse = res.GetResponseStream();

                // The old list is emptied before parsing. If parsing then fails, the grid may
                // still point at this now-empty list.
                if (searchdeviceLst != null)
                    searchdeviceLst.Clear();

                XmlRootAttribute xRoot = new XmlRootAttribute();
                // The XML root element is expected to be named "searchdevices". The list items are
                // deserialized as searchdevice objects.
                xRoot.ElementName = "searchdevices";

                XmlSerializer oXmlSerializer = new XmlSerializer(typeof(List<searchdevice>), xRoot);

                // Closing the stream also closes the response.
                using (streamResponse)
                    searchdeviceLst = (List<searchdevice>)oXmlSerializer.Deserialize(streamResponse);

                // Binding the grid has to happen on the UI thread.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    gridFind.ItemsSource = searchdeviceLst;

                    // busy indicator 내림
                    this.Cursor = Cursors.Arrow;
                }));
            }
            catch (Exception)
            {
                // On any network or parse error, the busy cursor set earlier is taken down too.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Cursor = Cursors.Arrow;
                    MessageBox.Show(App.GetString("MSG_REQUEST_CAMERA"), "Error", MessageBoxButton.OK);
                }));
            }
        }

        ///////////////////////////////////////////////////////////////////////////////////
        public event EventHandler SubmitClicked;

        ///////////////////////////////////////////////////////////////////////////////////
        // OKButton.Click 시
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // While a search is pending, the click is ignored without any message.
            if (m_bFindNow)
                return;

            int nIndex = gridFind.SelectedIndex;
            if (nIndex < 0)
            {
                MessageBox.Show(App.GetString("MSG_SELECT_ITEM"));
                return;
            }
            int i = 0;
            searchdevice finddata = (searchdevice)gridFind.SelectedItem;
            // Finds the selected row's position by matching SearchIndex. If no entry matches, the
            // loop leaves i equal to the list's count.
            for (i = 0; i < searchdeviceLst.Count; i++)
            {
                if (searchdeviceLst[i].SearchIndex == finddata.SearchIndex)
                    break;
            }
            m_nIdx = i;

            // Subscribers are notified before the dialog closes, while m_nIdx and searchdeviceLst
            // are already set.
            if (SubmitClicked != null)
                SubmitClicked(this, new EventArgs());

            this.DialogResult = true;
        }

        ///////////////////////////////////////////////////////////////////////////////////
        // CancelButton.Click 시
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (m_bFindNow)
                return;

            this.DialogResult = false;
        }

        private void OnBtnRefresh(object sender, RoutedEventArgs e)
        {
            if (m_bFindNow)
                return;

            // busy indicator 올리기
            this.Cursor = Cursors.Wait;
            // The old results disappear before the new search starts.
            gridFind.ItemsSource = null;

            Request_FindCamera();
        }

        private void GetCGI(string strUrl, DownloadStringCompletedEventHandler eventHandler)
        {
            App.g_nCount++;
            string strReq = App.g_strParam + "/cgi-bin/MintCream." + App.g_nCount + ".cgi?" + strUrl;

            // A new WebClient is made for each request, so handlers attached to one request never
            // fire for another.
            WebClient http = new WebClient();
            http.DownloadStringCompleted += eventHandler;
            http.DownloadStringAsync(new Uri(strReq));
        }
    }
}
