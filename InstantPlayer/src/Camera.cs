/*
 * Holds one camera's settings as plain settable properties: address and port, identity, vendor
 * details, login credentials and an open flag. Nothing here checks or converts the values.
 */
namespace InstantPlayer
{
    public class Camera
    {
        public int No { get; set; }
        public string Name { get; set; }
        public string Ip { get; set; }
        public string Mac { get; set; }
        public int Port { get; set; }
        public string Desc { get; set; }
        public string Manufacture { get; set; } // 제조사
        public string Model { get; set; }   // 모델명
        public string VideoType { get; set; }   // VideoType(AHD/HDCVI/WiFi/KT)
        public string Protocol { get; set; }    // 프로토콜(DAHUA/GDS 등)
        public string Id { get; set; }          // ID
        public string Pw { get; set; }          // PW
        public bool bOpenCamera { get; set; }   // 카메라 열림 유무
    }
}
