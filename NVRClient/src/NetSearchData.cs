using System;

namespace NVRClient
{
    /// <summary>
    /// SearchWindow.Command를 이용할 때 쓰이는 EventArg
    /// </summary>
    class NetSearchCmdRelayArgs : EventArgs
    {
        /// <summary>
        /// This is the four-digit code parsed from the start of a command packet.
        /// </summary>
        public int Cmd;	/* Request Command */
        /// <summary>
        /// This carries the connect or disconnect reason code.
        /// </summary>
        public int Return;	/* Return Code */
        public String strCamera;
        public String strPacket;	/* Return Data */
        public int iSockIdx;
        public byte[] Data;
    }

    /// <summary>
    /// SearchWindow.Data를 이용할 때 쓰이는 EventArg
    /// </summary>
    class NetSearchDataRelayArgs : EventArgs
    {
        public int CamNo;
        /// <summary>
        /// This array is reused for each record and may be longer than Size. Only the first Size
        /// bytes hold payload.
        /// </summary>
        public byte[] Buffer;
        public byte[] Header;
        public int Size;
        public int iSockIdx;
    }
}
