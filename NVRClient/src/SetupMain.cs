/*
 * Shows setup information for the recorder selected in the host form: the version read from that
 * server's cached system.xml and the name of the local processor. StartMain is the entry point and
 * needs main.SelectedServer to be set. It loads the cached file if present, then fills the CPU
 * label from WMI, falling back to /proc/cpuinfo or the processor count when the query throws.
 * UpdateMainMsg handles the reply to command 1231: on "501" it asks the server for system.xml
 * through a relay command, otherwise it shows a failure message. LoadXML2Main marshals itself onto
 * the UI thread, so any thread may call it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using System.Management;
using System.Resources;
using System.Runtime.InteropServices;

namespace NVRClient
{
    public partial class SetupMain : UserControl
    {
        string m_strXMLpath;

        /// <summary>
        /// Shared by every LoadXML2Main call; each Load replaces the previous contents.
        /// </summary>
        XmlDocument xmlDoc = new XmlDocument();
        /// <summary>
        /// Host form supplying SelectedServer, which holds the IP, port and RequestXml, and netCmd
        /// for sending relay commands.
        /// </summary>
        NVRClientMain main;
        int m_nChannelMax = 32;
        /// <summary>
        /// Child element names read from each /system node; strTmp keeps this order, so index 0
        /// (VerInfo) is the version shown. Every name must exist as a child, otherwise node[...]
        /// returns null and InnerText throws.
        /// </summary>
        string[] m_strXMLNode = new string[] { "VerInfo", "RelDate", "WebPort", "DDNSEn", "DDNSName", "DDNSID", "DDNSPW",
                                               "DiskRecycleEn", "PreEn", "PreValue", "PostEn", "PostValue", "NVRServer", "MediaServer"};

        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        public SetupMain(NVRClientMain clientMain)
        {
            main = clientMain;
            InitializeComponent();
            // Set after InitializeComponent so it overrides the designer's default background.
            this.BackColor = Color.White;
            m_strXMLpath = "C:\\ProgramData\\";
        }

        private string GetCPU()
        {

            ManagementClass mc = new ManagementClass("Win32_OperatingSystem");
            
            var moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                
                Console.WriteLine("Memory Information ================================");
                Console.WriteLine("Total Physical Memory : {0:#,###} KB", mo["TotalVisibleMemorySize"]);
                Console.WriteLine("Total Page File Size : {0:#,###} KB", mo["SizeStoredInPagingFiles"]);
                Console.WriteLine("Total Virtual Memory : {0:#,###} KB", mo["TotalVirtualMemorySize"]);
                Console.WriteLine("Free Physical Memory : {0:#,###} MB", mo["FreePhysicalMemory"]);
                Console.WriteLine("Free Virtual Memory : {0:#,###} MB", mo["FreeVirtualMemory"]);
                Console.WriteLine("Free Space in Page File : {0:#,###} KB", mo["FreeSpaceInPagingFiles"]);

            }


            return null;
        }

        //CPU

        
        private void InsertInfo(string Key, bool DontInsertNull)
        {

            // StartMain passes "Win32_Processor", giving the WQL "select * from Win32_Processor".
            ManagementObjectSearcher Moc = new ManagementObjectSearcher("select * from " + Key);
            ManagementObjectCollection Col = null;
            try
            {
                // Col is assigned inside the foreach header so the finally block can dispose it
                // even if enumeration throws partway.
                foreach (var Mo in (Col = Moc.Get()))
                {
                    try
                    {
                        // Runs once per instance, so with several processor instances the label
                        // keeps the last one's Name.
                        labelCPU.Text = Mo["Name"].ToString();
                    }
                    catch
                    {
                        // Indexing a property the instance doesn't have, or calling ToString on a
                        // null value, throws; the object's own ToString is then shown instead.
                        labelCPU.Text = Mo.ToString();
                    }

                    if (Mo.Properties.Count <= 0)
                    {
                        // The finally block still disposes the searcher and the collection after
                        // this early return.
                        TopMostMessageBox.Show("No Information Available");

                        return;
                    }
                    foreach (PropertyData PO in Mo.Properties)
                    {
                    }

                }

            }
            catch (Exception)
            {
                // WMI is missing under Mono: the processor's name comes from the system instead.
                labelCPU.Text = GetCpuName();
            }
            finally
            {
                if (Col != null)
                    Col.Dispose();
                Moc.Dispose();
            }
        }

        // CPU 이름: "model name" of /proc/cpuinfo, else the number of processors and their kind
        private string GetCpuName()
        {
            if (File.Exists("/proc/cpuinfo"))
            {
                foreach (string line in File.ReadAllLines("/proc/cpuinfo"))
                {
                    // Takes the text after the first colon, trimmed: "model name : Example CPU"
                    // gives "Example CPU"; the first matching line wins.
                    if (line.StartsWith("model name"))
                        return line.Substring(line.IndexOf(':') + 1).Trim();
                }
            }
            // Used when the file is absent or has no such line, e.g. 8 processors on X64 give "8
            // CPU (X64)".
            return Environment.ProcessorCount + " CPU (" + RuntimeInformation.OSArchitecture + ")";
        }

        //볼륨 시리얼 넘버 얻어오기
        private string GetVolumeSerialNumber(string Drive)
        {

            string Ret = string.Empty;

            string safeDrive = (Drive ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            ObjectQuery oquery = new ObjectQuery("SELECT VolumeSerialNumber FROM Win32_LogicalDisk WHERE Name='" + safeDrive + ":'");
            ManagementObjectSearcher mo = new ManagementObjectSearcher(oquery);

            try
            {
                foreach (ManagementObject wmi_HD in mo.Get())
                {
                    Ret = wmi_HD["VolumeSerialNumber"].ToString();
                    break;
                }
            }

            catch (Exception Ex)
            {
                TopMostMessageBox.Show(Ex.Message);
                Ret = string.Empty;
            }
            return Ret;

        }

        //IP 주소 가져오기
        private string GetIpAddress()
        {
            string Ret = string.Empty;

            ObjectQuery oquery = new ObjectQuery("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled='True'");


            ManagementObjectSearcher mo = new ManagementObjectSearcher(oquery);

            try
            {
                foreach (ManagementObject wmi_HD in mo.Get())
                {
                    Ret = ((string[])wmi_HD["IPAddress"])[0];
                    break;
                }
            }

            catch (Exception Ex)
            {
                TopMostMessageBox.Show(Ex.Message);
                Ret = string.Empty;
            }
            return Ret;

        }

        public void UpdateMainFile()
        {

            // Per-server cache folder: IP 'A' and port 'P' give
            // "C:\ProgramData\\NVR\Remote\A_P\system.xml", with the doubled separator coming from
            // the concatenation.
            string lPath = "C:\\ProgramData\\" + @"\NVR\Remote\" + main.SelectedServer.IP + "_" + main.SelectedServer.Port + "\\";

            lPath += "system.xml";
            // Until the recorder has sent its system.xml there is nothing to show.
            if (File.Exists(lPath))
                LoadXML2Main(lPath);
        }
        public void UpdateMainMsg(int cmd, string strRet)
        {
            switch (cmd)
            {
                // Only this command is handled; replies to any other cmd are ignored.
                case 1231:

                    if (strRet == "501")
                    {
                        // The requested file name is stored on the server object before the relay
                        // command "1002" plus that name is sent.
                        main.SelectedServer.RequestXml = "system.xml";
                        main.netCmd.Send_RelayCommand(main.SelectedServer, "1002" +"system.xml");
                    }
                    else
                    {
                        // The failure text is the localized MSG_FAILED string followed by ":" and
                        // the raw reply.
                        TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_FAILED") + ":" + strRet);
                    }
                    break;

            }
  
        }

        private delegate void LoadXML2Main_Invoke(string path);
        public void LoadXML2Main(string path)
        {
            //UI Thread問제. Invoke 처리
            if (this.InvokeRequired)
            {
                LoadXML2Main_Invoke fi = new LoadXML2Main_Invoke(LoadXML2Main);
                // Invoke blocks the calling thread until the reload has run on the UI thread,
                // where InvokeRequired is false and the else branch runs.
                this.Invoke(fi, new object[] { path });
            }
            else
            {
                // Throws on a missing or malformed file; nothing in this method catches it.
                xmlDoc.Load(path);

                XmlNodeList nodeList;
                // Only root elements named system match, and the label is set once per match.
                nodeList = xmlDoc.SelectNodes("/system");

                foreach (XmlNode node in nodeList)
                {
                    string[] strTmp = new string[m_strXMLNode.Length];

                    for (int i = 0; i < m_strXMLNode.Length; i++)
                    {
                        strTmp[i] = node[m_strXMLNode[i]].InnerText;
                    }
                    labelVersion.Text = "Version : " + strTmp[0];
                }
            }
        }
        public void HideMain()
        {

        }

        public void StartMain()
        {
            // Without a selected server nothing loads, and both labels keep their designer text
            // "label1".
            if(main.SelectedServer != null)
            {
                // The version comes from the cached file first, then the CPU name is fetched
                // through WMI.
                UpdateMainFile();
                InsertInfo("Win32_Processor", true);

            }

        }

    }
}
