/*
 * Two string-only records describe log entries: systemlog holds a description, device name and
 * timestamp, and eventlog holds a type, channel and time.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace NvrSetup
{
    public class systemlog
    {
        public string SLogDesc{get; set;}
        public string SLogDevName{get; set;}
        public string SLogTimeStamp{get; set;}
    }

    public class eventlog
    {
    	public string EventType{get; set;}
        public string ChNo{get; set;}
        /// <summary>
        /// Kept as a string, so no time format is enforced.
        /// </summary>
        public string EventTime{get; set;}
    }
}
