/*
 * Carries a camera and a command string as event arguments, both set by the constructor.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Media;

namespace NVRClient
{
    class PtzCmdEventArgs : EventArgs
    {
        public PtzCmdEventArgs(Camera c, string cmd)
        {
            cam = c;
            Command = cmd;
        }
        public Camera cam;
        public string Command;
    }
}
