/*
 * Declares an empty class that holds no state and has only a parameterless constructor.
 */
namespace ZENROTIX.TOOL.ezcDBM.Plugin.Dialog
{
    public class DialogPlaceholder
    {
        public DialogPlaceholder()
        {
        }
    }
}
