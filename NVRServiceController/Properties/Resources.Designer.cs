namespace NVRServiceController.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NVRServiceController.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static System.Drawing.Icon NVRServiceController_Start {
            get {
                object obj = ResourceManager.GetObject("NVRServiceController_Start");
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon NVRServiceController_Stop {
            get {
                object obj = ResourceManager.GetObject("NVRServiceController_Stop");
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
