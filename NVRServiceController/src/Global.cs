/*
 * Declares a settings holder with public fields and five callback delegate types. The cdecl
 * attribute lets each delegate be marshalled as a native function pointer. The video, audio and
 * command callbacks take raw pointers plus a size, so they need unsafe code.
 */
using System;

using System.Windows.Forms;

using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Management;

namespace NVRServiceController
{
    /// <summary>
    /// With only public fields and no constructor, unset strings stay null and numbers stay zero
    /// until assigned.
    /// </summary>
    public class NVRInfo
    {
        public String VerInfo;
        public String RelDate;
        public Int32 WebPort;

        public bool DDNSEn;
        public String DDNSName;
        public String DDNSID;
        public String DDNSPW;

        public bool DiskRecycleEn;

        public bool PreEn;
        public Int32 PreValue;
        public bool PostEn;
        public Int32 PostValue;

        public Int32 NVRServerPort;
        public Int32 NVRMediaPort;
    };


    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void DisconnectResult(int iSockidx, int reason);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void ConnectResult(int iSockidx, int reason);

    /// <summary>
    /// Size gives the byte count to read from data.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    unsafe public delegate void RelayVideoData(int iSockidx, int channel, byte* data, int size, int codec, int frameType, int width, int height, int dwReserved);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    unsafe public delegate void RelayAudioData(int iSockidx, int channel, byte* data, int size, int codec, int dwReserved);

    /// <summary>
    /// In C#, char is a 16-bit unit, so szCommand is read as 16-bit values; size is passed as a
    /// separate count.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    unsafe public delegate void RelayCommand(int iSockidx, char* szCommand, int size);

}
