using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// Lists the removable drives with the name their reader reports (its inquiry text through the
    /// reader driver MultiReader.dll, as TALMEVEX.CTGenericLib.DriveInfo.getInquiry reads it).
    /// </summary>
    public class RemovableDriveChk
    {
        [DllImport("MultiReader.dll")]
        private static extern int MR_Open(string drive);
        [DllImport("MultiReader.dll")]
        private static extern int MR_Close(int fileHandle);
        [DllImport("MultiReader.dll")]
        private static extern int MR_GET_Inquiry(int fileHandle, StringBuilder buffer);

        /// <summary>
        /// Adds one "drive letter,device name" entry per removable drive.
        /// </summary>
        public void Check(List<string> driveList)
        {
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.DriveType != DriveType.Removable)
                {
                    continue;
                }
                string letter = drive.Name.Substring(0, 1);
                int handle = MR_Open(letter);
                StringBuilder inquiry = new StringBuilder(63);
                MR_GET_Inquiry(handle, inquiry);
                MR_Close(handle);
                driveList.Add(letter + "," + inquiry.ToString());
            }
        }
    }
}
