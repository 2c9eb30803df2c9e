/*
 * Two string-only property bags describe a user account; security_ui has the same fields minus
 * SecUserPW.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace NvrSetup
{
    public class security
    {
        public string SecUserID{get; set;}
        public string SecUserPW{get; set;}
        public string SecAuth{get; set;}
        public string SecDesc{get; set;}
    }

    /// <summary>
    /// Leaves out the password field.
    /// </summary>
    public class security_ui
    {
        public string SecUserID{get; set;}
        public string SecAuth{get; set;}
        public string SecDesc{get; set;}
    }
}
