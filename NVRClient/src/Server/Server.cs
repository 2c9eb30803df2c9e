using System.Collections.Generic;

namespace NVRClient.Server
{
    /// <summary>
    /// One entry in a user's server list. Only Name, IP, Port, ServerID, ServerPW and bAutoConnect
    /// are written to or read from the saved XML; every other member starts at its default on each
    /// load.
    /// </summary>
    public class Server
    {
        public List<Camera> cameras;
        /// <summary>
        /// Both indexes start at -1 until a socket index is assigned.
        /// </summary>
        public int SockIdx = -1;
        public int SockIdxMedia = -1;

        //요청xml 
        public string RequestXml;

        //서버와 실제 접속 여부
        public volatile bool bConnected = false;
        /// <summary>
        /// Declared volatile so a write from one thread is seen by reads on other threads without a
        /// lock.
        /// </summary>
        public volatile bool bMediaConnected = false;
        public volatile bool bOpenFileSystem = false;
        public volatile bool bCheckedSearch = false;
        public volatile bool TryOpenFileSystem = false;
        public volatile bool bReLoad = false;
        //자동접속여부
        public volatile bool bAutoConnect = false;

        public uint EmergencyMask = 0;

        //내부데이터
        public string Name { get; set; } //서버이름
        public string IP { get; set; } //서버IP
        public uint Port { get; set; }//서버Port
        public string ServerID { get; set; }//서버Name(root)
        public string ServerPW { get; set; }//서버PW(admin)
        public uint FirstMask { get; set; }//자신의 서버 권한
        public uint SecondMask { get; set; } //수퍼관리자의 서버 권한

        public uint ThirdMask { get; set; }//이전 서버 권한 얻기 
        public uint PrevMask { get; set; } //이전 서버 권한
      

        //중계서버 권한 마스크
        public int MediaMask { get; set; }
       
        public double TryConnect { get; set; }
        public double TryMediaConnect { get; set; }

        public bool bExceedSession = false;

        public USER_DATA[] userData { get; set; } //서버 등록된 사용자 리스트
        public USER_DATA UserData { get; set; } //서버 등록된 사용자

        public string[] GroupName { get; set; }

        public bool IsAuthReject { get; set; }



        /// <summary>
        /// Gives "Name,IP,Port,ServerID". The password is left out.
        /// </summary>
        public override string ToString()
        {
            return Name + "," + IP + "," + Port + "," + ServerID;
        }
    }
}
