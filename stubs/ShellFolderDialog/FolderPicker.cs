// Stand-in part: the folder picker of the Shell32 folder dialog stand-in (ShellFolderDialog.c runs it for
// SHBrowseForFolder). Arguments: the folder to start on, 1 or 0 for the new-folder button, the title.
// Writes the chosen folder to standard output and exits 0; exits 1 when cancelled.
using System;
using System.Windows.Forms;

namespace ShellFolderDialog
{
    static class FolderPicker
    {
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = args[0];
                dialog.ShowNewFolderButton = args.Length > 1 && args[1] == "1";
                if (args.Length > 2)
                {
                    dialog.Description = args[2];
                }
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return 1;
                }
                Console.Out.Write(dialog.SelectedPath);
                return 0;
            }
        }
    }
}
