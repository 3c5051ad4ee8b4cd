using System.Diagnostics;
using System.IO;
using Act46ApplicationLib.Settings;

namespace Act46WpfApplication.Utility
{
    /// <summary>
    /// Offers a method to compress the configuration folder (optional).
    /// Iif the 7za.exe is not in the executing directory, then the compression is skipped.
    /// </summary>
    public class Backup
    {
        public const string SevenZipExe = "7za.exe";

        /// <summary>
        /// Compress the configuration folder and the given additional files into the given zip-file.
        /// Iif the 7za.exe is not in the executing directory, then the compression is skipped.
        /// </summary>
        /// <param name="zipFilename_">Filename of the zip-file to create</param>
        /// <param name="additionalFiles_">Optional. Additional files that should be included in the backup</param>
        public static string CreateBackupArchive (string zipFilename_, params string[] additionalFiles_)
        {
            if (!File.Exists(SevenZipExe))
            {
                return null;
            }

            string arguments = string.Format("a -ssw \"{0}\" \"{1}\\\"",
                                             zipFilename_,
                                             Act46Settings.ConfigFolder);

            foreach (string additionalFile in additionalFiles_)
            {
                if (null != additionalFile)
                {
                    arguments += " \"" + additionalFile + "\"";
                }
            }

            var startInfo = new ProcessStartInfo(SevenZipExe,
                                                 System.Environment.ExpandEnvironmentVariables(arguments))
                                {
                                    RedirectStandardOutput = true,
                                    UseShellExecute = false,
                                    CreateNoWindow = true
                                };

            using (Process p = Process.Start(startInfo))
            {
                if (p == null)
                {
                    return null;
                }
                
                string text = p.StandardOutput.ReadToEnd();
                return text;
            }
        }
    }
}
