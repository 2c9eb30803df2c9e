/*
 * Four string properties describe one search result; each defaults to null, and nothing here
 * checks its format.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace NvrSetup
{
    public class searchdevice
    {
        public string SearchIndex{get; set;}
        public string CamModel{get; set;}
        public string CamIP{get; set;}
        public string CamPort{get; set;}
    }
}
