using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace ZENROTIX.TOOL.ezcDBM.Common
{
    /// <summary>
    /// Settings of the tool, read from ..\data\ezcDBM.xml beside the exe folder.
    /// </summary>
    public static class CommonVar
    {
        public const string CONFIG_FILE_NAME = "ezcDBM.xml";

        public static AppConf appConf;

        public static void loadConfig(CCommonLog log)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "data", CONFIG_FILE_NAME);
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    appConf = (AppConf)new XmlSerializer(typeof(AppConf)).Deserialize(fs);
                }
            }
            catch (Exception ex)
            {
                log.LOG_FATAL("loadConfig " + path + " : " + ex.Message);
                throw;
            }
        }
    }

    public class AppConf
    {
        public EzcDBMConf ezcDBM = new EzcDBMConf();
    }

    public class EzcDBMConf
    {
        /// <summary>Message ID of the caption.</summary>
        public int Title;

        /// <summary>One button per entry, in this order.</summary>
        [XmlElement("Plugin")]
        public List<PluginConf> Plugin = new List<PluginConf>();

        public TablesConf Tables = new TablesConf();

        public IndexsConf Indexs = new IndexsConf();
    }

    public class PluginConf
    {
        /// <summary>Message ID of the button text.</summary>
        public int Title;

        /// <summary>Pass levels that show the button; none shows it at every level.</summary>
        [XmlElement("PassLevel")]
        public List<int> PassLevel = new List<int>();

        /// <summary>"Yes" when a finished run asks the launcher for a reboot.</summary>
        public string NeedReboot = string.Empty;

        /// <summary>File of the plug-in assembly in the exe folder.</summary>
        public string Assembly = string.Empty;
    }

    public class TablesConf
    {
        [XmlElement("Table")]
        public List<string> Table = new List<string>();
    }

    public class IndexsConf
    {
        [XmlElement("Index")]
        public List<string> Index = new List<string>();
    }
}
