/*
 * Describes a drive in two shapes that differ in the type of one field.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace NvrSetup
{
    public class storage
    {
        public string DrvName{get; set;}
    	public string DrvEn{get; set;}
    	public string DrvRes{get; set;}
    	public string DrvDesc{get; set;}
    }

    /// <summary>
    /// DrvEnable is a bool where storage has the string DrvEn; no conversion between them appears
    /// here.
    /// </summary>
    public class storage_ui
    {
        public bool DrvEnable{get; set;}
        public string DrvName{get; set;}
        public string DrvRes{get; set;}
        public string DrvDesc {get; set;}
    }
}
