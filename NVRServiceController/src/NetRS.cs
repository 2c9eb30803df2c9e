/*
 * Wraps the relay library NetRS.dll for managed callers. The raw imports take byte arrays, and the
 * public char[] overloads turn each argument into a UTF-8, zero-terminated buffer before making
 * the same call.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace NVRServiceController
{
    /// <summary>
    /// Relay command codes: each reply carries the code of the request it answers.
    /// </summary>
    public enum RSCmd
    {
        VER_RECV = 1100,
        NVRSERVER_STATUS = 1101,
        CAM_STATUS = 1102,
        ClientManager = 1104,
    }

    /// <summary>
    /// The NVR's relay-client library NetRS.dll. The callbacks come on a thread of the library.
    /// The library takes zero-terminated strings, so the char[] arguments are converted here.
    /// </summary>
    public static unsafe class NetRS
    {
        [DllImport("NetRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Open();

        [DllImport("NetRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Close();

        /// <summary>
        /// The marshaller does not keep the delegate alive after this call returns, so the caller
        /// must hold a reference to it for as long as the library may call it; otherwise the stored
        /// pointer can reach a collected delegate.
        /// </summary>
        [DllImport("NetRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NET_SetCB_ConnectResult(ConnectResult cb);

        [DllImport("NetRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NET_SetCB_Disconnected(DisconnectResult cb);

        [DllImport("NetRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NET_SetCB_RelayCommand(RelayCommand cb);

        [DllImport("NetRS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DisconnectToHost(int iSockidx);

        [DllImport("NetRS.dll", EntryPoint = "ConnectToHost", CallingConvention = CallingConvention.Cdecl)]
        static extern int ConnectToHost(byte[] ip, byte[] id, byte[] pw, uint port, int flag);

        [DllImport("NetRS.dll", EntryPoint = "NET_SendCommand", CallingConvention = CallingConvention.Cdecl)]
        static extern int NET_SendCommand(int iSockidx, byte[] data, int len);

        public static int ConnectToHost(char[] ip, char[] id, char[] pw, uint port, int flag)
        {
            // Each argument is encoded on its own; port, flag and the library's return value pass
            // through unchanged.
            return ConnectToHost(ToCString(ip), ToCString(id), ToCString(pw), port, flag);
        }

        public static int NET_SendCommand(int iSockidx, char[] data, int len)
        {
            // len is passed as the caller gives it; the buffer sent holds the UTF-8 bytes of data
            // followed by one zero byte.
            return NET_SendCommand(iSockidx, ToCString(data), len);
        }

        static byte[] ToCString(char[] chars)
        {
            // The extra byte stays 0 from array initialization and ends the string. For example,
            // {'a','b'} gives {0x61, 0x62, 0x00}, and an empty array gives a single 0 byte.
            byte[] bytes = new byte[Encoding.UTF8.GetByteCount(chars) + 1];
            Encoding.UTF8.GetBytes(chars, 0, chars.Length, bytes, 0);
            return bytes;
        }
    }
}
