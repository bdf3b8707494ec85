extern alias ctl;
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Xunit;
using ctl::ZENROTIX.COMMON.LOG;
using ctl::ZENROTIX.Controller.Common;
using ctl::ZENROTIX.WIN32API;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute { }
}

namespace Tests
{
    // The controller's install as 001_ZENROTIXController/start.sh lays it out (Bin, data copied from
    // 001_ZENROTIXController/data, tmp, common/bkdata), with the HKLM values start.sh writes in a Mono
    // registry of its own (named at the test assembly's start), and the logs frmMain creates. Test
    // classes that run controller code touch ControllerHome first. Enter() makes Bin the working
    // folder, as the controller runs, for the duration of a using block.
    static class ControllerHome
    {
        public static readonly string Repo = RepoRoot();
        public static readonly string Home = TestSupport.NewTempDir();
        public static readonly string Ctl = Path.Combine(Home, "EZ_Controller", "Controller");
        public static readonly string Bin = Path.Combine(Ctl, "Bin");
        public static readonly string Data = Path.Combine(Ctl, "data");

        static string RepoRoot([CallerFilePath] string file = "")
        {
            return Path.GetDirectoryName(Path.GetDirectoryName(file));
        }

        static ControllerHome()
        {
            string part = Path.Combine(Repo, "001_ZENROTIXController");
            foreach (string dir in new[] { Bin, Path.Combine(Ctl, "tmp"), Path.Combine(Home, "common", "ZenrotixHelper", "Tmp") })
            {
                Directory.CreateDirectory(dir);
            }
            Copy(Path.Combine(part, "data"), Data);
            Copy(Path.Combine(part, "data", "common", "bkdata"), Path.Combine(Home, "common", "bkdata"));

            string registry = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            Values(registry, "controller/installinfo", "InstallPath", "string", Path.Combine(Bin, "ZENROTIXController.exe"),
                "IpcName", "string", "Controller_" + Path.GetFileName(Home));
            Values(registry, "installinfo", "InstallPath", "string", Home, "System", "int", "0", "SystemVer", "string", "1.0.0",
                "SystemCheck", "int", "0", "SysParamFilePath", "string", Path.Combine(Data, "SysParam.ini"),
                "LanguagePath", "string", Path.Combine(Data, "Language"), "BackupPath", "string", Path.Combine(Data, "Backup"),
                "SettingPath", "string", Path.Combine(Data, "Settings"));
            Values(registry, "common/zenrotixhelper/installinfo", "InstallPath", "string", Path.Combine(Home, "common", "ZenrotixHelper", "Bin", "ZenrotixHelper.exe"));

            using (Enter())
            {
                // frmMain's constructor: the logs, each from its ini in ..\data.
                CCommonLog.ctrCommonLog = new CTalmevexLogCommon2(Path.GetFullPath("..\\data\\ctrlCommon.ini"));
                CCommonLog.dbLog = new CTalmevexLogCommon2(Path.GetFullPath("..\\data\\database.ini"));
                CCommonLog.opeLog = new CTalmevexLogCommon2(Path.GetFullPath("..\\data\\OperationScreen.ini"));
                CCommonLog.outimagelog = new CTalmevexLogCommon2(Path.GetFullPath("..\\data\\OutDevice.ini"));
                CCommonLog.aqulog = new CTalmevexLogCommon2(Path.GetFullPath("..\\data\\NHFplus.ini"));
                CCommonLog.outimageCreateLog = new CTalmevexLogCommon2(Path.GetFullPath("..\\data\\OutImageCreate.ini"));
                CCommonLog.timerLog = new CTalmevexLogCommon2(Path.GetFullPath("..\\data\\ManageTimer.ini"));
                ReadSettings();
            }
        }

        public static void Touch() { }

        // frmMain_Load's reading of the settings, in its order.
        public static void ReadSettings()
        {
            CCommonEzTalmevexCtrl.readEzTalmevexCtrl();
            CCommonCtrlConfig.readCtrlConfigXml();
            CCommonConfigXml.readConfigXml();
            CCommonConfigXml.UpdateStartEZC();
            CCommonPriceXml.readPriceXml();
            CCommonMediaOutPriceXml.readMediaOutPriceXml();
            CCommonMediaOutConfigXml.readMediaOutConfigXml();
            CCommonMediaOutConfigXml.UpdateStartEZC();
            CCommonPRINTERPROFILEINFOxml.readprinterProfileXml();
            CMessageMan.InitializeMessage();
        }

