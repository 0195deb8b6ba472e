/*
 * Finds a template file through per-user registry values and opens it. The path comes from the
 * "TemplatePath" value. If that value is null or empty, it becomes the "Path" value with
 * "ExcelPlanTemp.xlt" appended. A missing file or a launch error is reported in a message box
 * instead of ending in an exception.
 */
using System;
using System.IO;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace exceladdinshotcut {
    internal static class exceladdinshotcut {
        [STAThread]
        public static void Main() {
            string templatepath = GetRegistValue("TemplatePath");
            FileInfo fileinfo;
            string path = GetRegistValue("Path");

            string t0 = templatepath;
            if (t0 == null) {
                // Plain concatenation, so "Path" must end with a separator: "C:\App\" gives
                // "C:\App\ExcelPlanTemp.xlt". A null Path leaves a relative name, resolved against
                // the current directory.
                templatepath = path + @"ExcelPlanTemp.xlt";
            } else {
                if (t0 == "") {
                    templatepath = path + @"ExcelPlanTemp.xlt";
                }
            }

            fileinfo = new FileInfo(templatepath);
            if (fileinfo.Exists) {
                try {
                    // Errors thrown while starting the file are caught and their message is shown.
                    System.Diagnostics.Process.Start(templatepath);
                } catch (Exception ex) {
                    Interaction.MsgBox(ex.Message, MsgBoxStyle.OkOnly, null);
                }
            } else {
                Interaction.MsgBox("模板文件不存在!", MsgBoxStyle.OkOnly, "");
            }
        }

        /// <summary>
        /// Walks two nested subkeys of HKEY_CURRENT_USER, creating each one that is absent, and
        /// returns the named value converted to a string.
        /// </summary>
        private static string GetRegistValue(string refname) {
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser;
            // Opening and creating the keys writable means a first run leaves the
            // MINOLOR\ExcelPlanAddin key in place, so reads return null instead of throwing.
            Microsoft.Win32.RegistryKey rk2 = rk.OpenSubKey(@"Software\MINOLOR", true);
            if (rk2 == null) rk2 = rk.CreateSubKey(@"Software\MINOLOR");
            rk = rk2;
            rk2 = rk2.OpenSubKey("ExcelPlanAddin", true);
            if (rk2 == null) rk2 = rk.CreateSubKey("ExcelPlanAddin");
            // The child key is closed before its parent, and the value is read first.
            string value = Conversions.ToString(rk2.GetValue(refname));
            rk2.Close();
            rk.Close();
            return value;
        }
    }
}
