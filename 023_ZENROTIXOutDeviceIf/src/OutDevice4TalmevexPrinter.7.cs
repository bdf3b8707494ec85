/*
 * Aborts print jobs and keeps the list of per-job records for this printer output device. Abort
 * finds the job's printer index, serializes an 0x3A06 abort message and sends it through
 * sendIpcToPOM. It then sends an 0xA006 completion notice to Dev4Ips straight away, without
 * waiting for any reply. sendIpcToPOM wraps the client's begin, send and end calls and logs each
 * failure. DeleteJobInfList removes every record for an order and deletes its image files when a
 * marker file is present. JobInfList is guarded with Monitor, and MultiPrnInf is locked while a
 * printer entry is read and messages are sent.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading;

using ZENROTIX.COMMON;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.IPC;

using ICSharpCode.SharpZipLib.Zip;

namespace ZENROTIX.OutDeviceIf
{
    /// <summary>
    /// OutDevice for TalmevexPrinter
    /// </summary>
    public partial class OutDevice4TalmevexPrinter : OutDeviceIf
    {
        #region データ構造
        /// <summary>
        /// TALMEVEXPrinter INIファイル内設定値
        /// </summary>
        public struct T_NKCPRINTER_INI_INF
        {
            /// <summary>
            /// 出力デバイス共通設定
            /// </summary>
            public T_OUTDEVCMN_INI_INF DevCmnIni;

            /// <summary>
            /// TALMEVEX printer用複数プリンタ制御の設定
            /// </summary>
            public NKCPRINTER_SETTING_MULTI TalmevexPrnIni;
        }

        /// <summary>
        /// NKCプリンター用複数プリンタ制御の設定
        /// </summary>
        public struct NKCPRINTER_SETTING_MULTI
        {
            /// <summary>
            /// ホストのIPアドレス
            /// </summary>
            public string szHostName;

            /// <summary>
            /// Utilityで強制終了した場合、プリンタドライバーへの操作を行えないため、
            /// 起動元のWindowsユーザ名を保持しておき、
            /// 中断要求後、このユーザで自アプリケーションを再起動させてから、中断処理を行う
            /// INIファイル取得
            /// </summary>
            public string szUserName;

            /// <summary>
            /// プリンタ(Paper)ごとの制御データ
            /// </summary>
            public MultiPrinterInf[] multiPrn;
        }
        #endregion

        #region 定数

        private delegate void ProThread();

        #endregion

        #region 固有定数

        /// <summary>
        /// 印刷コマンドキュー監視用セマフォ
        /// </summary>
        public static string COMMAND_QUE_SEMAPHO_NAME = "semaphore_CommandQue";


        #endregion

       

        /// <summary>
        /// Holds the JobInfList monitor for the whole call, including both sends, and takes the
        /// MultiPrnInf lock inside it. The lock order is JobInfList first, then MultiPrnInf. Always
        /// returns true, even when an exception was caught and logged.
        /// </summary>
        public bool Abort(uint jobID , uint pIndexPrn)
        {
            Monitor.Enter(JobInfList);
            try
            {
                // A null result means no record exists for this job ID, so the printer cannot be
                // derived from the job.
                JOB_INFO jobInfo = GetJobInfList(jobID);

                uint indexPrn;
                // Falls back to the printer index given by the caller, e.g. an abort for an
                // already deleted job still goes to printer pIndexPrn.
                if (jobInfo == null)
                {
                    //JobIDからプリンタインデックスを割り出せないため、中断メッセージに指定されているプリンタのインデックスを指定する。
                    indexPrn = pIndexPrn;
                }
                else
                {
                    // For a known job, the stored IndexPrinter decides the destination and the
                    // pIndexPrn argument is ignored.
                    indexPrn = (uint)GetJobInfList(jobID).IndexPrinter;
                }

                #region 中断要求を行う
                // Fills exactly one header and one source-info entry, so the [0] indexes below
                // always refer to the entries just added.
                NQA2XML_3A06 abort = new NQA2XML_3A06();
                abort.m_VIPC_Header_NQA.Add(new IPC_Header_NQA());
                abort.m_VIPC_Header_NQA[0].m_VSource_Info_NQA.Add(new Source_Info_NQA());
                abort.m_VIPC_Header_NQA[0].m_VVersion.Add("1.00");
                abort.m_VIPC_Header_NQA[0].m_VMessageID.Add("0x3A06");
                abort.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost.Add("POM");
                abort.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_VThrd_ID.Add("1");
                abort.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_VReply_To.Add("0000");
                abort.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_VForward_To.Add("0000");
                // The job ID travels as a decimal string, e.g. 42 becomes "42".
                abort.m_FIPC_Body_3A06.m_FJobID = jobID.ToString();
                byte[] mem;
                // Serializes the filled structure into the byte buffer that is handed to
                // sendIpcToPOM.
                XmlAccess.XMLStruct2Mem(abort, out mem);

                lock (MultiPrnInf)
                {
                    // Sends to this printer's Out_ipsName. The returned result is not checked, so
                    // the completion notice below is sent whether this send succeeded or not.
                    sendIpcToPOM(MultiPrnInf[(int)indexPrn].Out_ipsName, mem, (uint)indexPrn, 0x3A06u);
                    #endregion

                    #region POMからの返信を待たずに、完了通知を送る
                    // Built and sent before any reply to the abort is received, so the abort is
                    // reported complete as soon as it has been dispatched.
                    NQA2XML_A006 xmlData2 = new NQA2XML_A006();
                    xmlData2.m_VIPC_Header_NQA.Add(new IPC_Header_NQA());
                    xmlData2.m_VIPC_Header_NQA[0].m_VSource_Info_NQA.Add(new Source_Info_NQA());
                    xmlData2.m_FIPC_Body_A006.m_FJobID = jobID.ToString();
                    // The status value 2 is set as is, with no other case chosen here.
                    xmlData2.m_FIPC_Body_A006.m_FStatus = 2u;
                    xmlData2.m_VIPC_Header_NQA[0].m_VMessageID.Add("0xA006");
                    // The notice names the printer's IN_IpAddr as host and Dev4Ips as reply
                    // target.
                    xmlData2.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_Vhost.Add(MultiPrnInf[(int)indexPrn].IN_IpAddr);
                    xmlData2.m_VIPC_Header_NQA[0].m_VSource_Info_NQA[0].m_VReply_To.Add(Dev4Ips);
                    xmlData2.m_VIPC_Header_NQA[0].m_VVersion.Add("1.00");

                    byte[] buffer;
                    XmlAccess.XMLStruct2Mem(xmlData2, out buffer);
                    // The destination is Dev4Ips, the same name passed as sender in every
                    // sendIpcToPOM call, so the notice goes to this device's own IPC endpoint.
                    sendIpcToPOM(Dev4Ips, buffer, (uint)indexPrn, 0xA006u);
                    #endregion

                }
            }
            catch (Exception e)
            {
                // Exceptions are logged with the job ID and flushed to file, and are not rethrown
                // to the caller.
                CCommonLog.outimagelog.LogToMemory(0, string.Format("OD4P_Abort() Exception : {0} : {1} : JobID={2}", e.Message, e.GetType().ToString(), jobID));
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }
            finally
            {
                Monitor.Exit(JobInfList);
            }
            return true;
         }

        /// <summary>
        /// 指定したメッセージをPOMに送信する。
        /// </summary>
        /// <param name="ipcName">送信先IPC</param>
        /// <param name="sendData">送信データ</param>
        /// <param name="indexPrn">プリンタインデックス</param>
        /// <param name="messageID">メッセージID(ログ用)</param>
        /// <returns></returns>
        private eTalmevexIpcResult sendIpcToPOM(string ipcName, byte[] sendData, uint indexPrn, uint messageID)
        {
            // If an exception is thrown before any call assigns result, it stays OK. For example,
            // when BeginMessageSend throws, the caller still gets OK back.
            eTalmevexIpcResult result = eTalmevexIpcResult.OK;
            // A new client is created for every message, so no connection state is kept between
            // calls.
            CTalmevexIpcClient clnt = new CTalmevexIpcClient();
            try
            {
                // The third argument is 23 plus the printer index, e.g. printer 0 gives 23 and
                // printer 2 gives 25.
                result = clnt.BeginMessageSend(ipcName, false, (24 - 1) + indexPrn);
                if (result != eTalmevexIpcResult.OK)
                {
                    CCommonLog.outimagelog.LogToMemory(0, "sendIpcToPOM(0x" + messageID.ToString("X") + ")BeginMessageSendエラー : " + ipcName + " : " + result);
                    return result;
                }

                // The length is cast to ushort, so a buffer over 65535 bytes wraps, e.g. 70000
                // bytes is reported as 4464.
                result = clnt.SendMessageController(messageID, (ushort)sendData.Length, sendData, Dev4Ips);
                if (result != eTalmevexIpcResult.OK)
                {
                    
                    CCommonLog.outimagelog.LogToMemory(0, "sendIpcToPOM(0x" + messageID.ToString("X") + ")SendMessageControllerエラー : " + ipcName + " : " + result);
                    return result;
                }


                // Runs only after a successful send; each failure returns at once with that step's
                // result.
                result = clnt.EndMessageSend();
                if (result != eTalmevexIpcResult.OK)
                {
                    CCommonLog.outimagelog.LogToMemory(0, "sendIpcToPOM(0x" + messageID.ToString("X") + ")EndMessageSendエラー : " + ipcName + " : " + result);
                    return result;
                }

                // Success is logged at level 3 and errors at level 0. The entry reads MultiPrnInf
                // by indexPrn, so an out-of-range index throws here and ends in the catch block.
                CCommonLog.outimagelog.LogToMemory(3,
                     string.Format("[{0} Send   ]POMへメッセージを送信(プリンタ={1} : IPC Name={2})", messageID.ToString("X"), string.Copy(MultiPrnInf[(int)indexPrn].IN_IpAddr), ipcName));
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(0, "sendIpcToPOM() : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                CCommonLog.outimagelog.FileOut();
            }

            return result;
        }

        /// <summary>
        /// プリント番号の一覧
        /// </summary>
        public class PrintNoList
        {
            /// <summary>
            /// Created empty in the constructor, so a new list never holds a null item collection.
            /// </summary>
            public List<PrintNoListItem> item;

            public PrintNoList()
            {
                item = new List<PrintNoListItem>();
            }
        }

        /// <summary>
        /// プリント番号の一覧の項目
        /// </summary>
        public class PrintNoListItem
        {
            public bool IsExpress;
            public string IPAdress;
            public int Job_ID;
            public string Order_ID;
            public string Order_No_Disp;

            /// <summary>
            /// Every field starts as false, zero or an empty string rather than null.
            /// </summary>
            public PrintNoListItem()
            {
                IsExpress = false;
                IPAdress = string.Empty;
                Job_ID = 0;
                Order_ID = string.Empty;
                Order_No_Disp = string.Empty;
            }
        }

        public class ChekcStartNhfPrinterList
        {
            public int IndexPrinter;

            public List<int> pos;

            public ChekcStartNhfPrinterList()
            {
                // Starts at -1, a value that cannot match any printer index because those are
                // taken as uint elsewhere.
                IndexPrinter = -1;
                pos = new List<int>();
            }
        }

        /// <summary>
        /// One record per print job, kept in JobInfList. Abort looks records up by job ID, and
        /// DeleteJobInfList removes them by Order_ID.
        /// </summary>
        public class JOB_INFO
        {
            public uint Job_ID;
            public string Order_ID;

            /// <summary>
            /// 印刷ジョブ中に補正が必要なら入力されるPCの補正曲線
            /// </summary>
            public List<PAPER_LIST> PCPaperList;

            /// <summary>
            /// オーダー番号
            /// </summary>
            public string Order_No_Disp;

            /// <summary>
            /// プリンタを一意に識別できるIndex
            /// </summary>
            public int IndexPrinter;

            /// <summary>
            /// ジョブ保存フォルダ表示名
            /// </summary>
            public string subFolderPath;

            /// <summary>
            /// 印刷開始フラグ
            /// </summary>
            public bool PrintStartFlg;

            /// <summary>
            /// 印刷ジョブのコマ情報
            /// </summary>
            public List<KOMA_INFO> KomaInfList;

            /// <summary>
            /// 画像送信要求を受信した回数
            /// </summary>
            public uint RecieveA30C_Count;

            /// <summary>
            /// 指定したオーダーはExpressキューから登録されたかどうか
            /// </summary>
            public bool Express;

            /// <summary>
            /// priority schedule内優先度
            /// </summary>
            public eWholeDataPriority Priority;

            /// <summary>
            /// 印刷ジョブ情報を取得したかどうか
            /// </summary>
            public bool IsGetJobInfo;

            /// <summary>
            /// 印刷ジョブが一時停止したかどうか
            /// </summary>
            public bool IsPauseJobFlg;

            /// <summary>
            /// printerがofflineなりERRが発生し、Attn Requireするかどうか
            /// </summary>
            public bool isPrinterOfflineErrAttn;

            /// <summary>
            /// 中断要求を取ったかどうか
            /// </summary>
            public eOnOff RecieveAbortFlg;

            public bool IsDuplexPrinting;

            public int IsDuplexPrinter;

            public List<uint> VirtualPaperWidthCSize;

            public List<uint> VirtualPaperWidthPSize;

            public List<uint> VirtualPaperWidthHSize;

            public string IPAddress;

            public uint PrintedNum;

            public bool IsFADJob;

            /// <summary>
            /// 露光結果通知受信コマ数
            /// </summary>
            public uint m_uiA30EReceivedCount;

            /// <summary>
            /// IsGetJobInfo and m_uiA30EReceivedCount are not set here and keep their default
            /// values, false and 0.
            /// </summary>
            public JOB_INFO()
            {
                 PCPaperList              = new List<PAPER_LIST>();
                 KomaInfList              = new List<KOMA_INFO>();

                Job_ID              = 0;
                Order_ID            = String.Empty;
                Order_No_Disp       = String.Empty;

                IndexPrinter        = 0;
                subFolderPath       = String.Empty;
                PrintStartFlg       = false;
                RecieveA30C_Count   = 0;
                Express             = false;
                Priority            = eWholeDataPriority.NORMAL;

                IsPauseJobFlg       = false;
                isPrinterOfflineErrAttn = false;
                RecieveAbortFlg     = eOnOff.OFF;
                IsDuplexPrinting = false;
                IsDuplexPrinter = 0;
                VirtualPaperWidthCSize       = new List<uint>();
                VirtualPaperWidthPSize       = new List<uint>();
                VirtualPaperWidthHSize       = new List<uint>();
                IPAddress = String.Empty;
                PrintedNum = 0;
                IsFADJob = false;
            }

            /// <summary>
            /// An empty KomaInfList gives true at once. With 3 frames, the result becomes true once
            /// 3 exposure results have been counted, and stays true if more arrive.
            /// </summary>
            public bool IsAllImagesExposed()
            {
                return m_uiA30EReceivedCount >= KomaInfList.Count;
            }
        }

        /// <summary>
        /// The members take implicit values from 0 upward, so None is 0 and the default value of
        /// the type.
        /// </summary>
        public enum PrinterType
        {
            None,
            Agx,
            IJ,
            CommercialPrinter
        }

        public enum FEED : int
        {
            FeedA,
            FeedB,
            FeedC,
            FeedD
        }

        /// <summary>
        /// 用紙名称.
        /// </summary>
        public enum PAPER_NAME : int
        {
            PaperNameA,
            PaperNameB,
            PaperNameC,
            PaperNameD
        }

        /// <summary>
        /// 用紙種類名称.
        /// </summary>
        public enum PAPER_TYPE_NAME : int
        {
            PaperTypeNameA,
            PaperTypeNameB,
            PaperTypeNameC,
            PaperTypeNameD
        }

        /// <summary>
        /// 用紙裏表種別.
        /// </summary>
        public enum PAPER_SURFACE : int
        {
            SurfaceA,
            SurfaceB,
            SurfaceC,
            SurfaceD
        }

       

        /// <summary>
        /// 用紙幅.
        /// </summary>
        public enum PAPER_WIDTH : int
        {
            PaperWidthA,
            PaperWidthB,
            PaperWidthC,
            PaperWidthD
        }

        /// <summary>
        /// 印刷データの用紙幅.
        /// </summary>
        public enum PaperWidthAndSurface
        {
            PaperA,
            PaperB,
            PaperC,
            PaperD
        }

        
        /// <summary>
        /// As a struct, an element read from KomaInfList is a copy. Changing it has no effect until
        /// it is written back into the list.
        /// </summary>
        public struct KOMA_INFO
        {
            /// <summary>
            /// プリント番号
            /// </summary>
            public uint Print_No;

            public T_PRINT_INFO PrtInf;
            public uint         TestPrintJob_ID;
            public uint         PieceID;
        }


        /// <summary>
        /// Removes every record whose Order_ID equals orderID, not only the first one. Returns
        /// false only when an exception is caught.
        /// </summary>
        public bool DeleteJobInfList(string orderID)
        {

            Monitor.Enter(JobInfList);
            try
            {
                // Count is read again on every pass, so the loop bound shrinks as records are
                // removed.
                for(int i=0;i<JobInfList.Count;i++)
                {
                    if(orderID == JobInfList[i].Order_ID)
                    {
                        CCommonLog.outimagelog.LogToMemory(3,string.Format("[{0}]   Delete JobInfList[{1}]  Order_ID : {2}  JobID : {3}",
                            JobInfList[i].Order_No_Disp,
                            i,
                            JobInfList[i].Order_ID,
                            JobInfList[i].Job_ID));
						#region [ 印刷済みの画像ファイル削除 ]---------
						// Image files are deleted only when cmd_order_start.txt exists in the
						// job's folder; otherwise the records are removed and the files are left
						// in place.
						if( File.Exists(JobInfList[i].subFolderPath + Path.DirectorySeparatorChar + "cmd_order_start.txt") )
						{
							deleteImageFile(JobInfList[i].subFolderPath);
						}
						#endregion
                        JobInfList.RemoveAt(i);
                        // Steps back after RemoveAt so that the next record, now shifted into
                        // index i, is checked. With matches at indexes 1 and 2, both are removed.
                        i--;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                CCommonLog.outimagelog.LogToMemory(0, "DeleteJobInfList() Exception : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                // Records removed before the exception stay removed, so a false result can follow
                // a partial deletion.
                return false;
            }
            finally
            {
                Monitor.Exit(JobInfList);
            }
        }


      
    }
   
  


}
