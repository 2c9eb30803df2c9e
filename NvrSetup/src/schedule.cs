using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace NvrSetup
{
    /// <summary>
    /// One camera of schedule.xml. Each day holds 24 digits, one per hour: '1' continuous,
    /// '2' event, '3' no recording.
    /// </summary>
    public class schedule
    {
        public string ChNo{get; set;}
        public string CamName{get; set;}
        public string Sun{get; set;}
        public string Mon{get; set;}
        public string Tue{get; set;}
        public string Wed{get; set;}
        public string Thu{get; set;}
        public string Fri{get; set;}
        public string Sat{get; set;}
    }
}
