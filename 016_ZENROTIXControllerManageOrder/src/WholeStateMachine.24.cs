/*
 * Part of the WholeStateMachine class that logs print and image-output job requests and forwards
 * them to three output interfaces (m_OD4P, m_OD4EZLab, m_OD4EZSM). On the way it fills in a
 * missing printing method from the order's print-channel settings and, for EZSM, recomputes the
 * immediate flag from the priorities in wholeData.acqImage. ProcLogCommand dumps the current state
 * to files. OutImageCreateReq_Whole checks disk space before image creation. When images share a
 * drive it calls DevelopedOrderDelete_Whole again and again with one shared list, each call
 * deleting one order chosen by getLastResulrOrderIdx, until the capacity checks pass or an error
 * ends the request.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using ZENROTIX.Controller;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.ManageOrder;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.DB.manageOrder;

using ZENROTIX.COMMON.LOG;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.OutImageCreate;
using ZENROTIX.DB;
using System.Windows.Forms;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// 物理データ状態遷移マシーンクラス
    /// </summary>
    public partial class WholeStateMachine
    {
        // プリンタ出力リクエストを物理データ出力IFへ転送するデリゲート
        private void OD4P_OutImage(ZENROTIX.OutDeviceIf.OutDeviceIf.T_OUT_IMAGE outImg)
        {
            // The log line reads PrtInf[0], so PrtInf must hold at least one element; an empty one
            // throws here before anything is sent.
            m_OrderLog.LogToMemory(3, String.Format("[{0}]OD4P.OutImage送信(WholeStateMachine) : JobID = {1} : PrintNo = {2}", outImg.Order_No_Disp,outImg.Job_ID, outImg.PrtInf[0].Print_No));                  // ＜header＞ シーケンスログ出力

            // Only the first print-info entry is checked and filled. When its method is still
            // Undefind, the first printing method stored in the order's print-channel settings is
            // cast through int into the output interface's enum, so the two enums must share
            // numeric values. With no stored method it falls back to Normal.
            if (outImg.PrtInf[0].PrintingMethod == ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintingMethod.Undefind)
            {
                //印刷チャンネル設定の印刷方式情報を設定する
                PrintCH_Settings prtCHSettings = new PrintCH_Settings();
                // The settings are loaded by reference into a fresh PrintCH_Settings, keyed by the
                // order ID carried in the image request.
                m_manageOrderData.selectPrintCH_SettingsToStruct(outImg.Order_ID, ref prtCHSettings);
                if (prtCHSettings.m_FPrint_Setting.m_VPrintingMethod.Count > 0)
                {
                    outImg.PrtInf[0].PrintingMethod = (ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintingMethod)(int)prtCHSettings.m_FPrint_Setting.m_VPrintingMethod[0];
                }
                else
                {
                    outImg.PrtInf[0].PrintingMethod = ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintingMethod.Normal;
                }
            }

            ZENROTIX.OutDeviceIf.OutDeviceIf.E_RET_ERR r;
            // The request is forwarded only after the method is resolved, so the device interface
            // gets a concrete method rather than Undefind, unless the stored setting itself maps
            // to Undefind.
            m_OD4P.OutImage(outImg, out r);
        }

        // プリンタ出力終了リクエストを物理データ出力IFへ転送するデリゲート
        private void OD4P_EndOutJob(ZENROTIX.OutDeviceIf.OutDeviceIf.T_END_JOB EndJobInf)
        {
            // Logs the order and job, then passes the end-of-job request to the printer interface
            // unchanged; the returned code stays local to this method.
            m_OrderLog.LogToMemory(3, String.Format("[{0}]OD4P.EndOutJob送信(WholeStateMachine) : JobID = {1}", EndJobInf.Order_No_Disp,EndJobInf.Job_ID));                  // ＜header＞ シーケンスログ出力
            ZENROTIX.OutDeviceIf.OutDeviceIf.E_RET_ERR r;
            m_OD4P.EndOutJob(EndJobInf, out r);
        }

        // EZLab開始リクエストを物理データ出力IFへ転送するデリゲート
        private void OD4EZLab_StartOutJob(ZENROTIX.OutDeviceIf.OutDeviceIf.T_START_JOB StartJobInf)
        {
            // Same pattern as the printer forwarders: log, then pass the start request to the
            // EZLab interface unchanged.
            m_OrderLog.LogToMemory(3, String.Format("[{0}]m_OD4EZLab.StartOutJob送信 : JobID = {1}", StartJobInf.Order_No_Disp,StartJobInf.Job_ID));
            ZENROTIX.OutDeviceIf.OutDeviceIf.E_RET_ERR r;
            m_OD4EZLab.StartOutJob(StartJobInf, out r);
        }

        // EZLab画像出力リクエストを物理データ出力IFへ転送するデリゲート
        private void OD4EZLab_OutImage(ZENROTIX.OutDeviceIf.OutDeviceIf.T_OUT_IMAGE outImg)
        {
            // The EZLab image request is forwarded as received; unlike the printer and EZSM paths,
            // no printing-method default is applied here.
            m_OrderLog.LogToMemory(3, String.Format("[{0}]m_OD4EZLab.OutImage送信 : JobID = {1} : PrintNo = {2}", outImg.Order_No_Disp,outImg.Job_ID, outImg.PrtInf[0].Print_No));
            ZENROTIX.OutDeviceIf.OutDeviceIf.E_RET_ERR r;
            m_OD4EZLab.OutImage(outImg, out r);
        }

        // EZLab出力終了リクエストを物理データ出力IFへ転送するデリゲート
        private void OD4EZLab_EndOutJob(ZENROTIX.OutDeviceIf.OutDeviceIf.T_END_JOB EndJobInf)
        {
            // Logs and forwards the end-of-job request to the EZLab interface unchanged.
            m_OrderLog.LogToMemory(3, String.Format("[{0}]m_OD4EZLab.EndOutJob送信 : JobID = {1}", EndJobInf.Order_No_Disp,EndJobInf.Job_ID));
            ZENROTIX.OutDeviceIf.OutDeviceIf.E_RET_ERR r;
            m_OD4EZLab.EndOutJob(EndJobInf, out r);
        }

        // EZSM開始リクエストを物理データ出力IFへ転送するデリゲート
        private void OD4EZSM_StartOutJob(ZENROTIX.OutDeviceIf.OutDeviceIf.T_START_JOB StartJobInf, tWholeData wholeData)
        {
            // Before forwarding, the immediate flag of the start request is adjusted according to
            // the display-priority mode read from the common configuration and to the entries in
            // wholeData.acqImage. Modes other than 0, 1 and 2 leave the flag as received.
            m_OrderLog.LogToMemory(3, String.Format("[{0}]m_OD4EZSM.StartOutJob: JobID = {1}", StartJobInf.Order_No_Disp, StartJobInf.Job_ID));

            // 表示先行対応
            switch (CCommonConfigXml.getOrderPriority())
            {
                // Mode 0: a non-immediate order becomes immediate when any entry after its own
                // position in acqImage has High priority, whatever the reason. Example: acqImage =
                // [own, B Normal, C High] gives nBaseIdx 0, the scan reaches C at index 2 and sets
                // immediate to true. An order that is already immediate is left as is.
                case 0: // 標準仕様
                    if (!StartJobInf.immediate)
                    {
                        // 自オーダーの位置を検索
                        int nBaseIdx = -1;
                        // Only the first entry carrying this Order_ID counts as the order's
                        // position.
                        for (int i = 0; i < wholeData.acqImage.Count; i++)
                        {
                            if (wholeData.acqImage[i].Order_ID == StartJobInf.Order_ID)
                            {
                                nBaseIdx = i;
                                break;
                            }
                        }
                        // If the order is not in acqImage, nBaseIdx stays -1 and the flag is not
                        // changed.
                        if (-1 != nBaseIdx)
                        {
                            // When the order is the last entry there is nothing after it, so the
                            // scan is skipped.
                            if (nBaseIdx < (wholeData.acqImage.Count - 1))
                            { // 自オーダーから状態テーブルの末尾までチェック
                                for (int i = (nBaseIdx + 1); i < wholeData.acqImage.Count; i++)
                                {
                                    if (eWholeDataPriority.High == wholeData.acqImage[i].priority)
                                    { // 後続に先行オーダーが存在していた場合
                                        StartJobInf.immediate = true; // 優先度を高にする
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Modes 1 and 2 share one rule in which only ST-based priority counts. An order
                // that arrives immediate is demoted when its own entry is marked IsNotST. A
                // non-immediate order is promoted only when a later entry is High with reason
                // IsST.
                case 1: // "STオーダーのみ表示先行"仕様
                case 2: // "STオーダー&仕上がり平均時間による表示先行"仕様
                        if (StartJobInf.immediate)
                        {
                            // 自オーダーがST以外の理由で先行化されていた場合は通常優先に戻す
                            for (int i = 0; i < wholeData.acqImage.Count; i++)
                            {
                                if (wholeData.acqImage[i].Order_ID == StartJobInf.Order_ID)
                                {
                                    // Every entry with this Order_ID is checked, and the first one
                                    // marked IsNotST demotes the order; if none matches, the flag
                                    // stays true.
                                    if (wholeData.acqImage[i].highPriorityReason == eHighPriorityReason.IsNotST)
                                    {
                                        StartJobInf.immediate = false;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        { // StartJobInf.immediate = false
                            // 自オーダーの後に先行オーダーが存在しているかチェックし、自オーダーを先行化するか否かを決める。
                            // 自オーダーの位置を検索
                            int nBaseIdx = -1;
                            for (int i = 0; i < wholeData.acqImage.Count; i++)
                            {
                                if (wholeData.acqImage[i].Order_ID == StartJobInf.Order_ID)
                                {
                                    nBaseIdx = i;
                                    break;
                                }
                            }
                            if (-1 != nBaseIdx)
                            {
                                if (nBaseIdx < (wholeData.acqImage.Count - 1))
                                {
                                    // Example: acqImage = [own, B High/IsNotST, C High/IsST] sets
                                    // immediate when the scan reaches C. Without C, B alone would
                                    // not promote the order, unlike in mode 0.
                                    for (int q = (nBaseIdx + 1); q < wholeData.acqImage.Count; q++)
                                    {
                                        //今回注文以降の状態テーブルの中に、表示先行オーダがあるかどうかチェックする。
                                        if (wholeData.acqImage[q].priority == eWholeDataPriority.High)
                                        {
                                            // STによる先行オーダーだったら、immediateをtrueに書き換える。
                                            if (wholeData.acqImage[q].highPriorityReason == eHighPriorityReason.IsST)
                                            {
                                                StartJobInf.immediate = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
            }

            ZENROTIX.OutDeviceIf.OutDeviceIf.E_RET_ERR r;
            // The possibly changed StartJobInf is what reaches the EZSM interface.
            m_OD4EZSM.StartOutJob(StartJobInf, out r);
        }

        // EZSM画像出力リクエストを物理データ出力IFへ転送するデリゲート
        private void OD4EZSM_OutImage(ZENROTIX.OutDeviceIf.OutDeviceIf.T_OUT_IMAGE outImg)
        {
            // The EZSM image request gets the same printing-method defaulting as OD4P_OutImage
            // before it is forwarded, and PrtInf must again be non-empty.
            m_OrderLog.LogToMemory(3, String.Format("[{0}]m_OD4EZSM.OutImage : JobID = {1} : PrintNo = {2}", outImg.Order_No_Disp,outImg.Job_ID, outImg.PrtInf[0].Print_No));

            if (outImg.PrtInf[0].PrintingMethod == ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintingMethod.Undefind)
            {
                //印刷チャンネル設定の印刷方式情報を設定する
                PrintCH_Settings prtCHSettings = new PrintCH_Settings();
                m_manageOrderData.selectPrintCH_SettingsToStruct(outImg.Order_ID, ref prtCHSettings);
                if (prtCHSettings.m_FPrint_Setting.m_VPrintingMethod.Count > 0)
                {
                    outImg.PrtInf[0].PrintingMethod = (ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintingMethod)(int)prtCHSettings.m_FPrint_Setting.m_VPrintingMethod[0];
                }
                else
                {
                    outImg.PrtInf[0].PrintingMethod = ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintingMethod.Normal;
                }
            }

            ZENROTIX.OutDeviceIf.OutDeviceIf.E_RET_ERR r;
            m_OD4EZSM.OutImage(outImg, out r);
        }

        // EZSM出力終了リクエストを物理データ出力IFへ転送するデリゲート
        private void OD4EZSM_EndOutJob(ZENROTIX.OutDeviceIf.OutDeviceIf.T_END_JOB EndJobInf)
        {
            // Logs and forwards the end-of-job request to the EZSM interface unchanged.
            m_OrderLog.LogToMemory(3, String.Format("[{0}]m_OD4EZSM.EndOutJob: JobID = {1}", EndJobInf.Order_No_Disp,EndJobInf.Job_ID));
            ZENROTIX.OutDeviceIf.OutDeviceIf.E_RET_ERR r;
            m_OD4EZSM.EndOutJob(EndJobInf, out r);
        }

        // 物理データ・画面情報・状態遷移テーブルをファイルへ出力する
        private void ProcLogCommand(tWholeData wholeData, eWholeState[,] state)
        {
            // Writes wholeData, the operation screen values and the state table under a
            // tmp\logCommand folder. Any exception, such as an I/O failure, is logged with its
            // stack trace and swallowed, so callers get no failure signal.
            try
            {
                // The relative path resolves against the process's current directory, so the
                // folder is created one level above it.
                string logDir = Path.GetFullPath("..\\tmp\\logCommand");
                if (!Directory.Exists(logDir))
                {
                    Directory.CreateDirectory(logDir);
                }
                XmlAccess.XMLStruct2File<tWholeData>(wholeData, "..\\tmp\\logCommand\\wholeData.xml");
                XmlAccess.XMLStruct2File<OprationScreenValue>(m_opeScrnVal, "..\\tmp\\logCommand\\opeScrnVal.xml");

                string stateText = string.Empty;
                // The first dimension is walked for indices 0 to 5 and the second up to
                // STATE_COUNT2, so state must be at least 6 by STATE_COUNT2; otherwise indexing
                // throws and the catch logs it. Each line ends with a bare carriage return.
                for (int i = 0; i < 6; i++)
                {
                    for (int j = 0; j < STATE_COUNT2; j++)
                    {
                        stateText = stateText + "state[" + i + "," + j + "] = " + state[i, j].ToString() + "\r";
                    }
                }

                // The append argument is false, so eWholeState.txt is replaced on every call
                // rather than extended.
                StreamWriter writer = new StreamWriter("..\\tmp\\logCommand\\eWholeState.txt", false);
                writer.Write(stateText);
                writer.Close();
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(0, "ProcLogCommand() : " + ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }
        }

        //--------------------------------------------------------------------
        // MethodName    : 画像生成リクエスト送信
        //--------------------------------------------------------------------
        public bool OutImageCreateReq_Whole(object inf, out ZENROTIX.OutImageCreate.E_RET_ERR errCode, bool express, List<string> orderIDs, List<bool> status, ref tWholeData wholeData, ref tOrderData orderData, ref List<object> screenEvent)
        {
            // DpSpace is filled by the drive checks and reused as the free-space text shown in
            // error attentions.
            string DpSpace = string.Empty;

            //エラー発生時、エラーアテンションへ渡す情報をInfoListに設定する。
            errCode = ZENROTIX.OutImageCreate.E_RET_ERR.RET_OK;
            // errCode stays RET_OK on every early false return, and only m_outImageCreate.Execute
            // changes it, so the bool result is what tells callers that the disk checks refused
            // the request.
            List<string> InfoList = new List<string>();

            // ドライブ情報
            DriveInfo DrvFSpace;

            // 同一ドライブの場合
            if (MainControl.IsSameDrive())
            {
                try
                {
                    // 出力ドライブ
                    string drv = CCommonConfigXml.getImageFolderPath().Split('\\')[0];

                    // 削除順リスト
                    List<string> fewOrderIDs = new List<string>();

                    // Keeping Capacity
                    int drive_total_count = 0;

                    // 空き容量を確保できたか
                    bool isSpaceOk = false;

                    // Limit(Folder deletion)
                    //Config.xmlから運用に必要な空き容量を取得する。
                    long Img_mod_CapaCity
                        = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FImg_Keeping_Capacity * 1024L * 1024L * 1024L;
                    // Img_mod_CapaCity is the configured keeping capacity multiplied by 1024L
                    // three times in long arithmetic; for example, 50 gives 53,687,091,200 bytes.
                    // drv is the image path up to its first backslash, so "D:\Images" gives "D:".
                    // Each pass re-reads the tracked total image size, checks drive free space and
                    // then folder size against the capacity, and on failure deletes one developed
                    // order.
                    do
                    {
                        // 一往復
                        drive_total_count++;
                        bool drive_flag = false;
                        // 全体容量サイズ
                        long l_ImgFileSize = CDiskManagement.m_TotalFileSize;
                        // A false result from either check marks the pass as short of space; the
                        // folder-size check runs only when the free-space check passes.
                        if (!MainControl.IsDrvFSpaceLarge(drv, out DrvFSpace, ref DpSpace))
                        {
                            // ----- 画像保存ドライブ空き容量 < 最小空き容量
                            m_OrderLog.LogToMemory(2, "[HD_Management]  IsDrvFSpaceLarge()  ImageSaveDriveSpace < MinFreeSpace");
                            drive_flag = true;
                        }
                        else if (!MainControl.IsOverImgSize(Img_mod_CapaCity, l_ImgFileSize, ref DpSpace, ref drv))
                        {
                            // ----- 運用設定値 < 画像フォルダ容量
                            m_OrderLog.LogToMemory(2, "[HD_Management]  IsDrvFSpaceLarge()  ImageSaveFolderSpace > Img_Keeping_Capacity");
                            drive_flag = true;
                        }

                        // Both checks passed, so the loop ends without deleting anything more.
                        if (!drive_flag)
                        {
                            isSpaceOk = true;
                            break;
                        }
                        else
                        {
                            // (0:削除実施) / (1:削除対象オーダ無し) / (2:全てHOLD)
                            int r = this.DevelopedOrderDelete_Whole(ref wholeData, ref orderData, ref fewOrderIDs, ref screenEvent);

                            // The same fewOrderIDs list is passed on every pass, so it collects
                            // the IDs already deleted and the next call picks a different order. A
                            // result of 0 means one order was removed, and the loop checks space
                            // again.
                            if (r != 0)
                            {
                                // InfoList carries the drive letter without its colon, the
                                // free-space text and the displayed order number; drive "D:"
                                // becomes "D".
                                InfoList.Add(drv.Split(':')[0]);
                                InfoList.Add(DpSpace);
                                InfoList.Add(orderData.dispData.Order_No_Disp);
                                commonGlobal.ErrAttnHDCheckSemaphoreDispFlg = true;

                                // A result of 1 means no order could be deleted or deletion
                                // failed. It is reported with attention 10020 and InfoList, and
                                // the current order is flagged as an error order.
                                if (r == 1)
                                {
                                    Common.CtrlCommon.DispErrorAttention(10020, 0, InfoList);
                                    orderData.orderData.diskManagement.IsErrOrder = true;
                                }
                                else
                                {
                                    // In the all-HOLD case the attention shows how far the tracked
                                    // total exceeds the capacity, with two decimals. Below 1024
                                    // the excess is shown in byte, below 1024*1204 in Kbyte, below
                                    // 1024*1024*1204 in Mbyte, and otherwise in Gbyte. For
                                    // example, 3,145,728 bytes is not below 1,232,896 but is below
                                    // the next limit, so it shows as 3.00Mbyte.
                                    long rack = CDiskManagement.m_TotalFileSize - Img_mod_CapaCity;
                                    string battery = string.Empty;
                                    if (rack > 0)
                                    {
                                        if (rack < 1024)                    // 1バイトから
                                        {
                                            battery = rack + "byte";
                                        }
                                        else if (rack < 1024 * 1204)        // 1204キロ
                                        {
                                            double dr2 = (double)(rack / 1024.0);
                                            battery = dr2.ToString("0.00") + "Kbyte";
                                        }
                                        else if (rack < 1024 * 1024 * 1204) // 1204メガ
                                        {
                                            double dr2 = (double)(rack / 1024.0 / 1024.0);
                                            battery = dr2.ToString("0.00") + "Mbyte";
                                        }
                                        else
                                        {
                                            double dr2 = (double)(rack / 1024.0 / 1024.0 / 1024.0);
                                            battery = dr2.ToString("0.00") + "Gbyte";
                                        }
                                    }
                                    else if (DpSpace != string.Empty)
                                    {
                                        // When the tracked total does not exceed the capacity, the
                                        // free-space text from the drive check is shown instead,
                                        // and a placeholder is used if that text is empty.
                                        battery = DpSpace;
                                    }
                                    else
                                    {
                                        battery = "--Mbyte";
                                    }
                                    Common.CtrlCommon.DispErrorAttention(10026, 0, battery);
                                    orderData.orderData.diskManagement.IsErrOrder = true;
                                }

                                // Both error paths queue COM_NOW_DATA_RESTORE_SEND and return
                                // false before image creation starts.
                                EventMessage evtmsg = new EventMessage();
                                evtmsg.MessageID = EvtMsg.COM_NOW_DATA_RESTORE_SEND;
                                m_Queue.EnqueueEvent(evtmsg);
                                return false;
                            }
                        }
                    }
                    while (drive_total_count <= 100);

                    // drive_total_count starts at 0 and rises at the top of each pass, so at most
                    // 101 passes run. If space is still short after them, only a log entry is
                    // written and image creation goes ahead.
                    if (!isSpaceOk)
                    {
                        m_OrderLog.LogToMemory(2, "[HD_MANAGEMENT]  OutImageCreateReq_Whole() : Limit(Folder deletion)");
                    }
                }
                catch (Exception ex)
                {
                    // Any exception while handling the same drive is logged and refuses the
                    // request without running image creation.
                    m_OrderLog.LogToMemory(0, "[HD_MANAGEMENT]  OutImageCreateReq_Whole()  < same drive >  Exception ");
                    m_OrderLog.LogToMemory(0, "MESSAGE : " + ex.Message);
                    m_OrderLog.LogToMemory(0, "Type : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                    return false;
                }
            }
            else
            {
                // When images are on a different drive, only the free space of the install drive
                // is checked, and no orders are deleted on this path.
                try
                {
                    // 保存ドライブ
                    string install_drv = CRegAcc.getInstallPath().Split('\\')[0];
                    // install_drv is the install path up to its first backslash; if its free-space
                    // check fails, the request is refused.
                    if (!MainControl.IsDrvFSpaceLarge(install_drv, out DrvFSpace, ref DpSpace))
                    {
                        InfoList.Add(install_drv.Split(':')[0]);
                        InfoList.Add(DpSpace);
                        InfoList.Add(orderData.dispData.Order_No_Disp);
                        commonGlobal.ErrAttnHDCheckSemaphoreDispFlg = true;
                        // Uses the same attention and error-order flag as the same-drive case
                        // where no order can be deleted.
                        Common.CtrlCommon.DispErrorAttention(10020, 0, InfoList);
                        orderData.orderData.diskManagement.IsErrOrder = true;

                        EventMessage evtmsg = new EventMessage();
                        evtmsg.MessageID = EvtMsg.COM_NOW_DATA_RESTORE_SEND;
                        m_Queue.EnqueueEvent(evtmsg);
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    // Log--------------------------------------------
                    m_OrderLog.LogToMemory(0, "[HD_MANAGEMENT]  OutImageCreateReq_Whole()  < other drive >  Exception ");
                    m_OrderLog.LogToMemory(0, "MESSAGE : " + ex.Message);
                    m_OrderLog.LogToMemory(0, "Type : " + ex.GetType());
                    CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                    // ---------------------------------------------
                    return false;
                }
            }

            // 画像作成開始
            m_outImageCreate.Execute(inf, out errCode, express, orderIDs, status);
            // true is returned once Execute has been called, whatever errCode it set, so callers
            // need both values.
            return true;
        }

        //=====================================================================
        // メソッド名     ：現像済オーダー削除処理
        // 処理概要       ：同じドライブ時（物理データドライブ＝画像保存ドライブ）
        //                  HOLD指定されていない最古の現像済オーダーを削除する。
        // 注意点         ：なし
        // 引数           ：wholeData：物理データ情報
        // 　             ：orderData：オーダーデータ情報
        // 　             ：deleteOrderIDs：削除済オーダー一覧
        // 　             ：screenEvent：画面イベント通知情報
        // 返却値         ：int：0:削除実施   1:削除対象なし・異常   2:全てHOLDオーダ
        //=====================================================================
        public int DevelopedOrderDelete_Whole(ref tWholeData wholeData, ref tOrderData orderData,ref List<string> deleteOrderIDs, ref List<object> screenEvent)
        {
            // Deletes at most one developed order per call, choosing it with getLastResulrOrderIdx
            // so that held orders and IDs already in deleteOrderIDs are skipped. The caller's loop
            // repeats the call until space is enough.
            try
            {
                // 最後の現像済オーダを取得する。
                int prevResultIndex = this.getLastResulrOrderIdx(wholeData, deleteOrderIDs);

                // An index of -1 (nothing deletable) maps to 1 and -2 (every remaining result
                // held) maps to 2; any exception also yields 1.
                if (prevResultIndex == -1)
                    return 1;

                if (prevResultIndex == -2)
                    return 2;

                // The index is searched again with the same inputs, so it matches the first
                // search.
                if (0 < wholeData.ResultAcqImage.Count)
                {
                    // 最後の現像済オーダを取得する。
                    prevResultIndex = this.getLastResulrOrderIdx(wholeData, deleteOrderIDs);

                    // Error
                    if (prevResultIndex == -1)
                        return 1;

                    // Hold
                    if (prevResultIndex == -2)
                        return 2;

                    // With an empty deleteOrderIDs, as on the first call from
                    // OutImageCreateReq_Whole, the for loop does not run and the do-while ends at
                    // once, leaving the deletion to the block after it. With a non-empty list, the
                    // first listed ID that differs from the chosen order causes that order to be
                    // deleted and 0 to be returned.
                    do
                    {
                        for (int i = 0; i < deleteOrderIDs.Count; i++)
                        {
                            string currentOrderID = wholeData.ResultAcqImage[prevResultIndex].Order_ID;

                            if (currentOrderID == deleteOrderIDs[i])
                            {
                                // 最後の現像済オーダを取得する。
                                prevResultIndex = this.getLastResulrOrderIdx(wholeData, deleteOrderIDs);

                                // Error
                                if (prevResultIndex == -1)
                                {
                                    m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  DevelopedOrderDelete_Whole()  ALL DELETE");
                                    return 1;
                                }

                                // Hold
                                if (prevResultIndex == -2)
                                {
                                    m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  DevelopedOrderDelete_Whole()  ALL HOLD");
                                    return 2;
                                }

                                continue;
                            }

                            // 対象オーダの画像サイズを取得する。
                            OrderDataAcc.SelectOrderDataImageSize(currentOrderID);

                            // DB指定オーダ情報を削除：OrderData,TableData,wholeData,Image
                            OrderDataAcc.DeleteOrderData(currentOrderID);

                            // The order's database data is removed first. Its image folder under
                            // the configured image path is then deleted recursively if it exists,
                            // and the tracked total is recomputed from the database so that the
                            // caller's next capacity check sees the smaller size.
                            if (Directory.Exists(CCommonConfigXml.getImageFolderPath() + Path.DirectorySeparatorChar + currentOrderID) == true)
                            {
                                Directory.Delete(CCommonConfigXml.getImageFolderPath() + Path.DirectorySeparatorChar + currentOrderID, true);
                            }

                            // 画像保存フォルダの容量を取得する。
                            CDiskManagement.m_TotalFileSize = OrderDataAcc.SelectOrderDataImageSum();

                            // The screen is told through screenEvent that the developed order was
                            // deleted, and the queue gets COM_DISK_MNG_DEL_RESULT_ORDER for the
                            // same order.
                            OpeScreenOrderID nScreen = new OpeScreenOrderID();
                            nScreen.messageID = ZENROTIX.Controller.Common.eOpeScrnMessage.DISK_MANAGEMENT_ORDER_RESULT_DEL;
                            nScreen.Order_ID = currentOrderID;
                            screenEvent.Add(nScreen);

                            m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  DevelopedOrderDelete_Whole()_1  DeleteOrder :  " + currentOrderID);

                            EventMessageOrderID evtmsg = new EventMessageOrderID();
                            evtmsg.MessageID = EvtMsg.COM_DISK_MNG_DEL_RESULT_ORDER;
                            evtmsg.Order_ID = wholeData.ResultAcqImage[prevResultIndex].Order_ID;
                            m_Queue.EnqueueEvent(evtmsg);

                            // The ID is recorded because this method does not remove the entry
                            // from wholeData.ResultAcqImage, and the next search skips it only
                            // through this list. Example: with results [A, B, C] and none held,
                            // the first call deletes C and the list becomes [C], so the second
                            // call picks B.
                            deleteOrderIDs.Add(wholeData.ResultAcqImage[prevResultIndex].Order_ID);
                            return 0;
                        }
                    }
                    while (deleteOrderIDs.Count != 0);

                    // Reached when deleteOrderIDs was empty; the order at the found index is
                    // deleted, announced and recorded in the same way.
                    if (prevResultIndex >= 0)
                    {
                        // 対象オーダの画像サイズを取得する。
                        string currentOrderID = wholeData.ResultAcqImage[prevResultIndex].Order_ID;
                        OrderDataAcc.SelectOrderDataImageSize(currentOrderID);

                        // DB指定オーダ情報を削除：OrderData,TableData,wholeData,Image
                        OrderDataAcc.DeleteOrderData(currentOrderID);

                        if (Directory.Exists(CCommonConfigXml.getImageFolderPath() + Path.DirectorySeparatorChar + currentOrderID) == true)
                        {
                            Directory.Delete(CCommonConfigXml.getImageFolderPath() + Path.DirectorySeparatorChar + currentOrderID, true);
                        }

                        // 画像保存フォルダの容量を取得する。
                        CDiskManagement.m_TotalFileSize = OrderDataAcc.SelectOrderDataImageSum();

                        OpeScreenOrderID nScreen = new OpeScreenOrderID();
                        nScreen.messageID = ZENROTIX.Controller.Common.eOpeScrnMessage.DISK_MANAGEMENT_ORDER_RESULT_DEL;
                        nScreen.Order_ID = currentOrderID;
                        screenEvent.Add(nScreen);

                        m_OrderLog.LogToMemory(3, "[HD_MANAGEMENT]  DevelopedOrderDelete_Whole()_2  DeleteOrder :  " + currentOrderID);

                        EventMessageOrderID evtmsg = new EventMessageOrderID();
                        evtmsg.MessageID = EvtMsg.COM_DISK_MNG_DEL_RESULT_ORDER;
                        evtmsg.Order_ID = wholeData.ResultAcqImage[prevResultIndex].Order_ID;
                        m_Queue.EnqueueEvent(evtmsg);

                        deleteOrderIDs.Add(wholeData.ResultAcqImage[prevResultIndex].Order_ID);
                    }

                    return 0;
                }
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(0, "[HD_MANAGEMENT]  DevelopedOrderDelete_Whole()  Exception ");
                m_OrderLog.LogToMemory(0, "MESSAGE : " + ex.Message);
                m_OrderLog.LogToMemory(0, "Type : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                return 1;
            }

            return 1;
        }

        /// <summary>
        /// 削除対象とする最古の現像済オーダ（HOLD・削除済を除く）の添字を取得する
        /// </summary>
        /// <param name="wholeData"></param>
        /// <param name="deleteOrderIDs"></param>
        /// <returns>注文情報の添字（-1:対象なし、-2:全てHOLD）</returns>
        private int getLastResulrOrderIdx(tWholeData wholeData, List<string> deleteOrderIDs)
        {
            // holdCount counts the matching orderResult rows marked HOLD, so it equals the number
            // of held results only when each Order_ID appears once in orderResult.
            int holdCount = 0;

            if (wholeData.ResultAcqImage.Count > 0)
            {
                // The scan runs backwards from the last entry and looks up each entry in the
                // operation screen's orderResult list; an entry with no match there is never
                // chosen.
                for (int i = wholeData.ResultAcqImage.Count - 1; i >= 0; i--)
                {
                    for (int k = 0; k < m_opeScrnVal.opeScrnData.orderResult.Count; k++)
                    {
                        // 時間順で古い現像済オーダ取得
                        if (wholeData.ResultAcqImage[i].Order_ID == m_opeScrnVal.opeScrnData.orderResult[k].Order_ID)
                        {
                            // eOpeScreenHoldOnSave.HOLD
                            if (m_opeScrnVal.opeScrnData.orderResult[k].HoldOnSave == eOpeScreenHoldOnSave.HOLD)
                            {
                                // HOLDを指定していた場合はスキップ
                                holdCount++;
                                continue;
                            }

                            // オーダ削除をしていない場合にこれを最古の注文とする。
                            bool isExist = false;
                            // The whole list is scanned, and any match marks the order as already
                            // deleted so it is passed over.
                            for (int n = 0; n < deleteOrderIDs.Count; n++)
                            {
                                if (wholeData.ResultAcqImage[i].Order_ID == deleteOrderIDs[n])
                                {
                                    isExist = true;
                                }
                            }

                            if (isExist == false)
                            {
                                // The first entry found from the end that is neither held nor
                                // deleted is returned. Example: with [A, B, C], C held and nothing
                                // deleted, the result is 1 (B).
                                return i;
                            }
                        }
                    }
                }
            }

            // -2 is returned when every result not yet deleted is held; for example, 3 results
            // with 1 deleted and 2 held gives 2 == 3 - 1. Every other case returns -1, including
            // an empty ResultAcqImage.
            if ((wholeData.ResultAcqImage.Count > 0) && (holdCount == (wholeData.ResultAcqImage.Count - deleteOrderIDs.Count)))
            {
                // No Delete & ALL Hold
                return -2;
            }
            else
            {
                // No Delete
                return -1;
            }
        }
    }
}