        public static IDisposable Enter(string dir = null)
        {
            string before = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(dir ?? Bin);
            return new Restore(() => Directory.SetCurrentDirectory(before));
        }

        // Sets a file's text for the duration of a using block; a null text removes the file.
        public static IDisposable Replace(string file, string text)
        {
            byte[] before = File.Exists(file) ? File.ReadAllBytes(file) : null;
            if (text == null) File.Delete(file); else File.WriteAllText(file, text);
            return new Restore(() => { if (before == null) File.Delete(file); else File.WriteAllBytes(file, before); });
        }

        sealed class Restore : IDisposable
        {
            readonly Action undo;
            public Restore(Action undo) { this.undo = undo; }
            public void Dispose() { undo(); }
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
        }

        // A key's values.xml in Mono's registry layout (as start.sh writes it).
        static void Values(string registry, string key, params string[] v)
        {
            string dir = Path.Combine(registry, "LocalMachine", "software", "talnovex", "ez controller", key);
            Directory.CreateDirectory(dir);
            XElement values = new XElement("values");
            for (int i = 0; i < v.Length; i += 3)
            {
                values.Add(new XElement("value", new XAttribute("name", v[i]), new XAttribute("type", v[i + 1]), v[i + 2]));
            }
            values.Save(Path.Combine(dir, "values.xml"));
        }
    }

