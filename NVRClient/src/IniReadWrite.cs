/*
 * Reads and writes single key values in an INI file through the Windows kernel32 private-profile
 * functions; both methods do nothing when the file is absent.
 */
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace NVRClient
{
    public class IniReadWrite
    {
        [DllImport("kernel32.dll")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filepath);
        [DllImport("kernel32.dll")]
        private static extern int WritePrivateProfileString(string section, string key, string val, string filepath);

        public static string GetIniValue(string Section, string Key, string iniPath)
        {
            if (!File.Exists(iniPath)) return null;
            // A missing key comes back as an empty string, while null means only that the file is
            // missing. Values longer than the 255-character buffer come back truncated.
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(Section, Key, "", temp, 255, iniPath);
            return temp.ToString();
        }

        public static void SetIniValue(string Section, string Key, string Value, string iniPath)
        {
            // The write is skipped when the file does not exist, so no file is created and no
            // error is raised.
            if (!File.Exists(iniPath)) return;
            WritePrivateProfileString(Section, Key, Value, iniPath);
        }
    }
}
