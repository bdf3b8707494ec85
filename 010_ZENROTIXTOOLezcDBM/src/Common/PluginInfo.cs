using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ZENROTIX.TOOL.ezcDBM.Plugin;

namespace ZENROTIX.TOOL.ezcDBM.Common
{
    /// <summary>
    /// A plug-in class found in an assembly of the exe folder.
    /// </summary>
    public class PluginInfo
    {
        private readonly string m_location;
        private readonly string m_className;

        private PluginInfo(string location, string className)
        {
            m_location = location;
            m_className = className;
        }

        /// <summary>
        /// One entry per configured plug-in, in configuration order: the public class of its
        /// assembly that implements IPlugin.
        /// </summary>
        public static PluginInfo[] FindPlugins(EzcDBMConf conf)
        {
            List<PluginInfo> plugins = new List<PluginInfo>();
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            foreach (PluginConf plugin in conf.Plugin)
            {
                string location = Path.Combine(folder, plugin.Assembly);
                // LoadFrom keeps the shared DBAccess assembly loaded once, so the messages the
                // exe initialised are the ones the plug-ins read.
                Assembly asm = Assembly.LoadFrom(location);
                Type found = null;
                foreach (Type t in asm.GetExportedTypes())
                {
                    if (t.IsClass && !t.IsAbstract && typeof(IPlugin).IsAssignableFrom(t))
                    {
                        found = t;
                        break;
                    }
                }
                if (found == null)
                {
                    throw new TypeLoadException("no IPlugin class in " + location);
                }
                plugins.Add(new PluginInfo(location, found.FullName));
            }
            return plugins.ToArray();
        }

        public IPlugin CreateInstance()
        {
            return (IPlugin)Assembly.LoadFrom(m_location).CreateInstance(m_className);
        }
    }
}
