namespace AxXtremeSkinFramework
{
    using XtremeSkinFramework;
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Drawing;
    
    
    /// <summary>
    /// Hosts an ActiveX skinning control inside a Windows Forms container. AxHost creates the COM
    /// object for the class ID below, and each public member forwards to that object once
    /// AttachInterfaces has stored it in ocx. Until then, or if attaching failed, every wrapper
    /// member throws InvalidActiveXStateException instead of calling through.
    /// </summary>
    [DesignTimeVisible(true)]
    [AxHost.ClsidAttribute("{f33f4322-b5fc-433c-843e-6235b42185c3}")]
    public class AxSkinFramework : AxHost
    {
        
        /// <summary>
        /// Typed interface to the live COM object; it is null before AttachInterfaces runs and
        /// stays null if the cast there fails.
        /// </summary>
        private _DSkinFramework ocx;
        
        /// <summary>
        /// Event sink object handed to the COM connection point; it is created in CreateSink and
        /// kept alive for as long as the connection lasts.
        /// </summary>
        private AxSkinFrameworkEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Connection handle from CreateSink, used by DetachSink to disconnect the sink again.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        
        /// <summary>
        /// The string passed to the base constructor is the class ID AxHost uses to create the COM
        /// object, and it must match the ClsidAttribute above.
        /// </summary>
        public AxSkinFramework() : 
                base("f33f4322-b5fc-433c-843e-6235b42185c3")
        {
            // Registers AboutBox with AxHost so the host can offer it as the control's about
            // command.
            SetAboutBoxDelegate(new AboutBoxDelegate(AboutBox));
        }

        /// <summary>
        /// The DesignerSerializationVisibility.Hidden setting keeps the designer from writing this
        /// value into generated code, so it reaches the COM object only when code sets it at run
        /// time.
        /// </summary>
        [DispId(1)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual SkinFrameworkApplyOptions ApplyOptions
        {
            get
            {
                // The null check turns a call made before the COM object exists into a clear
                // AxHost error rather than a NullReferenceException; every member below repeats
                // this guard.
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ApplyOptions", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ApplyOptions;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ApplyOptions", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ApplyOptions = value;
            }
        }
        
        /// <summary>
        /// Passes the flag straight through to the COM object, which keeps the value; nothing is
        /// cached on the .NET side.
        /// </summary>
        [DispId(5)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool AutoApplyNewWindows
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AutoApplyNewWindows", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AutoApplyNewWindows;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AutoApplyNewWindows", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AutoApplyNewWindows = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(10)]
        public virtual bool AutoApplyNewThreads
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AutoApplyNewThreads", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AutoApplyNewThreads;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AutoApplyNewThreads", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AutoApplyNewThreads = value;
            }
        }

        /// <summary>
        /// Returns the COM method's own success flag unchanged, and how the two path arguments are
        /// read is up to the COM object.
        /// </summary>
        public virtual bool LoadSkin(string resourcePath, string iniFileName)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("LoadSkin", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.LoadSkin(resourcePath, iniFileName);
        }

        /// <summary>
        /// Window handles cross the COM boundary as 32-bit ints, so callers holding an IntPtr must
        /// convert it, for example with ToInt32.
        /// </summary>
        public virtual void ApplyWindow(int hWnd)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ApplyWindow", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ApplyWindow(hWnd);
        }

        /// <summary>
        /// Both arguments go to the COM object unchanged, and flags is not checked here.
        /// </summary>
        public virtual void EnableThemeDialogTexture(int hWnd, int flags)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("EnableThemeDialogTexture", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.EnableThemeDialogTexture(hWnd, flags);
        }

        public virtual void RemoveWindow(int hWnd)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RemoveWindow", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.RemoveWindow(hWnd);
        }

        public virtual void RemoveAllWindows()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RemoveAllWindows", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.RemoveAllWindows();
        }

        /// <summary>
        /// Forwards both class names unchanged, so any pairing of the two names is handled entirely
        /// by the COM object.
        /// </summary>
        public virtual void AddWindowClass(string className, string baseClassName)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("AddWindowClass", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AddWindowClass(className, baseClassName);
        }

        public virtual void RemoveWindowClass(string className)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RemoveWindowClass", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.RemoveWindowClass(className);
        }

        /// <summary>
        /// The returned collection is the COM object's own result, passed back without copying or
        /// filtering.
        /// </summary>
        public virtual SkinDescriptions EnumerateSkinDirectory(string path, bool recursive)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("EnumerateSkinDirectory", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.EnumerateSkinDirectory(path, recursive);
        }

        public virtual SkinDescription EnumerateSkinFile(string path)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("EnumerateSkinFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.EnumerateSkinFile(path);
        }

        /// <summary>
        /// The COM call gives back a packed OLE_COLOR as a uint, and AxHost.GetColorFromOleColor
        /// converts it to a System.Drawing.Color, including system-color values.
        /// </summary>
        public virtual Color GetColor(XTPColorManagerColor index)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint oleColor = this.ocx.GetColor(index);
            return AxHost.GetColorFromOleColor(oleColor);
        }

        public virtual void ExcludeModule(string moduleName)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExcludeModule", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ExcludeModule(moduleName);
        }

        /// <summary>
        /// Returns the COM object's schema unchanged, so a caller can pass it to SetWindowTheme for
        /// a single window.
        /// </summary>
        public virtual SkinSchema CreateSchema(string resourcePath, string iniFileName)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("CreateSchema", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.CreateSchema(resourcePath, iniFileName);
        }

        /// <summary>
        /// Applies the given schema to one window handle through the COM object, and the schema is
        /// not checked here.
        /// </summary>
        public virtual void SetWindowTheme(int hWnd, SkinSchema schema)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetWindowTheme", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetWindowTheme(hWnd, schema);
        }

        /// <summary>
        /// Also reached through the delegate set in the constructor, so it obeys the same null
        /// guard as every other member.
        /// </summary>
        public virtual void AboutBox()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AboutBox();
        }

        /// <summary>
        /// AxHost calls this to connect events. Any failure is swallowed, so the control still
        /// works without events, and cookie may then stay null.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxSkinFrameworkEventMulticaster(this);
                // Finds the COM object's connection point for _DSkinFrameworkEvents and subscribes
                // the multicaster to it.
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(_DSkinFrameworkEvents));
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// AxHost calls this to disconnect events. Exceptions are swallowed, and that includes the
        /// one raised when CreateSink never set cookie.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// AxHost calls this after creating the COM object. If the cast fails, the exception is
        /// swallowed and ocx stays null, so later calls fail through the null guard.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                // GetOcx returns the underlying COM object, and the cast asks it for the
                // _DSkinFramework interface.
                this.ocx = ((_DSkinFramework)(this.GetOcx()));
            }
            catch (Exception)
            {
            }
        }
    }
    
    /// <summary>
    /// ClassInterfaceType.None exposes this sink to COM only through the event interface it
    /// implements, not through a generated class interface.
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class AxSkinFrameworkEventMulticaster : _DSkinFrameworkEvents
    {
        
        /// <summary>
        /// Reference back to the owning wrapper control, taken once in the constructor.
        /// </summary>
        private AxSkinFramework parent;
        
        public AxSkinFrameworkEventMulticaster(AxSkinFramework parent)
        {
            this.parent = parent;
        }
    }
}
