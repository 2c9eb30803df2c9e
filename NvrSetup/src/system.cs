/*
 * Holds system-wide settings as one flat set of string properties, including version, ports, DDNS
 * and pre/post values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace NvrSetup
{
    public class system
    {
        public string VerInfo{get; set;}
        public string RelDate{get; set;}
        public string WebPort{get; set;}
        /// <summary>
        /// Flags like this one, DiskRecycleEn, PreEn and PostEn are strings rather than bools; this
        /// class fixes no accepted text.
        /// </summary>
        public string DDNSEn{get; set;}
        public string DDNSName{get; set;}
        public string DDNSID{get; set;}
        public string DDNSPW{get; set;}
        public string DiskRecycleEn{get; set;}
        public string PreEn{get; set;}
        public string PreValue{get; set;}
        public string PostEn{get; set;}
        public string PostValue{get; set;}
        public string RemotePort{get; set;}
    }
}
