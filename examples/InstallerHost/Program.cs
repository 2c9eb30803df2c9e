using System;
using System.Collections;
using System.Configuration.Install;
using RunAfterInstall;

namespace InstallerHost
{
    /// <summary>
    /// Plays Windows Installer's part for the custom action: the Context is built from
    /// destDir=... and sourcedir=... arguments, then Install and Commit run with one saved state,
    /// or Uninstall runs when /u is given. The parameters are put into Context.Parameters one by
    /// one, because Mono's InstallContext(null, args) lower-cases the values (paths included).
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            bool uninstall = Array.IndexOf(args, "/u") >= 0;

            Installer1 installer = new Installer1();
            installer.Context = new InstallContext();
            foreach (string arg in args)
            {
                int eq = arg.IndexOf('=');
                if (eq > 0)
                {
                    installer.Context.Parameters[arg.Substring(0, eq).TrimStart('/')] = arg.Substring(eq + 1);
                }
            }
            try
            {
                if (uninstall)
                {
                    installer.Uninstall(null);
                    Console.WriteLine("Uninstall done");
                }
                else
                {
                    IDictionary savedState = new Hashtable();
                    installer.Install(savedState);
                    Console.WriteLine("Install done");
                    installer.Commit(savedState);
                    Console.WriteLine("Commit done");
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                return 1;
            }
            return 0;
        }
    }
}
