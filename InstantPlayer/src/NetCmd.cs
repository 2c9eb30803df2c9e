using System;
using System.Runtime.InteropServices;
using System.Text;
using InstantPlayer;

namespace InstantPlay
{
    /// <summary>
    /// The relay connection to one recorder's media server (Server_IP, Server_MediaPort) used in
    /// remote mode, over MediaRS. SockIdx is -1 while not connected. Replies come as
    /// Event_RecvCommandData (Cmd = the first 4 chars; for Cmd above 3100 "camera|packet"
    /// follows, else the packet) and recorded frames as Event_RecvRecordData (52-byte header +
    /// data), both raised on the library's thread.
    /// </summary>
    public class NetCmd
    {
        public event EventHandler Event_Connected;
        public event EventHandler Event_Disconnected;
        public event EventHandler Event_RecvCommandData;
        public event EventHandler Event_RecvRecordData;

        public static ConnectResult connectResult;
        public static DisconnectResult disconnectResult;
        public static RelayCommand relayCommand;
        public static RelayRecordData relayRecordData;
        private GCHandle gc_connectResult;
        private GCHandle gc_disconnectResult;
        private GCHandle gc_relayCommand;
        private GCHandle gc_relayRecordData;

        public string Server_IP;
        public uint Server_MediaPort;
        public int SockIdx = -1;

        /// <summary>
        /// Registers the callbacks and starts connecting; Event_Connected follows when the
        /// recorder accepts. The player is started without a user, so it logs in without one.
        /// </summary>
        public unsafe bool Init_RelayMedia()
        {
            MediaRS.Open();

            connectResult = new ConnectResult(CB_ConnectResult);
            MediaRS.SetCB_ConnectResult(connectResult);
            gc_connectResult = GCHandle.Alloc(connectResult);

            disconnectResult = new DisconnectResult(CB_DisconnectResult);
            MediaRS.SetCB_Disconnected(disconnectResult);
            gc_disconnectResult = GCHandle.Alloc(disconnectResult);

            relayCommand = new RelayCommand(CB_RelayCommand);
            relayRecordData = new RelayRecordData(CB_RelayRecordData);
            MediaRS.SetCB_RelayCommand(relayCommand);
            MediaRS.SetCB_RelayRecordData(relayRecordData);
            gc_relayCommand = GCHandle.Alloc(relayCommand);
            gc_relayRecordData = GCHandle.Alloc(relayRecordData);

            DebugView.Out("Try Connect to NVRMedia....." + Server_IP + ":" + Server_MediaPort);
            SockIdx = MediaRS.ConnectMediaServer(Server_IP.ToCharArray(), new char[0], new char[0], Server_MediaPort);
            return SockIdx != -1;
        }

        public void Close_RelayMedia()
        {
            if (SockIdx != -1)
                MediaRS.DisconnectMediaServer(SockIdx);
            SockIdx = -1;
            if (gc_connectResult.IsAllocated)
            {
                gc_connectResult.Free();
                gc_disconnectResult.Free();
                gc_relayCommand.Free();
                gc_relayRecordData.Free();
            }
        }

        /// <summary>
        /// Sends a command (4-digit code + arguments) to the recorder.
        /// </summary>
        public void Send_RelayCommand(string strCmd)
        {
            try
            {
                DebugView.Out(string.Format("Media {0}==>{1}", SockIdx, strCmd));
                char[] cmdData = strCmd.ToCharArray();
                MediaRS.SendCommand(SockIdx, cmdData, cmdData.Length);
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        void CB_ConnectResult(int iSockidx, int reason)
        {
            if (reason != 1)
            {
                DebugView.Out("NVRMedia connect failed " + Server_IP + ":" + Server_MediaPort);
                SockIdx = -1;
                return;
            }
            SockIdx = iSockidx;
            if (Event_Connected != null)
                Event_Connected(this, new NetCmdEventArgs());
        }

        void CB_DisconnectResult(int iSockidx, int reason)
        {
            SockIdx = -1;
            if (Event_Disconnected != null)
                Event_Disconnected(this, new NetCmdEventArgs());
        }

        /// <summary>
        /// The reply text runs up to its terminating zero; bytes after it (an event row's
        /// thumbnail) stay in Buffer with the text.
        /// </summary>
        unsafe void CB_RelayCommand(int iSockidx, char* data, int size)
        {
            try
            {
                byte[] buffer = new byte[size];
                Marshal.Copy(new IntPtr(data), buffer, 0, size);
                int len = Array.IndexOf(buffer, (byte)0);
                if (len < 0)
                    len = size;
                string str = Encoding.UTF8.GetString(buffer, 0, len);

                NetCmdEventArgs e = new NetCmdEventArgs();
                if (str.Length < 4 || !Int32.TryParse(str.Substring(0, 4), out e.Cmd) || e.Cmd == 0)
                    return;
                e.Buffer = buffer;
                e.Size = size;
                e.strPacket = str.Length > 5 ? str.Substring(5) : "";
                if (e.Cmd > 3100)
                {
                    int idx = e.strPacket.IndexOf('|');
                    if (idx >= 0)
                    {
                        int.TryParse(e.strPacket.Substring(0, idx), out e.CameraNo);
                        e.strPacket = e.strPacket.Substring(idx + 1);
                    }
                }

                if (Event_RecvCommandData != null)
                    Event_RecvCommandData(this, e);
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// A recorded frame: the 52-byte header goes to Header, the frame bytes to Buffer.
        /// channel counts from 0.
        /// </summary>
        unsafe void CB_RelayRecordData(int iSockidx, void* data, int size, int channel)
        {
            if (data == null || size < 52)
                return;
            try
            {
                NetCmdEventArgs e = new NetCmdEventArgs();
                e.CameraNo = channel + 1;
                e.Header = new byte[52];
                e.Size = size - 52;
                e.Buffer = new byte[e.Size];
                Marshal.Copy(new IntPtr(data), e.Header, 0, 52);
                Marshal.Copy(new IntPtr((byte*)data + 52), e.Buffer, 0, e.Size);

                if (Event_RecvRecordData != null)
                    Event_RecvRecordData(this, e);
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }
    }

    /// <summary>
    /// A relay reply: its command number, camera and text, and the raw bytes (Buffer, Size);
    /// for a recorded frame the frame's header and bytes.
    /// </summary>
    public class NetCmdEventArgs : EventArgs
    {
        public int Cmd;
        public int CameraNo;
        public string strPacket;
        public byte[] Buffer;
        public int Size;
        public byte[] Header;
    }
}
