/*
 * Drives a browser-hosted settings page for a video recorder. It fetches XML documents (system,
 * device, storage, security, schedule and logs) from the server in App.g_strParam, deserializes
 * them into lists and shows them in data grids, with one canvas per section. Changes go back as
 * query strings to a CGI script through GetCGI, and each reply handler parses a "RetValue = n"
 * code: negative means failure, zero asks for a refresh and positive means success. XML replies
 * arrive on a background thread and reach the controls through Dispatcher.BeginInvoke. Start-up
 * begins with system.xml in OnLoaded, whose handler then opens the device section, and each menu
 * handler shows one canvas and requests that section's data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using MakeUserControl;
using System.Windows.Threading;
using System.Windows.Browser;

namespace NvrSetup
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Raw device records from device.xml, in reply order. DeviceUI_List and the event-search
        /// channel combo are built from it in the same order, so one grid index addresses all
        /// three. Being static, it is shared by every MainPage instance.
        /// </summary>
        static List<device> deviceLst = null;
        /// <summary>
        /// Display rows for GridDevice, one per deviceLst entry at the same index. It is also
        /// handed to DeviceForm.
        /// </summary>
        static List<device_ui> DeviceUI_List = null;

        /// <summary>
        /// Schedules from schedule.xml. The indexes of cbScheduleFrom and cbScheduleTo match it,
        /// because both combos are filled from it in order.
        /// </summary>
        static List<schedule> scheduleLst = null;

        /// <summary>
        /// Accounts from security.xml, kept index-aligned with SecurityUI_List and with the rows of
        /// GridSecurity.
        /// </summary>
        static List<security> securityLst = null;
        /// <summary>
        /// Display rows for GridSecurity, with the authority code already turned into a word.
        /// </summary>
        static List<security_ui> SecurityUI_List = null;

        /// <summary>
        /// Drives from storage.xml. StorageUI_List is rebuilt from it each time storage.xml is
        /// read.
        /// </summary>
        static List<storage> storageLst = null;
        /// <summary>
        /// Rows for GridStorage. OnBtnStorageApply reads the enable flags back from these rows, not
        /// from storageLst.
        /// </summary>
        static List<storage_ui> StorageUI_List = null;
        /// <summary>
        /// Settings read from system.xml in SystemResponseHandler. OnBtnSystemApply compares the
        /// edited web port with its WebPort.
        /// </summary>
        system m_systemInfo;
        /// <summary>
        /// Last accepted texts of the DDNS account, DDNS password and the two port boxes. They are
        /// seeded from system.xml, and the change handlers put a box back to this value when an
        /// edit goes over its length limit.
        /// </summary>
        public string m_strTmpAccount="" ;
        public string m_strTmpPassword  = "";
        public string m_strTmpWebPort   = "";
        public string m_strTmpRemotePort  = "";

        /// <summary>
        /// Schedule drawing control, null until OnLoadedSchedule creates it.
        /// </summary>
        private ScheduleBoard DrawSchedule = null;
        /// <summary>
        /// Result code of the first of the two schedule requests. ScheduleComplete_1 stores it as
        /// text, and ScheduleComplete_2 shows it beside the second code.
        /// </summary>
        private String m_strScheduleComplete = "";
        /// <summary>
        /// The most recently opened device dialog. The Submit handlers read the entered device back
        /// through this field, so only the last opened form is seen.
        /// </summary>
        private DeviceForm wndDeviceForm = null;
        /// <summary>
        /// The most recently opened user dialog, read back the same way by the user Submit
        /// handlers.
        /// </summary>
        private UserForm wndUserForm = null;

        /// <summary>
        /// Hides every section canvas except cnvDevice and keeps the event-log menu button hidden,
        /// then builds grid columns and combo items before any data arrives. No request is made
        /// here. Loading begins in OnLoaded.
        /// </summary>
        public MainPage()
        {
            // Must run first, because every line below uses controls created from the XAML.
            InitializeComponent();

            cnvStorage.Visibility = System.Windows.Visibility.Collapsed;
            cnvSecurity.Visibility = System.Windows.Visibility.Collapsed;
            cnvSchedule.Visibility = System.Windows.Visibility.Collapsed;
            cnvLog.Visibility = System.Windows.Visibility.Collapsed;
            cnvSystem.Visibility = System.Windows.Visibility.Collapsed;
            btnLog.Visibility = System.Windows.Visibility.Collapsed;

            // Captions are set before the Init* methods, which read further strings through
            // App.GetString for grid headers and combo items.
            InitLanguage();
            
            InitDevice();
            InitStorage();
            InitSecurity();
            InitSchedule();
            InitEventLog();
            InitSystem();
        }

        /// <summary>
        /// Sets the captions of the menu buttons, section titles and section controls from the
        /// string table.
        /// </summary>
        private void InitLanguage()
        {
            // Every caption is looked up by key through App.GetString, so the text shown follows
            // whatever string table App has loaded.
            btnDevice.Content = App.GetString("STR_MENU_DEVICE");
            btnStorage.Content = App.GetString("STR_MENU_STORAGE");
            btnSecurity.Content = App.GetString("STR_MENU_SECURITY");
            btnSchedule.Content = App.GetString("STR_MENU_SCHEDULE");
            btnLog.Content = App.GetString("STR_MENU_EVENTLOG");
            btnSystem.Content = App.GetString("STR_MENU_SYSTEM");

            labDeviceTitle.Content = App.GetString("STR_TITLE_DEVICE");
            labStorageTitle.Content = App.GetString("STR_TITLE_STORAGE");
            labSecurityTitle.Content = App.GetString("STR_TITLE_SECURITY");
            labScheduleTitle.Content = App.GetString("STR_TITLE_SCHEDULE");
            labLogTitle.Content = App.GetString("STR_TITLE_EVENTLOG");
            labSystemTitle.Content = App.GetString("STR_TITLE_SYSTEM");

            //[Device]
            btnDeviceAdd.Content = App.GetString("STR_DEVICE_BTN_ADD");
            btnDeviceEdit.Content = App.GetString("STR_DEVICE_BTN_EDIT");
            btnDeviceRemove.Content = App.GetString("STR_DEVICE_BTN_REMOVE");
            btnDeviceInfo.Content = App.GetString("STR_DEVICE_BTN_INFO");
            btnDeviceApply.Content = App.GetString("STR_DEVICE_BTN_APPLY");

            //[Storage]
            chkStorageRecycle.Content = App.GetString("STR_STORAGE_CHK_RECYCLE");
            btnStorageApply.Content = App.GetString("STR_STORAGE_BTN_APPLY");

            //[Security]
            btnSecurityAdd.Content = App.GetString("STR_SECURITY_BTN_ADD");
            btnSecurityEdit.Content = App.GetString("STR_SECURITY_BTN_EDIT");
            btnSecurityRemove.Content = App.GetString("STR_SECURITY_BTN_REMOVE");
            btnSecurityApply.Content = App.GetString("STR_SECURITY_BTN_APPLY");

            //[Schedule]
            chkSchedulePreAlarm.Content = App.GetString("STR_SCHEDULE_CHK_PRE");
            chkSchedulePostAlarm.Content = App.GetString("STR_SCHEDULE_CHK_POST");
            radScheduleRemove.Content = App.GetString("STR_SCHEDULE_RAD_REMOVE");
            radScheduleContinuous.Content = App.GetString("STR_SCHEDULE_RAD_CONTINUE");
            radScheduleEvent.Content = App.GetString("STR_SCHEDULE_RAD_EVENT");
            labSchedulePreSec.Content = App.GetString("STR_SCHEDULE_LAB_SEC");
            // Both seconds labels share one key.
            labSchedulePostSec.Content = App.GetString("STR_SCHEDULE_LAB_SEC");
            btnScheduleApply.Content = App.GetString("STR_SCHEDULE_BTN_APPLY");
            btnScheduleApplyAll.Content = App.GetString("STR_SCHEDULE_BTN_APPLY_ALL");
            
            //[System]
            labSystemInfo.Content = App.GetString("STR_SYSTEM_LAB_INFORMATION");
            labSystemSetup.Content = App.GetString("STR_SYSTEM_LAB_SETUP");
            labSystemLog.Content = App.GetString("STR_SYSTEM_LAB_LOG");
            labSystemWebPort.Content = App.GetString("STR_SYSTEM_LAB_WEBPORT");
            chkEnableDDNS.Content = App.GetString("STR_SYSTEM_CHK_ENABLE_DDNS");
            labSystemHostname.Content = App.GetString("STR_SYSTEM_LAB_DDNS_HOSTNAME");
            labSystemAccount.Content = App.GetString("STR_SYSTEM_LAB_ACCOUNT");
            labSystemPassword.Content = App.GetString("STR_SYSTEM_LAB_PASSWORD");
            btnSystemGoSite.Content = App.GetString("STR_SYSTEM_BTN_GOSITE");
            btnSystemApply.Content = App.GetString("STR_SYSTEM_BTN_APPLY");
        }
        /// <summary>
        /// Adds four text columns to GridDevice, bound by property name to device_ui (ChNo,
        /// CamName, CamAddr and CamDesc). A binding path that does not match a property leaves that
        /// column's cells empty. The info and apply buttons are hidden, and the info button is also
        /// disabled.
        /// </summary>
        private void InitDevice()
        {
            DataGridTextColumn t0 = new DataGridTextColumn();
            // This is the only column header not taken from the string table.
            t0.Header = "No.";
            t0.Binding = new Binding("ChNo");
            t0.Width = new DataGridLength(50);
            GridDevice.Columns.Add(t0);

            DataGridTextColumn t1 = new DataGridTextColumn();
            t1.Header = App.GetString("STR_DEVICE_LAB_NAME");
            t1.Binding = new Binding("CamName");
            t1.Width = new DataGridLength(160);
            GridDevice.Columns.Add(t1);

            DataGridTextColumn t2 = new DataGridTextColumn();
            t2.Header = App.GetString("STR_DEVICE_LAB_ADDRESS");
            t2.Binding = new Binding("CamAddr");
            t2.Width = new DataGridLength(200);
            GridDevice.Columns.Add(t2);

            DataGridTextColumn t3 = new DataGridTextColumn();
            t3.Header = App.GetString("STR_DEVICE_LAB_DESCRIPTION");
            t3.Binding = new Binding("CamDesc");
            t3.Width = new DataGridLength(160);
            GridDevice.Columns.Add(t3);

            btnDeviceInfo.IsEnabled = false;
            btnDeviceInfo.Visibility = System.Windows.Visibility.Collapsed;
            btnDeviceApply.Visibility = System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        /// The first column is a check box bound to the bool DrvEnable. The others bind to text
        /// properties of storage_ui, and DrvRes shows the size with the " GB" suffix added in
        /// StorageResponseHandler.
        /// </summary>
        private void InitStorage()
        {
            DataGridCheckBoxColumn c0 = new DataGridCheckBoxColumn();            
            c0.Header = App.GetString("STR_STORAGE_ENABLE");
            c0.Binding = new Binding("DrvEnable");
            c0.Width = new DataGridLength(75);
            GridStorage.Columns.Add(c0);

            DataGridTextColumn t0 = new DataGridTextColumn();
            t0.Header = App.GetString("STR_STORAGE_DRIVE");
            t0.Binding = new Binding("DrvName");
            t0.Width = new DataGridLength(160);
            GridStorage.Columns.Add(t0);

            DataGridTextColumn t1 = new DataGridTextColumn();
            t1.Header = App.GetString("STR_STORAGE_CAPACITY");
            t1.Binding = new Binding("DrvRes");
            t1.Width = new DataGridLength(160);
            GridStorage.Columns.Add(t1);

            DataGridTextColumn t2 = new DataGridTextColumn();
            t2.Header = App.GetString("STR_STORAGE_DESCRIPTION");
            t2.Binding = new Binding("DrvDesc");
            t2.Width = new DataGridLength(160);
            GridStorage.Columns.Add(t2);
        }
        /// <summary>
        /// Columns bind to security_ui. The security menu button is disabled here and enabled again
        /// by any section handler, the first of which is OnBtnDevice, run after system.xml has
        /// loaded.
        /// </summary>
        private void InitSecurity()
        {
            DataGridTextColumn t0 = new DataGridTextColumn();
            t0.Header = App.GetString("STR_SECURITY_USER");
            t0.Binding = new Binding("SecUserID");
            t0.Width = new DataGridLength(160);
            GridSecurity.Columns.Add(t0);

            DataGridTextColumn t1 = new DataGridTextColumn();
            t1.Header = App.GetString("STR_SECURITY_AUTHORITY");
            t1.Binding = new Binding("SecAuth");
            t1.Width = new DataGridLength(160);
            GridSecurity.Columns.Add(t1);

            DataGridTextColumn t2 = new DataGridTextColumn();
            t2.Header = App.GetString("STR_SECURITY_DESCRIPTION");
            t2.Binding = new Binding("SecDesc");
            t2.Width = new DataGridLength(200);
            GridSecurity.Columns.Add(t2);

            btnSecurity.IsEnabled = false;
        }
        /// <summary>
        /// Pre-alarm choices are 0, 10, 20 and 30 seconds, and post-alarm choices are 10, 15 and
        /// 30. Both combos start disabled. SystemResponseHandler sets their real state.
        /// </summary>
        private void InitSchedule()
        {
            // These texts must match the PreValue strings in system.xml exactly, because
            // SystemResponseHandler finds the selection with Items.IndexOf. An unknown value gives
            // index -1 and no selection.
            cbSchedulePreAlarm.Items.Add("0");
            cbSchedulePreAlarm.Items.Add("10");
            cbSchedulePreAlarm.Items.Add("20");
            cbSchedulePreAlarm.Items.Add("30");
            cbSchedulePreAlarm.SelectedIndex = 0;
            
            // OnBtnScheduleApply maps indexes 0, 1 and 2 of this combo back to 10, 15 and 30, so
            // the order here must stay the same.
            cbSchedulePostAlarm.Items.Add("10"); // (Second)
            cbSchedulePostAlarm.Items.Add( "15");
            cbSchedulePostAlarm.Items.Add( "30");
            cbSchedulePostAlarm.SelectedIndex= 0;

            chkSchedulePreAlarm.IsEnabled = false;
            cbSchedulePreAlarm.IsEnabled = false;
            chkSchedulePostAlarm.IsChecked = true;
            cbSchedulePostAlarm.IsEnabled = false;
        }
        /// <summary>
        /// Builds the event grid columns, sets both search dates to today in yyyy-MM-dd form, and
        /// fills two hour combos with 0 to 23 so that a combo's SelectedIndex equals its hour.
        /// OnBtnEventSearch relies on both: it strips the dashes from the date text and uses the
        /// index as the hour.
        /// </summary>
        private void InitEventLog()
        {
            DataGridTextColumn t0 = new DataGridTextColumn();
            t0.Header = App.GetString("STR_EVENTLOG_EVENT");
            t0.Binding = new Binding("EventType");
            t0.Width = new DataGridLength(160);
            GridEventLog.Columns.Add(t0);

            DataGridTextColumn t1 = new DataGridTextColumn();
            t1.Header = App.GetString("STR_EVENTLOG_DEVICE");
            t1.Binding = new Binding("ChNo");
            t1.Width = new DataGridLength(160);
            GridEventLog.Columns.Add(t1);

            DataGridTextColumn t2 = new DataGridTextColumn();
            t2.Header = App.GetString("STR_EVENTLOG_DATETIME");
            t2.Binding = new Binding("EventTime");
            t2.Width = new DataGridLength(200);
            GridEventLog.Columns.Add(t2);

            int i = 0;
            string strDateFormat = "yyyy-MM-dd";
            DateTime sysTime = DateTime.Now;
            labEventStartTime.Content = App.GetString("STR_EVENT_LAB_START");
            labEventEndTime.Content = App.GetString("STR_EVENT_LAB_END");
            labEventChannel.Content = App.GetString("STR_EVENT_LAB_CHANNEL");
            labEventEndHour.Content = App.GetString("STR_EVENT_LAB_HOUR");
            labEventType.Content = App.GetString("STR_EVENT_TYPE");
            btnEventSearch.Content = App.GetString("STR_EVENT_BTN_SEARCH");
            dateEventEnd.Text = dateEventStart.Text = sysTime.ToString(strDateFormat);
            for (i = 0; i < 24; i++)
            {
                cbEventStartHour.Items.Add(i.ToString());
                cbEventEndHour.Items.Add(i.ToString());
            }
            cbEventStartHour.SelectedIndex = 0;
            // The default search range is the whole of today, from hour 0 to hour 23.
            cbEventEndHour.SelectedIndex = 23;

            // The order motion, sensor, alarm must match the switch in OnBtnEventSearch, which
            // maps indexes 0, 1 and 2 to event types M, S and A.
            cbEventType.Items.Add(App.GetString("STR_EVENT_TYPE_MOTION"));
            cbEventType.Items.Add(App.GetString("STR_EVENT_TYPE_SENSOR"));
            cbEventType.Items.Add(App.GetString("STR_EVENT_TYPE_ALARM"));
            cbEventType.SelectedIndex = 0;
        }
        /// <summary>
        /// Columns bind to the SLogDesc, SLogDevName and SLogTimeStamp properties of the systemlog
        /// objects that SystemLogResponseHandler places straight into the grid.
        /// </summary>
        private void InitSystem()
        {
            DataGridTextColumn t0 = new DataGridTextColumn();
            t0.Header = App.GetString("STR_SYSTEMLOG_LOG");
            t0.Binding = new Binding("SLogDesc");
            t0.Width = new DataGridLength(160);
            GridSystem.Columns.Add(t0);

            DataGridTextColumn t1 = new DataGridTextColumn();
            t1.Header = App.GetString("STR_SYSTEMLOG_DEVICE");
            t1.Binding = new Binding("SLogDevName");
            t1.Width = new DataGridLength(160);
            GridSystem.Columns.Add(t1);

            DataGridTextColumn t2 = new DataGridTextColumn();
            t2.Header = App.GetString("STR_SYSTEMLOG_DATETIME");
            t2.Binding = new Binding("SLogTimeStamp");
            t2.Width = new DataGridLength(200);
            GridSystem.Columns.Add(t2);
        }

        
        /// <summary>
        /// The wait cursor set here is cleared by SystemResponseHandler, on success or on the
        /// final failure.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;
            // If App.g_strParam is empty no request starts, and SystemResponseHandler never runs.
            GetHttpXml("system.xml", SystemResponseHandler);
        }
        /// <summary>
        /// Starts an asynchronous GET of an XML file under /xml/ on the server in App.g_strParam
        /// and returns true once the request is started. The callback gets the request as
        /// AsyncState and must call EndGetResponse itself, on a background thread, which is why the
        /// response handlers move UI work through the Dispatcher. Returns false with no request
        /// when the base address is empty, and false after an error box when BeginGetResponse
        /// throws.
        /// </summary>
        private bool GetHttpXml(string strXml, AsyncCallback callback)
        {
            if (App.g_strParam.Length < 1)
                return false;

            // The shared counter is appended to the file name, so system.xml on the fifth request
            // becomes system.xml.5. Each URL therefore differs, which keeps a cached earlier reply
            // from being reused. GetCGI advances the same counter.
            App.g_nCount++;
            string strUrl = App.g_strParam + "/xml/"+ strXml + "." + App.g_nCount.ToString();
            Uri serviceUri = new Uri(strUrl);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(serviceUri);
            try
            {
                request.BeginGetResponse(callback, request);
            }
            catch (Exception)
            {
                this.Dispatcher.BeginInvoke(delegate
                {
                    MessageBox.Show(App.GetString("MSG_SERVER_REQUEST"), "Error", MessageBoxButton.OK);
                });                
                return false;
            }

            return true;
        }    
        /// <summary>
        /// Deserializes the reply into m_systemInfo, then on the UI thread copies its values into
        /// the storage, schedule and system controls, seeds the m_strTmp fields used by the length
        /// checks, resets the cursor and opens the device section. Every flag is compared with the
        /// string "1", so any other value, including a missing one, reads as off.
        /// </summary>
        private void SystemResponseHandler(IAsyncResult asyncResult)
        {
            HttpWebRequest request = (HttpWebRequest)asyncResult.AsyncState;
            try
            {
                // EndGetResponse throws for a failed request, so network errors and XML that will
                // not deserialize both end in the catch below.
                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.EndGetResponse(asyncResult);
                System.IO.Stream streamResult = response.GetResponseStream();
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(system), new XmlRootAttribute() { ElementName = "system" });
                m_systemInfo = (system)xmlSerializer.Deserialize(streamResult);
                this.Dispatcher.BeginInvoke(delegate
                {
                    chkStorageRecycle.IsChecked = (m_systemInfo.DiskRecycleEn == "1") ? true : false;
                    if (m_systemInfo.PreEn == "1")
                    {
                        chkSchedulePreAlarm.IsChecked = true;
                        cbSchedulePreAlarm.IsEnabled = false;
                    }
                    else
                    {
                        chkSchedulePreAlarm.IsChecked = false;
                        cbSchedulePreAlarm.IsEnabled = false;
                    }
                    if (m_systemInfo.PostEn == "1")
                    {
                        chkSchedulePostAlarm.IsChecked = true;
                        cbSchedulePostAlarm.IsEnabled = true;
                    }
                    else
                    {
                        chkSchedulePostAlarm.IsChecked = false;
                        cbSchedulePostAlarm.IsEnabled = false;
                    }

                    int nIdx = 0;
                    // IndexOf matches the exact string, so "10" selects the second pre-alarm item.
                    // A value not in the list, or null, gives -1 and leaves the combo with no
                    // selection.
                    nIdx = cbSchedulePreAlarm.Items.IndexOf(m_systemInfo.PreValue);                    
                    cbSchedulePreAlarm.SelectedIndex= nIdx;
                    nIdx = cbSchedulePostAlarm.Items.IndexOf(m_systemInfo.PostValue);                    
                    cbSchedulePostAlarm.SelectedIndex = nIdx;
                    
                    labSystemInformation.Content = "Version : " + m_systemInfo.VerInfo + "  /  Release Date : " + m_systemInfo.RelDate;
                    edtWebPort.Text = m_systemInfo.WebPort;
                    edtRemotePort.Text = m_systemInfo.RemotePort;
                    edtSystemDDNSHost.Text = m_systemInfo.DDNSName;
                    edtSystemDDNSAccount.Text = m_systemInfo.DDNSID;
                    edtSystemDDNSPassword.Password = m_systemInfo.DDNSPW;
                    // These fields now hold the loaded values as the last accepted ones, used as
                    // fallbacks by the change handlers.
                    m_strTmpAccount = m_systemInfo.DDNSID;
                    m_strTmpPassword = m_systemInfo.DDNSPW;
                    m_strTmpWebPort = m_systemInfo.WebPort;
                    m_strTmpRemotePort = m_systemInfo.RemotePort;
                    if (m_systemInfo.DDNSEn == "1")
                    {
                        chkEnableDDNS.IsChecked = true;
                        edtSystemDDNSHost.IsEnabled = true;
                        edtSystemDDNSAccount.IsEnabled = true;
                        edtSystemDDNSPassword.IsEnabled = true;
                    }
                    else
                    {
                        chkEnableDDNS.IsChecked = false;
                        edtSystemDDNSHost.IsEnabled = false;
                        edtSystemDDNSAccount.IsEnabled = false;
                        edtSystemDDNSPassword.IsEnabled = false;
                    }
                    
                    Cursor = Cursors.Arrow;

                    // The device section opens only after the system settings have loaded, and
                    // this call is also what re-enables the security menu button disabled in
                    // InitSecurity.
                    OnBtnDevice(null, null);
                });
                
            }
            catch (Exception)
            {
                // On the first failure, if a second address is known in App.g_strRouter (more than
                // six characters), the base address switches to it and system.xml is requested
                // once more. g_bRouter is set before the retry, so a second failure goes to the
                // error branch instead of retrying again. The switch is kept, so every later
                // request also goes to that address.
                if (App.g_bRouter == false && App.g_strRouter.Length > 6)
                {
                    App.g_strParam = App.g_strRouter;
                    App.g_bRouter = true;
                    this.Dispatcher.BeginInvoke(delegate
                    {
                        // The retry is started through the Dispatcher, on the UI thread, like the
                        // other UI work of this handler.
                        GetHttpXml("system.xml", SystemResponseHandler);
                    
                    });
                }                
                else
                {
                    this.Dispatcher.BeginInvoke(delegate
                    {
                        Cursor = Cursors.Arrow;
                        MessageBox.Show(App.GetString("MSG_REQUEST_CONFIG"), "Error", MessageBoxButton.OK);
                    });
                }
            }

        }
        /// <summary>
        /// Shows the device canvas, marks its menu button and disables it while enabling the
        /// others, and requests device.xml. The cursor returns to the arrow as soon as the request
        /// is started, not when the reply arrives. SystemResponseHandler also calls it, with null
        /// arguments.
        /// </summary>
        private void OnBtnDevice(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;

            cnvDevice.Visibility = System.Windows.Visibility.Visible;
            cnvStorage.Visibility = System.Windows.Visibility.Collapsed;
            cnvSecurity.Visibility = System.Windows.Visibility.Collapsed;
            cnvSchedule.Visibility = System.Windows.Visibility.Collapsed;
            cnvLog.Visibility = System.Windows.Visibility.Collapsed;
            cnvSystem.Visibility = System.Windows.Visibility.Collapsed;
            
            // Opaque red marks the current section and the other buttons get opaque black. Each
            // menu handler repeats this pattern for its own button.
            btnDevice.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0)); ;
            btnStorage.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)); ;
            btnSchedule.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)); ;
            btnSecurity.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)); ;
            btnLog.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)); ;
            btnSystem.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)); ;

            btnDevice.IsEnabled = false;
            btnStorage.IsEnabled = true;
            btnSchedule.IsEnabled = true;
            btnSecurity.IsEnabled = true;
            btnLog.IsEnabled = true;
            btnSystem.IsEnabled = true;

            GetHttpXml("device.xml", DeviceResponseHandler);
            
            Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Rebuilds DeviceUI_List and the event-search channel combo from device.xml in one pass,
        /// so index i in deviceLst, the grid and the combo all refer to the same device. An empty
        /// reply leaves the grid and the combo as they were, although deviceLst has already been
        /// replaced.
        /// </summary>
        private void DeviceResponseHandler(IAsyncResult asyncResult)
        {
            HttpWebRequest request = (HttpWebRequest)asyncResult.AsyncState;
            try
            {
                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.EndGetResponse(asyncResult);
                System.IO.Stream streamResult = response.GetResponseStream();
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<device>), new XmlRootAttribute() { ElementName = "devices" });
                deviceLst = (List<device>)xmlSerializer.Deserialize(streamResult);

                this.Dispatcher.BeginInvoke(delegate
                {
                    if (deviceLst.Count > 0)
                    {
                        // The display list is reused rather than recreated, and the grid is
                        // rebound only after the loop.
                        if (DeviceUI_List == null)
                        {
                            DeviceUI_List = new List<device_ui>();
                        }
                        else
                        {
                            DeviceUI_List.Clear();
                        }
                        
                        cbEventDevice.Items.Clear();
                        device srcDevice;
                        for (int i = 0; i < deviceLst.Count; i++)
                        {
                            device_ui dev = new device_ui();
                            srcDevice = deviceLst[i];
                            dev.ChNo = srcDevice.ChNo;
                            if (srcDevice.CamName == null || srcDevice.CamName.Length == 0)
                            {
                                // Only the grid shows this placeholder. The combo text below uses
                                // the raw name, so channel 3 with no name appears there as "3 []".
                                dev.CamName = "[ Empty ]";
                            }
                            else
                            {
                                dev.CamName = srcDevice.CamName;
                            }
                                
                            dev.CamAddr = srcDevice.CamAddr;
                            dev.CamDesc = srcDevice.CamDesc;
                            String strItem = srcDevice.ChNo + " [" + srcDevice.CamName + "]";
                            cbEventDevice.Items.Add(strItem);

                            DeviceUI_List.Add(dev);
                        }

                        GridDevice.ItemsSource = DeviceUI_List;
                    }
                });
            }
            catch (Exception)
            {
                this.Dispatcher.BeginInvoke(delegate
                {
                    MessageBox.Show(App.GetString("MSG_REQUEST_CONFIG"), "Error", MessageBoxButton.OK);
                });
            }
        }
        /// <summary>
        /// Shows the storage canvas and requests storage.xml. This handler and the other non-device
        /// menu handlers set the canvas margin in code, with a left margin of 146.
        /// </summary>
        private void OnBtnStorage(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;

            cnvStorage.Margin = new Thickness(146, 8, 8, 8);
            cnvStorage.Visibility = System.Windows.Visibility.Visible;
            cnvDevice.Visibility = System.Windows.Visibility.Collapsed;
            cnvSecurity.Visibility = System.Windows.Visibility.Collapsed;
            cnvSchedule.Visibility = System.Windows.Visibility.Collapsed;
            cnvLog.Visibility = System.Windows.Visibility.Collapsed;
            cnvSystem.Visibility = System.Windows.Visibility.Collapsed;
            
            btnDevice.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)); ;
            btnStorage.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0)); ;
            btnSchedule.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)); ;
            btnSecurity.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)); ;
            btnLog.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)); ;
            btnSystem.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)); ;
                        
            btnDevice.IsEnabled = true;
            btnStorage.IsEnabled = false;
            btnSchedule.IsEnabled = true;
            btnSecurity.IsEnabled = true;
            btnLog.IsEnabled = true;
            btnSystem.IsEnabled = true;
            
            GetHttpXml("storage.xml", StorageResponseHandler);

            Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Replaces storageLst with the deserialized drives and rebuilds StorageUI_List on the UI
        /// thread. DrvEn "1" becomes a ticked box and any other value an empty one, and DrvRes
        /// "500" shows as "500 GB". An empty reply leaves the grid unchanged.
        /// </summary>
        private void StorageResponseHandler(IAsyncResult asyncResult)
        {
            HttpWebRequest request = (HttpWebRequest)asyncResult.AsyncState;
            try
            {
                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.EndGetResponse(asyncResult);
                System.IO.Stream streamResult = response.GetResponseStream();

                if (storageLst != null)
                    storageLst.Clear();
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<storage>), new XmlRootAttribute() { ElementName = "storages" });
                storageLst = (List<storage>)xmlSerializer.Deserialize(streamResult);

                this.Dispatcher.BeginInvoke(delegate
                {
                    if (storageLst.Count > 0)
                    {
                        if (StorageUI_List == null)
                        {
                            StorageUI_List = new List<storage_ui>();
                        }
                        else
                        {
                            StorageUI_List.Clear();
                        }

                        storage srcStorage;
                        for (int i = 0; i < storageLst.Count; i++)
                        {
                            storage_ui stor = new storage_ui();
                            srcStorage = storageLst[i];
                            
                            stor.DrvEnable = (srcStorage.DrvEn == "1") ? true : false;
                            stor.DrvName = srcStorage.DrvName;
                            stor.DrvRes = srcStorage.DrvRes + " GB";
                            stor.DrvDesc = srcStorage.DrvDesc;

                            StorageUI_List.Add(stor);
                        }
                        GridStorage.ItemsSource = StorageUI_List;
                    }
                });
            }
            catch (Exception)
            {
                this.Dispatcher.BeginInvoke(delegate
                {
                    MessageBox.Show(App.GetString("MSG_REQUEST_CONFIG"), "Error", MessageBoxButton.OK);
                });
            }
        }
        /// <summary>
        /// Shows the security canvas, hides the security apply button and requests security.xml.
        /// </summary>
        private void OnBtnSecurity(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;

            cnvSecurity.Margin = new Thickness(146, 8, 8, 8);
            cnvSecurity.Visibility = System.Windows.Visibility.Visible;
            cnvDevice.Visibility = System.Windows.Visibility.Collapsed;
            cnvStorage.Visibility = System.Windows.Visibility.Collapsed;
            cnvSchedule.Visibility = System.Windows.Visibility.Collapsed;
            cnvLog.Visibility = System.Windows.Visibility.Collapsed;
            cnvSystem.Visibility = System.Windows.Visibility.Collapsed;
                        
            btnDevice.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            btnStorage.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            btnSchedule.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            btnSecurity.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
            btnLog.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            btnSystem.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));

            btnDevice.IsEnabled = true;
            btnStorage.IsEnabled = true;
            btnSchedule.IsEnabled = true;
            btnSecurity.IsEnabled = false;
            btnLog.IsEnabled = true;
            btnSystem.IsEnabled = true;
            btnSecurityApply.Visibility = System.Windows.Visibility.Collapsed;

            GetHttpXml("security.xml", SecurityResponseHandler);

            Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Replaces securityLst and builds a new SecurityUI_List in the same order, which
        /// OnBtnSecurityEdit and OnBtnSecurityRemove rely on when they use the grid index for both
        /// lists. Authority "1" shows as Administrator and any other value as User. An empty reply
        /// leaves the grid unchanged.
        /// </summary>
        private void SecurityResponseHandler(IAsyncResult asyncResult)
        {
            HttpWebRequest request = (HttpWebRequest)asyncResult.AsyncState;
            try
            {
                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.EndGetResponse(asyncResult);
                System.IO.Stream streamResult = response.GetResponseStream();

                if (securityLst != null )
                    securityLst.Clear();

                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<security>), new XmlRootAttribute() { ElementName = "securities" });
                securityLst = (List<security>)xmlSerializer.Deserialize(streamResult);

                this.Dispatcher.BeginInvoke(delegate
                {
                    if (securityLst.Count > 0)
                    {
                        if (SecurityUI_List == null)
                        {
                            SecurityUI_List = new List<security_ui>();
                        }
                        else
                        {
                            SecurityUI_List.Clear();
                        }                        
                        SecurityUI_List = new List<security_ui>();

                        security srcSecurity;
                        for (int i = 0; i < securityLst.Count; i++)
                        {
                            security_ui sec = new security_ui();
                            srcSecurity = securityLst[i];
                            
                            sec.SecUserID = srcSecurity.SecUserID;
                            sec.SecAuth = (srcSecurity.SecAuth == "1") ? "Administrator" : "User";
                            sec.SecDesc = srcSecurity.SecDesc;

                            SecurityUI_List.Add(sec);
                        }

                        GridSecurity.ItemsSource = SecurityUI_List;
                    }
                });
            }
            catch (Exception)
            {
                this.Dispatcher.BeginInvoke(delegate
                {
                    MessageBox.Show(App.GetString("MSG_REQUEST_CONFIG"), "Error", MessageBoxButton.OK);
                });
            }
        }
        /// <summary>
        /// Shows the schedule canvas with the copy controls hidden, clears the schedule list and
        /// both channel combos, and requests schedule.xml. Clearing the combos here lets
        /// ScheduleResponseHandler refill them, because it adds names only to an empty combo.
        /// </summary>
        private void OnBtnSchedule(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;

            cnvSchedule.Margin = new Thickness(146, 8, 8, 8);
            cnvSchedule.Visibility = System.Windows.Visibility.Visible;
            cnvDevice.Visibility = System.Windows.Visibility.Collapsed;
            cnvStorage.Visibility = System.Windows.Visibility.Collapsed;
            cnvSecurity.Visibility = System.Windows.Visibility.Collapsed;
            cnvLog.Visibility = System.Windows.Visibility.Collapsed;
            cnvSystem.Visibility = System.Windows.Visibility.Collapsed;
                        
            btnDevice.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            btnStorage.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            btnSchedule.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
            btnSecurity.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            btnLog.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            btnSystem.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));

            btnDevice.IsEnabled = true;
            btnStorage.IsEnabled = true;
            btnSchedule.IsEnabled = false;
            btnSecurity.IsEnabled = true;
            btnLog.IsEnabled = true;
            btnSystem.IsEnabled = true;
            btnScheduleCopy.Visibility = System.Windows.Visibility.Collapsed;
            cbScheduleTo.Visibility = System.Windows.Visibility.Collapsed;
            labScheduleCopyTo.Visibility = System.Windows.Visibility.Collapsed;

            if (scheduleLst != null)
                scheduleLst.Clear();
            cbScheduleFrom.Items.Clear();
            cbScheduleTo.Items.Clear();
            GetHttpXml("schedule.xml", ScheduleResponseHandler);

            Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Fills both channel combos with the camera names in schedule order, so combo index i
        /// refers to scheduleLst[i], then selects the first channel and draws its schedule on the
        /// board. Setting SelectedIndex from -1 to 0 also raises OnSelectChangeScheduleFrom, which
        /// loads the same schedule. DrawSchedule is created in OnLoadedSchedule and must exist by
        /// the time this delegate runs.
        /// </summary>
        private void ScheduleResponseHandler(IAsyncResult asyncResult)
        {
            HttpWebRequest request = (HttpWebRequest)asyncResult.AsyncState;
            try
            {
                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.EndGetResponse(asyncResult);
                System.IO.Stream streamResult = response.GetResponseStream();
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<schedule>), new XmlRootAttribute() { ElementName = "schedules" });
                scheduleLst = (List<schedule>)xmlSerializer.Deserialize(streamResult);

                this.Dispatcher.BeginInvoke(delegate
                {
                    if (scheduleLst.Count > 0)
                    {
                        if (cbScheduleFrom.Items.Count == 0)
                        {
                            schedule srcSchedule;
                            for (int i = 0; i < scheduleLst.Count; i++)
                            {
                                srcSchedule = scheduleLst[i];
                                cbScheduleFrom.Items.Add(srcSchedule.CamName);
                                cbScheduleTo.Items.Add(srcSchedule.CamName);
                            }
                        }
                        
                        cbScheduleFrom.SelectedIndex = 0;
                        DrawSchedule.SetScheduleData(scheduleLst[0]);
                    }
                });
            }
            catch (Exception)
            {
                this.Dispatcher.BeginInvoke(delegate
                {
                    MessageBox.Show(App.GetString("MSG_REQUEST_CONFIG"), "Error", MessageBoxButton.OK);
                });
            }
        }
        /// <summary>
        /// The pre-alarm combo follows its check box. InitSchedule, SystemResponseHandler and
        /// AlarmState leave it disabled until the box is clicked.
        /// </summary>
        private void OnClickPreAlarmEnable(object sender, RoutedEventArgs e)
        {
            cbSchedulePreAlarm.IsEnabled = (chkSchedulePreAlarm.IsChecked==true) ? true : false;
        }
        /// <summary>
        /// The post-alarm combo follows its check box in the same way.
        /// </summary>
        private void OnClickPostAlarmEnable(object sender, RoutedEventArgs e)
        {
            cbSchedulePostAlarm.IsEnabled = (chkSchedulePostAlarm.IsChecked==true) ? true : false;
        }
        /// <summary>
        /// Only switches to the event-log canvas, and nothing is fetched until a search runs. The
        /// constructor keeps this menu button hidden.
        /// </summary>
        private void OnBtnEventLog(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;

            cnvLog.Margin = new Thickness(146, 8, 8, 8);
            cnvLog.Visibility = System.Windows.Visibility.Visible;
            cnvDevice.Visibility = System.Windows.Visibility.Collapsed;
            cnvStorage.Visibility = System.Windows.Visibility.Collapsed;
            cnvSecurity.Visibility = System.Windows.Visibility.Collapsed;
            cnvSchedule.Visibility = System.Windows.Visibility.Collapsed;
            cnvSystem.Visibility = System.Windows.Visibility.Collapsed;
            
            btnDevice.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            btnStorage.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            btnSchedule.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            btnSecurity.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            btnLog.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
            btnSystem.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));

            btnDevice.IsEnabled = true;
            btnStorage.IsEnabled = true;
            btnSchedule.IsEnabled = true;
            btnSecurity.IsEnabled = true;
            btnLog.IsEnabled = false;
            btnSystem.IsEnabled = true;
            
            Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Binds the deserialized eventlog objects straight to GridEventLog, whose columns read
        /// EventType, ChNo and EventTime, or clears the grid when the list is empty. On success it
        /// also resets the wait cursor left by OnBtnEventSearch.
        /// </summary>
        private void EventLogResponseHandler(IAsyncResult asyncResult)
        {
            HttpWebRequest request = (HttpWebRequest)asyncResult.AsyncState;
            try
            {
                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.EndGetResponse(asyncResult);
                System.IO.Stream streamResult = response.GetResponseStream();
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<eventlog>), new XmlRootAttribute() { ElementName = "eventlogs" });
                List<eventlog> eventlogLst = (List<eventlog>)xmlSerializer.Deserialize(streamResult);

                this.Dispatcher.BeginInvoke(delegate
                {
                    if (eventlogLst.Count > 0)
                    {
                        GridEventLog.ItemsSource = eventlogLst;
                    }
                    else
                    {
                        GridEventLog.ItemsSource = null;
                    }
                    Cursor = Cursors.Arrow;
                });
            }
            catch (Exception)
            {
                this.Dispatcher.BeginInvoke(delegate
                {
                    MessageBox.Show(App.GetString("MSG_REQUEST_CONFIG"), "Error", MessageBoxButton.OK);
                });
            }
        }
        /// <summary>
        /// Shows the system canvas and requests systemlog.xml for its log grid. The settings fields
        /// were filled from system.xml at start-up and are not reloaded here.
        /// </summary>
        private void OnBtnSystem(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;

            cnvSystem.Margin = new Thickness(146, 8, 8, 8);
            cnvSystem.Visibility = System.Windows.Visibility.Visible;
            cnvDevice.Visibility = System.Windows.Visibility.Collapsed;
            cnvStorage.Visibility = System.Windows.Visibility.Collapsed;
            cnvSecurity.Visibility = System.Windows.Visibility.Collapsed;
            cnvSchedule.Visibility = System.Windows.Visibility.Collapsed;
            cnvLog.Visibility = System.Windows.Visibility.Collapsed;
            
            btnDevice.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            btnStorage.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            btnSchedule.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            btnSecurity.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            btnLog.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            btnSystem.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

            btnDevice.IsEnabled = true;
            btnStorage.IsEnabled = true;
            btnSchedule.IsEnabled = true;
            btnSecurity.IsEnabled = true;
            btnLog.IsEnabled = true;
            btnSystem.IsEnabled = false;

            GetHttpXml("systemlog.xml", SystemLogResponseHandler);            

            Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Same pattern as EventLogResponseHandler: the deserialized list is bound directly, or the
        /// grid is cleared when the list is empty.
        /// </summary>
        private void SystemLogResponseHandler(IAsyncResult asyncResult)
        {
            HttpWebRequest request = (HttpWebRequest)asyncResult.AsyncState;
            try
            {
                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.EndGetResponse(asyncResult);
                System.IO.Stream streamResult = response.GetResponseStream();
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<systemlog>), new XmlRootAttribute() { ElementName = "systemlogs" });
                List<systemlog> systemlogLst = (List<systemlog>)xmlSerializer.Deserialize(streamResult);

                this.Dispatcher.BeginInvoke(delegate
                {
                    if (systemlogLst.Count > 0)
                    {
                        GridSystem.ItemsSource = systemlogLst;
                        
                    }
                    else
                    {
                        GridSystem.ItemsSource = null;
                    }
                });
            }
            catch (Exception)
            {
                this.Dispatcher.BeginInvoke(delegate
                {
                    MessageBox.Show(App.GetString("MSG_REQUEST_CONFIG"), "Error", MessageBoxButton.OK);
                });
            }
        }
        /// <summary>
        /// Asks for confirmation, removes the device from the grid and from deviceLst before the
        /// server answers, and sends CGI mode 3 with its channel number. The grid index is used for
        /// both lists, which works because they are built in the same order. Add, edit and remove
        /// stay disabled until DeviceRemoveComplete parses a reply.
        /// </summary>
        private void OnBtnDeviceRemove(object sender, RoutedEventArgs e)
        {
            int nIdx = GridDevice.SelectedIndex;
            if (nIdx < 0)
            {
                MessageBox.Show(App.GetString("MSG_SELECT_DELETE"));
                return;
            }
            device srcDevice = deviceLst[nIdx];            
            // The prompt is the camera name followed by the localized question text.
            if (MessageBoxResult.Cancel == MessageBox.Show(srcDevice.CamName+ App.GetString("MSG_QUESTION_DELETE"), "Delete", MessageBoxButton.OKCancel))
            {
                return;
            }

            btnDeviceAdd.IsEnabled = false;
            btnDeviceEdit.IsEnabled = false;
            btnDeviceRemove.IsEnabled = false;

            // Setting ItemsSource to null and back makes the grid redraw, because a plain List
            // raises no change notifications. The same pair of assignments follows every list
            // change in this class.
            DeviceUI_List.RemoveAt(nIdx);
            GridDevice.ItemsSource = null;
            GridDevice.ItemsSource = DeviceUI_List;
            deviceLst.RemoveAt(nIdx);

            Cursor = Cursors.Wait;

            String strCGI = "act=Device&Mode=3&ChNo=" + QueryValue(srcDevice.ChNo);
            GetCGI(strCGI, DeviceRemoveComplete);
        }
        /// <summary>
        /// Handles the reply to a device removal. The removal was already made locally, and a
        /// failure code does not put the device back.
        /// </summary>
        private void DeviceRemoveComplete(Object sender, DownloadStringCompletedEventArgs e)
        {
            Cursor = Cursors.Arrow;
            
            // The reply is expected to contain "RetValue = n". Any reply without that text is
            // ignored silently, and the Add/Edit/Remove buttons stay disabled. "RetValue = 5"
            // becomes " 5" after the replace, then "5" after Trim. A non-numeric remainder makes
            // ToInt32 throw. A request that failed (recorder unreachable, HTTP error) has no
            // Result and counts as failure code -1, here and in the other CGI handlers.
            string strResult = (e.Error == null) ? e.Result.ToString() : "RetValue = -1";
            if (strResult.IndexOf("RetValue = ") < 0)
                return;

            string strTmp = strResult.Replace("RetValue = ", " ").Trim();
            int nResult = System.Convert.ToInt32(strTmp);
            if (nResult < 0)
            {
                MessageBox.Show(App.GetString("MSG_FAILED") + "(" + nResult + ")");
            }
            else if (nResult == 0)
            {
                MessageBox.Show(App.GetString("MSG_REFRESH") + "(" + nResult + ")");
            }
            else
            {
                MessageBox.Show(App.GetString("MSG_SUCCESS") + "(" + nResult + ")");
            }

            btnDeviceAdd.IsEnabled = true;
            btnDeviceEdit.IsEnabled = true;
            btnDeviceRemove.IsEnabled = true;
        }
        /// <summary>
        /// Picks a channel number for the new device and opens DeviceForm in add mode. The first
        /// loop finds the highest numeric ChNo and leaves i at the list count, skipping empty ChNo
        /// values; Convert.ToInt32 throws on a non-numeric one. When the highest equals the count,
        /// the next number is used: 1, 2, 3 give 4, and an empty list gives 1. Otherwise the lowest
        /// unused number below the highest is chosen, so 1, 2, 4 give 3. If no gap is found, the
        /// highest plus one is used.
        /// </summary>
        private void OnBtnDeviceAdd(object sender, RoutedEventArgs e)
        {
            int i = 0;
            int nChNo = 0;
            int nTemp = 0;
            
            for (i = 0; i < deviceLst.Count; i++)
            {
                device srcDevice = deviceLst[i];
                if (srcDevice.ChNo.Length >= 1)
                {
                    nTemp = Convert.ToInt32(srcDevice.ChNo);
                    if (nTemp > nChNo)
                        nChNo = nTemp;
                }
            }
            
            wndDeviceForm = new DeviceForm();
            wndDeviceForm.SubmitClicked += DeviceForm_Submit_Add;
            
            wndDeviceForm.m_Device = new device();
            // The test compares the maximum with the count, not which numbers are present.
            // Channels 2 and 2 give a maximum of 2 and a count of 2, so 3 is chosen even though 1
            // is unused.
            if (nChNo != i)
            {
                bool bFound = false;
                int nCh = 1;
                // The search starts at 1 and stops before reaching the maximum, which is known to
                // be in use. The inner loop ends with i equal to the count only when nCh appears
                // in no entry.
                do
                {
                    
                    for (i = 0; i < deviceLst.Count; i++)
                    {
                        device srcDevice = deviceLst[i];
                        if (srcDevice.ChNo.Length >= 1)
                        {
                            nTemp = Convert.ToInt32(srcDevice.ChNo);
                            if (nTemp == nCh)
                                break;
                        }
                    }

                    if (i == deviceLst.Count)
                    {
                        wndDeviceForm.m_Device.ChNo = nCh.ToString();
                        bFound = true;
                        break;
                    }
                    
                    nCh++;
                } while (nCh != nChNo);

                if (!bFound)
                    wndDeviceForm.m_Device.ChNo = (nChNo + 1).ToString();
            }
            else
            {
                wndDeviceForm.m_Device.ChNo = (nChNo + 1).ToString(); ;
            }

            wndDeviceForm.DeviceUI_List = DeviceUI_List;
            wndDeviceForm.m_bEditMode = false;
            wndDeviceForm.Show();
        }
        /// <summary>
        /// Runs when the add form is submitted. It appends the entered device to DeviceUI_List and
        /// deviceLst at once, then sends CGI mode 1 with every field escaped by QueryValue. The new
        /// entry is last in both lists, which DeviceAddComplete relies on when it takes the entry
        /// back out after a refusal.
        /// </summary>
        private void DeviceForm_Submit_Add(object sender, EventArgs e)
        {
            device_ui devUI = new device_ui();
            devUI.ChNo = wndDeviceForm.m_Device.ChNo;
            devUI.CamName = wndDeviceForm.m_Device.CamName;
            devUI.CamAddr = wndDeviceForm.m_Device.CamAddr;
            devUI.CamDesc = wndDeviceForm.m_Device.CamDesc;
            if (DeviceUI_List == null)
                DeviceUI_List = new List<device_ui>();
            DeviceUI_List.Add(devUI);
            GridDevice.ItemsSource = null;
            GridDevice.ItemsSource = DeviceUI_List;

            deviceLst.Add(wndDeviceForm.m_Device);
            
            Cursor = Cursors.Wait;

            string strCGI = "";
            string strTmp = "";
                        
            strTmp = "ChNo=" + QueryValue(wndDeviceForm.m_Device.ChNo);
            strTmp += "&CamName=" + QueryValue(wndDeviceForm.m_Device.CamName);
            strTmp += "&CamAddr=" + QueryValue(wndDeviceForm.m_Device.CamAddr);
            strTmp += "&CamPort=" + QueryValue(wndDeviceForm.m_Device.CamPort);
            strTmp += "&CamDesc=" + QueryValue(wndDeviceForm.m_Device.CamDesc);
            // The model is always sent as the literal "unknown".
            strTmp += "&CamModel=" + "unknown";
            strTmp += "&UserID=" + QueryValue(wndDeviceForm.m_Device.UserID);
            strTmp += "&UserPW=" + QueryValue(wndDeviceForm.m_Device.UserPW);
            strCGI = "act=Device&Mode=1&";
            strCGI += strTmp;

            GetCGI(strCGI, DeviceAddComplete);

        }
        /// <summary>
        /// Parses the reply like DeviceRemoveComplete. A negative code drops the last entry of both
        /// lists, which is the device just added as long as nothing else was appended meanwhile.
        /// Code -109 also shows the MSG_INPUT_ADDRESS_ALREADY message. Zero and positive codes keep
        /// the entry.
        /// </summary>
        private void DeviceAddComplete(Object sender, DownloadStringCompletedEventArgs e)
        {
            Cursor = Cursors.Arrow;
            
            string strResult = (e.Error == null) ? e.Result.ToString() : "RetValue = -1";
            if (strResult.IndexOf("RetValue = ") < 0)
                return;

            string strTmp = strResult.Replace("RetValue = ", " ").Trim();
            int nResult = System.Convert.ToInt32(strTmp);
            if (nResult < 0)
            {
                MessageBox.Show(App.GetString("MSG_FAILED") + "(" + nResult + ")");

                int nCount = DeviceUI_List.Count;
                if( nCount > 0 )
                {
                    GridDevice.ItemsSource = null;
                    DeviceUI_List.RemoveAt(nCount - 1);
                    GridDevice.ItemsSource = DeviceUI_List;
                    deviceLst.RemoveAt(nCount - 1);
                }
                if (nResult == -109)
                {
                    MessageBox.Show(App.GetString("MSG_INPUT_ADDRESS_ALREADY"));
                }
            }
            else if (nResult == 0)
            {
                MessageBox.Show(App.GetString("MSG_REFRESH") + "(" + nResult + ")");
            }
            else
            {
                MessageBox.Show(App.GetString("MSG_SUCCESS") + "(" + nResult + ")");
            }

            btnDeviceAdd.IsEnabled = true;
            btnDeviceEdit.IsEnabled = true;
            btnDeviceRemove.IsEnabled = true;
        }
        /// <summary>
        /// Opens DeviceForm in edit mode for the selected row. The matching deviceLst entry is
        /// found by ChNo rather than by grid index, and its position is passed as m_nIdx so that
        /// DeviceForm_Submit_Edit writes back to the same slot in both lists.
        /// </summary>
        private void OnBtnDeviceEdit(object sender, RoutedEventArgs e)
        {
            int nIdx = GridDevice.SelectedIndex;
            if (nIdx < 0)
            {
                MessageBox.Show(App.GetString("MSG_SELECT_MODIFY"));
                return;
            }

            wndDeviceForm = new DeviceForm();
            wndDeviceForm.SubmitClicked += DeviceForm_Submit_Edit;

            int nTarget = 0;
            device_ui dev = (device_ui)GridDevice.SelectedItem;
            for (nTarget = 0; nTarget < deviceLst.Count; nTarget++)
            {
                if (deviceLst[nTarget].ChNo == dev.ChNo)
                    break;
            }
            wndDeviceForm.m_Device = deviceLst[nTarget];
            wndDeviceForm.m_nIdx = nTarget;
            wndDeviceForm.DeviceUI_List = DeviceUI_List;
            wndDeviceForm.m_bEditMode = true;
            wndDeviceForm.Show();
        }
        /// <summary>
        /// Replaces the row at m_nIdx in both lists, then sends CGI mode 2 with the same fields as
        /// an add, so the two requests differ only in Mode. A negative m_nIdx makes it return
        /// without changes. DeviceEditComplete only reports the code, so the local change stays
        /// whatever the reply.
        /// </summary>
        private void DeviceForm_Submit_Edit(object sender, EventArgs e)
        {
            if (wndDeviceForm.m_nIdx < 0)
                return;

            device_ui devUI = new device_ui();
            devUI.ChNo = wndDeviceForm.m_Device.ChNo;
            devUI.CamName = wndDeviceForm.m_Device.CamName;
            devUI.CamAddr = wndDeviceForm.m_Device.CamAddr;
            devUI.CamDesc = wndDeviceForm.m_Device.CamDesc;
            DeviceUI_List[wndDeviceForm.m_nIdx] = devUI;
            GridDevice.ItemsSource = null;
            GridDevice.ItemsSource = DeviceUI_List;

            deviceLst[wndDeviceForm.m_nIdx] = wndDeviceForm.m_Device;

            Cursor = Cursors.Wait;

            string strCGI = "";
            string strTmp = "";

            strTmp = "ChNo=" + QueryValue(wndDeviceForm.m_Device.ChNo);
            strTmp += "&CamName=" + QueryValue(wndDeviceForm.m_Device.CamName);
            strTmp += "&CamAddr=" + QueryValue(wndDeviceForm.m_Device.CamAddr);
            strTmp += "&CamPort=" + QueryValue(wndDeviceForm.m_Device.CamPort);
            strTmp += "&CamDesc=" + QueryValue(wndDeviceForm.m_Device.CamDesc);
            strTmp += "&CamModel=" + "unknown";
            strTmp += "&UserID=" + QueryValue(wndDeviceForm.m_Device.UserID);
            strTmp += "&UserPW=" + QueryValue(wndDeviceForm.m_Device.UserPW);
            strCGI = "act=Device&Mode=2&";
            strCGI += strTmp;

            GetCGI(strCGI, DeviceEditComplete);
        }
        /// <summary>
        /// Reports the edit reply and re-enables the device buttons. It changes no list.
        /// </summary>
        private void DeviceEditComplete(Object sender, DownloadStringCompletedEventArgs e)
        {
            Cursor = Cursors.Arrow;

            string strResult = (e.Error == null) ? e.Result.ToString() : "RetValue = -1";
            if (strResult.IndexOf("RetValue = ") < 0)
                return;

            string strTmp = strResult.Replace("RetValue = ", " ").Trim();
            int nResult = System.Convert.ToInt32(strTmp);
            if (nResult < 0)
            {
                MessageBox.Show(App.GetString("MSG_FAILED") + "(" + nResult + ")");
            }
            else if (nResult == 0)
            {
                MessageBox.Show(App.GetString("MSG_REFRESH") + "(" + nResult + ")");
            }
            else
            {
                MessageBox.Show(App.GetString("MSG_SUCCESS") + "(" + nResult + ")");
            }

            btnDeviceAdd.IsEnabled = true;
            btnDeviceEdit.IsEnabled = true;
            btnDeviceRemove.IsEnabled = true;
        }
        /// <summary>
        /// Opens the DeviceInfo window. InitDevice hides and disables the button that calls this.
        /// </summary>
        private void OnBtnDeviceInfo(object sender, RoutedEventArgs e)
        {
            DeviceInfo fm = new DeviceInfo();
            fm.Show();
        }
        private void OnBtnDeviceApply(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Sends all drives in one CGI request, with one entry per drive in grid order. The escaped
        /// names are joined with no separator, and the flags are joined the same way, one character
        /// per drive: three drives with the middle one off give DrvEn=101. At least one drive must
        /// be enabled. The recycle flag is sent as DiskRecyleEn. Nothing is sent before storage.xml
        /// has been read once.
        /// </summary>
        private void OnBtnStorageApply(object sender, RoutedEventArgs e)
        {            
            if (StorageUI_List  == null)
                return ;


            int i = 0;
            int nDriveCount = 0 ;
            string strCGI = "";
            string strDrvName = "DrvName=";
            string strDrvEn = "DrvEn=";
            string strRecycle = "DiskRecyleEn=";

            for (i = 0; i < StorageUI_List.Count; i++)
            {
                storage_ui stor = StorageUI_List[i];
                strDrvName += QueryValue(stor.DrvName);
                if (stor.DrvEnable ==  true)
                {
                    nDriveCount++;
                    strDrvEn += "1";
                }
                else
                {
                    strDrvEn += "0";
                }
            }
            
            if (nDriveCount == 0)
            {
                MessageBox.Show(App.GetString("MSG_SELECT_DRIVE"));
                return;
            }

            // IsChecked is nullable, and only true counts, so an indeterminate box sends 0.
            bool? bStatus = chkStorageRecycle.IsChecked;
            if( bStatus == true )
            {
                strRecycle += "1";
            }else {
                strRecycle += "0";
            }

            Cursor = Cursors.Wait;

  
            strCGI = "act=Storage&" + strDrvName + "&" + strDrvEn + "&" + strRecycle;

            GetCGI(strCGI, StorageDownloadComplete);
        }
        /// <summary>
        /// Only reports the code. The grid keeps the local values whatever the reply.
        /// </summary>
        private void StorageDownloadComplete(Object sender, DownloadStringCompletedEventArgs e)
        {
            Cursor = Cursors.Arrow;

            string strResult = (e.Error == null) ? e.Result.ToString() : "RetValue = -1";
            if (strResult.IndexOf("RetValue = ") < 0)
                return;

            string strTmp = strResult.Replace("RetValue = ", " ").Trim();
            int nResult = System.Convert.ToInt32(strTmp);
            if (nResult < 0)
            {
                MessageBox.Show(App.GetString("MSG_FAILED") + "(" + nResult + ")");
                return;
            }
            else if (nResult == 0)
            {
                MessageBox.Show(App.GetString("MSG_REFRESH") + "(" + nResult + ")");
                return;
            }
            MessageBox.Show(App.GetString("MSG_SUCCESS") + "(" + nResult + ")");
        }
        /// <summary>
        /// Opens UserForm in add mode with the current display list. The account is created in
        /// UserForm_Submit_Add.
        /// </summary>
        private void OnBtnSecurityAdd(object sender, RoutedEventArgs e)
        {
            wndUserForm = new UserForm();
            wndUserForm.SubmitClicked += UserForm_Submit_Add;
            wndUserForm.m_bEditMode = false;
            wndUserForm.SecurityUI_List = SecurityUI_List;
            wndUserForm.Show();
        }
        /// <summary>
        /// Appends the new account to both lists before sending CGI mode 1. The local entry gets
        /// SecAuth "User", which is not "1", so the grid shows User, while the request sends
        /// SecAuth=2. The reply is reported by SecurityRemoveComplete, which shows the same failed,
        /// refresh and success messages as the other handlers.
        /// </summary>
        private void UserForm_Submit_Add(object sender, EventArgs e)
        {
            security sec = new security();
            sec.SecAuth = "User";
            sec.SecUserID = wndUserForm.UserID;
            sec.SecUserPW = wndUserForm.UserPW;
            sec.SecDesc = wndUserForm.Description;
            securityLst.Add(sec);

            security_ui secUI = new security_ui();
            secUI.SecUserID = sec.SecUserID;
            secUI.SecAuth = (sec.SecAuth == "1") ? "Administrator" : "User";
            secUI.SecDesc = sec.SecDesc;
            SecurityUI_List.Add(secUI);

            GridSecurity.ItemsSource = null;
            GridSecurity.ItemsSource = SecurityUI_List;
       
            Cursor = Cursors.Wait;

            string strCGI = "";
            string strTmp = "";

            strTmp = "SecUserID=" + QueryValue(sec.SecUserID);
            strTmp += "&SecUserPW=" + QueryValue(sec.SecUserPW);
            strTmp += "&SecAuth=2&" ;
            strTmp += "&secDesc=" + QueryValue(sec.SecDesc);
            strCGI = "act=Security&Mode=1&";
            strCGI += strTmp;

            GetCGI(strCGI, SecurityRemoveComplete);
        }
        private void SecurityAddComplete(Object sender, DownloadStringCompletedEventArgs e)
        {
            Cursor = Cursors.Arrow;

            string strResult = (e.Error == null) ? e.Result.ToString() : "RetValue = -1";
            if (strResult.IndexOf("RetValue = ") < 0)
                return;

            string strTmp = strResult.Replace("RetValue = ", " ").Trim();
            int nResult = System.Convert.ToInt32(strTmp);
            if (nResult < 0)
            {
                MessageBox.Show(App.GetString("MSG_FAILED") + "(" + nResult + ")");
                return;
            }
            else if (nResult == 0)
            {
                MessageBox.Show(App.GetString("MSG_REFRESH") + "(" + nResult + ")");
                return;
            }

            MessageBox.Show(App.GetString("MSG_SUCCESS") + "(" + nResult + ")");
        }
        /// <summary>
        /// Copies the selected account into UserForm and opens it in edit mode. The grid index is
        /// used directly on securityLst, which works because SecurityResponseHandler builds both
        /// lists in the same order.
        /// </summary>
        private void OnBtnSecurityEdit(object sender, RoutedEventArgs e)
        {
            int nIdx = GridSecurity.SelectedIndex;

            if (nIdx < 0)
            {
                MessageBox.Show(App.GetString("MSG_SELECT_MODIFY"));
                return;
            }
            wndUserForm = new UserForm();
            wndUserForm.SubmitClicked += UserForm_Submit_Edit;
            wndUserForm.UserID = securityLst[nIdx].SecUserID;
            wndUserForm.UserPW = securityLst[nIdx].SecUserPW;
            wndUserForm.Description = securityLst[nIdx].SecDesc;
            wndUserForm.m_nIdx = nIdx;
            wndUserForm.m_bEditMode = true;
            wndUserForm.Show();
        }
        /// <summary>
        /// Writes the edited password and description back at index m_nIdx. The user ID is not
        /// taken from the form, so it cannot change. The request sends authority 1 for the user ID
        /// admin and 2 for every other ID, whatever value is stored.
        /// </summary>
        private void UserForm_Submit_Edit(object sender, EventArgs e)
        {
            int nIdx = wndUserForm.m_nIdx;

            securityLst[nIdx].SecUserPW = wndUserForm.UserPW;
            securityLst[nIdx].SecDesc = wndUserForm.Description;

            // The grid shows no password, so only the description is copied to the display row.
            SecurityUI_List[nIdx].SecDesc = wndUserForm.Description;
            GridSecurity.ItemsSource = null;
            GridSecurity.ItemsSource = SecurityUI_List;

            Cursor = Cursors.Wait;

            string strCGI = "";
            string strTmp = "";

            strTmp = "SecUserID=" + QueryValue(securityLst[nIdx].SecUserID);
            strTmp += "&SecUserPW=" + QueryValue(securityLst[nIdx].SecUserPW);
            if (securityLst[nIdx].SecUserID == "admin")
            {
                strTmp += "&SecAuth=1&";
            }
            else {
                strTmp += "&SecAuth=2&";
            }            
            strTmp += "&secDesc=" + QueryValue(securityLst[nIdx].SecDesc);
            strCGI = "act=Security&Mode=2&";
            strCGI += strTmp;

            GetCGI(strCGI, SecurityEditComplete);
        }
        private void SecurityEditComplete(Object sender, DownloadStringCompletedEventArgs e)
        {
            Cursor = Cursors.Arrow;

            string strResult = (e.Error == null) ? e.Result.ToString() : "RetValue = -1";
            if (strResult.IndexOf("RetValue = ") < 0)
                return;

            string strTmp = strResult.Replace("RetValue = ", " ").Trim();
            int nResult = System.Convert.ToInt32(strTmp);
            if (nResult < 0)
            {
                MessageBox.Show(App.GetString("MSG_FAILED") + "(" + nResult + ")");
                return;
            }
            else if (nResult == 0)
            {
                MessageBox.Show(App.GetString("MSG_REFRESH") + "(" + nResult + ")");
                return;
            }

            MessageBox.Show(App.GetString("MSG_SUCCESS") + "(" + nResult + ")");
        }
        /// <summary>
        /// Removes the selected account from both lists at the grid index and sends CGI mode 3 with
        /// its ID and password. The bounds test stops the removal when the index is past the end of
        /// either list. The local removal stays even if the server refuses.
        /// </summary>
        private void OnBtnSecurityRemove(object sender, RoutedEventArgs e)
        {
            int nIdx = GridSecurity.SelectedIndex;
            if (nIdx < 0)
            {
                MessageBox.Show(App.GetString("MSG_SELECT_DELETE"));
                return;
            }

            MessageBox.Show(nIdx.ToString());

            if (nIdx >= securityLst.Count() || nIdx >= SecurityUI_List.Count())
            {
                return;
            }

            security secTmp = securityLst[nIdx];
            
            securityLst.RemoveAt(nIdx);
            SecurityUI_List.RemoveAt(nIdx);
            GridSecurity.ItemsSource = null;
            GridSecurity.ItemsSource = SecurityUI_List;

            Cursor = Cursors.Wait;

            string strCGI = "";
            string strTmp = "";

            strTmp = "SecUserID=" + QueryValue(secTmp.SecUserID);
            strTmp += "&SecUserPW=" + QueryValue(secTmp.SecUserPW);
            strCGI = "act=Security&Mode=3&";
            strCGI += strTmp;

            GetCGI(strCGI, SecurityRemoveComplete);
        }
        /// <summary>
        /// Also handles the reply to a new account sent by UserForm_Submit_Add.
        /// </summary>
        private void SecurityRemoveComplete(Object sender, DownloadStringCompletedEventArgs e)
        {
            Cursor = Cursors.Arrow;

            string strResult = (e.Error == null) ? e.Result.ToString() : "RetValue = -1";
            if (strResult.IndexOf("RetValue = ") < 0)
                return;

            string strTmp = strResult.Replace("RetValue = ", " ").Trim();
            int nResult = System.Convert.ToInt32(strTmp);
            if (nResult < 0)
            {
                MessageBox.Show(App.GetString("MSG_FAILED") + "(" + nResult + ")");
                return;
            }
            else if (nResult == 0)
            {
                MessageBox.Show(App.GetString("MSG_REFRESH") + "(" + nResult + ")");
                return;
            }

            MessageBox.Show(App.GetString("MSG_SUCCESS") + "(" + nResult + ")");
        }
        private void OnBtnSecurityApply(object sender, RoutedEventArgs e)
        {
        }
        #region Schedule 

        /// <summary>
        /// The board is created when the schedule canvas loads. ScheduleResponseHandler and the
        /// draw-type handlers use DrawSchedule, and it is null until this runs.
        /// </summary>
        private void OnLoadedSchedule(object sender, RoutedEventArgs e)
        {
            DrawSchedule = new ScheduleBoard();
            gridScheduleBoard.Children.Clear();
            gridScheduleBoard.Children.Add(DrawSchedule);
            radScheduleRemove.IsChecked = true;
        }
        /// <summary>
        /// Loads the chosen channel's schedule into the board, using the combo index as the
        /// scheduleLst index. The index is -1 while the combo is being cleared, and that case is
        /// skipped.
        /// </summary>
        private void OnSelectChangeScheduleFrom(object sender, SelectionChangedEventArgs e)
        {
            int nIndex = cbScheduleFrom.SelectedIndex;
            if (nIndex < 0)
                return;

            DrawSchedule.SetScheduleData(scheduleLst[nIndex]);
            
            ScheduleCopyState();
        }
        private void OnSelectChangeScheduleTo(object sender, SelectionChangedEventArgs e)
        {
            ScheduleCopyState();
        }
        /// <summary>
        /// The copy button is enabled only when a target is chosen and it differs from the source.
        /// </summary>
        private void ScheduleCopyState()
        {
            int nFrom = cbScheduleFrom.SelectedIndex;
            int nTo = cbScheduleTo.SelectedIndex;

            if (nTo < 0 || nFrom == nTo)
            {
                btnScheduleCopy.IsEnabled = false;
            }
            else
            {
                btnScheduleCopy.IsEnabled = true;
            }
        }
        private void OnBtnScheduleCopy(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Draw type 1 paints continuous recording. The alarm controls are enabled only in event
        /// mode, so they are disabled here.
        /// </summary>
        private void OnClickContinuous(object sender, RoutedEventArgs e)
        {
            DrawSchedule.m_nDrawType = 1;
            AlarmState(false);
        }
        /// <summary>
        /// Draw type 2 paints event recording, the only mode that enables the alarm controls.
        /// </summary>
        private void OnClickEvent(object sender, RoutedEventArgs e)
        {
            DrawSchedule.m_nDrawType = 2;
            AlarmState(true);
        }
        /// <summary>
        /// Draw type 3 erases cells. It is the mode selected when the schedule canvas loads.
        /// </summary>
        private void OnClickRemove(object sender, RoutedEventArgs e)
        {
            DrawSchedule.m_nDrawType = 3;
            AlarmState(false);
        }
        /// <summary>
        /// Enables the pre and post check boxes and the post combo only when the argument is true.
        /// The pre-alarm combo is always disabled here and is enabled only by clicking its check
        /// box.
        /// </summary>
        private void AlarmState(bool bState)
        {
            cbSchedulePreAlarm.IsEnabled = false;
            chkSchedulePreAlarm.IsEnabled = bState;

            cbSchedulePostAlarm.IsEnabled = bState;
            chkSchedulePostAlarm.IsEnabled = bState;
        }
        /// <summary>
        /// Copies the board's seven day strings into the selected schedule, so reselecting the
        /// channel shows the edit. It then sends two CGI requests one after the other with the same
        /// ChNo: the first with the continuous data, the second with the motion data and the pre
        /// and post alarm settings. ScheduleComplete_1 keeps the first code and ScheduleComplete_2
        /// reports both, which assumes the first reply is handled first.
        /// </summary>
        private void OnBtnScheduleApply(object sender, RoutedEventArgs e)
        {
            int nIndex = cbScheduleFrom.SelectedIndex;
            if (nIndex < 0)
            {
                MessageBox.Show(App.GetString("MSG_SELECT_SCHEDULE"));
                return;
            }
            string strUrl = "";
            string strChNo = "";
            string strContinuous = "";
            string strMotion = "";
            schedule srcSchedule = scheduleLst[nIndex];

            strChNo = "ChNo=" + QueryValue(srcSchedule.ChNo) + "&";

            // Fills both strings by reference with the query parts for the two requests.
            DrawSchedule.GetScheduleData(ref strContinuous, ref strMotion);
            
            scheduleLst[nIndex].Sun = new string(DrawSchedule.m_szSun);
            scheduleLst[nIndex].Mon = new string(DrawSchedule.m_szMon);
            scheduleLst[nIndex].Tue = new string(DrawSchedule.m_szTue);
            scheduleLst[nIndex].Wed = new string(DrawSchedule.m_szWed);
            scheduleLst[nIndex].Thu = new string(DrawSchedule.m_szThu);
            scheduleLst[nIndex].Fri = new string(DrawSchedule.m_szFri);
            scheduleLst[nIndex].Sat = new string(DrawSchedule.m_szSat);
            
            Cursor = Cursors.Wait;

            strUrl = "act=Schedule&" + strChNo + strContinuous; 
            GetCGI(strUrl, ScheduleComplete_1);

            string strPreEn = "&PreEn=";
            string strPreValue = "&PreValue=";
            string strPostEn = "&PostEn=";
            string strPostValue = "&PostValue=";
            strPreEn += (chkSchedulePreAlarm.IsChecked == true) ? "1" : "0";
            // The pre value is the selected item's text. With no selection, nothing follows the
            // equals sign.
            strPreValue += cbSchedulePreAlarm.SelectedItem;
            strPostEn += (chkSchedulePostAlarm.IsChecked == true) ? "1" : "0";
            // The post value is mapped from the index instead, so index -1 sends an empty value.
            if (cbSchedulePostAlarm.SelectedIndex == 0)
            {
                strPostValue += "10";
            }
            else if (cbSchedulePostAlarm.SelectedIndex == 1)
            {
                strPostValue += "15";
            }
            else if (cbSchedulePostAlarm.SelectedIndex == 2)
            {
                strPostValue += "30";
            }

            strUrl = "act=Schedule&" + strChNo + strMotion+ strPreEn + strPreValue +  strPostEn +  strPostValue; 
            GetCGI(strUrl, ScheduleComplete_2);
        }
        /// <summary>
        /// Sends the same two requests as OnBtnScheduleApply after a confirmation, but with ChNo=0
        /// in place of a channel number. The drawn week is copied into every schedule in the list,
        /// one per combo item.
        /// </summary>
        private void OnBtnScheduleApplyAll(object sender, RoutedEventArgs e)
        {
            int nIndex = cbScheduleFrom.SelectedIndex;
            if (nIndex < 0)
            {
                MessageBox.Show(App.GetString("MSG_SELECT_SCHEDULE"));
                return;
            }

            if (MessageBoxResult.Cancel == MessageBox.Show(App.GetString("MSG_MODIFY_APPLY"), "Apply", MessageBoxButton.OKCancel))
            {
                return;
            }
            
            string strUrl = "";
            string strChNo = "";
            string strContinuous = "";
            string strMotion = "";
            schedule srcSchedule = scheduleLst[nIndex];

            strChNo = "ChNo=0&";

            DrawSchedule.GetScheduleData(ref strContinuous, ref strMotion);
            int nCount = cbScheduleFrom.Items.Count();
            for (int i = 0; i < nCount; i++)
            {
                scheduleLst[i].Sun = new string(DrawSchedule.m_szSun);
                scheduleLst[i].Mon = new string(DrawSchedule.m_szMon);
                scheduleLst[i].Tue = new string(DrawSchedule.m_szTue);
                scheduleLst[i].Wed = new string(DrawSchedule.m_szWed);
                scheduleLst[i].Thu = new string(DrawSchedule.m_szThu);
                scheduleLst[i].Fri = new string(DrawSchedule.m_szFri);
                scheduleLst[i].Sat = new string(DrawSchedule.m_szSat);
            }

            Cursor = Cursors.Wait;

            strUrl = "act=Schedule&" + strChNo + strContinuous;
            GetCGI(strUrl, ScheduleComplete_1);

            string strPreEn = "&PreEn=";
            string strPreValue = "&PreValue=";
            string strPostEn = "&PostEn=";
            string strPostValue = "&PostValue=";
            strPreEn += (chkSchedulePreAlarm.IsChecked == true) ? "1" : "0";
            strPreValue += cbSchedulePreAlarm.SelectedItem;
            strPostEn += (chkSchedulePostAlarm.IsChecked == true) ? "1" : "0";
            if (cbSchedulePostAlarm.SelectedIndex == 0)
            {
                strPostValue += "10";
            }
            else if (cbSchedulePostAlarm.SelectedIndex == 1)
            {
                strPostValue += "15";
            }
            else if (cbSchedulePostAlarm.SelectedIndex == 2)
            {
                strPostValue += "30";
            }

            strUrl = "act=Schedule&" + strChNo + strMotion + strPreEn + strPreValue + strPostEn + strPostValue;
            GetCGI(strUrl, ScheduleComplete_2);
        } 
        /// <summary>
        /// Stores the first reply's code as text for ScheduleComplete_2, so a reply of "RetValue =
        /// -406" leaves "-406". Every branch stores the code the same way. A reply without the
        /// marker returns before the string is reset, so it keeps whatever an earlier request left
        /// there.
        /// </summary>
        private void ScheduleComplete_1(Object sender, DownloadStringCompletedEventArgs e)
        {
            Cursor = Cursors.Arrow;

            string strResult = (e.Error == null) ? e.Result.ToString() : "RetValue = -1";
            if (strResult.IndexOf("RetValue = ") < 0)
                return;

            string strTmp = strResult.Replace("RetValue = ", " ").Trim();
            int nResult = System.Convert.ToInt32(strTmp);
            
            m_strScheduleComplete = "";
            
            if (nResult < 0)
            {
                if (nResult == -406)
                {
                    m_strScheduleComplete += nResult.ToString();
                    return;
                }
                
                m_strScheduleComplete += nResult.ToString();
            }
            else if (nResult == 0)
            {
                m_strScheduleComplete += nResult.ToString();
            }
            else
            {
                m_strScheduleComplete += nResult.ToString();
            }
        }
        /// <summary>
        /// Shows one message for both requests, with the two codes side by side, such as (1,1) or
        /// (-406,1). The stored first code is cleared after a failure or a success. A zero second
        /// code keeps it.
        /// </summary>
        private void ScheduleComplete_2(Object sender, DownloadStringCompletedEventArgs e)
        {
            Cursor = Cursors.Arrow;

            string strResult = (e.Error == null) ? e.Result.ToString() : "RetValue = -1";
            if (strResult.IndexOf("RetValue = ") < 0)
                return;

            string strTmp = strResult.Replace("RetValue = ", " ").Trim();
            int nResult = System.Convert.ToInt32(strTmp);
            if (nResult < 0)
            {
                if (nResult == -406)
                {
                    MessageBox.Show(App.GetString("MSG_FAILED") + "(" + m_strScheduleComplete + "," + nResult + ")");
                    m_strScheduleComplete = "";

                    return;
                }
                
                MessageBox.Show(App.GetString("MSG_FAILED") + "(" + m_strScheduleComplete + "," + nResult + ")");
                m_strScheduleComplete = "";
            }
            else if (nResult == 0)
            {
                MessageBox.Show(App.GetString("MSG_REFRESH") + "(" + m_strScheduleComplete + "," + nResult + ")");
            }
            else
            {
                // A failed first request is reported as a failure even when this one succeeds.
                MessageBox.Show(App.GetString(m_strScheduleComplete.StartsWith("-") ? "MSG_FAILED" : "MSG_SUCCESS") + "(" + m_strScheduleComplete + "," + nResult + ")");
                m_strScheduleComplete = "";
            }
        }
        #endregion

        #region Event Log

        /// <summary>
        /// The device combo index is used directly as an index into deviceLst. Both are filled in
        /// the same order by DeviceResponseHandler.
        /// </summary>
        private void OnBtnEventSearch(object sender, RoutedEventArgs e)
        {
            int nSelectedIndex = cbEventDevice.SelectedIndex;
            if (nSelectedIndex < 0)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_SELECT_CHANNEL"));
                cbEventDevice.Focus();
                return;
            }
            // Clears the grid so the last search's rows are not shown while this one runs.
            GridEventLog.ItemsSource = null;

            // deviceLst is null until device.xml has loaded, and the search then stops silently
            // after clearing the grid.
            if (deviceLst == null || deviceLst[nSelectedIndex] == null)
                return;
                        
            string strUrl = "";
            string strTmp = "";
            string strEvent = "";
            string strFirst = "";
            string strSecond = "";
            string strStartHour = "";
            string strEndHour = "";
            string strDateTime = "";

            strTmp = "ChNo=" + QueryValue(deviceLst[nSelectedIndex].ChNo);
            // A type index outside 0..2 leaves EventType out of the query.
            switch (cbEventType.SelectedIndex)
            {
                case 0:
                    strEvent = "&EventType=M";
                    break;
                case 1:
                    strEvent = "&EventType=S";
                    break;
                case 2:
                    strEvent = "&EventType=A";
                    break;
                default:                    break;
            }

            // Dashes are removed from the date text and a two-digit hour appended, so the start
            // becomes a ten-digit yyyyMMddHH number, and hour index 7 becomes "07". This relies on
            // the picker text keeping the yyyy-MM-dd form set in InitEventLog, because
            // Convert.ToInt32 throws on any other character left in it.
            strDateTime = dateEventStart.Text.Replace("-", "");
            if (cbEventStartHour.SelectedIndex.ToString().Length == 1)
            {
                strStartHour = "0" + cbEventStartHour.SelectedIndex.ToString();
            }
            else
            {
                strStartHour = cbEventStartHour.SelectedIndex.ToString();
            }
            strFirst = strDateTime + strStartHour;

            strDateTime = dateEventEnd.Text.Replace("-", "");
            if (cbEventEndHour.SelectedIndex.ToString().Length == 1)
            {
                strEndHour = "0" + cbEventEndHour.SelectedIndex.ToString();
            }
            else
            {
                strEndHour = cbEventEndHour.SelectedIndex.ToString();
            }
            strSecond = strDateTime + strEndHour;
            
            Int32 nFirst = Convert.ToInt32(strFirst);
            Int32 nSecond = Convert.ToInt32(strSecond);
            // A start later than the end is swapped, so Start is never greater than End in the
            // query.
            if ( nFirst > nSecond )
            {
                strDateTime = strSecond;
                strSecond = strFirst;
                strFirst = strDateTime;
            }

            Cursor = Cursors.Wait;

            // The server answers with a code only, and EventQueryComplete fetches the matches
            // afterwards.
            strUrl = "act=EventLog&" + strTmp + strEvent + "&Start=" + strFirst + "&End=" + strSecond;
            GetCGI(strUrl, EventQueryComplete);
        }
        /// <summary>
        /// The recorder writes eventlog.xml, and a success reply then triggers a fetch of it. The
        /// wait cursor is reset by EventLogResponseHandler in that case, and here only on failure.
        /// </summary>
        private void EventQueryComplete(Object sender, DownloadStringCompletedEventArgs e)
        {
            string strResult = (e.Error == null) ? e.Result.ToString() : "RetValue = -1";
            if (strResult.IndexOf("RetValue = ") < 0)
                return;

            string strTmp = strResult.Replace("RetValue = ", " ").Trim();
            int nResult = System.Convert.ToInt32(strTmp);
            
            if (nResult < 0)
            {
                Cursor = Cursors.Arrow;
                MessageBox.Show(App.GetString("MSG_FAILED") + "(" + nResult + ")");
                return;
            }
            else if (nResult == 0)
            {
                MessageBox.Show(App.GetString("MSG_REFRESH") + "(" + nResult + ")");
                return;
            }

            GetHttpXml("eventlog.xml", EventLogResponseHandler);
            MessageBox.Show(App.GetString("MSG_SUCCESS") + "(" + nResult + ")");
        }
        #endregion

        #region System
        /// <summary>
        /// Enables the host, account and password boxes only when the DDNS box is ticked.
        /// SystemResponseHandler sets the same state when loading.
        /// </summary>
        private void OnChkEnableDDNS(object sender, RoutedEventArgs e)
        {
            bool? bState = chkEnableDDNS.IsChecked;

            if (bState == true)
            {
                edtSystemDDNSHost.IsEnabled = true;
                edtSystemDDNSAccount.IsEnabled = true;
                edtSystemDDNSPassword.IsEnabled = true;
            }
            else
            {
                edtSystemDDNSHost.IsEnabled = false;
                edtSystemDDNSAccount.IsEnabled = false;
                edtSystemDDNSPassword.IsEnabled = false;
            }
        }
        /// <summary>
        /// The ports must be in 1..65535. The host name is required only when DDNS is on. Host,
        /// account and password are each limited to 32 by GetStringLength. Each value is trimmed
        /// before it is validated and sent.
        /// </summary>
        private void OnBtnSystemApply(object sender, RoutedEventArgs e)
        {
            string strWebPort = edtWebPort.Text;
            string strRemotePort = edtRemotePort.Text;
            string strDDNSHost = edtSystemDDNSHost.Text;
            string strDDNSAccount = edtSystemDDNSAccount.Text;
            string strDDNSPass = edtSystemDDNSPassword.Password;
            strWebPort = strWebPort.Trim();
            strRemotePort = strRemotePort.Trim();
            strDDNSHost = strDDNSHost.Trim();
            strDDNSAccount = strDDNSAccount.Trim();
            strDDNSPass = strDDNSPass.Trim();

            // An empty or non-numeric box gives 0, which is out of range.
            int nPort;
            int.TryParse(strWebPort, out nPort);
            if (nPort < 1 || nPort > 65535)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_PORT_RANGE"));
                edtWebPort.Focus();
                return;
            }
            // The same variable is reused for the remote port. TryParse overwrites it on success
            // and failure alike, so no value carries over.
            int.TryParse(strRemotePort, out nPort);
            if (nPort < 1 || nPort > 65535)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_PORT_RANGE"));
                edtRemotePort.Focus();
                return;
            }

            bool? bState = chkEnableDDNS.IsChecked;
            if (bState == true)
            {
                if (GetStringLength(strDDNSHost) == 0)
                {
                    MessageBox.Show(App.GetString("MSG_INPUT_HOST_NAME"));
                    edtSystemDDNSHost.Focus();
                    return;
                }
            }
            // The length limits apply even with DDNS off, because these values are sent either
            // way.
            if (GetStringLength(strDDNSHost) > 32)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_LENGTH"));
                edtSystemDDNSHost.Focus();
                return;
            }
            if (GetStringLength(strDDNSAccount) > 32)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_LENGTH"));
                edtSystemDDNSAccount.Focus();
                return;
            }
            if (GetStringLength(strDDNSPass) > 32)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_LENGTH"));
                edtSystemDDNSPassword.Focus();
                return;
            }

            Cursor = Cursors.Wait;

            string strPort = "WebPort=";
            string strRemote = "&RemotePort=";
            string strDDNSEn = "&DDNSEn=" ;
            string strCGI = "";
            strPort += QueryValue(strWebPort);
            strRemote += QueryValue(strRemotePort);
            if (bState == true)
            {
                strDDNSEn += "1";
            }
            else
            {
                strDDNSEn += "0";
            }
            // All three DDNS values are sent even when DDNS is off, together with DDNSEn=0.
            strDDNSEn += "&DDNSName=" + QueryValue(strDDNSHost);
            strDDNSEn += "&DDNSID=" + QueryValue(strDDNSAccount);
            strDDNSEn += "&DDNSPW=" + QueryValue(strDDNSPass);
            strCGI = "act=System&" + strPort + strRemote + strDDNSEn;

            // When the web port has changed from the loaded value, the user is told to restart the
            // browser and the request is sent with no completion handler, so no result message is
            // shown. Any other change goes to SystemDownloadComplete.
            if (strWebPort != m_systemInfo.WebPort)
            {
                MessageBox.Show("Close the browser and restart again.");
                GetCGI(strCGI, null);
                return;
            }

            GetCGI(strCGI, SystemDownloadComplete);
        }
        /// <summary>
        /// Only reports the code. m_systemInfo is not updated, so a later apply still compares
        /// against the web port loaded at start-up.
        /// </summary>
        private void SystemDownloadComplete(Object sender, DownloadStringCompletedEventArgs e)
        {
            Cursor = Cursors.Arrow;

            string strResult = (e.Error == null) ? e.Result.ToString() : "RetValue = -1";
            if (strResult.IndexOf("RetValue = ") < 0)
                return;

            string strTmp = strResult.Replace("RetValue = ", " ").Trim();
            int nResult = System.Convert.ToInt32(strTmp);
            if (nResult < 0)
            {
                MessageBox.Show(App.GetString("MSG_FAILED") + "(" + nResult + ")");
                return;
            }
            else if (nResult == 0)
            {
                MessageBox.Show(App.GetString("MSG_REFRESH") + "(" + nResult + ")");
                return;
            }
            MessageBox.Show(App.GetString("MSG_SUCCESS") + "(" + nResult + ")");
        }
        /// <summary>
        /// Returns a width count in which each character of Unicode category OtherLetter, such as a
        /// CJK ideograph or a Hangul syllable, counts 2 and every other character counts 1. For
        /// example, "ab" gives 2, and "ab" followed by two ideographs gives 6. The 32 and 5 limits
        /// in this class are measured in these units, not in characters.
        /// </summary>
        private int GetStringLength(string src)
        {
            int i ;
            int nLength = 0 ;
            for (i = 0; i < src.Length; i++)
            {
                char xData =src[i] ;
                UnicodeCategory Category =  char.GetUnicodeCategory(xData);
                // Comparing the category's name as a string gives the same result as comparing
                // with UnicodeCategory.OtherLetter directly.
                string strCategory = Category.ToString() ;
		        if( strCategory == "OtherLetter")
                    nLength += 2;
                else 
                    nLength += 1;
            }
            return nLength;
        }
        /// <summary>
        /// Opens a fixed external page in a new browser window through the HTML bridge.
        /// </summary>
        private void OnBtnGoSite(object sender, RoutedEventArgs e)
        {
            HtmlPage.Window.Navigate(new Uri("http://www.ddns-service.example"), "_blank");
        }
        #endregion

        /// <summary>
        /// Sends a GET to the CGI script on the server in App.g_strParam with the given query
        /// string and hands the reply text to eventHandler. The shared counter goes into the script
        /// name, so each URL differs, as in GetHttpXml. WebClient raises DownloadStringCompleted on
        /// the thread that started the download, here the UI thread, which is why the CGI handlers
        /// set the cursor and show message boxes without the Dispatcher. With a null handler the
        /// request is sent and the reply ignored.
        /// </summary>
        private void GetCGI(string strUrl, DownloadStringCompletedEventHandler eventHandler)
        {
            App.g_nCount++;
            string strCGI = App.g_strParam + "/cgi-bin/MintCream." + App.g_nCount.ToString() + ".cgi?" + strUrl;

            WebClient wc = new WebClient();

            if (eventHandler != null)
                wc.DownloadStringCompleted += eventHandler;

            wc.DownloadStringAsync(new Uri(strCGI));
        }

        /// <summary>
        /// Escapes one query value with Uri.EscapeDataString so that reserved characters cannot
        /// split the query, and "Cam 1&amp;2" becomes "Cam%201%262". Null becomes an empty string,
        /// and values that are not strings go through ToString first.
        /// </summary>
        private static string QueryValue(object value)
        {
            if (value == null)
                return "";
            return Uri.EscapeDataString(value.ToString());
        }

        /// <summary>
        /// Keeps the account box within 32 units of GetStringLength. An edit that goes over is
        /// replaced by the last accepted text, and setting Text raises this handler again with that
        /// shorter text, which then passes. Each accepted text is stored as the new fallback.
        /// </summary>
        private void OnTextChangeAccount(object sender, TextChangedEventArgs e)
        {
            string strTmp = edtSystemDDNSAccount.Text;
            if (GetStringLength(strTmp) > 32)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_LENGTH"));
                edtSystemDDNSAccount.Text = m_strTmpAccount;
                return;
            }
            m_strTmpAccount = strTmp;
        }
        /// <summary>
        /// Applies the same rule to the DDNS password box, using the Password property.
        /// </summary>
        private void OnPasswordChangeDDNS(object sender, RoutedEventArgs e)
        {
            string strTmp = edtSystemDDNSPassword.Password;
            if (GetStringLength(strTmp) > 32)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_LENGTH"));
                edtSystemDDNSPassword.Password = m_strTmpPassword;
                return;
            }
            m_strTmpPassword = strTmp;
        }
        /// <summary>
        /// True for the top-row digit keys pressed without Shift and for the number-pad digits
        /// whatever the modifiers. The range tests depend on D0..D9 and NumPad0..NumPad9 being
        /// consecutive in the Key enumeration.
        /// </summary>
        private static bool _IsDigit(Key key)
        {
            bool bShift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;

            if (((key >= Key.D0) && (key <= Key.D9)) && !(bShift))
            {
                return true;
            }
            return ((key >= Key.NumPad0) && (key <= Key.NumPad9));
        }
        /// <summary>
        /// Limits the web port box to five units, enough for 65535. Longer text is replaced by the
        /// last accepted value, as for the account box.
        /// </summary>
        private void OnTextChangeWebPort(object sender, TextChangedEventArgs e)
        {
            string strTmp = edtWebPort.Text;
            if (GetStringLength(strTmp) > 5)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_LENGTH"));
                edtWebPort.Text = m_strTmpWebPort;
                return;
            }
            m_strTmpWebPort = strTmp;
        }
        /// <summary>
        /// Marks every key except the digits accepted by _IsDigit as handled, so only digit presses
        /// are left for the box to process. Pasted text is not filtered here, and OnBtnSystemApply
        /// checks the range.
        /// </summary>
        private void OnKeyDownWebPort(object sender, KeyEventArgs e)
        {
            bool bState = true;

            if (_IsDigit(e.Key))
            {
                bState = false;
            }
            e.Handled = bState;
        }
        /// <summary>
        /// Applies the same five-unit limit and fallback to the remote port box.
        /// </summary>
        private void OnTextChangeRemotePort(object sender, TextChangedEventArgs e)
        {
            string strTmp = edtRemotePort.Text;
            if (GetStringLength(strTmp) > 5)
            {
                MessageBox.Show(App.GetString("MSG_INPUT_LENGTH"));
                edtRemotePort.Text = m_strTmpRemotePort;
                return;
            }
            m_strTmpRemotePort = strTmp;
        }
        /// <summary>
        /// Filters keys for the remote port box the same way as OnKeyDownWebPort.
        /// </summary>
        private void OnKeyDownRemotePort(object sender, KeyEventArgs e)
        {
            bool bState = true;

            if (_IsDigit(e.Key))
            {
                bState = false;
            }
            e.Handled = bState;
        }
    }
}
