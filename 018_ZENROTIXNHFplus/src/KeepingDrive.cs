using System;
using System.IO;

namespace ZENROTIX.NHFplus
{
    /// <summary>
    /// Where the keeping drive of the settings (Img_Keeping_Drive) lies on this machine. Under Windows a
    /// drive is itself ("D:"). Under Mono on Linux there are no drive letters: drive X: is the directory
    /// named by the environment variable ZENROTIX_DRIVE_X (e.g. ZENROTIX_DRIVE_D=/srv/lab/D), and a keeping
    /// drive written as a directory (such as "..") is that directory, relative to the current directory.
    /// A drive is present, and fixed, while its directory exists. A path keeps its part after the drive:
    /// "D:\App\NHF_Plus" lies at $ZENROTIX_DRIVE_D/App/NHF_Plus.
    /// </summary>
    public static class KeepingDrive
    {
        private const string DRIVE_VARIABLE = "ZENROTIX_DRIVE_";
        private static readonly bool s_hasDriveLetters = Path.DirectorySeparatorChar == '\\';

        /// <summary>
        /// Under Mono, the directory of <paramref name="drive"/> ("D:", "D:/" or a directory), or null
        /// when it is absent.
        /// </summary>
        private static string GetDirectory(string drive)
        {
            string dir = drive.TrimEnd('/');
            if (dir.Length == 2 && dir[1] == ':')
            {
                dir = Environment.GetEnvironmentVariable(DRIVE_VARIABLE + char.ToUpper(dir[0]));
            }
            return (string.IsNullOrEmpty(dir) || !Directory.Exists(dir)) ? null : dir.TrimEnd('/');
        }

        /// <summary>
        /// Whether <paramref name="drive"/> ("D:") is among the logical drives.
        /// </summary>
        public static bool Exists(string drive)
        {
            if (!s_hasDriveLetters)
            {
                return GetDirectory(drive) != null;
            }
            foreach (string logicalDrive in Directory.GetLogicalDrives())
            {
                if (drive + Path.DirectorySeparatorChar == logicalDrive.ToUpper())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Whether <paramref name="driveRoot"/> ("D:" and the separator, as configured) is a fixed drive.
        /// </summary>
        public static bool IsFixed(string driveRoot)
        {
            if (!s_hasDriveLetters)
            {
                return GetDirectory(driveRoot) != null;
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
        /// $ZENROTIX_DRIVE_D/App/NHF_Plus. An absent drive leaves the path as Windows writes it.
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
                return drive + path;
            }
            return dir + path.Replace('\\', '/');
        }

        /// <summary>
        /// The root of the drive that <paramref name="path"/> lies on: Directory.GetDirectoryRoot, or under
        /// Mono the directory of the lettered drive that holds the path.
        /// </summary>
        public static string GetRoot(string path)
        {
            if (!s_hasDriveLetters)
            {
                for (char letter = 'A'; letter <= 'Z'; letter++)
                {
                    string dir = GetDirectory(letter + ":");
                    if (dir != null && (path == dir || path.StartsWith(dir + "/")))
                    {
                        return dir;
                    }
                }
            }
            return Directory.GetDirectoryRoot(path);
        }
    }
}
