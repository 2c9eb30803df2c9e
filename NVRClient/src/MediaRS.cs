using System;
using System.Runtime.InteropServices;
using System.Text;

namespace NVRClient
{
    /// <summary>
    /// MediaRS.dll: the recorder's media-relay client (search and playback), used by NetSearchCmd.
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
        public static extern void DisconnectMediaServer(int sock);

        [DllImport("MediaRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SendSelectChannel(int sock, uint mask);

        [DllImport("MediaRS.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "SendCommand")]
        private static extern void SendCommand(int sock, byte[] cmd, int len);

        public static int ConnectMediaServer(char[] ip, char[] id, char[] pw, uint port)
        {
            return ConnectMediaServer(ToCString(ip), ToCString(id), ToCString(pw), port);
        }

        public static void SendCommand(int sock, char[] cmd, int len)
        {
            SendCommand(sock, Encoding.ASCII.GetBytes(cmd, 0, len), len);
        }

        static byte[] ToCString(char[] s)
        {
            byte[] b = new byte[Encoding.UTF8.GetByteCount(s) + 1];
            Encoding.UTF8.GetBytes(s, 0, s.Length, b, 0);
            return b;
        }
    }
}
