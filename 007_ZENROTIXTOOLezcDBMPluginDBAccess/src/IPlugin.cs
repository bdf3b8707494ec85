using System.Collections.Generic;

namespace ZENROTIX.TOOL.ezcDBM.Plugin
{
    /// <summary>
    /// One function of the database maintenance tool, started from its button on the menu.
    /// dbList and idxList are the configured tables and indexes; the result tells the menu what
    /// to show (0 done, 1 and 2 nothing, 3 error, 4 backup space short).
    /// </summary>
    public interface IPlugin
    {
        int Run(List<string> dbList, List<string> idxList, object data);
    }
}
