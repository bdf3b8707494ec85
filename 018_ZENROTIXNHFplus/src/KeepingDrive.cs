using System;
using System.Collections.Generic;
using System.IO;

namespace ZENROTIX.NHFplus
{
    /// <summary>
    /// Where the keeping drive of the settings (Img_Keeping_Drive, e.g. "D:") lies on this machine.
    /// Under Windows a drive is itself. Under Mono on Linux there are no drive letters: drive X: is the
    /// directory named by the environment variable ZENROTIX_DRIVE_X (e.g. ZENROTIX_DRIVE_D=/srv/lab/D),
    /// a fixed drive while that directory exists; without the variable the drive is absent. A path keeps
    /// its part after the drive: "D:\App\NHF_Plus" lies at $ZENROTIX_DRIVE_D/App/NHF_Plus.
    /// </summary>
    public static class KeepingDrive
    {
        private const string DRIVE_VARIABLE = "ZENROTIX_DRIVE_";
        private static readonly bool s_hasDriveLetters = Path.DirectorySeparatorChar == '\\';

        /// <summary>
        /// Under Mono, the directory of the drive whose letter starts <paramref name="drive"/>, or null
        /// when the drive is absent.
        /// </summary>
        private static string GetDirectory(string drive)
        {
            string dir = Environment.GetEnvironmentVariable(DRIVE_VARIABLE + char.ToUpper(drive[0]));
            return (string.IsNullOrEmpty(dir) || !Directory.Exists(dir)) ? null : dir.TrimEnd('/');
        }

        /// <summary>
        /// The logical drives as "X:" and the separator, like Directory.GetLogicalDrives() under Windows.
        /// </summary>
        public static string[] GetLogicalDrives()
        {
            if (s_hasDriveLetters)
            {
                return Directory.GetLogicalDrives();
            }
            List<string> drives = new List<string>();
            for (char letter = 'A'; letter <= 'Z'; letter++)
            {
                if (GetDirectory(letter + ":") != null)
                {
                    drives.Add(letter + ":" + Path.DirectorySeparatorChar);
                }
            }
            return drives.ToArray();
        }

        /// <summary>
        /// Whether <paramref name="driveRoot"/> ("D:" and the separator, as configured) is a fixed drive.
        /// </summary>
        public static bool IsFixed(string driveRoot)
        {
            if (!s_hasDriveLetters)
            {
                return Array.IndexOf(GetLogicalDrives(), driveRoot) >= 0;
            }
            foreach (DriveInfo driveInfo in DriveInfo.GetDrives())
            {
                if (driveInfo.Name.ToUpper() == driveRoot)
                {
                    return driveInfo.DriveType == DriveType.Fixed;
                }
            }
            return false;
        }

        /// <summary>
        /// <paramref name="path"/>, without a drive letter of its own, on the keeping drive: "D:" and
        /// "C:\App\NHF_Plus" (or "/App\NHF_Plus") give "D:\App\NHF_Plus", under Mono
        /// $ZENROTIX_DRIVE_D/App/NHF_Plus. An absent drive leaves the Windows form.
        /// </summary>
        public static string PathOn(string drive, string path)
        {
            if (path.Length >= 2 && path[1] == ':')
            {
                path = path.Substring(2);
            }
            string dir = s_hasDriveLetters ? null : GetDirectory(drive);
            if (dir == null)
            {
                return drive.Substring(0, 2) + path;
            }
            return dir + path.Replace('\\', '/');
        }

        /// <summary>
        /// The root of the drive that <paramref name="path"/> lies on: Directory.GetDirectoryRoot, or under
        /// Mono the directory of the drive that holds the path.
        /// </summary>
        public static string GetRoot(string path)
        {
            if (!s_hasDriveLetters)
            {
                foreach (string drive in GetLogicalDrives())
                {
                    string dir = GetDirectory(drive);
                    if (path == dir || path.StartsWith(dir + "/"))
                    {
                        return dir;
                    }
                }
            }
            return Directory.GetDirectoryRoot(path);
        }
    }
}
