using System;
using System.Windows.Forms;

namespace ZENROTIX.TOOL.ezcDBM
{
    static class Program
    {
        /// <summary>
        /// Exit code handed back to the launcher: 0 no reboot, 1 reboot, 2 reboot for plug-in 43201.
        /// </summary>
        public static int m_ExitCode;

        /// <summary>
        /// Shows the menu; /L=language and /P=pass level are read by frmMain from the command line.
        /// </summary>
        [STAThread]
        static int Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
            return m_ExitCode;
        }
    }
}
