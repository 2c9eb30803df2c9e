/*
 * Bridges the native MediaRS relay library to managed events for NVR search traffic.
 * Init_RelayMedia opens the library, allocates the receive buffers and registers four callbacks,
 * which stay reachable through static fields and GCHandles. Init_RelayMediaOne connects one server
 * and stores the returned socket index on it. The connect and disconnect callbacks find that
 * server in serverList by this index and update its state flags. The command and record callbacks
 * copy native bytes into reused buffers while holding a lock on this instance, then raise events.
 * Close_RelayMedia frees the handles that Init_RelayMedia allocated, so Init_RelayMedia must run
 * first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace NVRClient
{
    public class NetSearchCmd
    {
        #region 이벤트 정의
        public event EventHandler Event_Connected;
        public event EventHandler Event_Disconnected;
        public event EventHandler Event_RecvCommandData;
        public event EventHandler Event_RecvRecordData;
        
        /// <summary>
        /// These fields are static, so every instance shares them and each Init_RelayMedia call
        /// replaces them. They keep the delegates reachable while native code holds pointers to
        /// them.
        /// </summary>
        public static ConnectResult connectResult;
        public static DisconnectResult disconnectResult;
        public static RelayCommand relayCommand;
        public static RelayRecordData relayRecordData;
        /// <summary>
        /// The handles are allocated right after each callback is registered and released only by
        /// Close_RelayMedia.
        /// </summary>
        private GCHandle gc_connectResult;
        private GCHandle gc_disconnectResult;
        private GCHandle gc_relayCommand;
        private GCHandle gc_relayRecordData;
        #endregion

        #region 변수 정의
        public string Server_IP
        {
            get;
            set;
        }

        public uint Server_MediaPort
        {
            get;
            set;
        }

        /// <summary>
        /// 통신에 이용할 서버리스트
        /// </summary>
        public List<NVRClient.Server.Server> serverList
        {
            get;
            set;
        }

        public char[] NVR_IP;
        public char[] NVR_ID;
        public char[] NVR_PW;
        /// <summary>
        /// DataBuff receives the record payload after the 52-byte header. It starts at 1 MiB plus
        /// one byte and grows to the largest packet size seen.
        /// </summary>
        private byte[] DataBuff;
        private byte[] DataHeader;
        private uint DataBuffLength = (1024 * 1024);
        private byte[] CmdBuff;
        /// <summary>
        /// 256 bytes at first; CB_RelayCommand grows the buffer when a larger command arrives.
        /// </summary>
        private uint CmdBuffLength = (1024 / 4);
        #endregion

        #region 생성자
        public NetSearchCmd()
        {
        }
        #endregion

        public unsafe bool Init_RelayMedia()
        {

            try
            {
                // If Open throws BadImageFormatException, the error is only logged; callback
                // registration continues and the method still returns true.
                MediaRS.Open();
            }
            catch (BadImageFormatException ex)
            {
                Console.WriteLine(ex.StackTrace);
            }

            if (DataBuff == null)
                DataBuff = new byte[DataBuffLength + 1];

            if (DataHeader == null)
            {
                DataHeader = null;
                // 52 bytes matches the header length that CB_RelayRecordData strips from every
                // record packet.
                DataHeader = new byte[52];
                Array.Clear(DataHeader, 0, 52);
            }

            if (CmdBuff == null)
                CmdBuff = new byte[CmdBuffLength + 1];

            //delegate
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

            return true;
        }

        /// <summary>
        /// Media접속할 서버의 초기화
        /// </summary>
        /// <param name="s"></param>
        public void Init_RelayMediaOne(NVRClient.Server.Server s)
        {
            // Throttle: if the last attempt was under 10 seconds ago, nothing is sent. For
            // example, with TryMediaConnect 1000.0 and now 1005.0, the difference is 5 < 10, so
            // the call returns. CB_DisconnectResult resets the stamp to 0 so a reconnect can go
            // out at once.
            double dNow = CTime.ConvertToUnixTimestamp(System.DateTime.Now);

            if (dNow - s.TryMediaConnect < 10.0)
            {
                DebugView.Out(string.Format("이미 서버와 접속을 시도중입니다.[{0}]", s.Name));
                return;
            }

            s.TryMediaConnect = dNow;

            // These are instance fields, overwritten on every call, so they hold only the most
            // recent server's credentials.
            NVR_IP = s.IP.ToCharArray();
            NVR_ID = s.ServerID.ToCharArray();
            NVR_PW = s.ServerPW.ToCharArray();

            DebugView.Out("Try Connect to NVRMedia....." + s.ToString());
            // The media port is the server port plus 2, e.g. 9000 gives 9002. The returned index
            // is how the callbacks find this server later.
            s.SockIdxMedia = MediaRS.ConnectMediaServer(NVR_IP, NVR_ID, NVR_PW, s.Port + 2);
        }

        /// <summary>
        /// 서버와 통신을 재시작한다.
        /// </summary>
        /// <param name="s"></param>
        public void Reinit_RelayServerOne(NVRClient.Server.Server s)
        {
            // Init_RelayMediaOne still applies its 10-second throttle, and only
            // CB_DisconnectResult clears the stamp for this server.
            Close_RelayMediaOne(s);
            Init_RelayMediaOne(s);
        }

        public void Close_RelayMediaOne(NVRClient.Server.Server s)
        {

            DebugView.Out("Try Disconnect to NVRMedia....." + s.ToString());
            // A disconnect is requested only for a valid index with the connected flag set;
            // otherwise the call just logs.
            if (s.SockIdxMedia != -1 && s.bMediaConnected == true)
            {
                MediaRS.DisconnectMediaServer(s.SockIdxMedia);
            }
        }

        public void Close_RelayMedia()
        {
            gc_connectResult.Free();
            gc_disconnectResult.Free();
            gc_relayCommand.Free();
            gc_relayRecordData.Free();
        }

        public void CB_ConnectResult(
            int iSockidx,
            int reason)
        {
            if (serverList == null || serverList.Count == 0)
                return;


            foreach (NVRClient.Server.Server s in serverList)
            {
                // Only reason 1 is handled. Any other reason leaves the server's flags unchanged
                // and raises no event.
                if (reason == 1 && s.SockIdxMedia == iSockidx)
                {
                    DebugView.Out("Connected NVRMedia " + s.ToString());
                    s.bMediaConnected = true;

                    // Right after a successful connect, the channel selection is sent with
                    // uint.MaxValue as its argument.
                    MediaRS.SendSelectChannel(iSockidx, uint.MaxValue);

                    if (Event_Connected == null)
                        break;

                    NetSearchCmdRelayArgs connect = new NetSearchCmdRelayArgs();
                    connect.Return = reason;
                    connect.iSockIdx = iSockidx;
                    // The matching server is passed as sender; the loop stops at the first match.
                    Event_Connected(s, connect);
                    break;
                }
            }
        }

        public void CB_DisconnectResult(
            int iSockidx,
            int reason)
        {
            if (serverList == null || serverList.Count == 0)
                return;

            foreach (NVRClient.Server.Server s in serverList)
            {
                if (s.SockIdxMedia == iSockidx)
                {
                    // Clearing the index to -1 makes Close_RelayMediaOne skip this server, and
                    // zeroing TryMediaConnect lifts the reconnect throttle.
                    s.bMediaConnected = false;
                    s.TryMediaConnect = 0.0;
                    s.bOpenFileSystem = false;
                    s.SockIdxMedia = -1;
                    DebugView.Out("Disconnected NVRMedia " + s.ToString());

                    if (Event_Disconnected == null)
                        break;

                    // Exceptions thrown by handlers are logged here and not passed back to the
                    // native caller.
                    try
                    {

                        NetSearchCmdRelayArgs disconnect = new NetSearchCmdRelayArgs();
                        disconnect.Return = reason;
                        Event_Disconnected(s, disconnect);
                        break;
                    }
                    catch (Exception ex)
                    {
                        DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
                    }

                    break;
                }
            }
        }

        public unsafe void CB_RelayCommand
            (
            int iSockidx,
            char* data,
            int size
            )
        {
            // This lock on the instance is also taken by CB_RelayRecordData, so command and record
            // callbacks never run their bodies at the same time. It is released in the finally
            // block.
            System.Threading.Monitor.Enter(this);

            // The buffer grows to exactly size and never shrinks.
            if (CmdBuffLength < size)
            {
                CmdBuff = null;
                CmdBuff = new byte[size];
                CmdBuffLength = (uint)size;
            }

            int idx = 0;
            for (idx = 0; idx < size; idx++)
            {
                CmdBuff[idx] = ((byte*)data)[idx];
            }

            try
            {
                // The bytes are read as ASCII, and the first four characters are parsed as the
                // command number. A non-numeric or "0" prefix returns without an event. A string
                // shorter than four characters makes Substring throw, and the catch logs it.
                byte[] unicodeData = Encoding.Convert(Encoding.ASCII, Encoding.Unicode, CmdBuff, 0, size);
                String str = Encoding.Unicode.GetString(unicodeData);
                String tmp = str.Substring(0, 4);

                NetSearchCmdRelayArgs e = new NetSearchCmdRelayArgs();
                int Cmd = 0;
                Int32.TryParse(tmp, out Cmd);
                if (Cmd == 0)
                {
                    return;
                }
                e.Cmd = Cmd;
                e.iSockIdx = iSockidx;

                // Above 3100, the expected layout is a four-digit command, one separator
                // character, the camera text up to '|', then the packet. Example "3101:2|abc;"
                // (length 11): '|' is at index 6, so strCamera = "2" and strPacket = Substring(7,
                // 3) = "abc", which drops the final character.
                if (e.Cmd > 3100)
                {

                    if (str.Length > 4)
                    {
                        for (idx = 5; idx < str.Length; idx++)
                        {
                            if (str[idx] == '|')
                            {
                                e.strCamera = str.Substring(5, idx - 5);
                                break;
                            }
                        }

                        // If no '|' is found, idx equals the length, and both strCamera and
                        // strPacket stay null.
                        if (idx < str.Length)
                        {
                            e.strPacket = str.Substring(idx + 1, str.Length - (idx + 2)); //마지막 [  문자 제거	
                        }
                    }
                    else
                        e.strPacket = "";
                }
                else
                {
                    // Example "3000:xyz;" (length 9): Substring(5, 3) gives "xyz". This skips the
                    // separator and drops the last character.
                    if (str.Length > 4)
                        e.strPacket = str.Substring(5, str.Length - 6); //마지막 [  문자 제거
                    else
                        e.strPacket = "";
                }


                if (Event_RecvCommandData != null)
                    Event_RecvCommandData(this, e);
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }

        }

        /// <summary>
        /// The text is converted to ASCII, where characters outside ASCII become '?'. Each ASCII
        /// byte maps to one char, so the byte count passed equals the array length. Failures are
        /// logged, not thrown.
        /// </summary>
        public void Send_RelayCommand(int iSockidx, String str)
        {
            try
            {
                DebugView.Out(string.Format("Search {0}==>{1}",iSockidx, str));
                byte[] unicodeData = Encoding.Unicode.GetBytes(str);
                byte[] asciiData = Encoding.Convert(Encoding.Unicode, Encoding.ASCII, unicodeData);
                char[] cmdData = new char[Encoding.ASCII.GetCharCount(asciiData, 0, asciiData.Length)];
                Encoding.ASCII.GetChars(asciiData, 0, asciiData.Length, cmdData, 0);

                MediaRS.SendCommand(iSockidx, cmdData, asciiData.Length);
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Packets that are null, shorter than 52 bytes, or that arrive before Init_RelayMedia are
        /// dropped. The first 52 bytes are copied into DataHeader and the rest into DataBuff from
        /// index 0.
        /// </summary>
        public unsafe void CB_RelayRecordData(int iSockidx, void* data, int size, int camera)
        {
            if (DataBuff == null)
                return;

            if (data == null || size < 52)
                return;

            System.Threading.Monitor.Enter(this);
            // When the buffers grow, both arrays are replaced. DataBuff is sized to the whole
            // packet, though only size - 52 bytes are filled.
            if (DataBuffLength < size)
            {
                DataBuff = null;
                DataBuff = new byte[size];
                DataHeader = null;
                DataHeader = new byte[52];
                DataBuffLength = (uint)size;
            }

            int idx;
            int cnt;

            cnt = 0;
            IntPtr pData = new IntPtr(data);

            try
            {
                Marshal.Copy(pData, DataHeader, 0, 52);
                for (idx = 52; idx < size; idx++)
                {
                    DataBuff[cnt++] = ((byte*)data)[idx];
                }

                NetSearchDataRelayArgs e = new NetSearchDataRelayArgs();
                // The native camera index is converted to a 1-based number.
                e.CamNo = camera + 1;
                // E.g. a 1052-byte packet gives Size 1000. Bytes in Buffer past Size are left over
                // from earlier packets.
                e.Size = size-52;
                // Handlers receive the shared buffers themselves, which the next callback
                // overwrites. A handler that keeps the data must copy it before returning.
                e.Buffer = DataBuff;
                e.Header = DataHeader;
                e.iSockIdx = iSockidx;

                if (Event_RecvRecordData != null)
                    Event_RecvRecordData(this, e);

                e = null;

            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }

        }
    }
}
