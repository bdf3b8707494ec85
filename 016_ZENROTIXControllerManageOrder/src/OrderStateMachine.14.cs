/*
 * Forwards output-job traffic from the order state machine to three device interfaces, m_OD4P,
 * m_OD4EZLab and m_OD4EZSM. Each device has a StartOutJob, OutImage and EndOutJob wrapper that
 * writes a memory log line before the call. The start wrappers for m_OD4P and m_OD4EZSM may
 * rewrite the job's immediate flag, using the order priority mode from config and the
 * high-priority entries in wholeData.acqImage. The OD4P and EZSM image wrappers fill in a missing
 * printing method from the order's print channel settings, and OD4P_OutImageAll chooses between
 * them by running mode. ChkDuringPrtChgCancel tells callers when a print stop must not be handled
 * as a pause.
 */
using System;
using System.ServiceProcess;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.OutImageCreate;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        /// <summary>
        /// Returns true when a PRINT_STOP status comes in while a printer change or a dispenser
        /// re-distribution is under way, and false for any other status or when neither flag is
        /// set; funcName only appears in the log text.
        /// </summary>
        private bool ChkDuringPrtChgCancel(UInt32 Job_ID, UInt32 Sts, tOrderData orderData , string funcName)
        {
            // Printer change is checked first, so when both flags are set this call leaves the
            // re-distribution flag set.
            if ((uint)eOutputComplete.PRINT_STOP == Sts && orderData.orderData.changePrinterManagement.isChangePrinterProcessing)
            {
                m_OrderLog.LogToMemory(CCommonLog.CMN_LVL_MODIFY, "[" + orderData.orderData.Order_No_Disp + "]  出力プリンタ変更中のため、Pause 処理を行わない (" + funcName + ") : JobID = " + Job_ID + ", Status = " + Sts);
                return true;
            }
            if ((uint)eOutputComplete.PRINT_STOP == Sts && orderData.orderData.DispenserInfo.IsReDistributing)
            {
                // The flag is cleared here, so one re-distribution suppresses exactly one
                // PRINT_STOP; a later stop for the same order is handled normally unless the flag
                // is set again.
                orderData.orderData.DispenserInfo.IsReDistributing = false;
                m_OrderLog.LogToMemory(CCommonLog.CMN_LVL_MODIFY, "[FAD][" + orderData.orderData.Order_No_Disp + "]  再振り分け処理中のため、Pause 処理を行わない (" + funcName + ") : JobID = " + Job_ID + ", Status = " + Sts);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Prepares the start request for the m_OD4P device and sends it: the immediate flag may
        /// change by priority mode, FAD orders get dispenser order info appended, and the order's
        /// sort-print-tray value is copied in before StartOutJob.
        /// </summary>
        private void OD4P_StartOutJob(
            OutDeviceIf.OutDeviceIf.T_START_JOB StartJobInf,
            tWholeData wholeData,
         tOrderData OrderData)
        {
            m_OrderLog.LogToMemory(
                CCommonLog.CMN_LVL_MODIFY,
                "[" + StartJobInf.Order_No_Disp + "]OD4P.StartOutJob送信(OrderStateMachine) : JobID = " + StartJobInf.Job_ID);
            // Priority modes other than 0, 1 and 2 leave the immediate flag as the caller set it.
            switch (CCommonConfigXml.getOrderPriority())
            {
                case 0:
                    //ハイプライオリティがN件目に来ていても、ジョブがN+1以降にハイプライオリティがいる場合、
                    //かならず先にハイプライオリティをスタートさせる
                    if (!StartJobInf.immediate)
                    {
                        // idx ends as the position of the first acqImage entry for this order, or
                        // -1 when the order is not in the list.
                        int idx = -1;
                        for (int i = 0; i < wholeData.acqImage.Count; i++)
                        {
                            if (wholeData.acqImage[i].Order_ID == StartJobInf.Order_ID)
                            {
                                idx = i;
                                break;
                            }
                        }

                        // Only entries behind the order's first position are scanned; an order
                        // that is last or absent has nothing behind it. Example: acqImage holds
                        // orders A, B, C with only C high priority; starting A gives idx 0, the
                        // scan reaches C at index 2 and immediate becomes true.
                        if (idx >= 0 && idx < wholeData.acqImage.Count - 1)
                        {
                            for (int i = idx + 1; i < wholeData.acqImage.Count; i++)
                            {
                                // In mode 0 any high-priority entry queued behind this order
                                // forces an immediate start, whatever its high-priority reason.
                                if (wholeData.acqImage[i].priority == (int)eWholeDataPriority.HighPriority)
                                {
                                    StartJobInf.immediate = true;
                                    break;
                                }
                            }
                        }
                    }
                    break;

                // Modes 1 and 2 share one rule: an immediate start is kept only if every acqImage
                // entry of this order has the Job reason, and a non-immediate start is forced
                // immediate only by a later entry that is both high priority and of reason Job.
                case 1:
                case 2:
                    //-------------------------------------------START 2014.12.22 他オーダのハイ化再開(オーダー単位からジョブ単位へ)対応-------------
                    if (StartJobInf.immediate)
                    {
                        //ハイ化するとき
                        for (int i = 0; i < wholeData.acqImage.Count; i++)
                        {
                            //他オーダのハイプライオリティの時はハイ化しない。
                            if (wholeData.acqImage[i].Order_ID == StartJobInf.Order_ID &&
                                (int)eHighPriorityReason.Job != (int)wholeData.acqImage[i].highPriorityReason)
                            {
                                // One entry of this order whose high-priority reason is not Job is
                                // enough to cancel the immediate start.
                                StartJobInf.immediate = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        //ハイ化しないとき
                        int idx = -1;
                        for (int i = 0; i < wholeData.acqImage.Count; i++)
                        {
                            if (wholeData.acqImage[i].Order_ID == StartJobInf.Order_ID)
                            {
                                idx = i;
                                break;
                            }
                        }
                        // Example: acqImage holds A then B, where B is high priority with a reason
                        // other than Job; starting A scans B, the reason test fails and immediate
                        // stays false, where mode 0 would have set it.
                        if (idx >= 0 && idx < wholeData.acqImage.Count - 1)
                        {
                            for (int i = idx + 1; i < wholeData.acqImage.Count; i++)
                            {
                                //ハイプライオリティでジョブ単位の時はジョブ強制再開
                                if (wholeData.acqImage[i].priority == (int)eWholeDataPriority.HighPriority &&
                                   (int)eHighPriorityReason.Job == (int)wholeData.acqImage[i].highPriorityReason)
                                {
                                    StartJobInf.immediate = true;
                                    break;
                                }
                            }
                        }
                    }
                    //-------------------------------------------END   2014.12.22 他オーダのハイ化再開(オーダー単位からジョブ単位へ)対応-------------
                    break;
            }

            // FADの場合には、奥行情報を格納する。
            if (OrderData.orderData.IsFAD)
            {
                // Only FAD orders carry dispenser order info, built from the managed order data,
                // the start request as adjusted above and the order.
                StartJobInf.FADOrderData.Add(MainControl.GetDispenserOrderInfo(m_ManageOrderData, StartJobInf, OrderData));
            }

            // Copied just before sending, so the device receives the order's sort-print-tray value
            // as it stands at start time.
            StartJobInf.SortPrintTray = OrderData.orderData.SortPrintTray;

            OutDeviceIf.OutDeviceIf.E_RET_ERR retErr;
            ((OutDeviceIf.OutDeviceIf)m_OD4P).StartOutJob(StartJobInf, out retErr);
        }

        /// <summary>
        /// In EZSM mode the color profile, the work color space and the image size go into the
        /// first print entry before OD4EZSM_OutImage is called; in any other mode the image goes to
        /// OD4P_OutImage unchanged.
        /// </summary>
        private void OD4P_OutImageAll(
            OutDeviceIf.OutDeviceIf.T_OUT_IMAGE outImg,
            Print_Info printInfoXmlStruct, string ipAddress)
        {
            if (RunningMode.IsEZSMMode())
            {
                //CMS情報設定
                outImg.PtnCms = COrderEZSMDataAcc.GetUsePrinterProfile(ipAddress, outImg.PrtInf[0].paperInfo);

                //ワーク色空間設定
                Frame_Info frmone = Collect.GetFrameInfo(printInfoXmlStruct);
                // Only the first work color space of the frame is used; when the list is empty the
                // value already in outImg stays.
                if (frmone.m_VWorkColorSpac.Count > 0)
                {
                    outImg.WorkColorSpace = frmone.m_VWorkColorSpac[0];
                }

                //作成済み画像イメージ
                if (0 < printInfoXmlStruct.m_VCreated_Image.Count)
                {
                    // Height and width come from the target size of the first created image; with
                    // no created images the size in outImg is left as it is.
                    outImg.PrtInf[0].ImageHeight = printInfoXmlStruct.m_VCreated_Image[0].m_FTarget_Size_H;
                    outImg.PrtInf[0].ImageWidth = printInfoXmlStruct.m_VCreated_Image[0].m_FTarget_Size_W;
                }
                OD4EZSM_OutImage(outImg);
            }
            else
            {
                OD4P_OutImage(outImg);
            }
        }

        /// <summary>
        /// PrtInf[0] is read for logging before anything else, so the list must hold at least one
        /// entry when this method is reached.
        /// </summary>
        private void OD4P_OutImage(
            OutDeviceIf.OutDeviceIf.T_OUT_IMAGE outImg)
        {
            m_OrderLog.LogToMemory(
                CCommonLog.CMN_LVL_MODIFY,
                "[" + outImg.Order_No_Disp + "]OD4P.OutImage送信(OrderStateMachine) : JobID = " + outImg.Job_ID + " : PrintNo = " + outImg.PrtInf[0].Print_No);

            // An Invalid printing method is replaced by the first method listed in the order's
            // print channel settings, or by FrameBuffer when the settings list none.
            if (outImg.PrtInf[0].PrintingMethod == OutDeviceIf.OutDeviceIf.ePrintingMethod.Invalid)
            {
                PrintCH_Settings xmlPrintChSettings = new PrintCH_Settings();
                m_ManageOrderData.selectPrintCH_SettingsToStruct(outImg.Order_ID, ref xmlPrintChSettings);
                if (xmlPrintChSettings.m_FPrint_Setting.m_VPrintingMethod.Count > 0)
                {
                    outImg.PrtInf[0].PrintingMethod = (OutDeviceIf.OutDeviceIf.ePrintingMethod)xmlPrintChSettings.m_FPrint_Setting.m_VPrintingMethod[0];
                }
                else
                {
                    outImg.PrtInf[0].PrintingMethod = OutDeviceIf.OutDeviceIf.ePrintingMethod.FrameBuffer;
                }
            }


            // Forces a full collection for every thousandth print number from 1000 up to 19000,
            // which is 19 points in all; print number 0 and numbers of 20000 or more never trigger
            // it. The second Collect reclaims objects whose finalizers ran during
            // WaitForPendingFinalizers.
            if (outImg.PrtInf.Count > 0 && outImg.PrtInf[0].Print_No % 1000 == 0 && outImg.PrtInf[0].Print_No >= 1 && outImg.PrtInf[0].Print_No <= 19999)
            {
                m_OrderLog.LogToMemory(CCommonLog.CMN_LVL_MODIFY, "[" + outImg.Order_No_Disp + "]OD4P_OutImage GC");
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }

            OutDeviceIf.OutDeviceIf.E_RET_ERR retErr;
            ((OutDeviceIf.OutDeviceIf)m_OD4P).OutImage(outImg, out retErr);
        }

        /// <summary>
        /// Logs the end-of-job request and forwards it to m_OD4P unchanged.
        /// </summary>
        private void OD4P_EndOutJob(
            OutDeviceIf.OutDeviceIf.T_END_JOB EndJobInf)
        {
            m_OrderLog.LogToMemory(
                CCommonLog.CMN_LVL_MODIFY,
                "[" + EndJobInf.Order_No_Disp + "]OD4P.EndOutJob送信(OrderStateMachine) : JobID = " + EndJobInf.Job_ID);
            OutDeviceIf.OutDeviceIf.E_RET_ERR retErr;
            ((OutDeviceIf.OutDeviceIf)m_OD4P).EndOutJob(EndJobInf, out retErr);
        }

        // EZLab対応
        private void OD4EZLab_StartOutJob(
           OutDeviceIf.OutDeviceIf.T_START_JOB StartJobInf)
        {
            // The EZLab start request is sent as given, without the priority adjustment applied on
            // the OD4P and EZSM paths.
            m_OrderLog.LogToMemory(
                CCommonLog.CMN_LVL_MODIFY,
                "[" + StartJobInf.Order_No_Disp + "]m_OD4EZLab.StartOutJob送信 : JobID = " + StartJobInf.Job_ID);

            OutDeviceIf.OutDeviceIf.E_RET_ERR retErr;
            ((OutDeviceIf.OutDeviceIf)m_OD4EZLab).StartOutJob(StartJobInf, out retErr);
        }
        private void OD4EZLab_OutImage(
            OutDeviceIf.OutDeviceIf.T_OUT_IMAGE outImg)
        {
            // The image is forwarded unchanged; unlike the OD4P and EZSM paths, no default
            // printing method is filled in here.
            m_OrderLog.LogToMemory(
                CCommonLog.CMN_LVL_MODIFY,
                "[" + outImg.Order_No_Disp + "]m_OD4EZLab.OutImage送信 : JobID = " + outImg.Job_ID + " : PrintNo = " + outImg.PrtInf[0].Print_No);

            OutDeviceIf.OutDeviceIf.E_RET_ERR retErr;
            ((OutDeviceIf.OutDeviceIf)m_OD4EZLab).OutImage(outImg, out retErr);
        }
        private void OD4EZLab_EndOutJob(
            OutDeviceIf.OutDeviceIf.T_END_JOB EndJobInf)
        {
            // Logs the end-of-job request and forwards it to m_OD4EZLab unchanged.
            m_OrderLog.LogToMemory(
                CCommonLog.CMN_LVL_MODIFY,
                "[" + EndJobInf.Order_No_Disp + "]m_OD4EZLab.EndOutJob送信 : JobID = " + EndJobInf.Job_ID);
            OutDeviceIf.OutDeviceIf.E_RET_ERR retErr;
            ((OutDeviceIf.OutDeviceIf)m_OD4EZLab).EndOutJob(EndJobInf, out retErr);
        }

//===========================================START 2014.09.03 EZ Netプリント対応===========================================
        private void OD4EZSM_StartOutJob(
            OutDeviceIf.OutDeviceIf.T_START_JOB StartJobInf, tWholeData wholeData)
        {
            // Applies the same priority rules as OD4P_StartOutJob but adds no FAD dispenser info
            // or sort-print-tray value before sending to m_OD4EZSM.
            m_OrderLog.LogToMemory(
                CCommonLog.CMN_LVL_MODIFY,
                "[" + StartJobInf.Order_No_Disp + "]m_OD4EZSM.StartOutJob: JobID = " + StartJobInf.Job_ID);
            switch (CCommonConfigXml.getOrderPriority())
            {
                case 0:
                    //ハイプライオリティがN件目に来ていても、ジョブがN+1以降にハイプライオリティがいる場合、
                    //かならず先にハイプライオリティをスタートさせる
                    if (!StartJobInf.immediate)
                    {
                        int idx = -1;
                        for (int i = 0; i < wholeData.acqImage.Count; i++)
                        {
                            if (wholeData.acqImage[i].Order_ID == StartJobInf.Order_ID)
                            {
                                idx = i;
                                break;
                            }
                        }

                        // As on the OD4P path, only entries behind the order's first position in
                        // acqImage are scanned.
                        if (idx >= 0 && idx < wholeData.acqImage.Count - 1)
                        {
                            for (int i = idx + 1; i < wholeData.acqImage.Count; i++)
                            {
                                if (wholeData.acqImage[i].priority == (int)eWholeDataPriority.HighPriority)
                                {
                                    StartJobInf.immediate = true;
                                    break;
                                }
                            }
                        }
                    }
                    break;

                case 1:
                case 2:
                    //-------------------------------------------START 2014.12.22 他オーダのハイ化再開(オーダー単位からジョブ単位へ)対応-------------
                    if (StartJobInf.immediate)
                    {
                        //ハイ化するとき
                        for (int i = 0; i < wholeData.acqImage.Count; i++)
                        {
                            //他オーダのハイプライオリティの時はハイ化しない。
                            if (wholeData.acqImage[i].Order_ID == StartJobInf.Order_ID &&
                                (int)eHighPriorityReason.Job != (int)wholeData.acqImage[i].highPriorityReason)
                            {
                                StartJobInf.immediate = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        //ハイ化しないとき
                        int idx = -1;
                        for (int i = 0; i < wholeData.acqImage.Count; i++)
                        {
                            if (wholeData.acqImage[i].Order_ID == StartJobInf.Order_ID)
                            {
                                idx = i;
                                break;
                            }
                        }
                        if (idx >= 0 && idx < wholeData.acqImage.Count - 1)
                        {
                            for (int i = idx + 1; i < wholeData.acqImage.Count; i++)
                            {
                                //ハイプライオリティでジョブ単位の時はジョブ強制再開
                                if (wholeData.acqImage[i].priority == (int)eWholeDataPriority.HighPriority &&
                                   (int)eHighPriorityReason.Job == (int)wholeData.acqImage[i].highPriorityReason)
                                {
                                    StartJobInf.immediate = true;
                                    break;
                                }
                            }
                        }
                    }
                    //-------------------------------------------END   2014.12.22 他オーダのハイ化再開(オーダー単位からジョブ単位へ)対応-------------
                    break;
            }
            OutDeviceIf.OutDeviceIf.E_RET_ERR retErr;
            ((OutDeviceIf.OutDeviceIf)m_OD4EZSM).StartOutJob(StartJobInf, out retErr);
        } // OD4EZSM_StartOutJob

        private void OD4EZSM_OutImage(
            OutDeviceIf.OutDeviceIf.T_OUT_IMAGE outImg)
        {
            m_OrderLog.LogToMemory(
                CCommonLog.CMN_LVL_MODIFY,
                "[" + outImg.Order_No_Disp + "]m_OD4EZSM.OutImage : JobID = " + outImg.Job_ID + " : PrintNo = " + outImg.PrtInf[0].Print_No);

            // A second line with the OD4P wording is logged, so this image appears under both tags
            // in the log.
            m_OrderLog.LogToMemory(
                CCommonLog.CMN_LVL_MODIFY,
                "[" + outImg.Order_No_Disp + "]OD4P.OutImage送信(OrderStateMachine) : JobID = " + outImg.Job_ID + " : PrintNo = " + outImg.PrtInf[0].Print_No);

            // The printing-method fallback matches OD4P_OutImage, but this path never forces a
            // garbage collection.
            if (outImg.PrtInf[0].PrintingMethod == OutDeviceIf.OutDeviceIf.ePrintingMethod.Invalid)
            {
                PrintCH_Settings xmlPrintChSettings = new PrintCH_Settings();
                m_ManageOrderData.selectPrintCH_SettingsToStruct(outImg.Order_ID, ref xmlPrintChSettings);
                if (xmlPrintChSettings.m_FPrint_Setting.m_VPrintingMethod.Count > 0)
                {
                    outImg.PrtInf[0].PrintingMethod = (OutDeviceIf.OutDeviceIf.ePrintingMethod)xmlPrintChSettings.m_FPrint_Setting.m_VPrintingMethod[0];
                }
                else
                {
                    outImg.PrtInf[0].PrintingMethod = OutDeviceIf.OutDeviceIf.ePrintingMethod.FrameBuffer;
                }
            }

            OutDeviceIf.OutDeviceIf.E_RET_ERR retErr;
            ((OutDeviceIf.OutDeviceIf)m_OD4EZSM).OutImage(outImg, out retErr);
        } // OD4EZSM_OutImage
        private void OD4EZSM_EndOutJob(
            OutDeviceIf.OutDeviceIf.T_END_JOB EndJobInf)
        {
            // Logs the end-of-job request and forwards it to m_OD4EZSM unchanged.
            m_OrderLog.LogToMemory(
               CCommonLog.CMN_LVL_MODIFY,
               "[" + EndJobInf.Order_No_Disp + "]m_OD4EZSM.EndOutJob: JobID = " + EndJobInf.Job_ID);

            OutDeviceIf.OutDeviceIf.E_RET_ERR retErr;
            ((OutDeviceIf.OutDeviceIf)m_OD4EZSM).EndOutJob(EndJobInf, out retErr);
        } // OD4EZSM_EndOutJob
//===========================================END 2014.09.03 EZ Netプリント対応===========================================
    }	
}
