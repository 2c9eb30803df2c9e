using System;
using System.Runtime.InteropServices;
using System.Text;

namespace NVRClient
{
    /// <summary>
    /// NetRS.dll: the recorder's relay-command client. Strings go to the library zero-terminated,
    /// so the char[] arguments are converted here before the call.
    /// </summary>
    public static class NetRS
    {
        public enum CMD_LIST
        {
            CMD_GET_LOCAL_DOWNLOADFILE = 1002,          // "1002" + file name: the recorder sends the file
            CMD_CHANGE_USER_4WIN_PROCESS = 1236,        // reply to a user add/edit (1236)
            CMD_CHANGE_USER_4LINUX_PROCESS = 1237,      // reply to a user delete (1237)
        }

        [DllImport("NetRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Open();

        [DllImport("NetRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Close();

        [DllImport("NetRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NET_SetCB_ConnectResult(ConnectResult cb);

        [DllImport("NetRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NET_SetCB_Disconnected(DisconnectResult cb);

        [DllImport("NetRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NET_SetCB_RelayCommand(RelayCommand cb);

        [DllImport("NetRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NET_SetCB_RelayVideoData(RelayVideoData cb);

        [DllImport("NetRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NET_SetCB_RelayAudioData(RelayAudioData cb);

        [DllImport("NetRS.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ConnectToHost")]
        private static extern int ConnectToHost(byte[] ip, byte[] id, byte[] pw, uint port, int flag);

        [DllImport("NetRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DisconnectToHost(int sock);

        [DllImport("NetRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NET_SendCommand(int sock, byte[] data, int len);

        /// <summary>
        /// Returns the session index at once; the result comes later through the connect callback.
        /// </summary>
        public static int ConnectToHost(char[] ip, char[] id, char[] pw, uint port, int flag)
        {
            return ConnectToHost(ToCString(ip), ToCString(id), ToCString(pw), port, flag);
        }

        public static int NET_SendCommand(int sock, char[] data, int len)
        {
            return NET_SendCommand(sock, Encoding.ASCII.GetBytes(data, 0, len), len);
        }

        static byte[] ToCString(char[] s)
        {
            byte[] b = new byte[Encoding.UTF8.GetByteCount(s) + 1];
            Encoding.UTF8.GetBytes(s, 0, s.Length, b, 0);
            return b;
        }
    }
}
