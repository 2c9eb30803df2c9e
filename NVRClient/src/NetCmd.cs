using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace NVRClient
{
    /// <summary>
    /// 중계 명령 수신 데이터. Buffer holds the whole message as received (4-digit code first),
    /// Size its length; strPacket is the text after the code.
    /// </summary>
    public class NetCmdEventArgs : EventArgs
    {
        public int Cmd;
        public string strPacket;
        public int Size;
        public byte[] Buffer;
        public int SockIdx;
    }

    /// <summary>
    /// 영상 수신 데이터. CameraNo is zero-based.
    /// </summary>
    public class NetVidEventArgs : EventArgs
    {
        public int CameraNo;
        public int SockIdx;
        public byte[] Buffer;
        public int Size;
        public int Codec;
        public int FrameType;
        public int Width;
        public int Height;
    }

    /// <summary>
    /// 음성 수신 데이터. CameraNo is zero-based.
    /// </summary>
    public class NetAudEventArgs : EventArgs
    {
        public int CameraNo;
        public int SockIdx;
        public byte[] Buffer;
        public int Size;
    }

    /// <summary>
    /// 서버 중계 명령: one relay session per server of the list, through NetRS. A server's SockIdx
    /// is its session while connected and -1 otherwise. Callbacks come on the library's thread and
    /// the events are raised there (handlers marshal to the UI themselves).
    /// A file asked for with "1002&lt;name&gt;" comes back as "1002&lt;name&gt;\0&lt;contents&gt;" and is
    /// kept in the server's cache folder C:\ProgramData\NVR\Remote\&lt;IP&gt;_&lt;Port&gt;\ before
    /// Event_ReceivedData tells of it (strPacket = the file name).
    /// </summary>
    public class NetCmd
    {
        /// <summary>
        /// Set while handlers are being attached or removed; events wait until it is cleared.
        /// </summary>
        public volatile bool AddEventPublishing;

        public event EventHandler Event_ReceivedData;
        public event EventHandler Event_RecvAudioData;
        public event EventHandler Event_RecvVideoData;
        /// <summary>sender = the Server that connected.</summary>
        public event EventHandler Event_Connected;
        /// <summary>sender = the Server whose link dropped.</summary>
        public event EventHandler Event_Disconnected;

        /// <summary>Seconds between connection attempts to a server that is not connected.</summary>
        public int ReconnectInterval = 5;

        List<NVRClient.Server.Server> servers = new List<NVRClient.Server.Server>();
        NVRClient.Server.Server[] sessions = new NVRClient.Server.Server[64];

        ConnectResult connectResult;
        DisconnectResult disconnectResult;
        RelayCommand relayCommand;
        RelayVideoData relayVideoData;
        RelayAudioData relayAudioData;
        GCHandle gc_connectResult;
        GCHandle gc_disconnectResult;
        GCHandle gc_relayCommand;
        GCHandle gc_relayVideoData;
        GCHandle gc_relayAudioData;

        public unsafe void Init_RelayServer()
        {
            try
            {
                NetRS.Open();
            }
            catch (System.BadImageFormatException ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }

            connectResult = new ConnectResult(CB_ConnectResult);
            NetRS.NET_SetCB_ConnectResult(connectResult);
            gc_connectResult = GCHandle.Alloc(connectResult);
            disconnectResult = new DisconnectResult(CB_DisconnectResult);
            NetRS.NET_SetCB_Disconnected(disconnectResult);
            gc_disconnectResult = GCHandle.Alloc(disconnectResult);
            relayCommand = new RelayCommand(CB_RelayCommand);
            NetRS.NET_SetCB_RelayCommand(relayCommand);
            gc_relayCommand = GCHandle.Alloc(relayCommand);
            relayVideoData = new RelayVideoData(CB_RelayVideoData);
            NetRS.NET_SetCB_RelayVideoData(relayVideoData);
            gc_relayVideoData = GCHandle.Alloc(relayVideoData);
            relayAudioData = new RelayAudioData(CB_RelayAudioData);
            NetRS.NET_SetCB_RelayAudioData(relayAudioData);
            gc_relayAudioData = GCHandle.Alloc(relayAudioData);
        }

        /// <summary>
        /// The servers to keep connected. Servers left out are disconnected.
        /// </summary>
        public void SetServerList(List<NVRClient.Server.Server> list)
        {
            lock (this)
            {
                foreach (var s in servers)
                {
                    if (!list.Contains(s))
                        Disconnect(s);
                }
                servers = new List<NVRClient.Server.Server>(list);
            }
        }

        public void Connect(NVRClient.Server.Server s)
        {
            lock (this)
            {
                if (s.bConnected || s.IP == null)
                    return;

                s.TryConnect = CTime.ConvertToUnixTimestamp(DateTime.Now);
                // The callback looks the session up under the same lock, so it waits until the
                // index is stored here.
                int idx = NetRS.ConnectToHost(s.IP.ToCharArray(), s.ServerID.ToCharArray(), s.ServerPW.ToCharArray(), s.Port, 0);
                if (idx >= 0 && idx < sessions.Length)
                    sessions[idx] = s;
                DebugView.Out(DebugView.LOG_TYPE.CONNECT, "IDS_CONNECT", s.ToString());
            }
        }

        public void Disconnect(NVRClient.Server.Server s)
        {
            lock (this)
            {
                if (s.SockIdx != -1)
                {
                    NetRS.DisconnectToHost(s.SockIdx);
                    sessions[s.SockIdx] = null;
                }
                s.SockIdx = -1;
                s.bConnected = false;
                s.TryConnect = 0.0;
            }
        }

        /// <summary>
        /// Called every second: each auto-connect server that is not connected is tried again once
        /// ReconnectInterval seconds have passed since the last try.
        /// </summary>
        public void CheckConnection()
        {
            double tick = CTime.ConvertToUnixTimestamp(DateTime.Now);
            lock (this)
            {
                foreach (var s in servers)
                {
                    if (s.bAutoConnect && !s.bConnected && tick - s.TryConnect >= ReconnectInterval)
                        Connect(s);
                }
            }
        }

        public void Close_RelayServer()
        {
            lock (this)
            {
                foreach (var s in servers)
                {
                    s.SockIdx = -1;
                    s.bConnected = false;
                }
            }
            NetRS.Close();

            if (gc_connectResult.IsAllocated) gc_connectResult.Free();
            if (gc_disconnectResult.IsAllocated) gc_disconnectResult.Free();
            if (gc_relayCommand.IsAllocated) gc_relayCommand.Free();
            if (gc_relayVideoData.IsAllocated) gc_relayVideoData.Free();
            if (gc_relayAudioData.IsAllocated) gc_relayAudioData.Free();
        }

        void CB_ConnectResult(int iSockidx, int reason)
        {
            NVRClient.Server.Server s;
            lock (this)
            {
                s = sessions[iSockidx];
                if (s == null || reason != 1)
                    return;
                s.SockIdx = iSockidx;
                s.bConnected = true;
                s.TryConnect = 0.0;
            }
            DebugView.Out(string.Format("RelayServer Connected : {0} {1}", iSockidx, s.Name));
            Publish(Event_Connected, s, EventArgs.Empty);
        }

        void CB_DisconnectResult(int iSockidx, int reason)
        {
            NVRClient.Server.Server s;
            lock (this)
            {
                s = sessions[iSockidx];
                sessions[iSockidx] = null;
                if (s == null || s.SockIdx != iSockidx)
                    return;
                s.SockIdx = -1;
                s.bConnected = false;
                // The next try waits a full interval.
                s.TryConnect = CTime.ConvertToUnixTimestamp(DateTime.Now);
            }
            DebugView.Out(string.Format("RelayServer Disconnected : {0} {1}", iSockidx, s.Name));
            Publish(Event_Disconnected, s, EventArgs.Empty);
        }

        unsafe void CB_RelayCommand(int iSockidx, char* data, int size)
        {
            try
            {
                if (size < 4)
                    return;

                // The data is only valid during this call.
                byte[] buffer = new byte[size];
                Marshal.Copy((IntPtr)data, buffer, 0, size);

                NetCmdEventArgs arg = new NetCmdEventArgs();
                arg.SockIdx = iSockidx;
                arg.Buffer = buffer;
                arg.Size = size;
                arg.Cmd = int.Parse(Encoding.ASCII.GetString(buffer, 0, 4));
                // Names in replies are UTF-8; the text header of binary replies is plain ASCII.
                arg.strPacket = Encoding.UTF8.GetString(buffer, 4, size - 4);

                if (arg.Cmd == (int)NetRS.CMD_LIST.CMD_GET_LOCAL_DOWNLOADFILE)
                {
                    NVRClient.Server.Server s = sessions[iSockidx];
                    int zero = Array.IndexOf(buffer, (byte)0, 4);
                    if (zero < 0)
                        zero = size;
                    arg.strPacket = Encoding.UTF8.GetString(buffer, 4, zero - 4);
                    if (s != null && zero < size)
                        SaveFile(s, arg.strPacket, buffer, zero + 1, size - zero - 1);
                }

                Publish(Event_ReceivedData, null, arg);
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// A live frame of a selected channel (zero-based), copied out of the library's buffer.
        /// </summary>
        unsafe void CB_RelayVideoData(int iSockidx, int channel, byte* data, int size, int codec, int frameType, int width, int height, int dwReserved)
        {
            try
            {
                NetVidEventArgs arg = new NetVidEventArgs();
                arg.SockIdx = iSockidx;
                arg.CameraNo = channel;
                arg.Buffer = new byte[size];
                Marshal.Copy((IntPtr)data, arg.Buffer, 0, size);
                arg.Size = size;
                arg.Codec = codec;
                arg.FrameType = frameType;
                arg.Width = width;
                arg.Height = height;
                Publish(Event_RecvVideoData, null, arg);
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        unsafe void CB_RelayAudioData(int iSockidx, int channel, byte* data, int size, int codec, int dwReserved)
        {
            try
            {
                NetAudEventArgs arg = new NetAudEventArgs();
                arg.SockIdx = iSockidx;
                arg.CameraNo = channel;
                arg.Buffer = new byte[size];
                Marshal.Copy((IntPtr)data, arg.Buffer, 0, size);
                arg.Size = size;
                Publish(Event_RecvAudioData, null, arg);
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// The server's cache folder, as the setup pages read it.
        /// </summary>
        public static string CachePath(NVRClient.Server.Server s)
        {
            return @"C:\ProgramData\" + @"\NVR\Remote\" + s.IP + "_" + s.Port + @"\";
        }

        /// <summary>
        /// Held while a cached file is written or read: servers on one address share a folder.
        /// </summary>
        public static readonly object FileLock = new object();

        void SaveFile(NVRClient.Server.Server s, string name, byte[] buffer, int offset, int count)
        {
            string dir = CachePath(s);
            lock (FileLock)
            {
                Directory.CreateDirectory(dir);
                using (FileStream fs = File.Open(dir + name, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(buffer, offset, count);
                }
            }
        }

        void Publish(EventHandler handler, object sender, EventArgs e)
        {
            while (AddEventPublishing)
                Thread.Sleep(1);
            if (handler != null)
                handler(sender, e);
        }

        public void Send_RelayCommand(NVRClient.Server.Server s, string cmd)
        {
            if (s == null || !s.bConnected || s.SockIdx == -1)
                return;

            char[] charAsciiBuff = cmd.ToCharArray();
            NetRS.NET_SendCommand(s.SockIdx, charAsciiBuff, charAsciiBuff.Length);
        }

        /// <summary>
        /// Sends the cameras shown on either panel (FirstMask | SecondMask) and the pop-up's camera
        /// as the channels to stream.
        /// </summary>
        public void SendSelectChannel(NVRClient.Server.Server s)
        {
            if (s == null)
                return;
            uint mask = s.FirstMask | s.SecondMask;
            LiveOneForm popup = Program.mainWnd == null ? null : Program.mainWnd.liveOneForm;
            if (popup != null && popup.Ready && popup.ServerName == s.Name)
                mask |= (uint)1 << popup.CamNo - 1;
            Send_RelayCommand(s, ((int)NVRClient_RelayCmd.NVRCLIENT_RELAYCMD_SELECTCHANNEL).ToString() + mask.ToString());
        }

        /// <summary>
        /// Asks for one camera's stream size: 0 full, 1 half, 2 quarter (camNo is one-based).
        /// </summary>
        public void SendTranscodingType(NVRClient.Server.Server s, int camNo, int type)
        {
            Send_RelayCommand(s, ((int)NVRClient_RelayCmd.NVRCLIENT_RELAYCMD_TRANSCODING).ToString() + camNo + "," + type);
        }

        public void SendBinaryCommand(NVRClient.Server.Server s, byte[] buf, int len)
        {
            if (s == null || !s.bConnected || s.SockIdx == -1)
                return;
            NetRS.NET_SendCommand(s.SockIdx, buf, len);
        }
    }
}
