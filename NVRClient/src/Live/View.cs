/*
 * Holds a live view's name, mode and camera list as strings, and renders them tab-separated.
 */
using System.Xml.Serialization;

namespace NVRClient.Live
{    
    public class View
    {
        public string Name { get; set; }
        public string Mode { get; set; }
        public string Cameras { get; set; }

        public override string ToString()
        {
            return Name + "\t" + Mode + "\t" + Cameras;
        }
    }
}
