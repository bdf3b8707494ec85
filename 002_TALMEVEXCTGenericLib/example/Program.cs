using System;

namespace TALMEVEX.CTGenericLib.Example
{
    // Lists the drives with their type code and letter, and the reader's inquiry text of each.
    class Program
    {
        static void Main()
        {
            DriveInfo drives = new DriveInfo();
            drives.executionReadDriveInfo();
            for (short i = 0; i < drives.getDriveListLength(); i++)
            {
                Console.WriteLine("{0} type {1} {2}", drives.getDriveletter(i), drives.getDriveType(i), drives.getInquiry(i));
            }
        }
    }
}
