/*
 * Plain property bags describe a camera channel. device carries every field as a string, including
 * port, stream settings and login. device_ui repeats only four of those fields under the same
 * names.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace NvrSetup
{
    public class device
    {
        public string ChNo{get; set;}
        public string CamName{get; set;}
        public string CamAddr{get; set;}
        public string CamPort{get; set;}
        public string CamDesc{get; set;}
        public string CamManufacture{get; set;}
        public string CamModel{get; set;}
        public string StreamMethod{get; set;}
        public string StreamCodec{get; set;}
        public string UserID{get; set;}
        public string UserPW{get; set;}
    }

    /// <summary>
    /// Leaves out port, manufacturer, model, stream and credential fields, so it holds no password.
    /// </summary>
    public class device_ui
    {
        public string ChNo{get; set;}
        public string CamName{get; set;}
        public string CamAddr{get; set;}
        public string CamDesc{get; set;}
    }
}
