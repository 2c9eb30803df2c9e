/*
 * Plain data holder for one camera entry; CameraInfo fills No, Name, Ip, Mac, Port, Model,
 * Protocol, Id and Pw from the device XML, leaving Desc, Manufacture and VideoType unset.
 */
namespace RunAfterInstall
{
    public class Camera
    {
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

        public Camera()
        {
        }
    }
}
