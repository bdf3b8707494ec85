namespace AMNameSpace
{
    using System.Drawing.Design;

    /// <summary>
    /// Design-time editor named by FolderBrowserDialogEx.Flags ([Editor]); it only serves the
    /// forms designer, which has nothing to edit at run time, so the default editing applies.
    /// </summary>
    public class FlagsEditor : UITypeEditor
    {
    }
}
