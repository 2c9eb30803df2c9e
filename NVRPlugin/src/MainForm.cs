/*
 * Finds cameras and NVRs on the network and lets the user queue a camera for the NVR or hide it. A
 * search sends one SSDP M-SEARCH, gathers the LOCATION URLs from the replies, and asks NvrXmls to
 * read each one as a camera or, failing that, as an NVR. Registration and denial are judged
 * against the NVR's files, and each list row's Tag holds its Camera or NvrServer. An NVR at one of
 * this PC's own addresses becomes localNvr, which the Bonjour checkbox uses.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace NVRPlugin
{
    /// <summary>
    /// UPnP로 카메라와 NVR을 찾아 NVR에 추가(Add)하거나 거부(Deny)한다.
    /// </summary>
    public partial class MainForm : Form
    {
        private const string DEVICE_XML = @"C:\ProgramData\NVR\Web\xml\device.xml";
        private const string BONJOUR_FILE = @"C:\ProgramData\NVR\Web\xml\bonjour.txt";

        private NvrServer localNvr = null;

        public MainForm(string[] args)
        {
            InitializeComponent();

            chkBonjour.Checked = File.Exists(BONJOUR_FILE);
            // Attached only after the initial Checked value is set, so opening the form neither
            // creates nor deletes the Bonjour file.
            chkBonjour.CheckedChanged += new EventHandler(chkBonjour_CheckedChanged);
            NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // NetworkAvailabilityChanged fires only on a change, so the label's first state is
            // read here.
            NetworkStatusChanged(this, new NetworkStatusChangedArgs(NetworkInterface.GetIsNetworkAvailable()));
            SearchDevices();
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // NetworkChange is static and keeps its subscribers, so without this a later change
            // would call BeginInvoke on a closed form.
            NetworkChange.NetworkAvailabilityChanged -= NetworkChange_NetworkAvailabilityChanged;
        }

        //네트워크 상태 변경 (다른 스레드에서 호출됨)
        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            // BeginInvoke moves the label update onto the UI thread without blocking the network
            // thread.
            BeginInvoke(new EventHandler<NetworkStatusChangedArgs>(NetworkStatusChanged), this, new NetworkStatusChangedArgs(e.IsAvailable));
        }

        private void NetworkStatusChanged(object sender, NetworkStatusChangedArgs e)
        {
            lbNetwork.Text = e.IsAvailable ? "Network: available" : "Network: not available";
        }

        /// <summary>
        /// SSDP M-SEARCH를 설정된 주소로 보내고 응답의 Location 목록을 돌려준다.
        /// </summary>
        private List<String> SearchLocations()
        {
            List<String> locations = new List<String>();
            Configuration config = ConfigurationManager.OpenExeConfiguration(typeof(MainForm).Assembly.Location);
            // SsdpAddress is expected as "ip:port": address[0] is parsed as the IP and address[1]
            // as the port.
            String[] address = config.AppSettings.Settings["SsdpAddress"].Value.Split(':');
            IPEndPoint ep = new IPEndPoint(IPAddress.Parse(address[0]), int.Parse(address[1]));
            byte[] request = Encoding.ASCII.GetBytes("M-SEARCH * HTTP/1.1\r\nHOST: " + ep + "\r\nMAN: \"ssdp:discover\"\r\nMX: 1\r\nST: ssdp:all\r\n\r\n");

            using (UdpClient udp = new UdpClient())
            {
                // Receive throws SocketException after 2 seconds with no datagram, and that
                // exception is the only way out of the loop below; MX: 1 asks devices to answer
                // within a second.
                udp.Client.ReceiveTimeout = 2000;
                udp.Send(request, request.Length, ep);
                try
                {
                    while (true)
                    {
                        IPEndPoint from = null;
                        String response = Encoding.ASCII.GetString(udp.Receive(ref from));
                        foreach (String line in response.Split(new String[] { "\r\n" }, StringSplitOptions.None))
                        {
                            // "LOCATION:" is 9 characters, so Substring(9) is the URL; with ST
                            // ssdp:all one device can send the same URL several times, and
                            // duplicates are skipped.
                            if (line.StartsWith("LOCATION:", StringComparison.OrdinalIgnoreCase) && !locations.Contains(line.Substring(9).Trim()))
                                locations.Add(line.Substring(9).Trim());
                        }
                    }
                }
                catch (SocketException)
                {
                    //더 이상 응답이 없음
                }
            }
            return locations;
        }

        /// <summary>
        /// 장비 검색: NVR에 등록된 카메라는 Registered로 표시하고, Deny된 카메라는 목록에서 뺀다.
        /// </summary>
        private void SearchDevices()
        {
            lvDevice.Items.Clear();
            // Cleared so the Bonjour file and label reflect only an NVR found by this search.
            localNvr = null;
            lbNvr.Text = "Local NVR: not found";

            IEnumerable<Camera> registered = NvrXmls.LoadCameras();
            // A missing deny file counts as empty, so the Contains check below still works.
            String denied = NvrXmls.ReadDenyDeviceFile() ?? "";
            int nDenied = 0;

            foreach (String location in SearchLocations())
            {
                //공유기는 무시한다.
                if (NvrXmls.IsGatewayDevice(location))
                    continue;

                // A location is tried as a camera first, then as an NVR; a location that is
                // neither adds no row.
                Camera camera = NvrXmls.LoadCamerasFromUrl(location);
                if (camera != null)
                {
                    // Registered means the camera's MAC is among the NVR's cameras; if that list
                    // is null, every camera counts as New.
                    camera.Edit = registered != null && registered.Any(c => c.Mac == camera.Mac);
                    camera.Deny = denied.Contains(camera.Mac + ";");
                    // Only new, undenied cameras may be added or denied; both buttons check this
                    // flag.
                    camera.CanConnect = !camera.Edit && !camera.Deny;
                    if (camera.Deny)
                    {
                        nDenied++;
                        continue;
                    }
                    ListViewItem item = lvDevice.Items.Add("Camera");
                    item.SubItems.AddRange(new String[] { camera.Model, camera.Ip, camera.Port.ToString(), camera.Mac, camera.Manufacture, camera.Edit ? "Registered" : "New" });
                    item.Tag = camera;
                    continue;
                }

                NvrServer nvr = NvrXmls.LoadNvrFromUrl(location);
                if (nvr != null)
                {
                    // Called before the row is built, because it sets LocalNvr, which fills the
                    // state column.
                    SetNvrNetwork(nvr);
                    ListViewItem item = lvDevice.Items.Add("NVR");
                    item.SubItems.AddRange(new String[] { nvr.Model, nvr.Ip, nvr.Port.ToString(), nvr.Mac, nvr.Manufacture, nvr.LocalNvr ? "Local" : "" });
                    item.Tag = nvr;
                }
            }

            // "found" counts every row, NVRs included; denied cameras are counted separately and
            // have no row.
            lbStatus.Text = "Cameras in NVR: " + NvrXmls.GetDeviceCount(DEVICE_XML) + ", found: " + lvDevice.Items.Count + ", denied: " + nDenied;
        }

        /// <summary>
        /// 이 PC의 주소를 가진 NVR이면 로컬 NVR로 보고 그 네트워크 정보를 채운다.
        /// </summary>
        private void SetNvrNetwork(NvrServer nvr)
        {
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                IPInterfaceProperties properties = ni.GetIPProperties();
                foreach (UnicastIPAddressInformation ua in properties.UnicastAddresses)
                {
                    // Addresses are compared as strings; the first matching interface address is
                    // used.
                    if (ua.Address.ToString() != nvr.Ip)
                        continue;

                    nvr.LocalNvr = true;
                    nvr.NetInfo = new NvrNetwork();
                    nvr.NetInfo.Ip = nvr.Ip;
                    nvr.NetInfo.Submask = ua.IPv4Mask.ToString();
                    nvr.NetInfo.Gateway = properties.GatewayAddresses.Select(g => g.Address.ToString()).FirstOrDefault();
                    nvr.NetInfo.Mac = ni.GetPhysicalAddress().ToString();
                    // With several local NVRs, the last one found by the search is kept.
                    localNvr = nvr;
                    lbNvr.Text = "Local NVR: " + nvr.Ip + ":" + nvr.Port + " (" + nvr.NetInfo.toString() + ")";
                    return;
                }
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            SearchDevices();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Ignores NVR rows and cameras that are registered, denied or already requested.
            if (lvDevice.SelectedItems.Count == 0 || !(lvDevice.SelectedItems[0].Tag is Camera camera) || !camera.CanConnect)
                return;

            //NVR이 이전 요청을 아직 처리하지 않았음
            if (NvrXmls.IsAddDeviceFile())
            {
                lbStatus.Text = "An add request is still waiting for the NVR.";
                return;
            }

            // One pending request at a time; its text is ip,port,mac,model,manufacture separated
            // by commas.
            NvrXmls.CreateAddDeviceFile(camera.Ip + "," + camera.Port + "," + camera.Mac + "," + camera.Model + "," + camera.Manufacture);
            camera.Add = true;
            // The row stays in the list, but with CanConnect false it can be neither added again
            // nor denied.
            camera.CanConnect = false;
            lvDevice.SelectedItems[0].SubItems[colState.Index].Text = "Add requested";
        }

        private void btnDeny_Click(object sender, EventArgs e)
        {
            if (lvDevice.SelectedItems.Count == 0 || !(lvDevice.SelectedItems[0].Tag is Camera camera) || !camera.CanConnect)
                return;

            //한 줄에 장비 하나
            NvrXmls.AddDenyDeviceFile(camera.Mac + Environment.NewLine);
            camera.Deny = true;
            camera.CanConnect = false;
            // The row is removed at once; a later search reads the deny file to decide whether it
            // is shown.
            lvDevice.Items.Remove(lvDevice.SelectedItems[0]);
        }

        private void chkBonjour_CheckedChanged(object sender, EventArgs e)
        {
            // Uses the local NVR found by the last search, and passes an empty string when none
            // was found.
            if (chkBonjour.Checked)
                NvrXmls.CreateBonjourFile(localNvr != null ? localNvr.Ip : "");
            else
                NvrXmls.DeleteBonjourFile();
        }
    }
}
