using System.Runtime.InteropServices;
using System.Text;
using InstantPlayer;

namespace InstantPlay
{
    /// <summary>
    /// The native media-relay client (MediaRS.dll), used in remote mode: it connects to the
    /// recorder's media port, sends the playback and search commands and raises the callbacks
    /// (connect result, disconnect, command replies, recorded frames) from its own thread.
    /// Strings go to the library zero-terminated, so the char[] arguments are converted here.
    /// </summary>
    public static class MediaRS
    {
        [DllImport("MediaRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Open();

        [DllImport("MediaRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetCB_ConnectResult(ConnectResult cb);

        [DllImport("MediaRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetCB_Disconnected(DisconnectResult cb);

        [DllImport("MediaRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetCB_RelayCommand(RelayCommand cb);

        [DllImport("MediaRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetCB_RelayRecordData(RelayRecordData cb);

        [DllImport("MediaRS.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ConnectMediaServer")]
        private static extern int ConnectMediaServer(byte[] ip, byte[] id, byte[] pw, uint port);

        [DllImport("MediaRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DisconnectMediaServer(int iSockIdx);

        /// <summary>
        /// Chooses the channels whose data the relay sends: bit n for channel n+1.
        /// </summary>
        [DllImport("MediaRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SendSelectChannel(int iSockIdx, uint dwChannelMask);

        [DllImport("MediaRS.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "SendCommand")]
        private static extern int SendCommand(int iSockIdx, byte[] cmd, int len);

        /// <summary>
        /// Starts connecting and returns the socket index at once (-1: none free); the result
        /// comes through the connect callback.
        /// </summary>
        public static int ConnectMediaServer(char[] ip, char[] id, char[] pw, uint port)
        {
            return ConnectMediaServer(ToCString(ip), ToCString(id), ToCString(pw), port);
        }

        public static int SendCommand(int iSockIdx, char[] cmd, int len)
        {
            return SendCommand(iSockIdx, Encoding.UTF8.GetBytes(cmd, 0, len), Encoding.UTF8.GetByteCount(cmd, 0, len));
        }

        static byte[] ToCString(char[] s)
        {
            byte[] b = new byte[Encoding.UTF8.GetByteCount(s) + 1];
            Encoding.UTF8.GetBytes(s, 0, s.Length, b, 0);
            return b;
        }
    }
}
