using System;
using System.IO;
using System.Reflection;

namespace DrasaVan.Mobile.AppTrial
{
    /// <summary>
    /// Folder and settings file access for the program.
    /// </summary>
    public static class FileDirIO
    {
        /// <summary>
        /// GetAppDir - the folder the program runs from.
        /// </summary>
        public static string GetAppDir()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        public static bool IsFileExists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// GetAppSettingDoc - the text of the settings document that DialpadFm_Load looks for.
        /// </summary>
        public static string GetAppSettingDoc()
        {
            return File.ReadAllText(GetAppDir() + "\\Setting.dat");
        }

        /// <summary>
        /// SetAppSettingDoc - replace the settings document with the given text.
        /// </summary>
        public static void SetAppSettingDoc(string xml)
        {
            File.WriteAllText(GetAppDir() + "\\Setting.dat", xml);
        }
    }
}
