/*
 * Holds one camera's identity, network address, display slots, recording and event settings and
 * connection flags as plain settable properties, with no logic of its own.
 */
namespace NVRClient {
    using NVRClient.Server;
    using System.Windows.Forms;

    /// <summary>
    /// 카메라 클래스
    /// </summary>
    public class Camera {
		public int No { get; set; }
        public string Name { get; set; }
		public string Ip { get; set; }
		public string Mac { get; set; }
		public int Port { get; set; }
        public string Desc { get; set; }
		public string Manufacture { get; set; }
		public string Model { get; set; }
		public string VideoType { get; set; }
		public string Protocol { get; set; }
		public string Id { get; set; }
		public string Pw { get; set; }
		public int States { get; set; }
		public int DisplayPos { get; set; }
		public int DisplayPos2nd { get; set; }
		/// <summary>
		/// Written fully qualified because inside the NVRClient namespace the bare name Server
		/// binds to the NVRClient.Server namespace rather than to the Server class.
		/// </summary>
		public NVRClient.Server.Server server { get; set; }
		public int OrgWidth { get; set; }
        public int OrgHeight { get; set; }
        public int RecordType { get; set; }
        public int EventType { get; set; }
        public int MotionEventKeepTime { get; set; }
        public int SensorEventKeepTime { get; set; }
        public int AlarmEventKeepTime { get; set; }
        public bool Connected { get; set; }
        public bool NoDecoding { get; set; }
        public bool Emergency { get; set; }
        public bool Show { get; set; }
        public int PostEventValue { get; set; }
        public bool AudioPermission { get; set; }

        public bool OpenCamera { get; set; }

        public bool NoRequestData { get; set; }
        public int PtzId { get; set; }
    }
}