    // Mono reads MONO_REGISTRY_PATH at the process's first registry access, which any logger of the
    // controller makes: the registry of the test run is named before any test code runs.
    static class TestRegistry
    {
        [ModuleInitializer]
        internal static void Name()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "zrtest-registry-" + Guid.NewGuid().ToString("N")));
        }
    }

    // Issue 8: part 003's settings readers, messages, registry access, activation check and INI access.
    public class CommonTests
    {
        static CommonTests() { ControllerHome.Touch(); }

        static string Shipped(string relative, string element)
        {
            return XDocument.Load(Path.Combine(ControllerHome.Repo, "001_ZENROTIXController", "data", relative)).Root.Descendants(element).First().Value;
        }

        [Fact]
        public void Start_reads_each_setting_file_into_its_class()
        {
            // The shipped price and window settings hold only defaults: the test's copies get values.
            string price = Path.Combine(ControllerHome.Data, "Backup", "Settings", "Price.xml");
            string ez = Path.Combine(ControllerHome.Home, "common", "bkdata", "ez_talmevexCtrl.xml");
            using (ControllerHome.Enter())
            using (ControllerHome.Replace(price, File.ReadAllText(price).Replace("<TaxRate>0</TaxRate>", "<TaxRate>8</TaxRate>")))
            using (ControllerHome.Replace(ez, File.ReadAllText(ez).Replace("<DlgPosLeft>-1</DlgPosLeft>", "<DlgPosLeft>120</DlgPosLeft>")))
            {
                ControllerHome.ReadSettings();

                Assert.Equal(Shipped("ControllerConfig.xml", "ConfigXmlPath"), CCommonCtrlConfig.contConfig.PathReference.ConfigXmlPath);
                Assert.Equal(Shipped("ControllerConfig.xml", "SectionName"), CCommonCtrlConfig.contConfig.DisplaySoftware.SectionName);
                Assert.Equal("ENGLISH", CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[0]);
                Assert.Equal(Shipped("Settings/Config.xml", "Img_Keeping_Drive"), CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive[0]);
                Assert.Equal(8u, CCommonPriceXml.priceXml.m_FStandardPriceSetting.m_FTaxRate);
                Assert.Equal(120, CCommonEzTalmevexCtrl.ezMainCBkData.MainCBkData.DlgPosLeft);
                // The message language of Config.xml picks MSG_ENGLISH.ini.
                Assert.Equal("Cancel", CMessageMan.getMessage(2027));
            }
        }

        [Fact]
        public void Readers_without_their_file_keep_the_defaults_the_code_chooses()
        {
            string price = Path.Combine(ControllerHome.Data, "Backup", "Settings", "Price.xml");
            try
            {
                using (ControllerHome.Enter(TestSupport.NewTempDir()))
                {
                    CCommonCtrlConfig.readCtrlConfigXml();
                }
                Assert.Null(CCommonCtrlConfig.contConfig.PathReference.ConfigXmlPath);
                Assert.Equal(1, CCommonCtrlConfig.contConfig.Debug.TalmevexICorrType);

                CCommonPriceXml.priceXml.m_FStandardPriceSetting.m_FTaxRate = 8;
                using (ControllerHome.Replace(price, null))
                {
                    CCommonPriceXml.readPriceXml();
                }
                Assert.Equal(0u, CCommonPriceXml.priceXml.m_FStandardPriceSetting.m_FTaxRate);
                Assert.Empty(CCommonPriceXml.priceXml.m_VPrintPriceSetting);
            }
            finally
            {
                using (ControllerHome.Enter()) ControllerHome.ReadSettings();
            }
        }

        [Fact]
        public void Messages_follow_the_language_of_Config_xml()
        {
            string lang = Path.Combine(ControllerHome.Data, "Language", "Ez_Controller", "MSG_TESTLANG.ini");
            var msgData = CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data;
            using (ControllerHome.Replace(lang, "[MESSAGE]\r\n2027=\"Abbrechen\"\r\n2040=\"\"\r\n"))
            {
                Assert.Equal("Cancel", CMessageMan.getMessage(2027));
                msgData[0] = "TESTLANG";
                try
                {
                    CMessageMan.InitializeMessage();
                    Assert.Equal("Abbrechen", CMessageMan.getMessage(2027));
                    Assert.Equal("", CMessageMan.getMessage(2040));
                    Assert.Equal("", CMessageMan.getMessage(99999));
                }
                finally
                {
                    msgData[0] = "ENGLISH";
                    CMessageMan.InitializeMessage();
                }
            }
        }

        [Fact]
        public void Registry_access_returns_the_paths_the_registry_holds()
        {
            Assert.Equal(Path.Combine(ControllerHome.Data, "Backup"), CRegAcc.getBackupPath());
            Assert.Equal(Path.Combine(ControllerHome.Data, "Language"), CRegAcc.getLanguagePath());
            Assert.Equal(Path.Combine(ControllerHome.Data, "Backup") + "\\allPrinterInfo.xml", CRegAcc.getAllPrinterInfoPath());
            Assert.Equal("Controller_" + Path.GetFileName(ControllerHome.Home), CRegAcc.getIpcName(eRegAcc_MODULE.CONTROLLER));
            // A module whose key the registry lacks: empty, and the error goes to the common log.
            Assert.Equal("", CRegAcc.getIpcName(eRegAcc_MODULE.PRM));
            using (ControllerHome.Enter())
            {
                CCommonLog.ctrCommonLog.FileOut();
            }
            string log = File.ReadAllText(Directory.GetFiles(ControllerHome.Data, "ctrlCommon_*.log")[0]);
            Assert.Contains("getIpcName() Exception", log);
        }

        [Fact]
        public void Registry_reads_on_several_threads_at_once_each_get_the_path()
        {
            // Under Mono, closing a key drops every open key of its path: a read between another thread's open and
            // close came back empty (a price sheet then lost its printer's paper).
            string expected = Path.Combine(ControllerHome.Data, "Backup") + "\\allPrinterInfo.xml";
            int wrong = 0;
            Thread[] readers = Enumerable.Range(0, 4).Select(_ => new Thread(() =>
            {
                for (int i = 0; i < 500; i++) if (CRegAcc.getAllPrinterInfoPath() != expected) Interlocked.Increment(ref wrong);
            })).ToArray();
            foreach (Thread reader in readers) reader.Start();
            foreach (Thread reader in readers) reader.Join();
            Assert.Equal(0, wrong);
        }

        [Fact]
        public void Activation_check_answers_not_activated()
        {
            string sysParam = Path.Combine(ControllerHome.Data, "SysParam.ini");
            // Product mode (the shipped SysParam.ini).
            DisplaySoft.SetBootMode();
            Assert.True(DisplaySoft.GetBootMode());
            Assert.False(CRegAcc.IsActivate());
            // Display-software mode: activation rests on the registry key, which is absent.
            using (ControllerHome.Replace(sysParam, CCommonCtrlConfig.contConfig.DisplaySoftware.SectionName + "\r\n"))
            {
                DisplaySoft.SetBootMode();
                Assert.False(DisplaySoft.GetBootMode());
                Assert.False(CRegAcc.IsActivate());
            }
            DisplaySoft.SetBootMode();
            Assert.True(DisplaySoft.GetBootMode());
        }

        [Fact]
        public void Ini_reads_follow_the_win32_rules()
        {
            string ini = Path.Combine(TestSupport.NewTempDir(), "a.ini");
            File.WriteAllText(ini, "[Other]\r\nKey=no\r\n[Log]\r\n GEN GUID = \"  abc  \" \r\nnum=12px\r\nhex=0x1F\r\nneg=-1\r\nempty=\r\nword=abc\r\n");
            StringBuilder sb = new StringBuilder(64);

            Assert.Equal(7u, CTalmevexWin32API.GetPrivateProfileString("log", "gen guid", "d", sb, 64, ini));
            Assert.Equal("  abc  ", sb.ToString());
            Assert.Equal(2u, CTalmevexWin32API.GetPrivateProfileString("LOG", "GEN GUID", "d", sb, 3, ini));
            Assert.Equal("  ", sb.ToString());
            Assert.Equal(3u, CTalmevexWin32API.PreGetPrivateProfileString("Log", "missing", "def  ", sb, 64, ini));
            Assert.Equal("def", sb.ToString());
            CTalmevexWin32API.GetPrivateProfileString("Other", "num", "d", sb, 64, ini);
            Assert.Equal("d", sb.ToString());
            CTalmevexWin32API.GetPrivateProfileString("log", "key", "none", sb, 64, ini + ".missing");
            Assert.Equal("none", sb.ToString());

            Assert.Equal(12u, CTalmevexWin32API.GetPrivateProfileInt("Log", "num", 5, ini));
            Assert.Equal(31u, CTalmevexWin32API.GetPrivateProfileInt("Log", "hex", 5, ini));
            Assert.Equal(0xFFFFFFFFu, CTalmevexWin32API.PreGetPrivateProfileInt("Log", "neg", 5, ini));
            Assert.Equal(5u, CTalmevexWin32API.GetPrivateProfileInt("Log", "empty", 5, ini));
            Assert.Equal(0u, CTalmevexWin32API.GetPrivateProfileInt("Log", "word", 5, ini));
            Assert.Equal(5u, CTalmevexWin32API.GetPrivateProfileInt("Log", "missing", 5, ini + ".missing"));
        }

        [Fact]
        public void Ini_writes_create_replace_and_remove_like_win32()
        {
            string ini = Path.Combine(TestSupport.NewTempDir(), "sub.ini");
            StringBuilder sb = new StringBuilder(64);
            Assert.NotEqual(0u, CTalmevexWin32API.WritePrivateProfileString("A", "k1", "v1", ini));
            Assert.NotEqual(0u, CTalmevexWin32API.WritePrivateProfileString("B", "k", "b", ini));
            Assert.NotEqual(0u, CTalmevexWin32API.WritePrivateProfileString("a", "K2", "v2", ini));
            Assert.NotEqual(0u, CTalmevexWin32API.WritePrivateProfileString("A", "k1", "new", ini));
            Assert.Equal(new[] { "[A]", "k1=new", "K2=v2", "[B]", "k=b" }, File.ReadAllLines(ini));

            CTalmevexWin32API.WritePrivateProfileString("A", "k2", null, ini);
            Assert.Equal(7u, CTalmevexWin32API.GetPrivateProfileString("A", "k2", "removed", sb, 64, ini));
            CTalmevexWin32API.WritePrivateProfileString("A", null, null, ini);
            Assert.Equal(new[] { "[B]", "k=b" }, File.ReadAllLines(ini));
        }
    }
}
