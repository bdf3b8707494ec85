/*
 * Keeps per-order judge bookkeeping, dispatches correction requests, and drives media output jobs
 * for one order's tOrderData. The judge helpers mark pieces finished in judgeTbl and roll that up
 * into judgeTblEndMark once acquisition is complete and every judge entry has left PROCESSING.
 * processCorrDemand walks the acquire items of the piece being judged, sends correction data for
 * finished calculations, and posts a correction-end event to m_Queue once a piece is fully issued.
 * The media helpers build start, per-image, end and abort requests for the output device held in
 * m_OD4Pub, reading order details through m_ManageOrderData. tOrderData is passed by ref wherever
 * its tables or counters are changed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.ManageAPCM;
using ZENROTIX.Controller.ManageOrder;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.WIN32API;

using Gint = System.Int32;
using Guint = System.UInt32;
using Gbool = System.Boolean;
using Gstr = System.String;
using Glong = System.Int64;
using Gulong = System.UInt64;
using Gflt = System.Single;
using Gdbl = System.Double;
using Gpnt = System.IntPtr;
using Gstmem = System.IO.MemoryStream;
using Gsbld = System.Text.StringBuilder;
using Gchar = System.Char;
using Gbyte = System.Byte;

using Microsoft.VisualBasic;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {
        #region Local Methods

        /// <summary>
        /// 判定配列InfoにＥＮＤマーク設定
        /// </summary>
        /// <param name="orderData">ないぶオーダデータ配列あどれす</param>
        /// <param name="Piece_ID">ピースID</param>
        private void setJudgePieceEndMark(ref tOrderData orderData, uint Piece_ID)
        {
            // Marks every judge entry whose Piece_ID matches, not only the first, because the loop
            // below does not break on a hit.
            if (orderData.judgeTbl.Count > 0)
            {
                for (int i = 0; i < orderData.judgeTbl.Count; i++)
                {
                    if (orderData.judgeTbl[i].Piece_ID == Piece_ID)
                    {
                        // The entry is copied out, changed and stored back so the new end mark is
                        // kept in the list.
                        tOrderDataJudge readStack = orderData.judgeTbl[i];
                        readStack.judgeEndMark = eEndMark.COMPLETION;
                        orderData.judgeTbl[i] = readStack;
                    }
                }
            }
            // The order-level mark is only set once acquisition is complete and each acquired
            // piece has a judge entry. For example, 3 acquired pieces and 2 judge entries leave
            // judgeTblEndMark unchanged even if both entries are COMPLETION.
            if (orderData.acquireTblEndMark == eEndMark.COMPLETION && orderData.acquireTbl.Count == orderData.judgeTbl.Count)
            {
                // Any single entry still in PROCESSING keeps the order open; the break stops at
                // the first one found.
                bool alljudgeEnd = true;
                for (int i = 0; i < orderData.judgeTbl.Count; i++)
                {
                    if (orderData.judgeTbl[i].judgeEndMark == eEndMark.PROCESSING)
                    {
                        alljudgeEnd = false;
                        break;
                    }
                }
                if (alljudgeEnd)
                {
                    orderData.judgeTblEndMark = eEndMark.COMPLETION;
                }
            }
        }

        /// <summary>
        /// 判定配列InfoにＥＮＤマーク設定
        /// </summary>
        /// <param name="orderData">ないぶオーダデータ配列あどれす</param>
        private void setJudgeOrderEndMark(ref tOrderData orderData)
        {
            // Same roll-up as the end of setJudgePieceEndMark, without marking a piece first. It
            // is for callers that only need the order-level mark rechecked.
            if (orderData.acquireTblEndMark == eEndMark.COMPLETION && orderData.acquireTbl.Count == orderData.judgeTbl.Count)
            {
                bool alljudgeEnd = true;
                for (int i = 0; i < orderData.judgeTbl.Count; i++)
                {
                    if (orderData.judgeTbl[i].judgeEndMark == eEndMark.PROCESSING)
                    {
                        alljudgeEnd = false;
                        break;
                    }
                }
                if (alljudgeEnd)
                {
                    orderData.judgeTblEndMark = eEndMark.COMPLETION;
                }
            }
        }

        /// <summary>
        /// フルスキャンの生成を確認する
        /// </summary>
        /// <param name="Order_ID">オーダーID</param>
        /// <param name="Piece_ID">ピース番号</param>
        /// <param name="Frame_No">フレーム番号</param>
        /// <returns>生成結果(true:生成済み、false:未生成)</returns>
        private bool IsExistFullScanImage(string Order_ID, uint Piece_ID, uint Frame_No)
        {
            // Returns false only when all three hold: the order's full-scan folder exists, the
            // frame is flagged for full scan (value 1), and the first full-scan path is not an
            // existing file. Every other case returns true.
            Frame_Info tFrame_Info = new Frame_Info();
            // The folder is the configured full-scan root joined with the order ID.
            string fullScanFolderPath = CCommonConfigXml.getFullScanImageFolderPath() + Path.DirectorySeparatorChar + Order_ID;

            // When the order folder is missing, the frame record is not read and the method
            // reports true.
            if (Directory.Exists(fullScanFolderPath))
            {
                // The frame record is filled from order data by order, piece and frame number. Its
                // full-scan path list must hold at least one entry when the flag is 1.
                m_ManageOrderData.selectFrameInfoToStruct(Order_ID, Piece_ID, Frame_No, ref tFrame_Info);
                if (tFrame_Info.m_FFullScanImage == 1)
                {
                    if (!File.Exists(tFrame_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0]))
                    {
                        return false;
                    }
                }

            }
            // Reached when the folder is missing, the frame is not flagged, or the full-scan file
            // exists.
            return true;
        }

        /// <summary>
        /// 補正要求送信
        /// </summary>
        /// <param name="orderData">オーダデータ構造体</param>
        private void processCorrDemand(ref tOrderData orderData)
        {
            // Counts correction requests sent in this call only. This caps one call at 12 items of
            // the current piece.
            int correctionIssueCounter = 0;
            if (orderData.acquireTbl.Count > 0)
            {
                for (int i = 0; i < orderData.acquireTbl.Count; i++)
                {
                    // Only the first acquire entry for the piece being judged is handled; the
                    // break at the end of this block ends the outer loop.
                    if (orderData.acquireTbl[i].Piece_ID == orderData.judgeProcessingPieceID)
                    {
                        if (orderData.acquireTbl[i].item.Count > 0)
                        {
                            //送信
                            for (int k = 0; k < orderData.acquireTbl[i].item.Count; k++)
                            {
                                // Only items whose calculation has ended are sent. Items already
                                // in CORRECTION_ISSUE are skipped, so repeated calls do not resend
                                // them.
                                if (orderData.acquireTbl[i].item[k].state == eAcquireItemState.CALCULATION_END)
                                {
                                    // The temporary input image is created for every finished
                                    // item, even one held back below because its full-scan image
                                    // is not there yet.
                                    CreateInpTmpImage_3401(orderData, orderData.judgeProcessingPieceID, orderData.acquireTbl[i].item[k].Frame_No);

                                    // Non-reorder items are sent at once. Reorder items wait until
                                    // IsExistFullScanImage returns true and stay in
                                    // CALCULATION_END until then, so a later call can pick them
                                    // up.
                                    if ((orderData.acquireTbl[i].item[k].orderType != eOrderDataJudge_OrderType.REORDER) || IsExistFullScanImage(orderData.evtData.Order_ID, orderData.judgeProcessingPieceID, orderData.acquireTbl[i].item[k].Frame_No))
                                    {
                                        // After sending, the item is moved to CORRECTION_ISSUE;
                                        // that state is what the completion check below looks for.
                                        judgeCorrSendData(orderData, orderData.evtData.Order_ID, orderData.judgeProcessingPieceID, orderData.acquireTbl[i].item[k].Frame_No);

                                        orderData.acquireTbl[i].item[k].state = eAcquireItemState.CORRECTION_ISSUE;
                                        correctionIssueCounter++;

                                        // Stops the item loop after 12 sends. For example, with 20
                                        // finished items, 12 are sent now and 8 remain
                                        // CALCULATION_END for the next call.
                                        if (correctionIssueCounter >= 12) { break; }
                                    }
                                }
                            }
                            //解析は全開完了している場合は判定完了を送信
                            bool allItemIssueEndFlag = true;
                            // The piece counts as issued only when every item present is in
                            // CORRECTION_ISSUE; one item in any other state blocks the end event.
                            for (int k = 0; k < orderData.acquireTbl[i].item.Count; k++)
                            {
                                if (orderData.acquireTbl[i].item[k].state != eAcquireItemState.CORRECTION_ISSUE)
                                {
                                    allItemIssueEndFlag = false;
                                    break;
                                }
                            }
                            // Items may still be arriving, so the piece must also hold
                            // Frame_Amount items. For example, 10 items issued out of Frame_Amount
                            // 12 posts nothing yet.
                            if (allItemIssueEndFlag)
                            {
                                //解析完了分分リサイズ済みの場合は判定完了を送信
                                if (orderData.acquireTbl[i].Frame_Amount == orderData.acquireTbl[i].item.Count)
                                {
                                    // The correction-end event for this order and piece is queued
                                    // to m_Queue rather than handled here.
                                    EventMessageJudge p_EventMessageData = new EventMessageJudge();
                                    p_EventMessageData.MessageID = EvtMsg.MSG_CORRECTION_END;
                                    p_EventMessageData.Order_ID = orderData.evtData.Order_ID;
                                    p_EventMessageData.Piece_ID = orderData.judgeProcessingPieceID;
                                    m_Queue.EnqueueEvent(p_EventMessageData);
                                }
                            }
                        }
                        // Ends the search after the matching piece, whether or not anything was
                        // sent.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 判定配列Info登録
        /// </summary>
        /// <param name="orderData">ないぶオーダデータ配列あどれす</param>
        private void registOrderDataJudge(ref tOrderData orderData)
        {
            // Adds one judge entry for the piece carried in the m_data4300 message body, so that
            // field must already hold the current message. It also makes that piece the one being
            // judged.
            tOrderDataJudge addJudgeData = new tOrderDataJudge();
            Piece_Info pieceDataStruct = new Piece_Info();
            string strPieceXml;
            // Loads the piece record so its index settings can be copied into the new entry.
            m_ManageOrderData.selectPiece_InfoToStruct(orderData.evtData.Order_ID, m_data4300.m_FIPC_Body_4300.m_FPiece_ID, out strPieceXml, ref  pieceDataStruct);
            addJudgeData.item = new List<tOrderDataJudge_Item>();

            // New entries start in PROCESSING with no index created; setJudgePieceEndMark later
            // moves them to COMPLETION.
            addJudgeData.Piece_ID = m_data4300.m_FIPC_Body_4300.m_FPiece_ID;
            addJudgeData.judgeEndMark = eEndMark.PROCESSING;
            addJudgeData.createIndexFlg = false;
            // Index output is taken from the piece only when the order has it ON. The piece must
            // then have at least one index info entry.
            if (orderData.orderData.OutIndexSw == eOnOff.ON)
            {
                addJudgeData.OutIndexSw = pieceDataStruct.m_VIndex_Info[0].m_FOutIndexSw;
                // IndexLaunch is copied only when the piece's own switch is 1; otherwise it is 0.
                if (pieceDataStruct.m_VIndex_Info[0].m_FOutIndexSw == 1)
                {
                    addJudgeData.IndexLaunch = pieceDataStruct.m_VIndex_Info[0].m_VIndexLaunch[0];
                }
                else
                {
                    addJudgeData.IndexLaunch = 0;
                }
            }
            else
            {
                addJudgeData.OutIndexSw = 0;
                addJudgeData.IndexLaunch = 0;
            }
            // No duplicate check is made. Calling twice for one piece gives two entries, and
            // setJudgePieceEndMark then marks both.
            orderData.judgeTbl.Add(addJudgeData);
            // processCorrDemand uses this ID to choose which acquire entry to send.
            orderData.judgeProcessingPieceID = m_data4300.m_FIPC_Body_4300.m_FPiece_ID;
        }

        /// <summary>
        /// IsOrderAcqMode(オーダーの取得判定モードないかチェック)
        /// 機  能: 指定したオーダーの取得判定モードにあるかチェックする
        /// </summary>
        /// <returns></returns>
        /// 戻り値(eAcquire...)
        /// </remarks>
        private eAcquireItemJudgeMode chekcJudgeType(tOrderData orderData)
        {
            // NORMAL_250 is the result when no acquire entry matches the event's piece.
            eAcquireItemJudgeMode eJudgeType = eAcquireItemJudgeMode.NORMAL_250;

            // Returns the mode of the first acquire entry whose Piece_ID equals evtData.Piece_ID.
            for (int i = 0; i < orderData.acquireTbl.Count; i++)
            {
                if (orderData.acquireTbl[i].Piece_ID == orderData.evtData.Piece_ID)
                {
                    eJudgeType = orderData.acquireTbl[i].JudgeMode;
                    break;
                }
            }
            // Unlike chekcJudgeType2, an empty acquireTbl gives the default instead of an index
            // error.
            return eJudgeType;
        }

        /// <summary>
        /// IsOrderAcqMode(オーダーの取得判定モードないかチェック)
        /// 機  能: 指定したオーダーの取得判定モードにあるかチェックする
        /// </summary>
        /// <returns></returns>
        /// 戻り値(eAcquire...)
        /// </remarks>
        private eAcquireItemJudgeMode chekcJudgeType2(tOrderData orderData)
        {
            //先頭ピース＝１オーダ１ピースの想定
            return orderData.acquireTbl[0].JudgeMode;
        }

        /// <summary>
        ///GetJudgePieceID
        /// 機  能: ナビに送信する判定モードと、判定するべきピースナンバーを返却する
        /// </summary>
        /// <param name="judgeMode">ナビに送信する判定モード</param>
        /// <returns>判定するべきピースナンバー</returns>
        private uint GetJudgePieceID(ref tOrderData orderData, ref uint judgeMode)
        {
            // Scans pieces in table order and items in list order, and stops at the first item
            // whose calculation has ended. That piece is what gets judged next.
            if (orderData.acquireTbl.Count > 0)
            {
                for (int i = 0; i < orderData.acquireTbl.Count; i++)
                {
                    for (int k = 0; k < orderData.acquireTbl[i].item.Count; k++)
                    {
                        if (orderData.acquireTbl[i].item[k].state == eAcquireItemState.CALCULATION_END)
                        {
                            // NORMAL_250, THUMBNAIL and PANORAMA all map to 0 and FULL_SCAN maps
                            // to 1. Any other mode leaves the caller's judgeMode unchanged.
                            switch (orderData.acquireTbl[i].JudgeMode)
                            {
                                case eAcquireItemJudgeMode.NORMAL_250:
                                case eAcquireItemJudgeMode.THUMBNAIL:
                                case eAcquireItemJudgeMode.PANORAMA:
                                    judgeMode = 0;
                                    break;

                                case eAcquireItemJudgeMode.FULL_SCAN:
                                    judgeMode = 1;
                                    break;
                            }
                            // For example, if piece 2 has an item in CALCULATION_END with mode
                            // FULL_SCAN, the method sets judgeMode to 1 and returns 2.
                            return orderData.acquireTbl[i].Piece_ID;
                        }
                    }
                }
            }
            // 0 is returned when no item in any piece is ready. In that case judgeMode is not
            // written.
            return 0;
        }

        /// <summary>
        /// StartMeidaReq(メディア出力開始要求送信)
        /// 機  能:メディア出力開始要求を送信する
        /// </summary>
        /// <param name="nOrder">メディア出力オーダー構造体(入力のみ)</param>
        /// <param name="strOrderID">オーダへのアドレス(入力のみ)</param>
        /// <returns></returns>
        private void StartMeidaReq(string Order_ID, int OutMediaCount, tOrderData orderData)
        {
            // The job object type depends on the first reorder setting. A picking-out start job is
            // used when it carries picking-out settings; otherwise a plain start job is used.
            OutDeviceIf.OutDeviceIf.T_START_JOB nStartJob;
            // Only ReorderSettings[0] is looked at; later reorder settings do not affect the job
            // type.
            if (orderData.dispData.ReorderSettings.Count > 0)
            {
                if (orderData.dispData.ReorderSettings[0].m_pickingOutSettings != null)
                {
                    nStartJob = new OutDeviceIf.OutDeviceIf.CPickingOutStartJob(
                                                            orderData.dispData.ReorderSettings[0].m_pickingOutSettings.m_strDstDir,
                                                            orderData.dispData.ReorderSettings[0].m_pickingOutSettings.m_bChangeFileName,
                                                            orderData.dispData.ReorderSettings[0].m_pickingOutSettings.m_strFileNames);
                }
                else
                {
                    nStartJob = new OutDeviceIf.OutDeviceIf.T_START_JOB();
                }
            }
            else
            {
                nStartJob = new OutDeviceIf.OutDeviceIf.T_START_JOB();
            }

            
            // Job ID 0 is used here, and AbortMediaReq and EndMediaReq also use job 0 for the same
            // order.
            nStartJob.Job_ID = 0;								//ジョブID
            nStartJob.Order_ID = Order_ID;            //オーダID
            nStartJob.CopyNum = OutMediaCount;							//印刷枚数
            nStartJob.LabelIndexFlag = false;				//ラベル印刷フラグ
            nStartJob.IndexFlag = false;						//インデックス印刷フラグ
            nStartJob.IsTestPrint = false;					//テストプリントフラグ
            nStartJob.Order_No_Disp = orderData.orderData.Order_No_Disp;//オーダNO

            // Only for media out device 19 are the upload fields filled and isUpload set.
            // SetMediaOutImageDataSalesInfo writes straight into the nStartJob object built above.
            if (orderData.orderData.MediaOutDevice == 19)
            {
                SetMediaOutImageDataSalesInfo(nStartJob, orderData.orderData.Order_No_Disp, CCommonConfigXml.configXml.m_FSystem_Settings.m_VHost_Name[0], orderData.ReOrder_Count, orderData);
                nStartJob.isUpload = true;
            }
            else
            {
                nStartJob.isUpload = false;
            }

            OutDeviceIf.OutDeviceIf.E_RET_ERR ret;
            ((OutDeviceIf.OutDeviceIf)m_OD4Pub).StartOutJob(nStartJob, out ret);
        }

        /// <summary>
        /// サーバー接続先訂Info設定
        /// </summary>
        /// <param name="StartJobInf">ジョブ構造体</param>
        private void SetMediaOutImageDataSalesInfo(OutDeviceIf.OutDeviceIf.T_START_JOB StartJobInf, string orderID, string pMachineMane, uint pReorderCount, tOrderData orderData)
        {
            // Fills the upload fields of the start job object passed in. The login, service type,
            // order number, machine and reorder count fields are set only when the network
            // settings INI file exists.
            m_OrderLog.LogToMemory((int)eLogLevel.DEBUG_LEVEL, "SetMediaOutImageDataSalesInfo() : 処理された");

            // The INI is looked up under the registry-provided settings path, not next to the
            // order.
            string settingsPath = CRegAcc.getSettingsPath();
            string netIniPath = Path.Combine(settingsPath, "NetworkServiceSettings.ini");

            //オーダと同ディレクトリにNetworkServiceSettingsがあるか
            if (File.Exists(netIniPath))
            {
                //NetWorkserviceSettings.ini
                System.Text.StringBuilder LoginId = new System.Text.StringBuilder(1024);
                // Each value is read from the COMMON section into a 1024-character buffer. A
                // missing key yields the empty default.
                CTalmevexWin32API.PreGetPrivateProfileString("COMMON", "LoginID", "", LoginId, (uint)LoginId.Capacity, netIniPath);
                System.Text.StringBuilder Password = new System.Text.StringBuilder(1024);
                CTalmevexWin32API.PreGetPrivateProfileString("COMMON", "LoginPassword", "", Password, (uint)Password.Capacity, netIniPath);
                System.Text.StringBuilder ShopCode = new System.Text.StringBuilder(1024);
                CTalmevexWin32API.PreGetPrivateProfileString("COMMON", "ShopCode", "", ShopCode, (uint)ShopCode.Capacity, netIniPath);

                // The three INI values go into the job as user ID, password and customer ID.
                StartJobInf.IDS_userid = LoginId.ToString();                          //Loginユーザー
                StartJobInf.IDS_password = Password.ToString();                      //Loginパスワード
                StartJobInf.IDS_customerId = ShopCode.ToString();                    //コードID

                //フィルム入力があるか
                List<Piece_Info> VPiece = new List<Piece_Info>();

                //オーダ情報のピース情報を取得
                m_ManageOrderData.selectPiece_InfosToStruct(orderData.orderData.Order_ID, out VPiece, true);
                // isFilm becomes true if any piece of the order has an input source ID from 0 to
                // 99.
                bool isFilm = false;
                // The loop does not stop at the first film piece; the result is the same either
                // way.
                foreach (Piece_Info p in VPiece)
                {
                    //フィルム入力情報
                    if ((p.m_FInput_Src_ID >= 0) & (p.m_FInput_Src_ID <= 99))
                    {
                        isFilm = true;
                    }
                }

                // uploadCollectionId が設定されていたらサービス種別はEZQAキャプチャ、未設定ならPrimeGateキャプチャ
                if (orderData.orderData.EZQA_Blk.m_FuploadCollectionId == "")
                {
                    // With an empty upload collection ID the service type is 4 if any piece is
                    // film input, otherwise 2. For example, pieces with source IDs 5 and 200 give
                    // 4.
                    if (isFilm)
                    {
                        StartJobInf.IDS_serviceType = 4;            //PrimeGateキャプチャ(フィルム入力になったのでプリント確定なし)
                    }
                    else
                    {
                        StartJobInf.IDS_serviceType = 2;            //PrimeGateキャプチャ(プリント確定)
                    }
                }
                else
                {
                    // A non-empty upload collection ID makes the service type come straight from
                    // the order's EZQA_Blk block.
                    StartJobInf.IDS_serviceType = orderData.orderData.EZQA_Blk.m_FserviceType;
                }

                // These three fields are set only when the INI exists, like the login fields
                // above.
                StartJobInf.IDS_EZCOrderNum = orderID;                          //注文ナンバー
                StartJobInf.IDS_MachineName = pMachineMane;                  //マシン名
                StartJobInf.IDS_ReorderCount = pReorderCount;                  //再出力回数
            }

            //EZQAが必要な場合は保持してるデータを指定する
            StartJobInf.IDS_uploadCollectionId = orderData.orderData.EZQA_Blk.m_FuploadCollectionId;
            // The upload collection fields are copied whether or not the INI file exists.
            StartJobInf.IDS_clientCustomerIds = orderData.orderData.EZQA_Blk.m_VclientCustomerIds;
            StartJobInf.IDS_groupCustomerId = orderData.orderData.EZQA_Blk.m_FgroupCustomerId;
            StartJobInf.IDS_uploadDateType = orderData.orderData.EZQA_Blk.m_VuploadDateType;
            StartJobInf.IDS_uploadNumberOfDays = orderData.orderData.EZQA_Blk.m_VuploadNumberOfDays;
            StartJobInf.IDS_uploadDataSpecification = orderData.orderData.EZQA_Blk.m_VuploadDataSpecification;
            StartJobInf.IDS_numberOfDownloads = orderData.orderData.EZQA_Blk.m_VnumberOfDownloads;
            StartJobInf.IDS_passwordForDownload = orderData.orderData.EZQA_Blk.m_VpasswordForDownload;
            StartJobInf.IDS_uploadCollectionNameBinary = orderData.orderData.EZQA_Blk.m_VuploadCollectionNameBinary;
            StartJobInf.IDS_uploadIdNameBinary = orderData.orderData.EZQA_Blk.m_VuploadIdNameBinary;
            StartJobInf.IDS_isErrorAttentionDlogDisp = orderData.orderData.EZQA_Blk.m_FisErrorAttentionDlogDisp;
        }

        /// <summary>
        /// AbortMediaReq(メディア出力中断要求送信)
        /// 機  能: メディア出力中断要求送信する
        /// </summary>
        /// <param name="Order_ID">オーダへのアドレス(入力のみ)</param>
        /// <returns></returns>
        private void AbortMediaReq(string Order_ID)
        {
            // Asks the output device to delete job 0 of the order. This is the same job ID
            // StartMeidaReq assigns.
            OutDeviceIf.OutDeviceIf.T_DELETE_JOB nDeleteJob = new OutDeviceIf.OutDeviceIf.T_DELETE_JOB();
            nDeleteJob.Order_ID = Order_ID;           //オーダID
            nDeleteJob.Job_ID = 0;                               //ジョブID
            OutDeviceIf.OutDeviceIf.E_RET_ERR ret;
            ((OutDeviceIf.OutDeviceIf)m_OD4Pub).DeleteJob(nDeleteJob, out ret);
        }


        /// <summary>
        /// EndMediaReq(メディア出力終了要求送信)
        /// 機  能: メディア出力終了要求送信する
        /// </summary>
        /// <param name="nOrder">オーダー構造体(入力のみ)</param>
        /// <returns></returns>
        private void EndMediaReq(tOrderData orderData, bool bAcqFrameSortXML)
        {
            // Builds the end-of-output request. Its Action string tells the device how to finish,
            // and it carries store and reference details when Picture_Care_Plus is switched on.
            OutDeviceIf.OutDeviceIf.T_MEDIA_END_JOB nEndJob = new OutDeviceIf.OutDeviceIf.T_MEDIA_END_JOB();

            nEndJob.Order_ID = orderData.evtData.Order_ID;         //オーダID
            nEndJob.ServiceName = orderData.orderData.OutMediaServiceName;  //サービス名
            nEndJob.uiJobID = 0;                                   //ジョブID
            nEndJob.Order_No_Disp = orderData.orderData.Order_No_Disp; //表示用オーダNO
            nEndJob.SaveCompositeImage = orderData.orderData.SaveCompositeImage;      //イメージサイズ

            // For base orders, the frame-sort XML case gives "INFO". Otherwise OutMediaLaunch 1
            // gives "ONCE", and any other value gives "RESERVE".
            if (orderData.orderData.mediaOutOrderType == OutDeviceIf.OutDeviceIf.eMediaOutOrderType.OUT_BASE_ORDER)
            {
                if (bAcqFrameSortXML)
                {
                    //分類結果詳細XML出力
                    nEndJob.Action = "INFO";
                }
                else
                {
                    //即時出力要求あり
                    if (orderData.orderData.OutMediaLaunch == 1)
                    {
                        //即出力(on)
                        nEndJob.Action = "ONCE";
                    }
                    else
                    {
                        //リセーブ要求処理(always)
                        nEndJob.Action = "RESERVE";

                        //メディア出力終了受信要求を発行する
                        EventMessageOrderID p_EventMessageData = new EventMessageOrderID();
                        // Only in the RESERVE case is a MSG_GET_MEDIA_END event queued, so that
                        // case is followed up through the queue.
                        p_EventMessageData.MessageID = EvtMsg.MSG_GET_MEDIA_END;
                        p_EventMessageData.Order_ID = orderData.evtData.Order_ID;
                        
                        m_Queue.EnqueueEvent(p_EventMessageData);
                    }
                }

                // Base orders always report OUT_BASE_ORDER as the output mode.
                nEndJob.mediaOutMod = OutDeviceIf.OutDeviceIf.eMediaOutOrderType.OUT_BASE_ORDER;
                // A DVD order with at least one ISO path overrides whichever Action was chosen
                // above with "DVDISO". This also replaces "INFO" and does not remove a queued
                // RESERVE event.
                if (orderData.dispData.IsWGDVDOrder && orderData.orderData.WGOrderInfo.ISOImagePath.Count > 0)
                {
                    //イメージ結合なしで内部PCに客注ISOイメージを書き込む
                    nEndJob.Action = "DVDISO";
                }
            }
            else
            {
                //インフォメーションオーダ
                nEndJob.Action = "INFO_NO_IMAGE";
                // Non-base orders pass their own order type through as the output mode.
                nEndJob.mediaOutMod = orderData.orderData.mediaOutOrderType;
            }

            // Defaults that stay in place unless Picture_Care_Plus is switched on below.
            nEndJob.bPrintLabel = 0;
            nEndJob.ReferenceID = string.Empty;
            nEndJob.ShopInfo = string.Empty;
            CONFIGXML configXml;
            // The order's config XML is read to find the first Picture_Care_Plus entry, if there
            // is one.
            m_ManageOrderData.selectConfigXmlToStruct(orderData.evtData.Order_ID, out configXml);
            Picture_Care_Plus printerCh = null;
            if (configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus.Count > 0)
            {
                printerCh = configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VPicture_Care_Plus[0];
            }
            // Only a present entry with switch value 1 enables the label flag and the store
            // number.
            if ((printerCh != null) && (printerCh.m_FPCP_SW == 1))
            {
                ///Picture_Care_Plus有
                nEndJob.bPrintLabel = orderData.orderData.bPrintLabel;
                nEndJob.ShopInfo = printerCh.m_FStoreNumber.ToString();

                //オーダの中身を見て再出力IDも渡す
                Order_Info tOrder_Info;
                // The order info is loaded only to look for a reference ID.
                m_ManageOrderData.selectOrder_InfoToStruct(orderData.evtData.Order_ID, out tOrder_Info);

                //ネットデント再出力
                if (tOrder_Info.m_VWG_Order_Info.Count > 0
                    && tOrder_Info.m_VWG_Order_Info[0].m_FOrder_Type == 2
                    && tOrder_Info.m_VWG_Order_Info[0].m_VWG_Kiosk_Internet_Order_Info.Count > 0)
                {
                    // The reference ID is taken only when the first WG order info has order type 2
                    // and has kiosk internet info. Otherwise ReferenceID stays empty.
                    nEndJob.ReferenceID = tOrder_Info.m_VWG_Order_Info[0].m_VWG_Kiosk_Internet_Order_Info[0].m_FOrder_RefID;
                }
            }

            // The folder GUID is the order ID itself.
            nEndJob.FolderGuid = orderData.evtData.Order_ID;
            OutDeviceIf.OutDeviceIf.E_RET_ERR ret;
            m_OD4Pub.EndOutJob(nEndJob, out ret);
        }

        /// <summary>
        /// OutImageMediaReq(メディア出力イメージ出し要求送信)
        /// 機  能: メディア出力イメージ出し要求を送信する
        /// </summary>
        /// <param name="orderData">メディア出力オーダー構造体</param>
        private void OutImageMediaReq(ref tOrderData orderData, bool IsMedia)
        {
            // Print channel settings and config XML are read once here and shared by every image
            // sent in the loop below.
            PrintCH_Settings printchData = new PrintCH_Settings();
            m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.orderData.Order_ID, ref printchData);
            CONFIGXML CONFIGXML = new CONFIGXML();
            m_ManageOrderData.selectConfigXmlToStruct(orderData.orderData.Order_ID, out CONFIGXML);

            // Nothing is sent, and mediaTbl is left alone, when there is no media output image
            // entry.
            if (orderData.mediaOutImageTbl.Count > 0)
            {
                uint Job_ID = 0;
                // A single media table entry with job 0 is created on first use. Later calls add
                // items to this same entry.
                if (orderData.mediaTbl.Count == 0)
                {
                    //メディアテーブルがない時はメディアテーブルに追加(すでにある時は追加しない)
                    orderData.mediaTbl.Add(new tOrderDataMedia(Job_ID));
                   
                }

                // Only mediaOutImageTbl[0] is used; any further entries are not read here.
                if (orderData.mediaOutImageTbl[0].item.Count > 0)
                {
                    // 画像保存情報構造体格納用List
                    List<SaveImage_Info> tSaveImage_Infos;
                    // ピース番号格納用List
                    List<uint> tPiece_IDs;
                    // 識別番号格納用List
                    List<uint> tMedia_NOs;

                    // Returns parallel lists in which index i of each list describes one image.
                    // Blank images and duplicates are already removed, and items are ordered by
                    // output form.
                    GetSaveImages(orderData.evtData.Order_ID, orderData.mediaOutImageTbl[0], out tSaveImage_Infos,
                            out tPiece_IDs, out tMedia_NOs, orderData.orderData.OutImageForm);

                    // Only images whose first pass-frame flag is YES are sent; all others are
                    // skipped without being recorded.
                    if (tSaveImage_Infos.Count > 0)
                    {
                        for (int i = 0; i < tSaveImage_Infos.Count; i++)
                        {
                            if (tSaveImage_Infos[i].m_VIsSavePassFrame[0] == (uint)YES_NO.YES)
                            {
                                // For non-media requests, images judged non-images by
                                // CheckNonImage are skipped. For media requests the same check
                                // runs inside ProcSaveMediaOutImage, where it changes the path
                                // instead.
                                if (!IsMedia)
                                {
                                    // The frame number comes from the first created image's frame
                                    // info. Without that, it comes from the nested created image's
                                    // first frame, and it stays 0 if neither exists.
                                    uint unFrameNo = 0;
                                    if (tSaveImage_Infos[i].m_VCreated_Image.Count > 0)
                                    {
                                        if (tSaveImage_Infos[i].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
                                        {
                                            unFrameNo = tSaveImage_Infos[i].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                                        }
                                        else
                                        {            //高画質フラグ有り処理                                            
                                            if ((tSaveImage_Infos[i].m_VCreated_Image[0].m_VCreated_Image.Count > 0) &&
                                                (tSaveImage_Infos[i].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info.Count > 0))
                                            {
                                                unFrameNo = tSaveImage_Infos[i].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                                            }

                                        }
                                    }

                                    // The piece ID at index i goes with the image at index i,
                                    // because the lists are parallel.
                                    bool msResult = CheckNonImage(orderData, tPiece_IDs[i], unFrameNo);
                                    if (msResult)
                                    {
                                        continue;
                                    }
                                }

                                // Each sent image's Media_No is recorded in the single media table
                                // entry created above.
                                ProcSaveMediaOutImage(ref orderData, tPiece_IDs[i], tMedia_NOs[i], Job_ID, tSaveImage_Infos[i], printchData, CONFIGXML);

                                // 処理済み保存画像情報追加
                                orderData.mediaTbl[0].item.Add(new tOrderDataMedia_Item(tMedia_NOs[i]));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 保存画像情報取得
        /// </summary>
        /// <param name="SaveImageInfos">保存画像情報構造体([out]取得した保存画像情報)</param>
        /// <param name="Piece_IDs">ピース番号([out]ピース番号)</param>
        /// <param name="Media_NOs">識別番号([out]識別番号)</param>
        private void GetSaveImages(string Order_ID, tOrderDataMediaOutImage mediaOutImageTbl, out List<SaveImage_Info> SaveImageInfos,
            out List<uint> Piece_IDs, out List<uint> Media_NOs, int OutImageForm)
        {

            // The out lists are created before the try, so callers get empty lists rather than
            // nulls even if an exception is thrown.
            SaveImageInfos = new List<SaveImage_Info>();
            Piece_IDs = new List<uint>();
            Media_NOs = new List<uint>();


            // Items are split by save-image kind: kind 0 goes to the first list group and any
            // other kind to the second.
            try
            {
                List<SaveImage_Info> TempSaveImageInfosHighQuality = new List<SaveImage_Info>();
                List<uint> TempPieceIDsHighQuality = new List<uint>();
                List<uint> TempMediaNosHighQuality = new List<uint>();

                List<SaveImage_Info> TempSaveImageInfosTrackFilm = new List<SaveImage_Info>();
                List<uint> TempPieceIDsTrackFilm = new List<uint>();
                List<uint> TempMediaNosTrackFilm = new List<uint>();

                // Each save-image record is read by order ID, 0 and the item's Media_No. The
                // item's piece ID and Media_No are kept in the same position in the side lists.
                for (int i = 0; i < mediaOutImageTbl.item.Count; i++)
                {
                    SaveImage_Info tSaveImage_Info = new SaveImage_Info();

                    // 保存画像情報取得
                    m_ManageOrderData.selectSaveImageInfoOutImage(
                        Order_ID, 0, mediaOutImageTbl.item[i].Media_No, ref tSaveImage_Info);

                    //高画質／トラックフィルム／ノーマルで 配列内を分ける
                    if (tSaveImage_Info.m_FSaveImage_Kind == 0)
                    {
                        TempSaveImageInfosHighQuality.Add(tSaveImage_Info);
                        TempPieceIDsHighQuality.Add(mediaOutImageTbl.item[i].Piece_ID);
                        TempMediaNosHighQuality.Add(mediaOutImageTbl.item[i].Media_No);
                    }
                    else
                    {
                        TempSaveImageInfosTrackFilm.Add(tSaveImage_Info);
                        TempPieceIDsTrackFilm.Add(mediaOutImageTbl.item[i].Piece_ID);
                        TempMediaNosTrackFilm.Add(mediaOutImageTbl.item[i].Media_No);
                    }
                }

                // De-duplication needs at least two entries in a group.
                if (TempSaveImageInfosHighQuality.Count > 1)
                {
                    DeleteSameSaveImageInfo(
                        ref TempSaveImageInfosHighQuality,
                        ref TempPieceIDsHighQuality,
                        ref TempMediaNosHighQuality);
                }

                if (TempSaveImageInfosTrackFilm.Count > 1)
                {
                    DeleteSameSaveImageInfo(
                        ref TempSaveImageInfosTrackFilm,
                        ref TempPieceIDsTrackFilm,
                        ref TempMediaNosTrackFilm);
                }

                // Pass-frame and normal systems interleave the groups: kind-0 entry i, then the
                // other group's entry i. For example, kinds [0,1,0,1] come out as first-0,
                // first-1, second-0, second-1. All other forms output only the non-zero-kind
                // group.
                if ((OutImageForm == (int)eSystemForm.PASSFRAME_SYSTEM) || (OutImageForm == (int)eSystemForm.NORMAL_SYS))
                {
                    // 処理済み保存画像情報追加

                    for (int i = 0; i < TempSaveImageInfosHighQuality.Count; i++)
                    {
                        SaveImageInfos.Add(TempSaveImageInfosHighQuality[i]);
                        Piece_IDs.Add(TempPieceIDsHighQuality[i]);
                        Media_NOs.Add(TempMediaNosHighQuality[i]);

                        // The second group is indexed by the same i, so when it is non-empty it is
                        // expected to be at least as long as the first. An exception ends the copy
                        // with the lists holding what was added so far.
                        if (TempSaveImageInfosTrackFilm.Count > 0)
                        {
                            SaveImageInfos.Add(TempSaveImageInfosTrackFilm[i]);
                            Piece_IDs.Add(TempPieceIDsTrackFilm[i]);
                            Media_NOs.Add(TempMediaNosTrackFilm[i]);
                        }
                    }
                }
                else
                {
                    // Kind-0 entries are not output in this branch.
                    for (int i = 0; i < TempSaveImageInfosTrackFilm.Count; i++)
                    {
                        SaveImageInfos.Add(TempSaveImageInfosTrackFilm[i]);
                        Piece_IDs.Add(TempPieceIDsTrackFilm[i]);
                        Media_NOs.Add(TempMediaNosTrackFilm[i]);
                    }
                }
                

            }
            catch (Exception e)
            {
                // Exceptions are only logged, and the caller receives whatever the out lists hold.
                m_OrderLog.LogToMemory((int)eLogLevel.DEBUG_LEVEL, "Exception : GetSaveImages()");
                m_OrderLog.LogToMemory((int)eLogLevel.DEBUG_LEVEL, e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }
        }

        /// <summary>
        /// 通常画像と同じトラック画像を気けずす（オーラルキャプチャチラシ対応）
        /// </summary>
        /// <param name="SaveImageInfos">保存画像情報構造体([in/out]処理する保存画像情報)</param>
        /// <param name="Piece_IDs">ピース番号([in/out]処理するピース番号)</param>
        /// <param name="Media_NOs">識別番号([in/out]処理する識別番号)</param>
        private void DeleteSameSaveImageInfo(ref List<SaveImage_Info> SaveImageInfos, ref List<uint> Piece_IDs, ref List<uint> Media_NOs)
        {
            // Removes blank images and neighbouring duplicates from three parallel lists, keeping
            // them aligned. Each removal deletes the same index from all three lists.
            bool delFlag;

            // A pass is repeated after each duplicate removal, because removing i-1 shifts the
            // indexes the loop relies on. Each repeat removes one entry, so the loop ends.
            do
            {
                // The pass walks from the last entry down to index 1, so entry 0 is only ever
                // compared and is never tested for blank.
                delFlag = false;

                //保存画像情報構造体格納用リスト
                for (int i = SaveImageInfos.Count - 1; i >= 1; i--)
                {
                    try
                    {
                        // The blank flag is read from the nested created image's first frame when
                        // one exists, otherwise from the first frame of the first created image. A
                        // missing flag counts as NO.
                        uint blankImage;
                        // The first created image and its first frame info must exist; if they do
                        // not, the exception is logged and the pass moves to the next index.
                        if (SaveImageInfos[i].m_VCreated_Image[0].m_VCreated_Image.Count > 0)
                        {
                            if (SaveImageInfos[i].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage.Count > 0)
                            {
                                blankImage = SaveImageInfos[i].m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage[0];
                            }
                            else
                            {
                                blankImage = (uint)YES_NO.NO;
                            }
                        }
                        else
                        {
                            if (SaveImageInfos[i].m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage.Count > 0)
                            {
                                blankImage = SaveImageInfos[i].m_VCreated_Image[0].m_VFrame_Info[0].m_VIsBlankImage[0];
                            }
                            else
                            {
                                blankImage = (uint)YES_NO.NO;
                            }
                        }

                        //ブランクかどうか
                        if (blankImage == (uint)YES_NO.NO)
                        {
                            // The duplicate test compares the first-level frame number and piece
                            // ID with the entry before. For example, entries (piece 1, frame 3)
                            // and (piece 1, frame 3) make the earlier one be removed.
                            if (
                                ((SaveImageInfos[i].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No == SaveImageInfos[i - 1].m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No) &&
                                 (Piece_IDs[i] == Piece_IDs[i - 1])))
                            {
                                // Removing the earlier entry keeps the later one in place, then
                                // restarts the pass.
                                delFlag = true;
                                // 削除
                                SaveImageInfos.RemoveAt(i - 1);
                                Piece_IDs.RemoveAt(i - 1);
                                Media_NOs.RemoveAt(i - 1);
                                // Leaves the for loop so the do-while can start a fresh pass over
                                // the shorter lists.
                                break;
                            }
                        }
                        else
                        {
                            // 削除
                            SaveImageInfos.RemoveAt(i);
                            // A blank entry is removed at i without restarting. The loop then goes
                            // on with i-1, which is still valid.
                            Piece_IDs.RemoveAt(i);
                            Media_NOs.RemoveAt(i);
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure on one entry is logged and does not stop the pass.
                        m_OrderLog.LogToMemory((int)eLogLevel.DEBUG_LEVEL, "Exception : DeleteSameSaveImageInfo()");
                        m_OrderLog.LogToMemory((int)eLogLevel.DEBUG_LEVEL, e.Message + " : " + e.GetType().ToString());
                        CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                    }
                }
            } while (delFlag == true);
        }

        /// <summary>
        /// 応答キューがなくなったタスクに対してメディア出力用取得画像送信要求を送出
        /// 機  能: ピースNoと、識別情報を基にして対象イメージの送信要求を配信する。
        /// </summary>
        /// <param name="order">送信要求の対象オーダー構造体</param>
        /// <param name="p_piece_No">送信要求対象のピースNo</param>
        /// <param name="p_mediaNo">送信要求対象のメディア識別Noイメージ識別 他</param>
        /// <returns></returns>
        private void ProcSaveMediaOutImage(
            ref tOrderData orderData,
            uint Piece_ID,
            uint Media_No,
            uint Job_ID,
            SaveImage_Info saveImageInfoXmlStruct,
            PrintCH_Settings pchData,
            CONFIGXML configData
            )
        {
            // Builds one output-image request for a single saved image and sends it to the output
            // device. The request carries the piece record, print channel input type, config XML
            // and the image's final path.
            OutDeviceIf.OutDeviceIf.T_OUT_MEDIA_IMAGE OutMediaImageInf = new OutDeviceIf.OutDeviceIf.T_OUT_MEDIA_IMAGE();
            OutDeviceIf.OutDeviceIf.E_RET_ERR enRet;
            //ピース情報
            Piece_Info pieceDataStruct = new Piece_Info();
            string strPieceXml;
            // The piece record is loaded by order and piece ID.
            m_ManageOrderData.selectPiece_InfoToStruct(orderData.evtData.Order_ID, Piece_ID, out strPieceXml, ref pieceDataStruct);

            //取得対象の注文を探す

            APSFilm_Mag_Info tAPSFilm_Mag_Info = null;
            // The APS film magazine info is fetched on its own. The piece's list is then cleared
            // and holds either that one entry or nothing.
            m_ManageOrderData.selectAPSFilmMagInfo(orderData.orderData.Order_ID, Piece_ID, out tAPSFilm_Mag_Info);
            pieceDataStruct.m_VAPSFilm_Mag_Info.Clear();
            if (tAPSFilm_Mag_Info != null)
            {
                pieceDataStruct.m_VAPSFilm_Mag_Info.Add(tAPSFilm_Mag_Info);
            }

            // The request carries a single Media_No and a single save-image object, each in a
            // one-element array.
            OutMediaImageInf.Media_No = new int[1];
            OutMediaImageInf.stSaveImage = new object[1];

            //DVDオーダの場合はISOイメージを出力する
            if (orderData.dispData.IsWGDVDOrder && orderData.orderData.WGOrderInfo.ISOImagePath.Count > 0)
            {
                // For DVD orders, the first created image's path is replaced by the first ISO
                // path. A created image is added first if the list is empty.
                if (saveImageInfoXmlStruct.m_VCreated_Image.Count > 0)
                {
                    saveImageInfoXmlStruct.m_VCreated_Image[0].m_FCreated_Image_Path = orderData.orderData.WGOrderInfo.ISOImagePath[0];
                }
                else
                {
                    // This log line records that the DVD order had no created image before one was
                    // added.
                    m_OrderLog.LogToMemory((int)eLogLevel.INFO_LEVEL, "[" + orderData.orderData.Order_No_Disp + "] [AVINCI DVD]  Created_Image.Count == 0 ");
                    saveImageInfoXmlStruct.m_VCreated_Image.Add(new Created_Image());
                    saveImageInfoXmlStruct.m_VCreated_Image[0].m_FCreated_Image_Path = orderData.orderData.WGOrderInfo.ISOImagePath[0];
                }
            }

            //オーダ画像情報と比較しNON画像を更新
            if (
                (CheckNonImage(orderData, Piece_ID, saveImageInfoXmlStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No)) &&  //ムービーで無いかとビクトリーコンテストor課金Movieか
                (saveImageInfoXmlStruct.m_FSaveImage_Kind == (uint)(eSave_Image_Kind.NORMAL)) && (saveImageInfoXmlStruct.m_VCreated_Image.Count > 0)//通常画像かつ作成イメージ構造体０以上
                )
            {
                //ノーイメージ情報があり
                if (saveImageInfoXmlStruct.m_VCreated_Image[0].m_VFrame_Info.Count > 0 &&
                    saveImageInfoXmlStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_VWG_None_Image_Info.Count > 0)
                {
                    // When the frame already lists a replacement image for a non-image, its path
                    // becomes the output path.
                    saveImageInfoXmlStruct.m_VCreated_Image[0].m_FCreated_Image_Path = saveImageInfoXmlStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_VWG_None_Image_Info[0].m_FWG_None_Image_Path;
                }
                //ノーイメージ情報なし
                else
                {
                    // Otherwise the frame record is reloaded by order, piece and frame number. Its
                    // first replacement image path is used, so that record must list one.
                    Frame_Info tFrame_Info = new Frame_Info();
                    uint unFrameNo = saveImageInfoXmlStruct.m_VCreated_Image[0].m_VFrame_Info[0].m_FFrame_No;
                    m_ManageOrderData.selectFrameInfoToStruct(orderData.orderData.Order_ID, Piece_ID, unFrameNo, ref tFrame_Info);
                    // After this block, the first created image's path is what is measured and
                    // sent below.
                    saveImageInfoXmlStruct.m_VCreated_Image[0].m_FCreated_Image_Path = tFrame_Info.m_VWG_None_Image_Info[0].m_FWG_None_Image_Path;
                }
            }

            //  画像送信処理
            OutMediaImageInf.Order_ID = orderData.evtData.Order_ID;                                              //オーダID
            // Job_ID and Media_No come from the caller; OutImageMediaReq passes job 0.
            OutMediaImageInf.Job_ID = Job_ID;                                                                    //ジョブID
            OutMediaImageInf.Media_No[0] = (Int32)Media_No;                                                       //識別番号
            OutMediaImageInf.InputMediaCHSIDInfo = pchData.m_FInput_Media_Type;                                  //入力メディア
            OutMediaImageInf.pieceInfo = pieceDataStruct;                                                        //ピース情報
            ((object[])OutMediaImageInf.stSaveImage)[0] = saveImageInfoXmlStruct;                                //保存画像情報
            OutMediaImageInf.Order_No_Disp = orderData.orderData.Order_No_Disp;                                  //オーダNO
            OutMediaImageInf.configXml = configData;
            OutMediaImageInf.mediaOutMod = orderData.orderData.mediaOutOrderType;                                //メディア出力オーダ
            // UploadFileSize only grows for files that exist at this moment. A missing path adds
            // nothing and the request is still sent.
            if (File.Exists(saveImageInfoXmlStruct.m_VCreated_Image[0].m_FCreated_Image_Path))
            {
                FileInfo file = new FileInfo(saveImageInfoXmlStruct.m_VCreated_Image[0].m_FCreated_Image_Path);
                orderData.UploadFileSize += file.Length;
            }
            //出力フォーム
            OutMediaImageInf.OutImageForm = orderData.orderData.OutImageForm;

            //注文へ要求
            ((OutDeviceIf.OutDeviceIf)m_OD4Pub).OutImage(OutMediaImageInf, out enRet);
            //送信した要求は諦める
        }

        /// <summary>
        /// メディア外部入り化栄養実行
        /// </summary>
        /// <param name="orderData">オーダ構造体</param>
        /// <param name="screenEvent">操作画面IFメッセージリスト</param>
        /// <returns></returns>
        private void stateMEDIA_ORDER_EXCEPTION(ref tOrderData orderData, ref List<object> screenEvent)
        {
            // Tells the operation screen that the media order hit an exception, then disables
            // operation on the order's display data.
            OpeScreenOrderID opeStruct = new OpeScreenOrderID();
            opeStruct.Order_ID = orderData.evtData.Order_ID;
            opeStruct.messageID = eOpeScrnMessage.eMsgMediaOrderException;
            screenEvent.Add(opeStruct);

            // operationEnable is cleared before disp_0x0010 is called, so that call sees the
            // disabled state.
            orderData.dispData.operationEnable = false;
            disp_0x0010(orderData, ref screenEvent, true);
            m_OrderLog.LogToMemory((int)eLogLevel.INFO_LEVEL, "[" + orderData.orderData.Order_No_Disp + "]" + "メディア出力中断要求(メディア) : OutMediaSw = " + orderData.orderData.OutMediaSw.ToString());
            // An abort is only sent to the output device when media output is ON for this order.
            if(orderData.orderData.OutMediaSw == eOnOff.ON)
            {
                AbortMediaReq(orderData.evtData.Order_ID);
            }
            // The abort-completion result is recorded even when no abort was sent.
            orderData.waitDeletePublisher = eDeleteResult.ABORT_COMPLETION;
            // The order then moves to MEDIA_ERROR through changeState with the arguments 2 and 3.
            changeState(2, 3, eOrderState.MEDIA_ERROR, ref orderData);

        }

        #endregion
    }
}
