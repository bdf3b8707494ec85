using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageOrder;
using ZENROTIX.Controller.OperationScreen;
using ZENROTIX.Controller.ShortCut;

namespace ControllerBoot
{
    // Test helper: the ZENROTIX controller booted behind its licence check. It prepares as frmMain's constructor
    // and frmMain_Load do before the boot branch (working folder, logs, settings, messages, boot mode), then does
    // what frmMain.bootOperation does after the check (operation screen, splash, MainControl, shortcut hook), and
    // ends as frmMain does when MainControl reports the controller ended (timEndCheck_Tick, frmMain_FormClosed).
    // Exit code 0, or 2 when SysParam.ini asks for display-software mode (this boots product mode only).
    static class Program
    {
        [STAThread]
        static int Main()
        {
            Application.ThreadException += delegate (object sender, System.Threading.ThreadExceptionEventArgs e)
            {
                Console.Error.WriteLine("ThreadException: " + e.Exception);
            };

            frmMain host = new frmMain();

            CCommonEzTalmevexCtrl.readEzTalmevexCtrl();
            CCommonCtrlConfig.readCtrlConfigXml();
            Directory.CreateDirectory(Path.GetFullPath(@"..\logData"));
            CCommonConfigXml.readConfigXml();
            CCommonConfigXml.UpdateStartEZC();
            CCommonPriceXml.readPriceXml();
            CCommonMediaOutPriceXml.readMediaOutPriceXml();
            CCommonMediaOutConfigXml.readMediaOutConfigXml();
            CCommonMediaOutConfigXml.UpdateStartEZC();
            CCommonPRINTERPROFILEINFOxml.readprinterProfileXml();
            object imageQuality = typeof(frmMain).GetMethod("GetImageQualityList", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(host, null);
            CCommonImageQualityConfig.Judge((CCommonImageQualityConfig.CImgQlInf)(ZENROTIX.Controller.Common.XMLACC.ImgQlInf)imageQuality);
            CMessageMan.InitializeMessage();
            DisplaySoft.SetBootMode();
            if (!DisplaySoft.GetBootMode())
            {
                return 2;
            }
            RunningMode.CheckOptionInstalled_PaperLengthLimit();

            proOperationFrm proOpeFrm = new proOperationFrm(frmMain.m_QueueBuffer, frmMain.m_opeScrnVal);
            proOpeFrm.Show();
            proOpeFrm.Visible = false;
            frmSplashScreen splashFrm = new frmSplashScreen();
            splashFrm.Show();
            new MainControl(proOpeFrm, frmMain.m_QueueBuffer, frmMain.m_opeScrnVal, splashFrm);
            CShortCutCtrl scCtrl = new CShortCutCtrl(frmMain.m_opeScrnVal, proOpeFrm, frmMain.m_QueueBuffer,
                new CShortCutCtrl.IsOrderUppedDelegate(OrderDataAcc.IsOrderUpped));
            scCtrl.StartHook();

            Timer endCheck = new Timer();
            endCheck.Interval = 1000;
            endCheck.Tick += delegate
            {
                if (MainControl.checkMainControllEndFlg())
                {
                    Application.ExitThread();
                }
            };
            endCheck.Start();
            Application.Run();

            scCtrl.StopHook();
            splashFrm.Dispose();
            proOpeFrm.Close();
            foreach (CTalmevexLogCommon2 log in new[] { CCommonLog.dbLog, CCommonLog.ctrCommonLog, CCommonLog.opeLog, CCommonLog.outimagelog,
                                                        CCommonLog.aqulog, CCommonLog.outimageCreateLog, CCommonLog.timerLog })
            {
                log.FileOut();
            }
            return 0;
        }
    }
}
