using System;

namespace NVRClient
{
    /// <summary>
    /// 클라이언트 설정 (Setup.xml). lastScreen holds LastScreen.xml, loaded beside it.
    /// </summary>
    public class Setup
    {
        public bool LogDelete;      //로그 삭제 여부
        public int LogSavedDays;    //로그 보관 기간(일)
        public bool RunStatus;
        public bool bLastScreen;    //마지막 화면 복원 여부
        public bool bEmbeddedType;  //전체화면(임베디드) 형식
        public LastScreen lastScreen;
    }

    /// <summary>
    /// 마지막 화면 (LastScreen.xml). Positions are "x,y,width,height".
    /// </summary>
    public class LastScreen
    {
        public int ViewInterval;
        public int ViewIndex;
        public int ViewMode;
        public string Cameras;
        public bool FullScreen;
        public bool ShowMenu;
        public bool AutoVideoSize;
        public bool MultiView;
        public string MultiCameras;
        public string MainPosition;
        public string MultiPosition;
    }

    /// <summary>
    /// 디버그 스위치. Both start false, so events go to the e-map and every frame is decoded.
    /// </summary>
    public class DebugEnable
    {
        public bool NoSendEmapEventList;
        public bool NoDecodingAll;
    }
}
