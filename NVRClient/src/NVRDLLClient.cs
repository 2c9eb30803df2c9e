/*
 * Declares the data a client passes around: event arguments for an alarm status and for swapping
 * two LiveOne items, groups of permission flags, and per-user data that bundles those flags with
 * credentials and a group name. The USER_DATA constructor builds every nested part, including the
 * camera and audio enable arrays. The delegates match native callback signatures using the C
 * calling convention, passing raw pointers along with sizes.
 */
using System;
using System.Runtime.InteropServices;

namespace NVRClient
{
    class AlarmEventArgs : EventArgs
    {
        public AlarmEventArgs() { }
        public bool bStatus;
    }

    class SwapEventArgs : EventArgs
    {
        public SwapEventArgs() { }
        public LiveOne orgOne;
        public LiveOne newOne;
    }
    public class CommonCheck
    {
        public bool m_bBackup = false;
    }

    public class LeftTabCheck
    {
        public bool m_bSite = false;
        public bool m_bSearch = false;
        public bool m_bPTZ = false;
        public bool m_bSetup = false;
    }

    public class CameraEnable
    {
        /// <summary>
        /// Sets the length of both enable arrays when USER_DATA builds them; changing it afterwards
        /// does not resize arrays already created.
        /// </summary>
        public int m_nCameraNum = 32;
        /// <summary>
        /// Stays null until the USER_DATA constructor allocates it, so a CameraEnable created on
        /// its own has no arrays.
        /// </summary>
        public bool[] m_bCameraEnable;
        public bool[] m_bAudioEnable;

    }
    

    public class SetupCheck
    {
        public bool m_bDevice = false;
        public bool m_bStorage = false;
        public bool m_bSchedule = false;
        public bool m_bNetwork = false;
        public bool m_bCameraSetting = false;
        public bool m_bCameraCondition = false;
        public bool m_bUser = false;
    }

    public class USER_DATA
    {
        public CommonCheck commCheck;
        public LeftTabCheck leftTabCheck;
        public CameraEnable cameraEnable;
        public SetupCheck setupCheck;

        public string m_strUserID;
        public string m_strUserPW;


        public string m_strGroupName;

        public USER_DATA()
        {
            commCheck = new CommonCheck();
            leftTabCheck = new LeftTabCheck();
            cameraEnable = new CameraEnable();
            setupCheck = new SetupCheck();

            // With the default count, both arrays hold 32 entries, indexes 0 to 31, all starting
            // false.
            cameraEnable.m_bCameraEnable = new bool[cameraEnable.m_nCameraNum];
            cameraEnable.m_bAudioEnable = new bool[cameraEnable.m_nCameraNum];

            // These start as empty strings rather than null.
            m_strUserID = "";
            m_strUserPW = "";
            m_strGroupName = "";
        }
    }

    /// <summary>
    /// Cdecl lets native code call these delegates through function pointers; the managed delegate
    /// must stay referenced while native code holds the pointer, or the garbage collector may
    /// reclaim it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void ConnectResult(int iSockidx,int reason);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void DisconnectResult(int iSockidx, int reason);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public unsafe delegate void RelayAudioData(int iSockidx, int channel, byte* data, int size, int codec, int dwReserved);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public unsafe delegate void RelayCommand(int iSockidx, char* szCommand, int size);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]    
    public unsafe delegate void RelayRecordData(int iSockidx,void* data, int size,int channel);    
    
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]    
    public unsafe delegate void RelayVideoData(int iSockidx, int channel, byte* data, int size, int codec, int frameType, int width, int height, int dwReserved);


}
