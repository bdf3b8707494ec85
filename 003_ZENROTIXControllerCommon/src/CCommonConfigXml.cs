/*
 * Loads Config.xml into the static configXml field and answers the rest of the controller from it.
 * readConfigXml must run before any other method here, since each of them reads configXml. The
 * folder helpers build image paths on the first configured keeping drive, and create those folders
 * only when that drive is fixed. UpdateStartEZC runs at startup when StartSetup.ini exists. It
 * copies the language choice and the detected CD/DVD and card-reader drives into the input media
 * entries through SetInputMediaSetting, and saves Config.xml only if something changed. It also
 * leaves the chosen CD and DVD letters in m_CD_drive and m_DVD_drive for
 * CCommonMediaOutConfigXml.UpdateStartEZC to read.
 */
using System;
using System.IO;
using System.Collections.Generic;

using ZENROTIX.IPC;
using ZENROTIX.WIN32API;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.NHFplus;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// Common_Configクラス
    /// </summary>
    public class CCommonConfigXml
    {

        #region パブリック変数

        /// <summary>
        /// Configクラス
        /// </summary>
        static public CONFIGXML configXml;

        /// <summary>Indexes into System_Settings.Msg_Data (0: the language name).</summary>
        public enum TYPE_MESSAGEID
        {
            LANGUAGE = 0,
        }

        /// <summary>Print types of an order (Printtype), the values of ePrintCategory.</summary>
        public enum PrintType : uint
        {
            Normal = (uint)ePrintCategory.NORMAL,
            EditPrint = (uint)ePrintCategory.EDIT,
            PackagePrint = (uint)ePrintCategory.PACKAGE,
            AlbumPrint = (uint)ePrintCategory.ALBUM,
            UnNormal = (uint)ePrintCategory.LONG,
            EZLab = (uint)ePrintCategory.SPC,
        }

        /// <summary>Print_Info.Print_Kind of a copy print, handled like a test print (1).</summary>
        public enum Print_Kind : uint
        {
            Duplicate = 1,
        }

        /// <summary>Values of Order_Control/Order_Priority (getOrderPriority) for express orders.</summary>
        public static class OrderPriority
        {
            public const uint IGNORE_PANIC = 0;
            public const uint UNIQUE_ORDER_PANIC_A1 = 1;
            public const uint UNIQUE_ORDER_PANIC_A2 = 2;
        }

        /// <summary>
        /// Results of deleting a finished order's images for disk space: 0 deleted, 1 no finished
        /// order left, 2 every remaining order is held.
        /// </summary>
        public enum eDevelopedOrderDelRet
        {
            SUCCESS = 0,
            NOT_FIND_DEVLOPED = 1,
        }

        /// <summary>
        /// Single drive letters without the colon, for example "E" taken from "E:". UpdateStartEZC
        /// resets both to empty, and they stay empty when no matching input media entry took the
        /// drive. They are null until UpdateStartEZC has run.
        /// </summary>
        public static string m_CD_drive;
        public static string m_DVD_drive;

        #endregion

        /// <summary>
        /// コンフィグファイル（Config.xml）取得メソッド
        /// </summary>
        static public void readConfigXml()
        {
            // A failed read waits 500 ms and tries again. The loop ends after the attempt made
            // with retTime 10, so there are at most eleven reads, about 5.5 s of waiting. After
            // that the method returns without any error signal.
            int retTime = 0;

            //ConfigXml取得
            do
            {
                if (XmlAccess.XMLFile2Struct(CCommonCtrlConfig.contConfig.PathReference.ConfigXmlPath, out configXml))
                {
                    break;
                }
                else
                {
                    System.Threading.Thread.Sleep(500);
                    retTime++;
                }
            } while (retTime <= 10);
        }

        /// <summary>
        /// 全体画像格納フォルダ取得メソッド
        /// </summary>
        /// <returns>全体画像格納フォルダ</returns>
        static public string getFullScanImageFolderPath()
        {
            // getImageFolderPath has already created the parent folder on a fixed drive, so the
            // Tmp subfolder is created here under the same rule. On a drive that isn't fixed, the
            // path is returned without creating anything.
            string imgFolder = getImageFolderPath() + "\\Tmp";
            try
            {
                //指定フォルダパスを使用するべきか判定
                bool useVImgKD = false;
                string VKeep_Drive_Path = configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive[0] + System.IO.Path.DirectorySeparatorChar;

                useVImgKD = KeepingDrive.IsFixed(VKeep_Drive_Path);
                if (useVImgKD)
                {
                    if (!Directory.Exists(imgFolder))
                    {
                        Directory.CreateDirectory(imgFolder);
                    }
                }
            }
            catch (System.Exception Err)
            {
                CCommonLog.ctrCommonLog.LogToMemory((uint)eLogKind.REPORT_LOG, "getImageFolderPath() : " + Err.Message + " : " + Err.GetType().ToString());
            }
            return imgFolder;
        }

        /// <summary>
        /// 画像格納フォルダ取得メソッド
        /// </summary>
        /// <returns>画像格納フォルダ</returns>
        static public string getImageFolderPath()
        {
            // The folder name is appended to the first configured keeping drive; an empty drive
            // list throws before the try block.
            // KeepingDrive places the drive where it lies on this machine (018).
            string imgFolder = KeepingDrive.PathOn(configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive[0], "\\EZController_Orders");
            try
            {
                //指定フォルダパスを使用するべきか判定
                bool useVImgKD = false;
                string VKeep_Drive_Path = configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive[0] + System.IO.Path.DirectorySeparatorChar;

                // The folder is created only when the keeping drive is fixed. Any exception, such
                // as a failed creation, is logged, and the path is still returned, so callers
                // can't tell whether the folder exists.
                useVImgKD = KeepingDrive.IsFixed(VKeep_Drive_Path);
                if (useVImgKD)
                {
                    if (!Directory.Exists(imgFolder))
                    {
                        Directory.CreateDirectory(imgFolder);
                    }
                }
            }
            catch (System.Exception Err)
            {
                CCommonLog.ctrCommonLog.LogToMemory((uint)eLogKind.REPORT_LOG, "getImageFolderPath() : " + Err.Message + " : " + Err.GetType().ToString());
            }
            return imgFolder;
        }

        /// <summary>
        ///    controller mediaモードか判定
        /// </summary>
        static public Boolean IsControllerMediaMode()
        {

            // Returns true only in EZLab mode when the first EZLab setting's first media-out type
            // equals Controller (0). If either list is empty, the method returns false rather than
            // indexing past the end.
            Boolean bret = false;

            //EZlabモードかをチェック
            if (RunningMode.IsEZLabMode())
            {
                // controller mediaモードかチェック
                // ※この時点ではEZLab子のconfig.xmlが更新されていないので
                //   親と同じconfig.xmlを参照し判定する。
                if ((configXml.m_VEZLab_Settings.Count > 0) && (configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VsMakeMediaOutType.Count > 0))
                {
                    if (configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VsMakeMediaOutType[0] == (uint)MakeMediaOutType.Controller)
                    {
                        bret = true;
                    }
                }
            }
            return bret;
        }

        /// <summary>
        /// Numbered from 0, so after the uint cast Controller matches a stored 0 and EZLab a stored
        /// 1.
        /// </summary>
        private enum MakeMediaOutType
        {
            Controller,
            EZLab
        }



        /// <summary>
        /// 優先メソッド
        /// </summary>
        /// <returns></returns>
        static public uint getOrderPriority()
        {
            return configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FOrder_Priority;
        }

        /// <summary>
        /// 配分枚数単位メソッド
        /// </summary>
        /// <returns></returns>
        static public uint getDistributionUnit()
        {
            return configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FDistribution_Unit;
        }

        /// <summary>
        /// EZC起動時のデバイスチェック
        /// </summary>
        static public void UpdateStartEZC()
        {
            // Every branch that changes configXml sets this flag, and Config.xml is written back
            // only when it is true.
            Boolean bModify = false;
            // Cleared first so that a drive letter from an earlier call can't survive when the
            // device is no longer found.
            m_CD_drive = String.Empty;
            m_DVD_drive = String.Empty;

            // This applies only in plan setting 1 with the first PlanB value 1, and only when the
            // all-printer info file named in the first printer setting doesn't exist. That path is
            // then replaced with the one read through CRegAcc.
            if ((configXml.m_FSystem_Settings.m_FPlan_Setting == 1) && (configXml.m_FSystem_Settings.m_VPlanB_Setting.Count > 0) && (configXml.m_FSystem_Settings.m_VPlanB_Setting[0] == 1)
             && (File.Exists(configXml.m_VPrinters_Settings[0].m_VAllPrinterInfoXml_Path[0]) == false))
            {
                // Default_C_TABが作成されていない場合は、RG0Dに記録されているAllPritnerVarをConfig.xmlに設定
                string paramStr = CRegAcc.getAllPrinterInfoPath();
                configXml.m_VPrinters_Settings[0].m_VAllPrinterInfoXml_Path[0] = paramStr;
                bModify = true;
            }

            // Language and device detection below run only when this ini exists. Without it, only
            // the printer info path above can change.
            string strPath = @"C:\Talnovex\StartSetup.ini";

            if (File.Exists(strPath))
            {
                //言語設定取得（0:英語、etc:日本語）
                uint startLang = CTalmevexWin32API.GetPrivateProfileInt("Config", "Lang", 0, strPath);
                // A nonzero Lang value switches both the message and help language to JAPANESE. A
                // value of 0 or a missing key (default 0) leaves the language as it is.
                if ((startLang != 0) && (configXml.m_FSystem_Settings.m_VMsg_Data.Count > 0))
                {
                    configXml.m_FSystem_Settings.m_VMsg_Data[0] = "JAPANESE";
                    configXml.m_FSystem_Settings.m_VMsg_Help_Data[0] = "JAPANESE";
                    bModify = true;
                }

                try
                {
                    // WMI query over Win32_CDROMDrive in root\cimv2. Name identifies the device
                    // type and Drive gives its letter.
                    using (System.Management.ManagementObjectSearcher searcher =
                        new System.Management.ManagementObjectSearcher())
                    {
                        searcher.Scope.Path.Path = @"\root\cimv2";
                        searcher.Query.QueryString = @"SELECT * FROM Win32_CDROMDrive";
                        foreach (System.Management.ManagementObject QueryObj in searcher.Get())
                        {
                            string devName = QueryObj["Name"].ToString();
                            // Remove(1) keeps only the first character, so a Drive value of "E:"
                            // becomes "E".
                            string drvName = QueryObj["Drive"].ToString().Remove(1);
                            CCommonLog.ctrCommonLog.LogToMemory((uint)eLogKind.REPORT_LOG, "CD_Drive:(" + drvName + ")" + devName);
                            // The CD and DVD tests are independent. A device whose name contains
                            // both strings is offered to both the CDROM and the DVD entry.
                            if (devName.Contains("CD"))
                            {
                                if (SetInputMediaSetting((uint)CCommonCtrlConfig.MediaCHSID.CDROM, drvName))
                                {
                                    m_CD_drive = drvName;
                                    bModify = true;
                                }
                            }
                            if (devName.Contains("DVD"))
                            {
                                if (SetInputMediaSetting((uint)CCommonCtrlConfig.MediaCHSID.DVD, drvName))
                                {
                                    m_DVD_drive = drvName;
                                    bModify = true;
                                }
                            }
                            // The search stops as soon as both letters are set. With several
                            // drives, the first one accepted for each type wins.
                            if ((m_CD_drive.Length > 0) && (m_DVD_drive.Length > 0))
                            {
                                break;
                            }
                        }
                        // With only a DVD drive, the CDROM entry is pointed at the DVD drive too,
                        // and m_CD_drive takes the same letter.
                        if ((m_CD_drive.Length == 0) && (m_DVD_drive.Length > 0))
                        {
                            // DVDしかない場合は、CDのFrom／ToをDVDに変更
                            m_CD_drive = m_DVD_drive;
                            SetInputMediaSetting((uint)CCommonCtrlConfig.MediaCHSID.CDROM, m_CD_drive);
                        }
                    }

                    //リムーバブルの列挙
                    List<string> device_drive_list = new List<string>();
                    // Check fills the list with strings shaped "drive,deviceName", which are split
                    // below at the first two comma fields.
                    RemovableDriveChk drv = new RemovableDriveChk();
                    drv.Check(device_drive_list);

                    for (int i = 0; i < device_drive_list.Count; i++)
                    {
                        string[] strName = device_drive_list[i].Split(',');
                        string devName = strName[1];
                        string drvName = strName[0];
                        CCommonLog.ctrCommonLog.LogToMemory((uint)eLogKind.REPORT_LOG, "Rem_Drive:(" + drvName + ")" + devName);
                        if (devName.Contains("CF"))
                        {
                            if (SetInputMediaSetting((uint)CCommonCtrlConfig.MediaCHSID.Compact, drvName))
                            {
                                bModify = true;
                            }

                        }
                        if (devName.Contains("SM"))
                        {
                            if (SetInputMediaSetting((uint)CCommonCtrlConfig.MediaCHSID.SmartMedia, drvName))
                            {
                                bModify = true;
                            }
                        }
                        // A name containing both SD and MS matches neither branch. A plain SD
                        // reader is written to the SD, SDHC and SDXC entries alike, and a plain MS
                        // reader to both the MS and MSDuo entries.
                        if ((devName.Contains("SD")) && (devName.Contains("MS") == false))
                        {
                            if (SetInputMediaSetting((uint)CCommonCtrlConfig.MediaCHSID.SD, drvName))
                            {
                                bModify = true;
                            }
                            if (SetInputMediaSetting((uint)CCommonCtrlConfig.MediaCHSID.SDHC, drvName))
                            {
                                bModify = true;
                            }
                            if (SetInputMediaSetting((uint)CCommonCtrlConfig.MediaCHSID.SDXC, drvName))
                            {
                                bModify = true;
                            }
                        }
                        if ((devName.Contains("MS")) && (devName.Contains("SD") == false))
                        {
                            if (SetInputMediaSetting((uint)CCommonCtrlConfig.MediaCHSID.MS, drvName))
                            {
                                bModify = true;
                            }
                            if (SetInputMediaSetting((uint)CCommonCtrlConfig.MediaCHSID.MSDuo, drvName))
                            {
                                bModify = true;
                            }
                        }
                        if (devName.Contains("USBFlashMemory"))
                        {
                            if (SetInputMediaSetting((uint)CCommonCtrlConfig.MediaCHSID.Flash_USB, drvName))
                            {
                                bModify = true;
                            }
                        }
                        if (devName.Contains("xD"))
                        {
                            if (SetInputMediaSetting((uint)CCommonCtrlConfig.MediaCHSID.XD, drvName))
                            {
                                bModify = true;
                            }
                        }

                    }
                }
                catch (System.Exception Err)
                {
                    // An exception stops device detection but keeps what was already set. bModify
                    // stays as it was, so those changes are still saved below.
                    CCommonLog.ctrCommonLog.LogToMemory((uint)eLogKind.REPORT_LOG, "UpdateStartEZC() : " + Err.Message + " : " + Err.GetType().ToString());
                }
            }
            // The file is written to the settings path from CRegAcc, which need not be the
            // ConfigXmlPath that readConfigXml loads from.
            if (bModify)
            {
                string configPath = CRegAcc.getSettingsPath() + "\\Config.xml";
                XmlAccess.XMLStruct2File(configXml, configPath);
            }
         }

        /// <summary>
        /// Looks for the first input media entry whose first CHSID info equals CHSID. It marks that
        /// entry connected and stores the drive. It returns true if such an entry exists, and false
        /// if none does, leaving configXml untouched.
        /// </summary>
        public static bool SetInputMediaSetting(uint CHSID, String drive)
        {
            for (int i = 0; i < configXml.m_VInput_Media_Settings.Count; i++)
            {
                if (configXml.m_VInput_Media_Settings[i].m_VInput_Media_CHSID_Info[0].m_FInput_Media_CHSID == CHSID)
                {
                    Input_Media_Settings set = configXml.m_VInput_Media_Settings[i];

                    set.m_FInput_Media_Connect = 1;     // 接続有効
                    // An existing first drive value is overwritten. An empty drive list gets the
                    // drive appended, so the list never grows past one entry here.
                    if (set.m_VInput_Media_CHSID_Info[0].m_VInput_Media_Drive.Count > 0)
                    {
                        set.m_VInput_Media_CHSID_Info[0].m_VInput_Media_Drive[0] = drive;
                    }
                    else
                    {
                        set.m_VInput_Media_CHSID_Info[0].m_VInput_Media_Drive.Add(drive);
                    }
                    return true;
                }
            }
            return false;
        }

    }
}
