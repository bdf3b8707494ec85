/*
 * Reports whether the process configured for the linked click application is running. It takes the
 * executable path from CRegAcc, strips the folder and extension, and asks the OS for processes of
 * that name. Any exception, such as a failure reading the path, is logged with its stack trace,
 * and the method then answers false.
 */
using System;

using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using System.Diagnostics;
using System.IO;


namespace ZENROTIX.Controller.Common
{
    public class CClickApp
    {
        public CClickApp() 
        {
        }


        public static bool IsClickAppStarted()
        {
            bool bStarted = false;
            String strPath = string.Empty;
            try
            {
                strPath = CRegAcc.getClickAppPath();

                Process[] NfjInfo = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(strPath));
                // One or more matching processes count as started; zero is only logged as a flow
                // event.
                if (NfjInfo.Length >= 1)
                {
                    bStarted = true;
                }
                else
                {
                    CCommonLog.ctrCommonLog.LogToMemory(LogData.eLogLevel.TIS_FUNC_FLOW, @"[EZiS_Click]  Click連携アプリが起動していない");
                }
            }
            catch (Exception e)
            {
                CCommonLog.ctrCommonLog.LogToMemory(LogData.eLogLevel.TIS_FUNC_ERR, "EXCEPTION  IsClickAppStarted()");
                CCommonLog.ctrCommonLog.LogToMemory(LogData.eLogLevel.TIS_FUNC_ERR, e.Message);
                CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
            }

            return bStarted;
        }
    }
}
