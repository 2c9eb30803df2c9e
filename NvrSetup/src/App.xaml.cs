/*
 * Holds the setup client's global state and its lookup of localized strings. The constructor hooks
 * the lifetime events, captures the current culture and the resource manager that GetString uses,
 * and seeds the shared request counter. Startup shows MainPage and reads the "Addr" and "Router"
 * init parameters from the hosting page into the static properties. Other windows later read
 * g_strParam to build request URLs. Unhandled exceptions are marked handled when no debugger is
 * attached and are passed to the browser as a script error.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.Windows.Threading;
using System.Windows.Browser;
using NvrSetup.Resources;
using System.Globalization;
using System.Resources;
using System.Text;

namespace NvrSetup
{
    public partial class App : Application
    {

        public static bool g_bRouter
        {
            get;
            set;
        }

        public static string g_strParam
        {
            get;
            set;
        }

        public static string g_strDefault
        {
            get;
            set;
        }

        public static string g_strRouter
        {
            get;
            set;
        }

        /// <summary>
        /// Shared request counter: each request built from g_strParam increments it and puts it in
        /// the URL, so repeated requests for the same resource use different URLs.
        /// </summary>
        public static int g_nCount
        {
            get;
            set;
        }

        // Multi Language
        public static System.Globalization.CultureInfo m_ci;
        public static System.Resources.ResourceManager m_rm;

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            this.InitializeComponent();

            // Multi Language
            m_ci = System.Globalization.CultureInfo.CurrentCulture;
            m_rm = NvrSetup.Resources.RS.ResourceManager;

            // Next(1, 10000) gives a starting value from 1 to 9999, so a fresh page load does not
            // start from the same counter value as the last one.
            System.Random rnd = new Random();
            g_nCount = rnd.Next(1, 10000);
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new MainPage();

            // The globals are reset on every startup and are not taken from any earlier value.
            g_bRouter = false;
            g_strParam = "";
            g_strDefault = "";
            // Without "Addr" the user is warned and g_strDefault stays empty, so g_strParam is
            // empty and any later request that checks its length has no server to use.
            if (e.InitParams.ContainsKey("Addr"))
                g_strDefault = e.InitParams["Addr"];
            else
                MessageBox.Show(App.GetString("MSG_INVALID_SERVER"));

            g_strRouter = "";
            if (e.InitParams.ContainsKey("Router"))
            {
                g_strRouter = e.InitParams["Router"];

                if ((g_strRouter.Length == 7) && (g_strRouter == "http://"))
                    g_strRouter = "";
            }

            // g_strParam is the base address other windows prepend to request paths, and it starts
            // out as the "Addr" value.
            g_strParam = g_strDefault;
        }

        /// <summary>
        /// Encodes the text as UTF-16, converts those bytes to UTF-8, then decodes the UTF-8 bytes
        /// back into characters, so the result is again an ordinary .NET string.
        /// </summary>
        public string Convert_UTF8(string strText)
        {
            System.Text.Encoding utf8 = System.Text.Encoding.UTF8;
            System.Text.Encoding unicode = System.Text.Encoding.Unicode;

            byte[] unicodeBytes = unicode.GetBytes(strText);
            byte[] utf8Bytes = Encoding.Convert(unicode, utf8, unicodeBytes);

            char[] utf8Chars = new Char[utf8.GetCharCount(utf8Bytes, 0, utf8Bytes.Length)];
            utf8.GetChars(utf8Bytes, 0, utf8Bytes.Length, utf8Chars, 0);
            return new String(utf8Chars);
        }

        private void Application_Exit(object sender, EventArgs e)
        {
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.

            if (!System.Diagnostics.Debugger.IsAttached)
            {
                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                e.Handled = true;
                // The browser report runs later on the dispatcher, after this handler has returned
                // with the exception already marked handled.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    ReportErrorToDOM(e);
                });
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string strErr = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become apostrophes and CRLF becomes the two characters
                // backslash-n, so the text can sit inside the double-quoted JavaScript string
                // literal built below.
                strErr = strErr.Replace('"', '\'').Replace("\r\n", @"\n");

                // Any failure here, for example when the page cannot evaluate script, is swallowed
                // so that reporting cannot raise a second unhandled exception.
                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + strErr + "\");");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Looks the ID up in the resource manager for the culture captured in the constructor, not
        /// the culture in effect at call time.
        /// </summary>
        public static string GetString(string strID)
        {
            return m_rm.GetString(strID, m_ci);
        }
    }
}
