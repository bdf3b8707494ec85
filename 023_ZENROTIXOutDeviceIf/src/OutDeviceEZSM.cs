/*
 * Defines plain data holders for EZSM job state and paper selection, plus a background poller that
 * keeps printer status in the all-printer-info XML file in step with an EZSM server. The poller
 * needs SetURL before StartPolling, which runs AsyncPolling on a pool thread. Each round posts a
 * RequestType 1 query to the server's getprinterinfo endpoint, updates each output printer's
 * m_FIsExist flag from the reply, and passes printer state and loaded paper data to the
 * OutDevice4EZSM instance given to the constructor. A failed query marks every output printer
 * offline. StopPolling sets a flag that the loop checks only between rounds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using XMLACC = ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.OutDeviceIf
{
    #region EZSMデータ構造体
    /// <summary>
    /// Per-job holder: output-side fields such as the order ID, frame counts, the start-job record
    /// and one EZSMJobInfo per entry, then input-side print numbering state; its fields are public
    /// and nothing here guards them.
    /// </summary>
    public class EZSMStartJob
    {
        // 出力系

        public string m_strEZSM_OrderID = string.Empty;

        public int m_iEZSM_RegFrameNum;

        public int m_iEZC_RegFrameNum;

        public OutDeviceIf.T_START_JOB m_StartJob;

        /// <summary>
        /// Created empty with the object, so code that has not reassigned it can enumerate or Add
        /// without a null check.
        /// </summary>
        public List<EZSMJobInfo> m_EZSMJobInfoList = new List<EZSMJobInfo>();

        public bool m_StartJobCalled;

        public bool m_LPSProPrinter;

        public bool m_AbortCalled; // 再印刷 通知中断処理済み

        /// <summary>
        /// 10033未参照エラーのダイアログ表示済みならtrue
        /// </summary>
        public bool m_bErrorDisplayed10033;		

        /// <summary>
        /// 10042未参照エラーのダイアログ表示済みならtrue
        /// </summary>
        public bool m_bErrorDisplayed10042;		

        /// <summary>
        /// 10043未参照エラーのダイアログ表示済みならtrue
        /// </summary>
        public bool m_bErrorDisplayed10043;		

        /// <summary>
        /// 10044未参照エラーのダイアログ表示済みならtrue
        /// </summary>
        public bool m_bErrorDisplayed10044;		

        /// <summary>
        /// 10045未参照エラーのダイアログ表示済みならtrue
        /// </summary>
        public bool m_bErrorDisplayed10045;	

        // 入力系

        /// <summary>
        /// 期待する次のプリント番号
        /// </summary>
        public int m_iExpectedPrintNo;		

        /// <summary>
        /// プリントの番号を判定するのにコンフィグにあるデュープレックスの有無設定を使用する場合は1
        /// </summary>
        public int m_iIsDuplexPrinter;		

    }
    #endregion

    #region 仕様変更部分用データ構造体
    /// <summary>
    /// Each entry of EZSMStartJob.m_EZSMJobInfoList carries one T_OUT_IMAGE record.
    /// </summary>
    public class EZSMJobInfo
    {
        public OutDeviceIf.T_OUT_IMAGE m_OutImage;
    }
    #endregion  

    #region 用紙選択機能用データ構造体Class

    /// <summary>
    /// 用紙番号管理用構造体
    /// </summary>
    public class PaperNoManagement
    {
        public string OrderID;

        /// <summary>
        /// Paper number for OrderID; the default constructor starts it at 1, not 0.
        /// </summary>
        public uint PaperNo;
        /// <summary>
        /// LengthMin and LengthMax bound a length range; both are 0 by default and neither
        /// constructor checks that min is not above max.
        /// </summary>
        public int LengthMin;  
        public int LengthMax;

        /// <summary>
        /// Default instance: empty order ID, paper number 1, length range 0 to 0.
        /// </summary>
        public PaperNoManagement()
        {
            this.OrderID = string.Empty;
            this.PaperNo = 1;
            this.LengthMin = 0;
            this.LengthMax = 0;
        }

        /// <summary>
        /// Stores all four arguments exactly as given, with no validation.
        /// </summary>
        public PaperNoManagement(string orderID, uint paperNo, int lengthMin, int lengthMax)
        {
            this.OrderID = orderID;
            this.PaperNo = paperNo;
            this.LengthMin = lengthMin;
            this.LengthMax = lengthMax;
        }
    }

    /// <summary>
    /// 設定情報
    /// </summary>
    public class PaperSettingInfo
    {
        /// <summary>
        /// 用紙区分番号
        /// </summary>
        public uint PaperTypeNo;                                    

        /// <summary>
        /// 用紙長
        /// </summary>
        public uint PaperLength;                                    


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="paperTypeNo">用紙区分番号</param>
        /// <param name="paperLength">用紙長</param>
        public PaperSettingInfo(uint paperTypeNo, uint paperLength)
        {
            // Both values are unsigned, so a negative type number or length cannot be stored here.
            this.PaperTypeNo = paperTypeNo;
            this.PaperLength = paperLength;
        }
    }
    #endregion 外部用紙サイズ選択機能を追加

    #region スレッド処理(ポーリング)

    /// <summary>
    /// Polls the EZSM server on its own thread and pushes printer and magazine changes into the
    /// allprinterinfo file and into m_OutDevice4EZSM.
    /// </summary>
    public class PrinterInfoPolling : OutDeviceIf
    {
        /// <summary>
        /// Signature matches AsyncPolling so that it can be started through BeginInvoke; the
        /// argument is unused.
        /// </summary>
        public delegate void DelegateAsync(object param1);

        /// <summary>
        /// Used by the request methods, which each pair SendHttpRequest with GetHttpResponse on
        /// this one object, so the reply read is the one for the request just sent.
        /// </summary>
        private CnmpiHttpComm m_CnmpiHttpCommPoll;
        /// <summary>
        /// Written by StopPolling on the caller's thread and read by the poll loop once per round,
        /// before each request.
        /// </summary>
        private bool m_bStopPolling = false;//ポーリングを終了する時にtrueにセットされる

        // ポーリングタスク
        private ZENROTIX.Controller.ManageQueue.ManageQueueBuffer m_QueueBuffer;
        
        private const string HTTP_POST_STR = "POST";
        private const string HTTP_GET_STR = "GET";
        /// <summary>
        /// Joined between the server URL and the endpoint, e.g. base + "/ezsmapi/" +
        /// "getprinterinfo".
        /// </summary>
        private const string EZSM_STR = "/ezsmapi/";

        /// <summary>
        /// Stays empty until SetURL, so every request URL built before then starts with "/ezsmapi/"
        /// alone.
        /// </summary>
        private string m_ServerURL = string.Empty;
        /// <summary>
        /// Receives every printer status and magazine notification raised by this poller.
        /// </summary>
        private OutDevice4EZSM m_OutDevice4EZSM;

        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PrinterInfoPolling( ZENROTIX.Controller.ManageQueue.ManageQueueBuffer manageQueue, OutDevice4EZSM  nOutDevice4EZSM)
        {
            m_QueueBuffer = manageQueue;
            m_OutDevice4EZSM = nOutDevice4EZSM;
            // Only this object's own HTTP helper is created here; the queue buffer and device are
            // kept as passed in.
            m_CnmpiHttpCommPoll = new CnmpiHttpComm();
        }

        public void SetURL(string strURL)
        {
            // Read each time a request URL is built, so a new value applies from the next request
            // on.
            m_ServerURL = strURL;
        }

        /// <summary>
        /// ポーリング開始処理
        /// </summary>
        /// <returns></returns>
        public bool StartPolling()
        {
            // True means only that the poll delegate was queued through BeginInvoke; it says
            // nothing about whether any request succeeds.
            bool retFlag = false;
            try
            {
                // ポーリングスレッドを起動
                DelegateAsync PollingDelegate = AsyncPolling;
                AsyncCallback callback = EndCallBackfunc;
                // AsyncPolling ignores its argument, so null is passed; the callback and state
                // object are not used by the loop.
                PollingDelegate.BeginInvoke(null, callback, null);
                retFlag = true;
            }
            catch (Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(0, string.Format("StartPolling()" + ex.Message + ex.GetType().ToString()));
                retFlag = false;
            }
            return retFlag;
        }

        // 以下は、デリゲートのBeginInvokeメソッドで呼び出されるスレッドであり、EZSM通信用ポーリングの本体
        private void AsyncPolling(object param1)
        {
            // A thread name can be set only once, so it is set only while still null; a reused
            // pool thread keeps any earlier name.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "OutDeviceEZSM_PollThread";

            string strOutXML = string.Empty;

            // One round: query, reconcile the file, send magazine data, then sleep; it repeats
            // until StopPolling is called.
            while (!m_bStopPolling)
            {
                 // True only when a non-empty reply string came back without an exception.
                 if (ExecuteAttachedMagazine(out strOutXML))
                 {
                    // A false result (non-zero Result, unreadable file or exception) resets all
                    // output printers to offline; the magazine step below still runs but sends
                    // nothing unless Result is 0.
                    if (!ChangeAllPrinterInfoStatus2(strOutXML))
                     {
                         ChangePrinterStatusToOffline();
                     }
                     Send_EventChangePrinterMagazine(strOutXML);
                 }
                 else
                 {
                     // No reply or a failed request is treated as every output printer being
                     // offline.
                     ChangePrinterStatusToOffline();
                 }
                // Sleeps 60 s after each round, so the period is the request time plus 60 s, and a
                // stop request can take that long to be seen.
                Thread.Sleep(60000);
            }

            CCommonLog.outimagelog.LogToMemory(2, string.Format("Exiting Polling() Thread ") );

            // Logged once the loop has seen m_bStopPolling set to true.
            CCommonLog.outimagelog.LogToMemory(2, string.Format("Exiting Polling() Thread m_bStopPolling={0}", m_bStopPolling));

        }
        /// <summary>
        /// EZSM システム情報収集リクエスト
        /// </summary>
        private bool ExecuteSystemJobPoll()
        {
            // Sends a GET to getsysteminfo with a 100-byte zero-filled body and reports only
            // whether a non-empty reply came back; the reply text is not kept.
            bool retFlag = false;
            UTF8Encoding EZSMDataUTF8 = new UTF8Encoding();
            string strXMLResponse = string.Empty;
            try
            {
                // URL組み立て
                string strURL = m_ServerURL + EZSM_STR + "getsysteminfo";

                byte[] requestData = new byte[100];
                
                // 送信
                m_CnmpiHttpCommPoll.SendHttpRequest(strURL, requestData, HTTP_GET_STR);

                // レスポンス
                strXMLResponse = m_CnmpiHttpCommPoll.GetHttpResponse();

                if (!string.IsNullOrEmpty(strXMLResponse))
                {
                    retFlag = true;
                }
            }
            catch (Exception ex)
            {
                CCommonLog.ctrCommonLog.LogToMemory(0, string.Format("StartPolling()" + ex.Message + ex.GetType().ToString()));
                retFlag = false;
            }
            return retFlag;
        }
        /// <summary>
        /// EZSM プリンター情報収集リクエスト
        /// </summary>
        private bool ExecutePrintJobPoll(out string strXMLResponse)
        {
            // Posts RequestType 1001 to getprinterinfo; the reply goes out through strXMLResponse,
            // which stays empty on failure.
            bool retFlag = false;
            UTF8Encoding EZSMDataUTF8 = new UTF8Encoding();
            strXMLResponse = string.Empty;
            try
            {
                // URL組み立て
                string strURL = m_ServerURL + EZSM_STR + "getprinterinfo";

                // RequestType = 1001(プリントJOBに関するステータスを要求する）
                string strXMLRequest = "<ZenrotixPrinterInfo><RequestType>1001</RequestType></ZenrotixPrinterInfo>";
                // The request XML is sent as UTF-8 bytes.
                byte[] requestData = EZSMDataUTF8.GetBytes(strXMLRequest);

                // 送信
                m_CnmpiHttpCommPoll.SendHttpRequest(strURL, requestData, HTTP_POST_STR);

                // レスポンス
                strXMLResponse = m_CnmpiHttpCommPoll.GetHttpResponse();
 
                if (!string.IsNullOrEmpty(strXMLResponse))
                {
                    retFlag = true;
                }
            }
            catch (Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(0, string.Format("StartPolling()" + ex.Message + ex.GetType().ToString()));
                retFlag = false;
            }
            return retFlag;
        }

        /// <summary>
        /// EZSM 接続マガジン情報収集リクエスト
        /// </summary>
        private bool ExecuteAttachedMagazine(out string strXMLResponse)
        {
            // Posts RequestType 1 to getprinterinfo; this is the request used in every poll round.
            bool retFlag = false;
            UTF8Encoding EZSMDataUTF8 = new UTF8Encoding();
            strXMLResponse = string.Empty;
            try
            {
                // URL組み立て
                string m_strURL = m_ServerURL + EZSM_STR + "getprinterinfo";

                // RequestType = 1(プリンター（＋装着されているマガジン）に関するステータスを要求する）
                string strXMLRequest = "<ZenrotixPrinterInfo><RequestType>1</RequestType></ZenrotixPrinterInfo>";
                byte[] requestData = EZSMDataUTF8.GetBytes(strXMLRequest);

                // 送信
                m_CnmpiHttpCommPoll.SendHttpRequest(m_strURL, requestData, HTTP_POST_STR);

                // レスポンス
                strXMLResponse = m_CnmpiHttpCommPoll.GetHttpResponse();

                // An empty reply counts as failure even when no exception occurred.
                if (!string.IsNullOrEmpty(strXMLResponse))
                {
                    retFlag = true;
                }
            }
            catch (Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(0, string.Format("ExecuteAttachedMagazine()" + ex.Message + ex.GetType().ToString()));
                retFlag = false;
            }
            return retFlag;
        }

        /// <summary>
        /// ポーリング停止処理
        /// </summary>
        public void StopPolling()
        {
            // Only sets the flag; the thread is not joined and may still be sleeping or
            // mid-request.
            m_bStopPolling = true;
        }

        /// <summary>
        /// allprinterinfo.xml情報更新
        /// </summary>
        /// <param name="strNewAllPrintXML"></param>
        /// <returns></returns>
        public bool ChangeAllPrinterInfoStatus(string strNewAllPrintXML)
        {
            // Reconciles m_FIsExist for each file entry against a reply in the same ALLPRNXML
            // format, matched by the first machine type name ignoring case. Changed entries are
            // notified and the file is rewritten only when something changed. Example: file A=1,
            // B=1 and reply A=0 gives A=0 and B=0, both notified, and true returned.
            bool retFlag = false;

            string strDateName = string.Empty;
            string strTmpName = string.Empty;
            bool bExist;
            bool bChange = false;
            XMLACC.ALLPRNXML AllPrinterInfoXML = null;
            XMLACC.ALLPRNXML strNewAllPrintXMLInfo = null;

            try
            {

                //-----------------------------------------------------
                //  機種グループ情報取得
                //-----------------------------------------------------
                UpdateAllPrinterInfo.ReadAllPrinterInfo(CRegAcc.getAllPrinterInfoPath(), out AllPrinterInfoXML);
                // NCPIのリターン情報
                XmlAccess.XMLMem2Struct<XMLACC.ALLPRNXML>(XmlAccess.XMLString2Mem(strNewAllPrintXML), out strNewAllPrintXMLInfo);

                // Each file entry scans the reply list, and the first name match ends the inner
                // search.
                for (int i = 0; i < AllPrinterInfoXML.m_VPrinters_Info.Count; i++)
                {
                    strDateName = AllPrinterInfoXML.m_VPrinters_Info[i].m_VMachineTypeName[0];
                    bExist = false;

                    for (int j = 0; j < strNewAllPrintXMLInfo.m_VPrinters_Info.Count; j++)
                    {
                        strTmpName = strNewAllPrintXMLInfo.m_VPrinters_Info[j].m_VMachineTypeName[0];

                        // NCPIから返ってきた情報とAllPrinterInfo.XMLと比較する
                        if (strTmpName.Equals(strDateName, StringComparison.OrdinalIgnoreCase))
                        {
                            // Only a differing flag is copied and notified; an equal one counts as
                            // found with no change.
                            if (strNewAllPrintXMLInfo.m_VPrinters_Info[j].m_FIsExist != AllPrinterInfoXML.m_VPrinters_Info[i].m_FIsExist)
                            {
                                bChange = true;
                                AllPrinterInfoXML.m_VPrinters_Info[i].m_FIsExist = strNewAllPrintXMLInfo.m_VPrinters_Info[j].m_FIsExist;
                                m_OutDevice4EZSM.SendPrinterStatusNotification(AllPrinterInfoXML.m_VPrinters_Info[i].m_VIPAddress[0], AllPrinterInfoXML.m_VPrinters_Info[i].m_FIsExist);
                            }
                            bExist = true;
                            break;
                        }
                    }
                    //NCPIから返ってきた情報にない場合、allprinterinfo.XMLの値を変更する
                    if (!bExist)
                    {
                        // An entry absent from the reply is set to 0 and counted as a change even
                        // when it was already 0, so it is notified and the file is rewritten on
                        // every such call.
                        AllPrinterInfoXML.m_VPrinters_Info[i].m_FIsExist = 0;
                        m_OutDevice4EZSM.SendPrinterStatusNotification(AllPrinterInfoXML.m_VPrinters_Info[i].m_VIPAddress[0], AllPrinterInfoXML.m_VPrinters_Info[i].m_FIsExist);
                        bChange = true;
                    }
                }
                //情報にかわっちがあれば、ファイルを上書きする。
                if (bChange)
                {
                    UpdateAllPrinterInfo.WriteAllPrinterInfo(AllPrinterInfoXML, CRegAcc.getAllPrinterInfoPath());
                }

                // The return value is whether anything changed, not whether the update worked; any
                // exception returns false.
                retFlag = bChange;
            }
            catch (Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(0, string.Format("ChangeAllPrinterInfoStatus()" + ex.Message + ex.GetType().ToString()));
                retFlag = false;
            }
            finally
            {
                // Drops both parsed documents whether or not an exception occurred.
                AllPrinterInfoXML = null;
                strNewAllPrintXMLInfo = null;
            }
            return retFlag;
        }

        /// <summary>
        /// allprinterinfo.xml情報更新
        /// </summary>
        /// <param name="strXMLResponse"></param>
        /// <returns></returns>
        public bool ChangeAllPrinterInfoStatus2(string strXMLResponse)
        {
            // Returns true when the reply's Result is 0, even if no entry changed. Returns false
            // for a non-zero Result, an unreadable allprinterinfo file or an exception inside the
            // try. The reply is parsed before the try, so a parse exception reaches the caller.
            bool retFlag = true;
            string log = "";

            byte[] data = XmlAccess.XMLString2Mem(strXMLResponse);
            XMLACC.ZenrotixPrinterInfo zenrotixPrinterInfoRes = new XMLACC.ZenrotixPrinterInfo();

            // 応答XMLを解析
            XmlAccess.XMLMem2Struct<XMLACC.ZenrotixPrinterInfo>(data, out zenrotixPrinterInfoRes);

            try
            {
                // Result 0 is taken as a valid reply; any other value is only logged.
                if (zenrotixPrinterInfoRes.m_iResult == 0)
                {
                    bool bFlag = false;
                    // 現在のPrinter情報
                    XMLACC.ALLPRNXML AllPrinterInfoXML = null;
                    UpdateAllPrinterInfo.ReadAllPrinterInfo(CRegAcc.getAllPrinterInfoPath(), out AllPrinterInfoXML);
                    // A null result from the file read returns false, which the poll loop treats
                    // as a failure and answers by marking printers offline.
                    if (AllPrinterInfoXML == null)
                    {

                        return false;
                    }
                    int i, j;
                    string strPrinterName, strCustomMachineTypeName;
                    int iPrinterStatus;
                    
                    for (i = 0; i < AllPrinterInfoXML.m_VPrinters_Info.Count; i++)
                    {
                        // Each printer starts at 0 (offline) and becomes 1 only when a matching
                        // reply entry has a state above 0.
                        iPrinterStatus = 0;
                        // 出力機のみチェックを行う
                        if (AllPrinterInfoXML.m_VPrinters_Info[i].m_FIF_Kind < 3)
                        {
                            strPrinterName = "";
                            strCustomMachineTypeName = "";
                            if (AllPrinterInfoXML.m_VPrinters_Info[i].m_VGroupName.Count > 0)
                            {
                                strPrinterName = AllPrinterInfoXML.m_VPrinters_Info[i].m_VGroupName[0];
                            }
                            if (AllPrinterInfoXML.m_VPrinters_Info[i].m_VCustom_MachineTypeName.Count > 0)
                            {
                                strCustomMachineTypeName = AllPrinterInfoXML.m_VPrinters_Info[i].m_VCustom_MachineTypeName[0];
                            }
                            // Without both a group name and a custom machine type name no match is
                            // attempted, so the entry resolves to 0.
                            if (strPrinterName != "" && strCustomMachineTypeName != "")
                            {
                                for (j = 0; j < zenrotixPrinterInfoRes.m_VPrinterInfo.Count; j++)
                                {
                                    // Matches by exact, case-sensitive comparison: file group name
                                    // against PrinterGroup and custom machine type name against
                                    // PrinterName. Example: G1/P1 with state 2 gives 1; G1/P1 with
                                    // state 0 or below stays 0.
                                    if (strPrinterName == zenrotixPrinterInfoRes.m_VPrinterInfo[j].m_PrinterGroup &&
                                        strCustomMachineTypeName == zenrotixPrinterInfoRes.m_VPrinterInfo[j].m_PrinterName)
                                    {
                                        if (zenrotixPrinterInfoRes.m_VPrinterInfo[j].m_PrinterState <= 0)    //1:Ready 2:Busy 3:Warn 4:Error
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            iPrinterStatus = 1;
                                            break;
                                        }
                                    }
                                }
                            }
                            // 現在の情報と取得した情報が異なる場合は置き換えて保存（EZ-50)
                            if (AllPrinterInfoXML.m_VPrinters_Info[i].m_FIsExist != iPrinterStatus)
                            {
                                bFlag = true;
                                AllPrinterInfoXML.m_VPrinters_Info[i].m_FIsExist = iPrinterStatus;
                                // Sends the reduced 0/1 value, while
                                // Send_EventChangePrinterMagazine sends the raw PrinterState.
                                m_OutDevice4EZSM.SendPrinterStatusNotification(AllPrinterInfoXML.m_VPrinters_Info[i].m_VIPAddress[0], iPrinterStatus);
                            }
                        }
                    }
                    // 情報に変更があった場合はファイルを上書きする
                    if (bFlag)
                    {
                        // Written once after all entries are processed, not once per change.
                        UpdateAllPrinterInfo.WriteAllPrinterInfo(AllPrinterInfoXML, CRegAcc.getAllPrinterInfoPath());
                    }

                }else
                {
                    log = string.Format("ChangeAllPrinterInfoStatus2() [Result = {0}]", zenrotixPrinterInfoRes.m_iResult);
                    CCommonLog.outimagelog.LogToMemory(0, log); 
                    retFlag = false;
                }
            }
            catch (Exception ex)
            {
                log = string.Format("ChangeAllPrinterInfoStatus2()" + ex.Message + ex.GetType().ToString());
                CCommonLog.outimagelog.LogToMemory(0, log); 
                retFlag = false;
            }
            return retFlag;
        }

        /// <summary>
        /// プリンター情報を取得でエラーが発生した場合にすべてのプリンターのステータスを0（offline）にする。
        /// </summary>
        private void ChangePrinterStatusToOffline()
        {
            // Sets m_FIsExist to 0 for output entries (kind below 3) that have a non-empty custom
            // machine type name, notifying each even if it was already 0. The file is rewritten
            // every time; other entries keep their values.
            XMLACC.ALLPRNXML AllPrinterInfoXML = null;
            // 情報取得
            UpdateAllPrinterInfo.ReadAllPrinterInfo(CRegAcc.getAllPrinterInfoPath(), out AllPrinterInfoXML);
            for (int i = 0; i < AllPrinterInfoXML.m_VPrinters_Info.Count; i++)
            {
                //　出力機の場合
                if (AllPrinterInfoXML.m_VPrinters_Info[i].m_FIF_Kind < 3
                && AllPrinterInfoXML.m_VPrinters_Info[i].m_VCustom_MachineTypeName.Count > 0 && AllPrinterInfoXML.m_VPrinters_Info[i].m_VCustom_MachineTypeName[0] != string.Empty)
                {
                    AllPrinterInfoXML.m_VPrinters_Info[i].m_FIsExist = 0;
                    m_OutDevice4EZSM.SendPrinterStatusNotification(AllPrinterInfoXML.m_VPrinters_Info[i].m_VIPAddress[0], AllPrinterInfoXML.m_VPrinters_Info[i].m_FIsExist);
                }
            }
            // 情報を新規保存
            UpdateAllPrinterInfo.WriteAllPrinterInfo(AllPrinterInfoXML, CRegAcc.getAllPrinterInfoPath());
        }

        /// <summary>
        /// XML情報を取得して、適合するPrinterにマガジンの通知を発信する。
        /// </summary>
        /// <param name="strXMLResponse"></param>
        private void Send_EventChangePrinterMagazine(string strXMLResponse)
        {
            // The reply is parsed before the try block, so a parse failure is not caught here.
            XMLACC.ZenrotixPrinterInfo zenrotixPrinterInfoRes = new XMLACC.ZenrotixPrinterInfo();
            byte[] data = XmlAccess.XMLString2Mem(strXMLResponse);
            XmlAccess.XMLMem2Struct<XMLACC.ZenrotixPrinterInfo>(data, out zenrotixPrinterInfoRes);

            // マガジン情報送出
            string strIPaddress = string.Empty;
            List<XMLACC.Magazine_A003> list  = null;
            XMLACC.Magazine_A003  Magazine_A003 = null;
            try
            {
                // A non-zero Result sends nothing, which leaves the offline marking from
                // ChangeAllPrinterInfoStatus2 as the only effect of that round.
                if (zenrotixPrinterInfoRes.m_iResult == 0)
                {
                    // マガジン情報をm_OutDevice4EZSMに送信する
                    for (int i = 0; i < zenrotixPrinterInfoRes.m_VPrinterInfo.Count; i++)
                    {
                        //変数初期化
                        list = new List<XMLACC.Magazine_A003>();
                        // Rereads the allprinterinfo file for each printer; an unmatched name
                        // gives an empty address, and both notifications are still sent with it.
                        strIPaddress = GetIPAddress(zenrotixPrinterInfoRes.m_VPrinterInfo[i].m_PrinterName);
                        for (int j = 0; j < zenrotixPrinterInfoRes.m_VPrinterInfo[i].m_VPaperInfo.Count; j++)
                        {
                            Magazine_A003 = new XMLACC.Magazine_A003();
                            Magazine_A003.m_VPaperName = zenrotixPrinterInfoRes.m_VPrinterInfo[i].m_VPaperInfo[j].m_VPaperName;
                            Magazine_A003.m_FSurface = zenrotixPrinterInfoRes.m_VPrinterInfo[i].m_VPaperInfo[j].m_PaperSurface;
                            Magazine_A003.m_FRemaind = zenrotixPrinterInfoRes.m_VPrinterInfo[i].m_VPaperInfo[j].m_PaperRemain;
                            Magazine_A003.m_FPaperWidth = zenrotixPrinterInfoRes.m_VPrinterInfo[i].m_VPaperInfo[j].m_PaperWidth;
                            Magazine_A003.m_FFeed = zenrotixPrinterInfoRes.m_VPrinterInfo[i].m_VPaperInfo[j].m_PaperFeed;
                            // The reply's magazine value is cast to uint for the presence field.
                            Magazine_A003.m_FPresence = (uint)zenrotixPrinterInfoRes.m_VPrinterInfo[i].m_VPaperInfo[j].m_Magzine;
                            list.Add(Magazine_A003);
                        }
                        
                        // Paper data goes first, then the raw printer state from the reply.
                        m_OutDevice4EZSM.SendMagazineStatusNotification(strIPaddress, list);
                        m_OutDevice4EZSM.SendPrinterStatusNotification(strIPaddress, zenrotixPrinterInfoRes.m_VPrinterInfo[i].m_PrinterState);
                    }
                }
            }
            catch (Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory(0, string.Format("Send_EventChangePrinterMagazine()" + ex.Message + ex.GetType().ToString()));
            }
       
        }


        /// <summary>
        /// コールバック関数
        /// </summary>
        /// <param name="obj"></param>
        public void EndCallBackfunc(Object obj)
        {
        }
        /// <summary>
        /// Printer Nameに合致するIPを返す
        /// </summary>
        /// <param name="strPrinterName"></param>
        /// <returns></returns>
        private string GetIPAddress(string strPrinterName)
        {
            // Returns the first IP of the first file entry whose first custom machine type name
            // equals strPrinterName exactly (case-sensitive). Unlike the status methods it does
            // not filter by m_FIF_Kind. It returns an empty string when nothing matches.
            XMLACC.ALLPRNXML AllPrinterInfoXML = null;
            UpdateAllPrinterInfo.ReadAllPrinterInfo(CRegAcc.getAllPrinterInfoPath(), out AllPrinterInfoXML);
            string strIPAddress = string.Empty;
            for (int i = 0; i < AllPrinterInfoXML.m_VPrinters_Info.Count; i++)
            {
                //　出力機の場合
                if (AllPrinterInfoXML.m_VPrinters_Info[i].m_VCustom_MachineTypeName.Count > 0 && strPrinterName.Equals(AllPrinterInfoXML.m_VPrinters_Info[i].m_VCustom_MachineTypeName[0]))
                {
                    // The first match ends the search, so a later duplicate name is ignored.
                    strIPAddress = AllPrinterInfoXML.m_VPrinters_Info[i].m_VIPAddress[0];
                    break;
                }
            }
            return strIPAddress;
        }
    }
    #endregion
}
