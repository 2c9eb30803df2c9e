/*
 * Keeps state flags and the selected camera's server name, number and name next to static P/Invoke
 * bindings into the native emap.dll. Through these bindings the library is given a window handle
 * and path, raw video frames, camera events and display switches.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NVRClient.EMap {
    public class EMapCtrl {
        public bool bReady {
            get;
            set;
        }

        public bool bShow {
            get;
            set;
        }

        public bool bChangedCamera {
            get;
            set;
        }

        public bool bFix {
            get;
            set;
        }

        public string serverName;

        public int cameraNo;
        public string cameraName;

        /// <summary>
        /// CharSet.Auto marshals strPath as UTF-16 on current Windows. The returned int is passed
        /// back unchanged from the native export.
        /// </summary>
        [DllImport("emap.dll", EntryPoint = "CreateEMap", CharSet = CharSet.Auto)]
        public static extern int CreateEMap(IntPtr hWnd, string strPath);

        /// <summary>
        /// EntryPoint maps this managed name to the native VideoData export. nSize is sent
        /// separately from pData, so the native side relies on it for the frame length.
        /// </summary>
        [DllImport("emap.dll", EntryPoint = "VideoData")]
        public static extern int SendVideoData(int codecid, uint width, uint height, byte[] pData, int nSize);

        [DllImport("emap.dll", EntryPoint = "DestroyEMap")]
        public static extern int DestroyEMap();

        [DllImport("emap.dll", EntryPoint = "SetCameraEvent", CharSet = CharSet.Auto)]
        public static extern void SetCameraEvent(int nEventType, string lpServerName, int nChannel, int nStatus);

        /// <summary>
        /// The flag is marshalled as an int rather than a bool.
        /// </summary>
        [DllImport("emap.dll", EntryPoint = "ShowEMap")]
        public static extern void ShowEMap(int bShow);

        [DllImport("emap.dll", EntryPoint = "LoadDeviceInfo")]
        public static extern void LoadDeviceInfo();

        [DllImport("emap.dll", EntryPoint = "MoveDlg")]
        public static extern void MoveDlg();

        [DllImport("emap.dll", EntryPoint = "SetAuthority")]
        public static extern void SetAuthority(int bAuth);
    }
}
