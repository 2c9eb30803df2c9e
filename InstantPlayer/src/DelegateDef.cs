/*
 * Declares the callback signatures that native code calls to hand over video, audio, recording and
 * command data and to report connection results. All use the C calling convention, and each one
 * passes a socket index first so a handler can tell which connection the call is for.
 */
using System.Runtime.InteropServices;

namespace InstantPlayer
{
    /// <summary>
    /// Video frames arrive as a raw pointer plus a byte count, so reading them needs an unsafe
    /// context.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public unsafe delegate void RelayVideoData(int iSockidx, int channel, byte* data, int size, int codec, int frameType, int width, int height, int dwReserved);

    /// <summary>
    /// The array is marshalled by the runtime with size (parameter 3) as its length.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void RelayAudioData(int iSockidx, int channel, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] byte[] data, int size, int codec, int dwReserved);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public unsafe delegate void RelayRecordData(int iSockidx, void* data, int size, int channel);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public unsafe delegate void RelayCommand(int iSockidx, char* szCommand, int size);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void ConnectResult(int iSockidx, int reason);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void DisconnectResult(int iSockidx, int reason);
}
