using System.Collections.Generic;

namespace NVRClient
{
    /// <summary>
    /// One user's login, feature permission flags and log retention settings.
    /// </summary>
    public class UserAuthority
    {
        public string ID { get; set; }//사용자 ID
        public string PW { get; set; }//사용자 비밀번호
        public bool Emap { get; set; }//E-MAP기능 사용
        public bool EventViewer { get; set; }//이벤트 뷰어 사용
        public bool EventList { get; set; }//이벤트 리스트 사용
        public bool ViewGroup { get; set; }//그룹 기능 사용
        public bool ServerMgr { get; set; }//서버 매니저 기능
        public bool PTZ { get; set; }//PTZ기능 사용
        public bool Search { get; set; }//조회기능 사용
        public bool SetupGeneral { get; set; }//일반설정 조작가능
        public bool SetupUser { get; set; }//사용자설정 조작가능
        public bool AutoLogin { get; set; }//자동로그인기능
        /// <summary>
        /// Semicolon-separated server entries with comma-separated fields.
        /// </summary>
        public string ServInfo { get; set; }//서버정보 "서버1,서버명,ID,PW,IP,포트번호,SwapMemorySu;서버2,서버명,ID,PW,IP,포트번호;.....";
        public bool LogDelete { get; set; }//로그삭제기능
        /// <summary>
        /// Retention period, counted in days.
        /// </summary>
        public int LogSavedDays { get; set; }//이벤트 보존기간
        /// <summary>
        /// Stays null until assigned, since nothing here creates the list.
        /// </summary>
        public List<ServerAccount> ServerAccounts { get; set; }//접속 서버
    }

    
}
