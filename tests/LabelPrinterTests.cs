extern alias ctl;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;
using ctl::ZENROTIX.Controller.Common;
using ctl::ZENROTIX.Controller.Common.XMLACC;
using ctl::ZENROTIX.Controller.ManageOrder;
using ctl::ZENROTIX.DB.manageOrder;
using Label = ctl::ZENROTIX.Controller.ManageOrder.CLabelPrinterOutput;

namespace Tests
{
    // Issue 23, J9: the order label (016 CLabelPrinterOutput) of an order the booted controller judged, driven in this
    // process as OrderStateMachine.12 drives it at the judge's end (AddLabelPrintInfo, then ExecuteLabelPrint), with
    // Config.xml's Label_Printer_Settings on. The label printer is an installed option (HKLM ...\QSS-32_33\OptionInfo\
    // LabelPrinter) that no test makes: the public calls refuse without it. Behind that check the label goes on as those
    // calls do after it: the order registered with the label-printer library (the LabelPrinterOutput stand-in, loaded
    // here through the controller's dllmap), its label gathered and executed; the stand-in writes the label to stderr.
    [Collection("Booted controller")]
    public class LabelPrinterTests
    {
        readonly BootedController b;

        public LabelPrinterTests(BootedController b)
        {
            this.b = b;
        }

        [DllImport("libc")] static extern int dup(int fd);
        [DllImport("libc")] static extern int dup2(int fd, int to);
        [DllImport("libc")] static extern int close(int fd);

        // What the native code writes to stderr (descriptor 2) while act runs.
        static string Stderr(Action act)
        {
            string file = Path.Combine(TestSupport.NewTempDir(), "stderr");
            using (FileStream f = new FileStream(file, FileMode.Create))
            {
                int saved = dup(2);
                dup2((int)f.SafeFileHandle.DangerousGetHandle(), 2);
                try { act(); }
                finally { dup2(saved, 2); close(saved); }
            }
            return File.ReadAllText(file);
        }

        // A call of the label-printer library as CLabelPrinterOutput declares it (a delegate: Mono on arm64 fails a
        // reflection Invoke of it with the label struct).
        static T Native<T>(string name)
        {
            return (T)(object)Delegate.CreateDelegate(typeof(T), typeof(Label).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static));
        }

        [Fact]
        public void Without_the_option_key_no_label_is_registered_behind_the_check_the_label_names_order_printer_paper_and_prints()
        {
            string name;
            string id = PrintTests.Card(b.Run, "", out name);
            b.Run.WaitLog("ManageOrder", "[" + name + "] OrderState Change [0,0] PROCESSING => COMPLETION", 120);
            ControllerHome.Touch();
            CONFIGXML config = CCommonConfigXml.configXml;
            Label_Printer_Settings settings = new Label_Printer_Settings { m_FIsLabelPrinter = 1 };
            settings.m_VLabel_PrinterName.Add("Label Printer");
            settings.m_VLabel_PaperName.Add("Roll 62");
            List<Label_Printer_Settings> before = config.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings;
            config.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings = new List<Label_Printer_Settings> { settings };
            try
            {
                tOrderData order;
                Assert.True(OrderDataAcc.LoadOrderData(id, out order));
                manageOrderData data = new manageOrderData();
                Label output = new Label(data, CCommonLog.ctrCommonLog);
                Assert.False(output.IsExistRegKeyLabelPrinter());
                Func<string, bool> registered = Native<Func<string, bool>>("IsExistLabelPrintInfo");
                output.AddLabelPrintInfo(ref order);
                Assert.False(registered(id));

                Assert.True(output.IsLabelPrinter(config));
                Assert.Equal(Label.eLPOMErrorCode.LPOM_ERROR_CODE_SUCCESS, Native<Func<string, Label.eLPOMErrorCode>>("AddLabelPrintInfo")(id));
                Assert.True(registered(id));
                PrintCH_Settings channel = new PrintCH_Settings();
                Assert.True(data.selectPrintCH_SettingsToStruct(id, ref channel));
                Label.T_LABEL_PRINT_INFO info;
                output.GetLabelPrintInfo(ref order, config, channel, out info);
                Assert.True(output.IsExecuteLabelPrint(info));
                var execute = Native<Func<string, string, string, Label.T_LABEL_PRINT_INFO, Label.eLPOMErrorCode>>("ExecuteLabelPrint");
                string printed = Stderr(() => Assert.Equal(Label.eLPOMErrorCode.LPOM_ERROR_CODE_SUCCESS, execute(id, output.GetPrinterName(config), output.GetPaperName(config), info)));
                Assert.Equal("LabelPrinterOutput: label of order " + id + " (" + name + ") on Label Printer, paper Roll 62: 8x10 x2\n", printed);
                data.closeDB();
            }
            finally
            {
                config.m_FSystem_Data_Setting.m_FOperator_Selections.m_VLabel_Printer_Settings = before;
            }
        }
    }
}
