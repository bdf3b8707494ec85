/*
 * Turns print-job events into EZLab order data on one background worker and reports results
 * through a ManageQueueBuffer. Public calls only push an event onto a static fast or normal queue
 * and release a named semaphore; the worker waits on it, takes fast events first and dispatches by
 * runtime type. A start event opens an order entry, each image event adds one item per print, and
 * the end event sorts the items, hands them to an XIF or EOX generator and drops the entry.
 * Aborted order IDs make the worker skip later events, and a full pause holds END_JOB events until
 * RestartAll.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices;
using ZENROTIX.COMMON.LOG;


using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.TalmevexException;
using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.OutDeviceIf
{
    /// <summary>
    /// The OutDeviceIf overrides StartOutJob, EndOutJob, OutImage and AbortJob only queue work;
    /// none of them touches m_JobInfList, so all order-table building happens on the worker thread
    /// started by the queue-taking constructor.
    /// </summary>
    public class OutDevice4EZLab : OutDeviceIf
    {
        //===================================================================
        // EZLabフローに処理を渡す構造体
        //===================================================================
        public class CEZLabOrderTbl {
            /// <summary>
            /// One entry per print, appended by procEZLAB_T_OUT_IMAGE in arrival order and
            /// bubble-sorted by its printOrder value in procEZLAB_T_END_JOB before it is handed to
            /// a generator.
            /// </summary>
            public List<CEZLabImage_Item> item;
            /// <summary>
            /// Order-level values keyed by the k* constants (order type, number, device, priority,
            /// CD and media settings); it becomes the generator's tEdgOrderHeader.Header. Only the
            /// three-argument constructor creates it.
            /// </summary>
            public Hashtable Header;
            /// <summary>
            /// Order_ID and Job_ID together identify an entry; GetProcOrder matches on both, so one
            /// order can hold several entries with different job IDs.
            /// </summary>
            public string Order_ID;
            public string Order_No_Disp;
            public uint Job_ID;

            /// <summary>
            /// Leaves Header null and Order_ID, Order_No_Disp and Job_ID at their defaults; any
            /// code that indexes Header needs the three-argument constructor.
            /// </summary>
            public CEZLabOrderTbl() {
                item = new List<CEZLabImage_Item>();
            }

            /// <summary>
            /// Used by procEZLAB_T_START_JOB, which fills the empty Header right after creating the
            /// entry.
            /// </summary>
            public CEZLabOrderTbl(string pOrder_ID, string pOrder_No_Disp, uint pJob_ID) {
                item = new List<CEZLabImage_Item>();
                this.Header = new Hashtable();
                this.Order_ID = pOrder_ID;
                this.Order_No_Disp = pOrder_No_Disp;
                this.Job_ID = pJob_ID;
            }
        }

        public class CEZLabImage_Item {
            /// <summary>
            /// Per-print values keyed by the image keys (kPrintOrder, kBorder, kCopies,
            /// kCustomEditData and so on); the generators receive this Hashtable by reference
            /// through tEdgOrderData[i].OrderImageData.
            /// </summary>
            public Hashtable OrderImageData;

            public CEZLabImage_Item() {
                OrderImageData = new Hashtable();
            }
        }

        //===================================================================
        // Hashtable用キー
        //===================================================================
        static public readonly string kOrderType = "OrderType";
        /// <summary>
        /// kOrderType through kCDAuthoringDevice, kOutputXmlFilename and the Media/Label keys go
        /// into CEZLabOrderTbl.Header, while kBorder through kColorSpace, kKomaNum, kPrintOrder and
        /// kCustomOrderData go into each item's OrderImageData. The string values are the real
        /// Hashtable keys, so renaming a field changes nothing but editing its text changes the
        /// key.
        /// </summary>
        static public readonly string kOrderID = "OrderID";
        static public readonly string kDevice = "Device";
        static public readonly string kOrderNumber = "OrderNumber";
        static public readonly string kIndexSheet = "IndexSheet";
        static public readonly string kPriority = "Priority";
        static public readonly string kCDOutput = "CDOutput";
        static public readonly string kCDIndexSheet = "CDIndexSheet";
        static public readonly string kCDAuthoringDevice = "CDAutheringDevice";
        static public readonly string kMediaOutColorSpace = "MediaOutColorSpace";
        static public readonly string kOutputXmlFilename = "OutputXmlFilename";
        /// <summary>
        /// kNone through kUrgent are not keys but the priority values procEZLAB_T_START_JOB stores
        /// under kPriority.
        /// </summary>
        static public readonly string kNone = "None";
        static public readonly string kLow = "Low";
        static public readonly string kNormal = "Normal";
        static public readonly string kHigh = "High";
        static public readonly string kUrgent = "Urgent";
        static public readonly string kBorder = "Border";
        static public readonly string kHeight = "Height";
        static public readonly string kWidth = "Width";
        static public readonly string kMedia = "Media";
        static public readonly string kCopies = "Copies";
        static public readonly string kBackprint1 = "Backprint1";
        static public readonly string kBackprint2 = "Backprint2";
        static public readonly string kImageFile = "ImageFile";
        static public readonly string kFrontprintText = "FrontprintText";
        static public readonly string kFrontprintJustify = "FrontprintJustify";
        static public readonly string kCustomImageData = "CustomImageData";
        static public readonly string kCustomEditData = "CustomEditData";
        static public readonly string kRotate = "Rotate";
        static public readonly string kTilt = "Tilt";
        static public readonly string kIncludeOnCD = "IncludeOnCD";
        static public readonly string kCroppingULX = "CroppingULX";
        static public readonly string kCroppingULY = "CroppingULY";
        static public readonly string kCroppingLRX = "CroppingLRX";
        static public readonly string kCroppingLRY = "CroppingLRY";
        static public readonly string kCDRotate = "CDRotate";
        static public readonly string kColorSpace = "ColorSpace";
        /// <summary>
        /// ksRGB and kAdobeRGB are values, stored under kColorSpace per print and used for the
        /// media output colour space property.
        /// </summary>
        static public readonly string ksRGB = "sRGB";
        static public readonly string kAdobeRGB = "AdobeRGB";

        static public readonly string kKomaNum = "komaNum";
        static public readonly string kPrintOrder = "printOrder";
        static public readonly string kCustomOrderData = "CustomOrderData";
        static public readonly string kMediaSrv = "MediaSrv";
        static public readonly string kMediaCnt = "MediaCnt";
        static public readonly string kMediaGrp = "MediaGrp";
        static public readonly string kLabelCnt = "LabelCnt";


        //==================================================================================
        // 非同期メソッド処理固有値
        //==================================================================================
        const string TALMEVEX_OUTDEVICE4EZLAB_SEMAPHO_NAME = "semaphore_outdevice4ezlab";

        // マネージクラス
        ManageQueueBuffer m_QueueBuffer;

        // デリゲートクラス
        public delegate void DelegateAsync();

        // セマフォハンドル情報
        private static Semaphore m_Semaphore;

        // 排他制御オブジェクト
        private readonly object m_lockObject = new object();

        // 制御用
        public bool m_EndFlag = true;

        // QueueBufferに後から入ってきた(ただしLockされていた、つまり先に割り込まれていた)場合に
        // deleteする場合があるので、結果を見て、そうなっていなければEnqueueが正しい。
        static Queue<object> m_FastQue = new Queue<object>();
        /// <summary>
        /// Both queues are static, so every instance shares them together with the static
        /// m_Semaphore; EnqueueEvent and the worker touch them only while holding m_lockObject, and
        /// RemoveQueueData may swap these references for rebuilt queues.
        /// </summary>
        static Queue<object> m_NormalQue = new Queue<object>();

        //==================================================================================
        // 全体一時停止中フラグ
        //==================================================================================
        private bool m_AllStopFlg = false;

        /// <summary>
        /// Orders currently being built, one CEZLabOrderTbl per START_JOB. The worker thread adds
        /// and removes entries without taking m_lockObject, while RestartAll and AbortClear read or
        /// change the list under that lock.
        /// </summary>
        public List<CEZLabOrderTbl> m_JobInfList = new List<CEZLabOrderTbl>();

        /// <summary>
        /// Leaves m_QueueBuffer unset and starts no worker; since m_Semaphore is static,
        /// EnqueueEvent on such an instance releases whatever semaphore the last queue-taking
        /// constructor created.
        /// </summary>
        public OutDevice4EZLab()
        {
        }

        //==================================================================================
        // コンストラクタ
        //==================================================================================
        public OutDevice4EZLab(ManageQueueBuffer QueueBuffer, AsyncCallback acb) {
            // Every completion, pause result and order-end message the worker produces is posted
            // to this buffer.
            this.m_QueueBuffer = QueueBuffer;

            DelegateAsync proc = new DelegateAsync(this.AsyncManageOutdevice4EZLabProc);

            // セマフォの生成
            m_Semaphore = new Semaphore(0, 3000, TALMEVEX_OUTDEVICE4EZLAB_SEMAPHO_NAME);

            // The semaphore exists before BeginInvoke so the worker's first WaitOne has an object
            // to wait on; it starts at zero, so the worker blocks until EnqueueEvent releases it.
            // Because it is named, the constructor opens the existing system semaphore if one with
            // that name is already there.
            AsyncCallback handler = new AsyncCallback(acb.Invoke);
            // BeginInvoke runs AsyncManageOutdevice4EZLabProc on a thread-pool thread and calls
            // acb when that method returns, that is, after StopThread or after an unexpected
            // exception ends its loop.
            proc.BeginInvoke(handler, null);
        }

        //=================================================
        // スレッド停止
        //=================================================
        public bool StopThread() {

            // Clearing the flag alone does not wake a worker blocked in WaitOne, which is why a
            // dummy event follows.
            this.m_EndFlag = false;

            object dummy = new object();
            // The plain object goes to the fast queue so it is taken before pending normal events;
            // it matches none of the event types, so nothing is dispatched, the loop sees
            // m_EndFlag false and exits. Normal events still queued at that point are never
            // processed.
            EnqueueEvent(dummy, true);

            return true;
        }


        //==================================================================================
        // EZLabモジュールが生成したスレッド中で実行される
        //==================================================================================
        public bool EnqueueEvent(object evt, bool fastFlg) {
            // The lock makes the enqueue and the semaphore release one step with respect to the
            // worker and RemoveQueueData, which lock the same object; C# locks are re-entrant, so
            // RestartAll can call this while already holding it.
            lock (this.m_lockObject) {
                try {
                    // Among the calls in this class only StopThread passes true; every job event
                    // goes to the normal queue.
                    if (fastFlg == true) {
                        m_FastQue.Enqueue(evt);
                    } else {
                        m_NormalQue.Enqueue(evt);
                    }

                    // One release per queued event keeps the semaphore count equal to the number
                    // of events, up to the maximum of 3000; a release beyond that throws
                    // SemaphoreFullException, which the catch logs and turns into false while the
                    // event stays queued.
                    m_Semaphore.Release(1);

                } catch (Exception e) {
                    CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.INF, "[OD4EZLab    ]EnqueueEvent() : " + e.Message + " : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                    return false;
                }
            }

            return true;
        }



        //=================================================================================
        // GenerateXIFOrderData
        //=================================================================================
        private bool GenerateXIFOrderData(CEZLabOrderTbl EzOrder, string orderID) {

            // Builds the XIF property list from the order header and configuration, copies all
            // sorted items into an XIFOrderGenerator, and lets CreateOrder produce the order.
            // Returns false only when CreateOrder does.
            try {
                Hashtable hashData = new Hashtable();
                hashData[OrderGeneratorBase.kDevice] = EzOrder.Header[kDevice];
                hashData[OrderGeneratorBase.kOrderNumber] = EzOrder.Header[kOrderNumber];
                hashData[OrderGeneratorBase.kIndexSheet] = EzOrder.Header[kIndexSheet];
                hashData[OrderGeneratorBase.kPriority] = EzOrder.Header[kPriority];
                hashData[OrderGeneratorBase.kCDOutput] = EzOrder.Header[kCDOutput];
                hashData[OrderGeneratorBase.kCDIndexSheet] = EzOrder.Header[kCDIndexSheet];
                hashData[OrderGeneratorBase.kCDAuthoringDevice] = EzOrder.Header[kCDAuthoringDevice];

                // レンジ拡張部対応
                // jobparam.xml の MediaOutColorSpace（メディア出力色空間）の設定が
                // 1(sRGB固定)だったらsRGBで記録
                if (CCommonConfigXml.configXml.m_FImgProcParam_Settings.m_FColor_Management.m_FMediaOutColorSpaceSetting == 1)
                {
                    hashData[OrderGeneratorBase.kMediaOutColorSpace] = ksRGB;
                }
                else
                {
                    // Otherwise the first item's colour space stands for the whole order; an order
                    // with no items fails here with an out-of-range index, which the catch below
                    // turns into the module exception.
                    hashData[OrderGeneratorBase.kMediaOutColorSpace] = EzOrder.item[0].OrderImageData[kColorSpace];
                }
                  

                hashData[OrderGeneratorBase.kTotalImageFiles] = EzOrder.item.Count;
                // Starts empty so the key is always present; it takes the first EZLab folder path
                // of the first EZLab setting only when both lists are non-empty.
                hashData[OrderGeneratorBase.kOutputFolder] = string.Empty;
                if (CCommonConfigXml.configXml.m_VEZLab_Settings.Count > 0)
                {
                    if (CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VEZLabFolderPath.Count > 0)
                    {
                        hashData[OrderGeneratorBase.kOutputFolder] = CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VEZLabFolderPath[0];
                    }
                }
                // The file name joins the displayed order number and the order ID; for example,
                // order number A12 with ID X9 gives A12_X9.tmp.
                hashData[OrderGeneratorBase.kOutputXmlFilename] = EzOrder.Header[kOrderNumber] + "_" + orderID + ".tmp";

                // The generator is built with the item count, and the loop below fills
                // tEdgOrderData[0] to tEdgOrderData[Count-1] with the items' Hashtables by
                // reference, so the sorted order is the order the generator sees.
                XIFOrderGenerator orderg = new XIFOrderGenerator(EzOrder.item.Count);
                orderg.PropertyList = hashData;

                // for create OrderData
                orderg.tEdgOrderHeader.Header = EzOrder.Header;
                orderg.tEdgOrderHeader.iImageCnt = EzOrder.item.Count;
                for (int i = 0; i < EzOrder.item.Count; i++) {
                    orderg.tEdgOrderHeader.tEdgOrderData[i].OrderImageData = EzOrder.item[i].OrderImageData;
                }
                // Only the XIF path passes the job ID to its generator.
                orderg.JobID = EzOrder.Job_ID;

                // CreateOrder receives the same deleteOrderIDs list and m_lockObject that the
                // worker and the abort handler use, plus the order number from the header and the
                // queue buffer.
                if (orderg.CreateOrder(orderID, this.deleteOrderIDs, this.m_lockObject, EzOrder.Header[kOrderNumber].ToString(), m_QueueBuffer) == false) {
                    return false;
                }
            } catch (Exception e) {
                CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);

                // Every exception here is logged and then thrown again as
                // talmevexOutImage4EZLabException. The worker loop catches it and reports the
                // error for the order.
                throw new talmevexOutImage4EZLabException();
            }

            return true;
        }

        //=================================================================================
        // GenerateEOXOrderData
        //=================================================================================
        private bool GenerateEOXOrderData(CEZLabOrderTbl EzOrder, string orderID) {
            // Same pattern as GenerateXIFOrderData with fewer properties: no device, priority, CD
            // or colour settings and no job ID; the output folder comes from the first PJP folder
            // path and the XML file name from the header.
            try {
                CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ALL, "[OD4EZLab    ]CALL  GenerateEOXOrderData()");
                Hashtable hashData = new Hashtable();

                // プロパティ設定
                hashData[OrderGeneratorBase.kTotalImageFiles] = EzOrder.item.Count;
                hashData[OrderGeneratorBase.kOrderNumber] = EzOrder.Header[kOrderNumber];
                if (CCommonConfigXml.configXml.m_VEZLab_Settings.Count > 0)
                {
                    if (CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VPJPFolderPath.Count > 0)
                    {
                        // Unlike the XIF path there is no empty default, so without a configured
                        // PJP path kOutputFolder is simply absent from the property list.
                        hashData[OrderGeneratorBase.kOutputFolder] = CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VPJPFolderPath[0];
                    }
                }

                // AsyncCode112に"inVPjpFilePath"を追加
                hashData[OrderGeneratorBase.kOutputXmlFilename] = EzOrder.Header[kOutputXmlFilename];

                EOXOrderGenerator orderg = new EOXOrderGenerator(EzOrder.item.Count);
                orderg.PropertyList = hashData;

                orderg.tEdgOrderHeader.Header = EzOrder.Header;
                orderg.tEdgOrderHeader.iImageCnt = EzOrder.item.Count;
                for (int i = 0; i < EzOrder.item.Count; i++) {
                    orderg.tEdgOrderHeader.tEdgOrderData[i].OrderImageData = EzOrder.item[i].OrderImageData;
                }

                // The number passed here is Order_No_Disp from the entry; the XIF path passes
                // Header[kOrderNumber], which procEZLAB_T_START_JOB fills from the same
                // Order_No_Disp.
                if (orderg.CreateOrder(orderID, this.deleteOrderIDs, this.m_lockObject, EzOrder.Order_No_Disp, m_QueueBuffer) == false) {
                    return false;
                }
            } catch (Exception e) {
                CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);

                throw new talmevexOutImage4EZLabException();
            }

            return true;
        }

        //=================================================================================
        // EvtQOUT_START_JOB
        //================================================================================= 
        private void procEZLAB_T_START_JOB(object evtObj) {
            // Opens a new order entry from a START_JOB event. Nothing checks for an existing entry
            // with the same Order_ID and Job_ID, so a repeated start adds a second entry and
            // GetProcOrder keeps returning the first one.
            T_START_JOB StartJobInf = (T_START_JOB)evtObj;

            CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ALL, String.Format("[OD4EZLab    ][{1}]RECV  StartJob  OrderID : {0}", StartJobInf.Order_No_Disp, StartJobInf.Job_ID));

            try {
                //=================================================
                // 新規オーダーとして登録
                //=================================================
                m_JobInfList.Add(new CEZLabOrderTbl(StartJobInf.Order_ID, StartJobInf.Order_No_Disp, StartJobInf.Job_ID));
                // The new entry is the last one in the list, so its Header is filled in place
                // through this reference.
                Hashtable mapTbl = m_JobInfList[m_JobInfList.Count - 1].Header;

                // IsEZLabIn picks the output format: 0 gives XIF, any other value EOX, and only
                // EOX records the incoming XML path that GenerateEOXOrderData later uses as its
                // output file name.
                if (StartJobInf.ezlab.IsEZLabIn == 0) {
                    mapTbl[kOrderType] = "XIF";

                } else {
                    mapTbl[kOrderType] = "EOX";
                    mapTbl[kOutputXmlFilename] = StartJobInf.ezlab.EZLabInXMLFilePath;
                }

                mapTbl[kOrderID] = StartJobInf.Order_ID;
                mapTbl[kOrderNumber] = StartJobInf.Order_No_Disp;
                mapTbl[kDevice] = StartJobInf.ezlab.Device;
                mapTbl[kIndexSheet] = StartJobInf.ezlab.IndexSheet;

                // Priority 0 to 3 maps to Urgent, High, Normal and Low; any other value, such as
                // 7, is stored as None.
                switch (StartJobInf.priority) {
                    case 0:
                        mapTbl[kPriority] = kUrgent;
                        break;
                    case 1:
                        mapTbl[kPriority] = kHigh;
                        break;
                    case 2:
                        mapTbl[kPriority] = kNormal;
                        break;
                    case 3:
                        mapTbl[kPriority] = kLow;
                        break;
                    default:
                        mapTbl[kPriority] = kNone;
                        break;
                }

                mapTbl[kCDOutput] = StartJobInf.ezlab.CDOutput;
                mapTbl[kCDIndexSheet] = StartJobInf.ezlab.CDIndexSheet;
                mapTbl[kCDAuthoringDevice] = StartJobInf.ezlab.CDAuthoringDevice;

                // AsyncCode108追加分 (Start)
                mapTbl[kMediaSrv] = StartJobInf.ezlab.MediaSrv;
                // These media and label values are read back only by procEZLAB_T_OUT_IMAGE in
                // controller media mode, where they are appended to each print's custom image
                // data.
                mapTbl[kMediaCnt] = StartJobInf.ezlab.MediaCnt;
                mapTbl[kMediaGrp] = StartJobInf.ezlab.MediaGrp;
                mapTbl[kLabelCnt] = StartJobInf.ezlab.LabelCnt;
                // AsyncCode108追加分 (End)

            } catch (Exception e) {
                CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);

                throw new talmevexOutImage4EZLabException();
            }
        }



        //=================================================================================
        // EvtQOUT_END_JOB
        //================================================================================= 
        private void procEZLAB_T_END_JOB(object evtObj) {
            // Finishes an order: finds its entry, sorts the items by printOrder, generates the XIF
            // or EOX order, posts a completion message and drops the entry. Without a matching
            // entry this counts as an error unless controller media mode is on, where the event is
            // ignored.
            T_END_JOB EndJobInf = (T_END_JOB)evtObj;

            CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ALL, String.Format("[OD4EZLab    ][{1}]RECV  EndJob  OrderID : {0}", EndJobInf.Order_No_Disp, EndJobInf.Job_ID));

            try {
                //=================================================
                // Process自分の持っているデータに対してエンドイベントをセット
                //=================================================
                EventMessageCompleteJob evtMsgCompJob = new EventMessageCompleteJob();
                int procPos;
                // retVal stays true unless a generator returns false; a thrown exception skips the
                // completion message entirely and leaves the entry in m_JobInfList.
                bool retVal = true;

                // 処理中であるか調べる。
                if (GetProcOrder(EndJobInf.Order_ID, EndJobInf.Job_ID, out procPos)) {
                    //=======================================================
                    // ここで、プリント順にアイテムをソートしておく
                    //=======================================================
                    string orderType = (string)m_JobInfList[procPos].Header[kOrderType];

                    try {
                        // An in-place bubble sort, ascending by the integer value of each item's
                        // printOrder. It swaps only when the left key is strictly greater, so
                        // equal keys keep their arrival order; for keys 3, 1, 2 the first pass
                        // gives 1, 3, 2 and the second gives 1, 2, 3.
                        for (int i = 0; i < m_JobInfList[procPos].item.Count; i++) {
                            for (int j = m_JobInfList[procPos].item.Count - 1; j > i; j--) {
                                // A missing key yields null and a NullReferenceException, and
                                // non-numeric text fails Int32.Parse; either aborts the sort and
                                // the whole end-of-job handling through the catch below.
                                int prev = Int32.Parse(((CEZLabImage_Item)m_JobInfList[procPos].item[j - 1]).OrderImageData[kPrintOrder].ToString());
                                int curt = Int32.Parse(((CEZLabImage_Item)m_JobInfList[procPos].item[j]).OrderImageData[kPrintOrder].ToString());

                                if (prev > curt) {
                                    CEZLabImage_Item swp1 = m_JobInfList[procPos].item[j - 1];
                                    CEZLabImage_Item swp2 = m_JobInfList[procPos].item[j];

                                    CEZLabImage_Item swpTmp = swp2;
                                    swp2 = swp1;
                                    swp1 = swpTmp;

                                    m_JobInfList[procPos].item[j - 1] = swp1;
                                    m_JobInfList[procPos].item[j] = swp2;
                                }
                            }
                        }

                    } catch (Exception e) {
                        CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, "[OD4EZLab    ]◆◆◆  Exception : procEZLAB_T_END_JOB()  PrintOrderSort");
                        CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
                        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                        throw new talmevexOutImage4EZLabException();

                    }

                    //=======================================================

                    if (string.Compare(orderType, "XIF", true) == 0) {
                        // The order type was fixed at START_JOB; the comparison ignores case, and
                        // anything other than XIF goes to the EOX generator.
                        retVal = GenerateXIFOrderData(m_JobInfList[procPos], EndJobInf.Order_ID);

                    } else {
                        retVal = GenerateEOXOrderData(m_JobInfList[procPos], EndJobInf.Order_ID);
                    }

                    if (retVal) {
                        evtMsgCompJob.Status = ZENROTIX.Controller.ManageQueue.ORDER_JOB_COMP_STAT.ORDER_JOB_COMP_SUCESS; // 正常終了
                    } else {
                        evtMsgCompJob.Status = ZENROTIX.Controller.ManageQueue.ORDER_JOB_COMP_STAT.ORDER_JOB_COMP_FAILURE; // エラー終了
                    }




                    // Job番号別のメッセージ通知
                    if ((m_JobInfList[procPos].Job_ID >= 55001) && (m_JobInfList[procPos].Job_ID <= 55100)) {
                        // Job IDs 55001 to 55100 and 55101 to 60000 get their own completion
                        // message IDs; every other job ID gets EVENT_OUT_COMPLETE_SHEET. The
                        // delete and abort handlers use the same three-way split.
                        evtMsgCompJob.MessageID = EvtMsg.EVENT_AUTO_TEST_PRINT;   // AsyncCode108
                    } else if ((m_JobInfList[procPos].Job_ID >= 55101) && (m_JobInfList[procPos].Job_ID <= 60000)) {
                        evtMsgCompJob.MessageID = EvtMsg.EVENT_3AF1;   // AsyncCode108
                    } else {
                        evtMsgCompJob.MessageID = EvtMsg.EVENT_OUT_COMPLETE_SHEET;   // 1.4.0.0追加
                    }

                    evtMsgCompJob.Order_No_Disp = m_JobInfList[procPos].Order_No_Disp;
                    evtMsgCompJob.Order_ID = m_JobInfList[procPos].Order_ID;
                    evtMsgCompJob.Job_ID = m_JobInfList[procPos].Job_ID;
                    // The message fields are copied from the entry first; the entry is removed
                    // right after posting, so later OUT_IMAGE or DELETE_JOB events for this order
                    // and job no longer find it.
                    m_QueueBuffer.EnqueueEvent(evtMsgCompJob);

                    // Finish時にm_JobInfを解除
                    m_JobInfList.RemoveAt(procPos);

                } else {
                    // In controller media mode an END_JOB without a matching entry is skipped
                    // silently; otherwise it is logged and raised, so the worker shows the error
                    // attention and posts an order-end message.
                    if (CCommonConfigXml.IsControllerMediaMode() == false) {
                        CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, string.Format("[OD4EZLab    ]GetProcOrder() == false  OrderID : {0}  JobID : {1}", EndJobInf.Order_ID, EndJobInf.Job_ID));
                        throw new talmevexOutImage4EZLabException();

                    }
                }
            } catch (Exception e) {
                CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);

                throw new talmevexOutImage4EZLabException();
            }
        }

        //=================================================================================
        // EvtQOUT_OUT_IMAGE
        //=================================================================================
        private void procEZLAB_T_OUT_IMAGE(object evtObj) {
            // Adds one item per PrtInf entry to the matching order and posts per-print progress
            // messages; if no entry is open a talmevexOutImage4EZLabException is raised. The
            // copies decision and the media-request checks read PrtInf[0] for every print in the
            // event.
            T_OUT_IMAGE OutImageInf = (T_OUT_IMAGE)evtObj;
            CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ALL, String.Format("[OD4EZLab    ][{1}][{2}]RECV  OutJob  OrderID : {0}", OutImageInf.Order_No_Disp, OutImageInf.Job_ID, OutImageInf.PrtInf[0].Print_No.ToString()));

            try {
                int procPos;
                if (GetProcOrder(OutImageInf.Order_ID, out procPos, OutImageInf.Job_ID)) {

                    // output table updates
                    for (int i = 0; i < OutImageInf.PrtInf.Count; i++) {
                        // Three messages per print: one for the print itself, one carrying the
                        // index-screen count and an optional extended completion; each is its own
                        // object because each is queued separately.
                        EventMessageCompletePrint evtMsgCompPrint = new EventMessageCompletePrint();
                        EventMessageCompletePrint evtMsgCompShowIndex = new EventMessageCompletePrint();
                        EventMessageCompletePrint evtMsgCompletePrintEx = new EventMessageCompletePrint();

                        m_JobInfList[procPos].item.Add(new CEZLabImage_Item());
                        Hashtable mapTbl = m_JobInfList[procPos].item[m_JobInfList[procPos].item.Count - 1].OrderImageData;
                        // Every print from this event gets the event's first PrintOrder value, so
                        // prints that arrive together sort as one block at END_JOB and keep their
                        // PrtInf order inside it.
                        mapTbl[kPrintOrder] = OutImageInf.PrintOrder[0];
                        mapTbl[kBorder] = OutImageInf.PrtInf[i].EzLabPrtInf.BorderWidth;
                        // The paper sizes are scaled by 300/254 with the multiplication done
                        // first; for example, 254 becomes 300 and 508 becomes 600.
                        mapTbl[kHeight] = (OutImageInf.PrtInf[i].Paper_H * 300) / 254;
                        mapTbl[kWidth] = (OutImageInf.PrtInf[i].Paper_W * 300) / 254;
                        mapTbl[kMedia] = OutImageInf.PrtInf[i].EzLabPrtInf.Media;
                        // Soutyou decides whether kCopies carries PrintRept or 0. It turns false
                        // in two cases, both judged on PrtInf[0]: a micro-rotated first print with
                        // print or index on and a media request, or a first print with print and
                        // index off but media on.
                        bool Soutyou = true;        //AsyncCode112 for System JobRecovery By Keeper Num Check
                        //AsyncCode112 for System JobRecovery By Keeper Num Check

                        if (OutImageInf.PrtInf[0].IsMicroRotate)
                        {
                            // ここで Print ページが 来ているが、プリントを出すとは限らなく。
                            if (OutImageInf.PrtInf[0].EzLabPrtInf.EZLabPrintSW == 1 || OutImageInf.PrtInf[0].EzLabPrtInf.IsIndex == 1)
                            {
                                if (OutImageInf.PrtInf[0].EzLabPrtInf.IsMediaReq)
                                {
                                    //Copiesを0にしちゃう
                                    Soutyou = false;
                                }
                            }
                        }
                        //記録のみの場合はCopy数を0にする
                        if (OutImageInf.PrtInf[0].EzLabPrtInf.EZLabPrintSW == 0 &&
                            OutImageInf.PrtInf[0].EzLabPrtInf.IsIndex == 0 &&
                            OutImageInf.PrtInf[0].EzLabPrtInf.EZLabMediaSW == 1)
                        {
                            Soutyou = false;
                        }
                        if (Soutyou == true)
                        {
                            mapTbl[kCopies] = OutImageInf.PrtInf[i].PrintRept;
                        }
                        else
                        {
                            mapTbl[kCopies] = 0;
                        }
                        // AsyncCode112 End




                        /////////////////////////////////////////////////////////////
                        // AsyncCode108 バックプリントDAT03のOffset置き場所情報を追加
                        /////////////////////////////////////////////////////////////
                        // backprint file read
                        string cvpDataLine1Path = OutImageInf.PrtInf[i].CvpDataLine1Path;
                        // Backprint text is read as Shift_JIS. Newlines become "&#x0d;" before
                        // ChangeKatakana runs, because ChangeKatakana scans the text for "&#x"
                        // markers.
                        string tmp;

                        // Each backprint line is optional: a null or empty path leaves the key
                        // unset. The temporary file is deleted only after its text has been
                        // converted and stored, and a read or delete failure ends the handler
                        // through the outer catch.
                        if (cvpDataLine1Path != null && cvpDataLine1Path.Length > 0) {
                            tmp = OutDevice4TalmevexPrinter.LoadFromBinaryFile(cvpDataLine1Path, "Shift_JIS");
                            tmp = tmp.Replace("\n", "&#x0d;");
                            // The two conversions run in this order: ChangeKatakana first replaces
                            // half-width katakana with text markers, and ChangeAPSData then works
                            // on the Shift_JIS bytes of that result.
                            ChangeKatakana(ref tmp);
                            ChangeAPSData(ref tmp);
                            mapTbl[kBackprint1] = tmp;

                            // 一時ファイル削除
                            File.Delete(cvpDataLine1Path);
                        }

                        string cvpDataLine2Path = OutImageInf.PrtInf[i].CvpDataLine2Path;

                        // The second backprint line goes through the same steps into kBackprint2.
                        if (cvpDataLine2Path != null && cvpDataLine2Path.Length > 0) {
                            tmp = OutDevice4TalmevexPrinter.LoadFromBinaryFile(cvpDataLine2Path, "Shift_JIS");
                            tmp = tmp.Replace("\n", "&#x0d;");
                            ChangeKatakana(ref tmp);
                            ChangeAPSData(ref tmp);
                            mapTbl[kBackprint2] = tmp;

                            // 一時ファイル削除
                            File.Delete(cvpDataLine2Path);
                        }
                        // backprint file read

                        mapTbl[kImageFile] = OutImageInf.PrtInf[i].OutImagePath;
                        mapTbl[kFrontprintText] = OutImageInf.PrtInf[i].EzLabPrtInf.Frontprint;
                        mapTbl[kFrontprintJustify] = OutImageInf.PrtInf[i].EzLabPrtInf.FrontprintJustify;

                        /////////////////////////////////////////////////////////////
                        // AsyncCode108 custom_image_data追加
                        /////////////////////////////////////////////////////////////
                        string custom_image_data =
                                OutImageInf.PrtInf[i].EzLabPrtInf.ImgType + ";" + OutImageInf.PrtInf[i].EzLabPrtInf.dac +
                                ";" + "SPAD_ON;" + "GUID=" + m_JobInfList[procPos].Order_ID + ";" + "PID=" + OutImageInf.PrtInf[i].EzLabPrtInf.PID.ToString() + ";" +
                                "FID=" + OutImageInf.PrtInf[i].EzLabPrtInf.FID.ToString() + ";" + "SrcType=" + OutImageInf.PrtInf[i].EzLabPrtInf.SrcType + ";" +
                                "PrtType=" + OutImageInf.PrtInf[i].EzLabPrtInf.PrtType + ";";

                        // custom_image_data is a semicolon-separated list ending in CRLF. In
                        // controller media mode four fields follow, with the service name encoded
                        // by GetEncodedServiceName; for example, with MediaCnt 2, MediaGrp 1 and
                        // LabelCnt 3 the tail reads
                        // MediaSrv=<digits>;MediaCnt=2;MediaGrp=1;LabelCnt=3;.
                        if (CCommonConfigXml.IsControllerMediaMode()) {
                            custom_image_data = custom_image_data + "MediaSrv=" + GetEncodedServiceName((string)m_JobInfList[procPos].Header[kMediaSrv]) +
                                                                    ";" + "MediaCnt=" + m_JobInfList[procPos].Header[kMediaCnt] +
                                                                    ";" + "MediaGrp=" + m_JobInfList[procPos].Header[kMediaGrp] +
                                                                    ";" + "LabelCnt=" + m_JobInfList[procPos].Header[kLabelCnt] + ";";


                        }
                        custom_image_data = custom_image_data + "\r\n";
                        mapTbl[kCustomImageData] = custom_image_data;

                        /////////////////////////////////////////////////////////////
                        // AsyncCode108 custom_edit_data作成
                        /////////////////////////////////////////////////////////////
                        //*** edit_dataの作成
                        byte[] dat01_data_byte = new byte[1020];

                        // for init
                        for (int dat01_data_num = 0; dat01_data_num < 1020; dat01_data_num++) {
                            dat01_data_byte[dat01_data_num] = 0x00;
                        }
                        // DAT01 is a 1020-byte block of fixed-offset fields; each field is written
                        // only when its source list has an entry, and unwritten bytes stay zero.
                        // BitConverter.GetBytes uses the machine's byte order, so on little-endian
                        // hardware the low byte comes first.
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VInfVersion.Count > 0) {
                            // The cast fixes the field width at two bytes; an integer source
                            // outside the 16-bit range wraps in the default unchecked context, so
                            // 70000 would be stored as 4464.
                            var b = BitConverter.GetBytes((UInt16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VInfVersion[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 0, 2);
                        }
                        // Offsets 2 to 19 hold nine consecutive two-byte fields, from the Y key at
                        // 2 through the offset height at 18.
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VY_Key.Count > 0) {
                            var b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VY_Key[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 2, 2);
                        }
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VM_Key.Count > 0) {
                            var b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VM_Key[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 4, 2);
                        }
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VC_Key.Count > 0) {
                            var b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VC_Key[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 6, 2);
                        }
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VD_Key.Count > 0) {
                            var b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VD_Key[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 8, 2);
                        }
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_Vrept.Count > 0) {
                            var b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_Vrept[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 10, 2);
                        }
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_Vprintsize.Count > 0) {
                            var b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_Vprintsize[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 12, 2);
                        }
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_Vrotate.Count > 0) {
                            var b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_Vrotate[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 14, 2);
                        }
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VOffsetWidth.Count > 0) {
                            var b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VOffsetWidth[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 16, 2);
                        }
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VOffsetHeight.Count > 0) {
                            var b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VOffsetHeight[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 18, 2);
                        }
                        // Needs at least three DSA entries; entry j's eight values go into eight
                        // bands of six bytes starting at 20, 26, 32, 38, 44, 50, 56 and 62, at
                        // step 2*j. For example, entry 1's saturation lands at 44 + 2 = 46.
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VDsa_Info.Count > 2) {
                            for (int j = 0; j < 3; j++) {
                                var b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VDsa_Info[j].m_Fac_val);
                                Buffer.BlockCopy(b, 0, dat01_data_byte, 20 + j * 2, 2);

                                b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VDsa_Info[j].m_Fac_s_val);
                                Buffer.BlockCopy(b, 0, dat01_data_byte, 26 + j * 2, 2);

                                b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VDsa_Info[j].m_Fac_h_val);
                                Buffer.BlockCopy(b, 0, dat01_data_byte, 32 + j * 2, 2);

                                b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VDsa_Info[j].m_Fas_val);
                                Buffer.BlockCopy(b, 0, dat01_data_byte, 38 + j * 2, 2);


                                b = BitConverter.GetBytes((UInt16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VDsa_Info[j].m_Fsat);
                                Buffer.BlockCopy(b, 0, dat01_data_byte, 44 + j * 2, 2);

                                b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VDsa_Info[j].m_Fgrain);
                                Buffer.BlockCopy(b, 0, dat01_data_byte, 50 + j * 2, 2);

                                b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VDsa_Info[j].m_Fmoire);
                                Buffer.BlockCopy(b, 0, dat01_data_byte, 56 + j * 2, 2);

                                b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VDsa_Info[j].m_FSsuType);
                                Buffer.BlockCopy(b, 0, dat01_data_byte, 62 + j * 2, 2);
                            }
                        }
                        // Offsets 68 to 81 take the top/bottom value, then the C, P and H triples
                        // for enlarge count and enlarge rotate.
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VTopBottomInf.Count > 0) {
                            var b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VTopBottomInf[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 68, 2);
                        }
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VEnlargeCnt.Count > 0) {
                            var b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VEnlargeCnt[0].m_FC);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 70, 2);

                            b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VEnlargeCnt[0].m_FP);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 72, 2);

                            b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VEnlargeCnt[0].m_FH);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 74, 2);
                        }
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VEnlargeRotate.Count > 0) {
                            var b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VEnlargeRotate[0].m_FC);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 76, 2);

                            b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VEnlargeRotate[0].m_FP);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 78, 2);

                            b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VEnlargeRotate[0].m_FH);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 80, 2);
                        }
                        // GetBytes on a Char yields two bytes and only the first is copied, so
                        // offset 99 holds one byte; bytes 82 to 98 are written by no field and
                        // stay zero.
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VColorConversion.Count > 0) {
                            var b = BitConverter.GetBytes((Char)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VColorConversion[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 99, 1);
                        }
                        // Offsets 100 to 121 carry the frame template triple followed by eight
                        // two-byte fields from the front print switch through the time lock flag.
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VFrameTemplateNo.Count > 0) {
                            var b = BitConverter.GetBytes((UInt16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VFrameTemplateNo[0].m_FC);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 100, 2);

                            b = BitConverter.GetBytes((UInt16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VFrameTemplateNo[0].m_FP);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 102, 2);

                            b = BitConverter.GetBytes((UInt16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VFrameTemplateNo[0].m_FH);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 104, 2);
                        }
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VFrontPrintSW.Count > 0) {
                            var b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VFrontPrintSW[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 106, 2);
                        }
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VTilingPrintNo.Count > 0) {
                            var b = BitConverter.GetBytes((UInt16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VTilingPrintNo[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 108, 2);
                        }
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VTilingPrintNum.Count > 0) {
                            var b = BitConverter.GetBytes((UInt16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VTilingPrintNum[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 110, 2);
                        }
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VAutoRedEyeSw.Count > 0) {
                            var b = BitConverter.GetBytes((UInt16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VAutoRedEyeSw[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 112, 2);
                        }
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VScnAdjKind.Count > 0) {
                            var b = BitConverter.GetBytes((UInt16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VScnAdjKind[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 114, 2);
                        }
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VScnAdjLevel.Count > 0) {
                            var b = BitConverter.GetBytes((UInt16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VScnAdjLevel[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 116, 2);
                        }
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VOffScene.Count > 0) {
                            var b = BitConverter.GetBytes((UInt16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VOffScene[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 118, 2);
                        }
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VTimeLockFlg.Count > 0) {
                            var b = BitConverter.GetBytes((UInt16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VTimeLockFlg[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 120, 2);
                        }
                        // Offsets 122 to 127 reuse the DSA list for the three dodge values, again
                        // only when it has at least three entries.
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VDsa_Info.Count > 2) {
                            for (int j = 0; j < 3; j++) {
                                var b = BitConverter.GetBytes((Int16)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VDsa_Info[j].m_FDodge);
                                Buffer.BlockCopy(b, 0, dat01_data_byte, 122 + j * 2, 2);
                            }
                        }
                        // The last field is four bytes at 128 to 131; everything from 132 to 1019
                        // stays zero.
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VFrmState.Count > 0) {
                            var b = BitConverter.GetBytes((Int32)OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VFrmState[0]);
                            Buffer.BlockCopy(b, 0, dat01_data_byte, 128, 4);
                        }

                        // Base64 of 1020 bytes is 1360 characters with no padding, and
                        // InsertLineBreaks splits it into lines of 76, so the value spans 18 lines
                        // separated by CRLF.
                        string custom_edit_data = "DAT01=" + System.Convert.ToBase64String(dat01_data_byte,
                                                            Base64FormattingOptions.InsertLineBreaks);

                        /////////////////////////////////////////////////////////////
                        // AsyncCode108 custom_edit_dataの特殊調整ファイル名を読取りDAT06に書込み用データ作成追加
                        /////////////////////////////////////////////////////////////
                        try {
                            // DAT06 is built from the special adjustment file. The first line that
                            // holds '=' gives the value after ";DAT06=". Each later line with '='
                            // adds "&#13;," plus its value. For example, "A=1" then "B=2" gives
                            // ";DAT06=1&#13;,2".
                            if (OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VSpecialAdjFileName.Count > 0) {
                                // The file is opened with StreamReader's default UTF-8 handling; a
                                // missing file or read error lands in the local catch, which logs
                                // and keeps custom_edit_data as DAT01 only.
                                String DAT06_data_string = string.Empty;
                                string readSpecialAdjFileName = OutImageInf.PrtInf[i].EzLabPrtInf.GuiInfo.m_VSpecialAdjFileName[0];
                                StreamReader sr = new StreamReader(readSpecialAdjFileName);
                                string strLine;
                                String[] strAdjData;
                                char[] splitChar = { '=' };
                                while ((strLine = sr.ReadLine()) != null) {
                                    if (strLine.Contains("=")) {
                                        // Split breaks on every '=', and index 1 is the text
                                        // between the first and second one; for example, A=1=2
                                        // contributes 1, and A= contributes an empty value.
                                        strAdjData = strLine.Split(splitChar);
                                        DAT06_data_string = ";DAT06=" + strAdjData[1];
                                        // Once the first value is found, this inner loop reads the
                                        // rest of the file, so the outer loop ends right after it.
                                        while ((strLine = sr.ReadLine()) != null) {
                                            if (strLine.Contains("=")) {
                                                strAdjData = strLine.Split(splitChar);
                                                // On later lines naming P_LRTURN or P_UDTURN every 1
                                                // in the value becomes 0, so 1 is sent as 0 and 10
                                                // as 00; the first '=' line is not checked for these
                                                // names.
                                                if (strLine.Contains("P_LRTURN") || strLine.Contains("P_UDTURN")) {
                                                    strAdjData[1] = strAdjData[1].Replace("1", "0");
                                                }
                                                DAT06_data_string = DAT06_data_string + "&#13;" + "," + strAdjData[1];
                                            }
                                        }
                                    }
                                }
                                // DAT06 is appended after a CRLF whenever a special adjustment
                                // file name was given; if the file has no line with '=', the CRLF
                                // is still added with an empty DAT06 part.
                                custom_edit_data = custom_edit_data + "\r" + "\n" + DAT06_data_string;
                            }
                        } catch (Exception e) {
                            CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, "[OD4EZLab    ]Exception : procEZLAB_T_OUT_IMAGE() Make DAT06 Data");
                            CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, string.Format("[OD4EZLab    ]Message : {0}", e.Message));
                            CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                        }

                        mapTbl[kCustomEditData] = custom_edit_data;
                        // Every item is marked XIF here, whatever order type START_JOB chose.
                        mapTbl[kCustomOrderData] = "XIF";
                        /////////////////////////////////////////////////////////////


                        mapTbl[kRotate] = OutImageInf.PrtInf[i].EzLabPrtInf.CropInfo.rotate;
                        mapTbl[kTilt] = OutImageInf.PrtInf[i].EzLabPrtInf.CropInfo.Tilt;

                        // ここで MediaSwが立っているかどうかをチェック 1.15.1-21 AsyncCode112
                        bool isIncludeOnCD = false;
                        // IncludeOnCD is Yes only for a print with media switch 1 and Print_No
                        // below 20000, and then only when the first print has a media request or
                        // this print is not micro-rotated; for example, Print_No 20005 always gets
                        // No.
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.EZLabMediaSW == 1 && OutImageInf.PrtInf[i].Print_No < 20000)
                        {
                            if (OutImageInf.PrtInf[0].EzLabPrtInf.IsMediaReq)
                            {
                                isIncludeOnCD = true;
                            }
                            else if (!OutImageInf.PrtInf[i].IsMicroRotate)
                            {
                                isIncludeOnCD = true;
                            }
                        }
                        if (isIncludeOnCD)
                        {
                            mapTbl[kIncludeOnCD] = "Yes";
                        } else {
                            mapTbl[kIncludeOnCD] = "No";
                        }

                        // AsyncCode108 変更ここから
                        mapTbl[kCroppingULY] = OutImageInf.PrtInf[i].EzLabPrtInf.CropInfo.CropRect[0];
                        // CropRect is read as Y, X, Y, X: indices 0 and 1 give the upper-left Y
                        // and X, indices 2 and 3 the lower-right Y and X.
                        mapTbl[kCroppingULX] = OutImageInf.PrtInf[i].EzLabPrtInf.CropInfo.CropRect[1];
                        mapTbl[kCroppingLRY] = OutImageInf.PrtInf[i].EzLabPrtInf.CropInfo.CropRect[2];
                        mapTbl[kCroppingLRX] = OutImageInf.PrtInf[i].EzLabPrtInf.CropInfo.CropRect[3];
                        // AsyncCode108 変更ここまで

                        mapTbl[kCDRotate] = OutImageInf.PrtInf[i].EzLabPrtInf.CDRotate;

                        // Only the value 1 selects AdobeRGB; 0 and every other value store sRGB.
                        // GenerateXIFOrderData may later read this from the first item for the
                        // whole order.
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.ColorSpace == 1) {
                            mapTbl[kColorSpace] = kAdobeRGB;
                        } else {
                            mapTbl[kColorSpace] = ksRGB;
                        }

                        mapTbl[kKomaNum] = OutImageInf.PrtInf[i].EzLabPrtInf.KomaNum;


                        // The test-print message ID is used only when the job ID is in 55001 to
                        // 55100 and the print number is 40000 or more; a job in that range with a
                        // lower print number falls through to EVENT_OUT_COMPLETE_JOB.
                        if ((m_JobInfList[procPos].Job_ID >= 55001) && (m_JobInfList[procPos].Job_ID <= 55100)
                            && (OutImageInf.PrtInf[i].Print_No >= 40000)) {
                            evtMsgCompPrint.MessageID = EvtMsg.EVENT_MANUAL_TEST_PRINT;
                        } else if ((m_JobInfList[procPos].Job_ID >= 55101) && (m_JobInfList[procPos].Job_ID <= 60000)) {
                            evtMsgCompPrint.MessageID = EvtMsg.EVENT_3AF2;
                        } else {
                            evtMsgCompPrint.MessageID = EvtMsg.EVENT_OUT_COMPLETE_JOB;
                        }

                        // 全ての画像の排紙を通知
                        evtMsgCompPrint.Order_No_Disp = m_JobInfList[procPos].Order_No_Disp;
                        evtMsgCompPrint.Order_ID = m_JobInfList[procPos].Order_ID;
                        evtMsgCompPrint.Job_ID = m_JobInfList[procPos].Job_ID;
                        evtMsgCompPrint.OutInfo = new T_OUTINFO[1];
                        evtMsgCompPrint.OutInfo[0].Print_No = OutImageInf.PrtInf[i].Print_No;

                        m_QueueBuffer.EnqueueEvent(evtMsgCompPrint);


                        // Here && binds tighter than ||, so the test reads as job ID in 55001 to
                        // 55100, or print number 40000 or more for any job. For example, job 10
                        // with Print_No 40001 posts EVENT_OUT_COMPLETE_JOB above but
                        // EVENT_BTN_SELECT_PRINT here.
                        if ((m_JobInfList[procPos].Job_ID >= 55001) && (m_JobInfList[procPos].Job_ID <= 55100)
                            || (OutImageInf.PrtInf[i].Print_No >= 40000)) {
                            evtMsgCompShowIndex.MessageID = EvtMsg.EVENT_BTN_SELECT_PRINT;
                        } else if ((m_JobInfList[procPos].Job_ID >= 55101) && (m_JobInfList[procPos].Job_ID <= 60000)) {
                            evtMsgCompShowIndex.MessageID = EvtMsg.EVENT_3AF3;
                        } else {
                            evtMsgCompShowIndex.MessageID = EvtMsg.EVENT_COMPLETE_PRINT;
                        }

                        // ShowIndex画面にPrint枚数を通知
                        evtMsgCompShowIndex.Order_No_Disp = m_JobInfList[procPos].Order_No_Disp;
                        evtMsgCompShowIndex.Order_ID = m_JobInfList[procPos].Order_ID;
                        evtMsgCompShowIndex.Job_ID = m_JobInfList[procPos].Job_ID;
                        evtMsgCompShowIndex.OutInfo = new T_OUTINFO[1];
                        evtMsgCompShowIndex.OutInfo[0].Print_No = OutImageInf.PrtInf[i].Print_No;
                        evtMsgCompShowIndex.OutInfo[0].uiOutCnt = OutImageInf.PrtInf[i].PrintRept;
                        //ここのuiOutCntはShowIndex画面の枚数表示用なので、記録のみの場合はCopy数を1にする
                        if (OutImageInf.PrtInf[i].EzLabPrtInf.EZLabPrintSW == 0 &&
                            OutImageInf.PrtInf[i].EzLabPrtInf.IsIndex == 0 &&
                            OutImageInf.PrtInf[i].EzLabPrtInf.EZLabMediaSW == 1)
                        {
                            // Unlike the kCopies decision, this test reads the flags of the
                            // current print i rather than those of PrtInf[0].
                            evtMsgCompShowIndex.OutInfo[0].uiOutCnt = 1;
                        }
                        else
                        {
                            evtMsgCompShowIndex.OutInfo[0].uiOutCnt = OutImageInf.PrtInf[i].PrintRept;
                        }
                        m_QueueBuffer.EnqueueEvent(evtMsgCompShowIndex);

                        // Micro回転画像のとき、Photo2CD隠し機能のときExEvtQOUT_PRINT_COMPLETE処理実行
                        if (evtMsgCompShowIndex.MessageID == EvtMsg.EVENT_COMPLETE_PRINT) {
                            // The extended completion is built only when the index-screen message
                            // is EVENT_COMPLETE_PRINT, that is, for job IDs outside both special
                            // ranges and Print_No below 40000.
                            evtMsgCompletePrintEx.MessageID = EvtMsg.Q_EZLAB_INDEX_PRINT_COMPLETE_EX;
                            evtMsgCompletePrintEx.Order_ID = m_JobInfList[procPos].Order_ID;
                            evtMsgCompletePrintEx.Job_ID = m_JobInfList[procPos].Job_ID;
                            evtMsgCompletePrintEx.OutInfo = new T_OUTINFO[1];
                            evtMsgCompletePrintEx.OutInfo[0].Print_No = OutImageInf.PrtInf[i].Print_No;
                            //ここのOutCntはシングルサイズの印画のみのためCopy数を更新する
                            if (OutImageInf.PrtInf[i].EzLabPrtInf.EZLabPrintSW == 0 &&
                                OutImageInf.PrtInf[i].EzLabPrtInf.IsIndex == 0 &&
                                OutImageInf.PrtInf[i].EzLabPrtInf.EZLabMediaSW == 1)
                            {
                                evtMsgCompletePrintEx.OutInfo[0].uiOutCnt = 1;
                            }
                            else
                            {
                                evtMsgCompletePrintEx.OutInfo[0].uiOutCnt = OutImageInf.PrtInf[i].PrintRept;
                            }
                            // Micro回転画像のとき、Photo2CD隠し機能のときの矛盾回避に使う
                            if (OutImageInf.PrtInf[i].EzLabPrtInf.EZLabMediaSW == 1)
                            {
                                // With media switch on, the extended message is posted when the
                                // first print has no media request, or this print has print and
                                // index switches off, or it has print off, index on and Print_No
                                // 20000 or more; any other combination posts nothing. With media
                                // switch off it is always posted.
                                if (!OutImageInf.PrtInf[0].EzLabPrtInf.IsMediaReq)
                                {
                                    //Media要求なしなので処理続行
                                    m_QueueBuffer.EnqueueEvent(evtMsgCompletePrintEx);
                                }
                                else if (OutImageInf.PrtInf[i].EzLabPrtInf.EZLabPrintSW == 0 &&
                                         OutImageInf.PrtInf[i].EzLabPrtInf.EZLabIndexSW == 0)
                                {
                                    //Print&IndexはSWが切れているので処理続行
                                    m_QueueBuffer.EnqueueEvent(evtMsgCompletePrintEx);
                                }
                                else if (OutImageInf.PrtInf[i].EzLabPrtInf.EZLabPrintSW == 0 &&
                                    OutImageInf.PrtInf[i].EzLabPrtInf.EZLabIndexSW == 1 &&
                                    OutImageInf.PrtInf[i].Print_No >= 20000)
                                {
                                    //Index作っていて、Indexの場合は、処理続行
                                    m_QueueBuffer.EnqueueEvent(evtMsgCompletePrintEx);
                                }
                            }
                            else
                            {
                                // 矛盾不要なので処理続行
                                m_QueueBuffer.EnqueueEvent(evtMsgCompletePrintEx);
                            }
                        }
                    }
                } else {
                    // An image for an order with no open entry is an error; the worker then shows
                    // the attention and posts an order-end message for this order.
                    throw new talmevexOutImage4EZLabException();
                }

            } catch (Exception e) {
                CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);

                throw new talmevexOutImage4EZLabException();
            }
        }

        //***************************************************************************
        // ChangeAPSData
        //***************************************************************************
        static private void ChangeAPSData(ref string stReadData) {
            // Inserts a ';' byte after each escape of the form backslash, x, a letter A to F and
            // one more byte, but only in text between a 0x0f byte and the next 0x0e byte; the work
            // is done on the Shift_JIS bytes and the result decoded again.
            try {
                // bAdjustSW turns on at a 0x0f byte and off at a 0x0e byte and starts off, so text
                // before the first 0x0f is never changed.
                bool bAdjustSW = false;
                bool bAlreadyCheck = false;

                // 文字列データをバイト配列に変換
                byte[] readData = System.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(stReadData);

                // 可変配列List<byte>にバイトデータを格納していき、適切な位置にバイトデータを追加してコードを変換する
                List<byte> rData = new List<byte>();
                for (int i = 0; i < readData.Length; i++) {
                    rData.Add(readData[i]);
                }

                // The loop bound is re-read each pass, so the inserted byte is visited too; being
                // ';' it neither matches the pattern nor toggles the switch. For example, between
                // 0x0f and 0x0e the bytes of \xB3 become \xB3;, while a letter that is the very
                // last byte gets nothing.
                for (int i = 0; i < rData.Count; i++) {

                    // special condition for ;
                    if ((bAdjustSW == true && 0x41 <= rData[i] && rData[i] <= 0x46)
                       && (rData[i - 1] == 0x78) && (rData[i - 2] == 0x5C)
                       && (((i + 1) < rData.Count) && (rData[i + 1] >= 0x00))) {
                        // "\\xA～F"
                        rData.Insert(i + 2, 0x3b);

                        // bAlreadyCheck only skips the switch test for a byte that matched the
                        // pattern and is reset at the end of every pass.
                        bAlreadyCheck = true;
                    }

                    if (bAlreadyCheck == false) {
                        if (rData[i] == 0x0e) {
                            bAdjustSW = false;
                        } else if (rData[i] == 0x0f) {
                            bAdjustSW = true;
                        }
                    }
                    bAlreadyCheck = false;
                }

                // 変換後のデータを再度文字列に戻す
                stReadData = System.Text.Encoding.GetEncoding("Shift_JIS").GetString(rData.ToArray());

            } catch (Exception e) {
                CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, "[OD4EZLab    ]ChangeAPSData()  Message : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                throw new talmevexOutImage4EZLabException();
            }
        }

        //***************************************************************************
        // ChangeKatakana
        //***************************************************************************
        static private bool ChangeKatakana(ref string stReadData) {
            // Replaces half-width katakana, which Shift_JIS encodes as single bytes from 0xA1 to
            // 0xDF, with hex character markers, unless the character comes right after an &#x0e;
            // marker. Returns false only for an empty string; any failure becomes
            // talmevexOutImage4EZLabException.
            try {
                int i = 0;
                if (stReadData == String.Empty) {
                    return false;
                }

                char tWord = '\0';
                string sWord;
                byte[] byte_code;
                string checkWord;
                byte[] checkByte_code;
                int iChar;
                string hex_code;


                // The length is re-read each pass because replacements lengthen the string; the
                // inserted markers are plain ASCII, so the loop walks over them without converting
                // them again.
                do {
                    // 文字列から1文字取得
                    tWord = stReadData[i];

                    // 調整部分
                    sWord = tWord.ToString();
                    byte_code = System.Text.Encoding.GetEncoding("Shift-JIS").GetBytes(sWord);
                    if (0xA1 <= byte_code[0] && byte_code[0] <= 0xDF) {
                        // This looks at the six characters just before position i. If the marker
                        // "&#x0e;" is there, the character is left as it is.
                        string checkWordTmp = stReadData.Substring(i - 6, 6);
                        if (checkWordTmp != "&#x0e;") {
                            checkWord = stReadData.Substring(i - 1, 1);
                            checkByte_code = System.Text.Encoding.GetEncoding("Shift-JIS").GetBytes(checkWord);

                            // A two-byte Shift_JIS character just before the katakana is checked,
                            // and if it is the full-width middle dot it is removed and i steps
                            // back so that i still points at the katakana character.
                            if (checkByte_code.Length == 2) {
                                if (checkWord == "・") {
                                    stReadData = stReadData.Remove(i - 1, 1);
                                    i = i - 1;
                                }
                            }


                            // 変換
                            iChar = byte_code[0];
                            // Lowercase hex, no padding. For example, byte 0xB1 becomes "&#xb1;".
                            hex_code = Convert.ToString(iChar, 16);
                            // String.Replace changes every occurrence of that katakana character
                            // in the whole string at once, not only the one at i, so later copies
                            // already read as markers when the loop reaches them.
                            stReadData = stReadData.Replace(stReadData[i].ToString(), "&#x" + hex_code + ";");
                        }
                    }

                    i++;

                } while (i < stReadData.Length);

                return true;

            } catch (Exception e) {
                CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, "[OD4EZLab    ]ChangeKatakana()  Message : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                throw new talmevexOutImage4EZLabException();
            }
        }

        /// <summary>
        /// Encodes each UTF-16 code unit of the name as a five-digit, zero-padded decimal number
        /// with no separator; for example, AB becomes 0006500066 and an empty name gives an empty
        /// string. Five digits hold every value up to 65535.
        /// </summary>
        private string GetEncodedServiceName(string strServiceName) {
            string strEncoded = "";

            for (int i = 0; i < strServiceName.Length; i++) {
                strEncoded = strEncoded + ((ushort)strServiceName[i]).ToString("00000");
            }

            return strEncoded;
        }

        //=================================================================================
        // EvtQOUT_DELETE_JOB
        //=================================================================================
        private void procEZLAB_T_DELETE_JOB(object evtObj) {
            // Handles the pause request that PauseJob queues as a T_DELETE_JOB. Whether or not the
            // order is still open it posts a STOP completion and then a pause result with SUCESS
            // status; the open entry, if any, stays in m_JobInfList.
            T_DELETE_JOB DelJobInf = (T_DELETE_JOB)evtObj;

            CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ALL, String.Format("[OD4EZLab    ][{1}]RECV  DeleteJob  OrderID : {0}", DelJobInf.Order_No_Disp, DelJobInf.Job_ID));

            int procPos;
            EventMessageCompleteJob evtMsgCompJob = new EventMessageCompleteJob();
            EventMessageCompleteJob evtMsgPauseResult = new EventMessageCompleteJob();
            try {
                // The open case copies identifiers from the entry and the closed case from the
                // event itself; the message ID split by job ID range is the same in both.
                if (GetProcOrder(DelJobInf.Order_ID, out procPos, DelJobInf.Job_ID)) {
                    //=================================================
                    // 処理中のジョブで pause orderが来た
                    //=================================================
                    if ((m_JobInfList[procPos].Job_ID >= 55001) && (m_JobInfList[procPos].Job_ID <= 55100)) {
                        evtMsgCompJob.MessageID = EvtMsg.EVENT_AUTO_TEST_PRINT;   // AsyncCode108
                    } else if ((m_JobInfList[procPos].Job_ID >= 55101) && (m_JobInfList[procPos].Job_ID <= 60000)) {
                        evtMsgCompJob.MessageID = EvtMsg.EVENT_3AF1;   // AsyncCode108
                    } else {
                        evtMsgCompJob.MessageID = EvtMsg.EVENT_OUT_COMPLETE_SHEET;   // 1.4.0.0追加 
                    }

                    evtMsgCompJob.Order_No_Disp = m_JobInfList[procPos].Order_No_Disp;
                    evtMsgCompJob.Order_ID = m_JobInfList[procPos].Order_ID;
                    evtMsgCompJob.Job_ID = m_JobInfList[procPos].Job_ID;
                    evtMsgCompJob.Status = ORDER_JOB_COMP_STAT.ORDER_JOB_COMP_STOP;
                    m_QueueBuffer.EnqueueEvent(evtMsgCompJob);

                    //  Pause応答
                    evtMsgPauseResult.MessageID = EvtMsg.Q_OUT_DEVICE_PAUSE_RESULT;
                    evtMsgPauseResult.Order_ID = m_JobInfList[procPos].Order_ID;
                    evtMsgPauseResult.Job_ID = m_JobInfList[procPos].Job_ID;
                    evtMsgPauseResult.Status = ORDER_JOB_COMP_STAT.ORDER_JOB_COMP_SUCESS;

                } else {
                    //=================================================
                    // 終了通知済、m_JobInfList削除済の場合
                    //=================================================
                    if ((DelJobInf.Job_ID >= 55001) && (DelJobInf.Job_ID <= 55100)) {
                        evtMsgCompJob.MessageID = EvtMsg.EVENT_AUTO_TEST_PRINT;   // AsyncCode108
                    } else if ((DelJobInf.Job_ID >= 55101) && (DelJobInf.Job_ID <= 60000)) {
                        evtMsgCompJob.MessageID = EvtMsg.EVENT_3AF1;   // AsyncCode108
                    } else {
                        evtMsgCompJob.MessageID = EvtMsg.EVENT_OUT_COMPLETE_SHEET;   // 1.4.0.0追加 
                    }

                    evtMsgCompJob.Order_No_Disp = DelJobInf.Order_No_Disp;
                    evtMsgCompJob.Order_ID = DelJobInf.Order_ID;
                    evtMsgCompJob.Job_ID = DelJobInf.Job_ID;
                    evtMsgCompJob.Status = ORDER_JOB_COMP_STAT.ORDER_JOB_COMP_STOP;
                    m_QueueBuffer.EnqueueEvent(evtMsgCompJob);

                    //  Pause応答
                    evtMsgPauseResult.MessageID = EvtMsg.Q_OUT_DEVICE_PAUSE_RESULT;
                    evtMsgPauseResult.Order_ID = DelJobInf.Order_ID;
                    evtMsgPauseResult.Job_ID = DelJobInf.Job_ID;
                    evtMsgPauseResult.Status = ORDER_JOB_COMP_STAT.ORDER_JOB_COMP_SUCESS;
                }
                // In both branches the pause result is posted after the completion message.
                m_QueueBuffer.EnqueueEvent(evtMsgPauseResult);

            } catch (Exception e) {
                CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);

                throw new talmevexOutImage4EZLabException();
            }
        }

        //=================================================================================
        // EvtQOUT_STOP_JOB
        //=================================================================================
        private void procEZLAB_T_STOP_JOB(object evtObj) {
            // Answers the T_STOP_JOB that PauseAll queues with EVENT_PAUSE_ALL_RES_W and nothing
            // else; the pause itself is m_AllStopFlg, which makes EndOutJob hold END_JOB events.
            CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ALL, "[OD4EZLab    ]RECV  StopJob");

            EventMessage evtMsg = new EventMessage();
            evtMsg.MessageID = EvtMsg.EVENT_PAUSE_ALL_RES_W;
            m_QueueBuffer.EnqueueEvent(evtMsg);
        }

        //=================================================================================
        // EvtQOUT_ABORT_JOB
        //=================================================================================
        private void procEZLAB_T_ABORT_JOB(object evtObj) {
            // Processes the abort that AbortJob queues after purging the order's other queued
            // events.
            T_ABORT_JOB AbortJobInf = (T_ABORT_JOB)evtObj;

            CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ALL, String.Format("[OD4EZLab    ][{1}]RECV  AbortJob  OrderID : {0}", AbortJobInf.Order_No_Disp, AbortJobInf.Job_ID));

            EventMessageCompleteJob evtMsgCompJob = new EventMessageCompleteJob();
            try {
                int procPos;
                // For an open order it reports STOP, drops the entry and records the order ID in
                // deleteOrderIDs, so the worker discards later events for that order until
                // AbortClear removes the ID. For an order that is not open it reports FAILURE and
                // records nothing.
                if (GetProcOrder(AbortJobInf.Order_ID, out procPos, AbortJobInf.Job_ID)) {
                    if ((m_JobInfList[procPos].Job_ID >= 55001) && (m_JobInfList[procPos].Job_ID <= 55100)) {
                        evtMsgCompJob.MessageID = EvtMsg.EVENT_AUTO_TEST_PRINT;   // AsyncCode108
                    } else if ((m_JobInfList[procPos].Job_ID >= 55101) && (m_JobInfList[procPos].Job_ID <= 60000)) {
                        evtMsgCompJob.MessageID = EvtMsg.EVENT_3AF1;   // AsyncCode108
                    } else {
                        evtMsgCompJob.MessageID = EvtMsg.EVENT_OUT_COMPLETE_SHEET;   // 1.4.0.0追加 
                    }

                    evtMsgCompJob.Order_No_Disp = m_JobInfList[procPos].Order_No_Disp;
                    evtMsgCompJob.Order_ID = m_JobInfList[procPos].Order_ID;
                    evtMsgCompJob.Job_ID = m_JobInfList[procPos].Job_ID;
                    evtMsgCompJob.Status = ORDER_JOB_COMP_STAT.ORDER_JOB_COMP_STOP;
                    m_QueueBuffer.EnqueueEvent(evtMsgCompJob);

                    // order_table update
                    m_JobInfList.RemoveAt(procPos);

                    // The lock matches the one AbortClear takes when editing this list and the one
                    // handed with the list to the order generators.
                    lock (this.m_lockObject) {
                        deleteOrderIDs.Add(AbortJobInf.Order_ID);
                    }

                } else {
                    if ((AbortJobInf.Job_ID >= 55001) && (AbortJobInf.Job_ID <= 55100)) {
                        evtMsgCompJob.MessageID = EvtMsg.EVENT_AUTO_TEST_PRINT;   // AsyncCode108
                    } else if ((AbortJobInf.Job_ID >= 55101) && (AbortJobInf.Job_ID <= 60000)) {
                        evtMsgCompJob.MessageID = EvtMsg.EVENT_3AF1;   // AsyncCode108
                    } else {
                        evtMsgCompJob.MessageID = EvtMsg.EVENT_OUT_COMPLETE_SHEET;   // 1.4.0.0追加 
                    }

                    evtMsgCompJob.Order_No_Disp = AbortJobInf.Order_No_Disp;
                    evtMsgCompJob.Order_ID = AbortJobInf.Order_ID;
                    evtMsgCompJob.Job_ID = AbortJobInf.Job_ID;
                    evtMsgCompJob.Status = ORDER_JOB_COMP_STAT.ORDER_JOB_COMP_FAILURE;
                    m_QueueBuffer.EnqueueEvent(evtMsgCompJob);
                }

            } catch (Exception e) {
                CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);

                throw new talmevexOutImage4EZLabException();
            }
        }

        /// <summary>
        /// Linear search for the first entry whose Order_ID and Job_ID both match; orderPos is -1
        /// when none does. The overload below does the same with its parameters in another order,
        /// and procEZLAB_T_END_JOB is its only caller.
        /// </summary>
        private bool GetProcOrder(string Order_ID, out int orderPos, uint Job_ID) {
            orderPos = -1;                  // 不正値
            for (int i = 0; i < m_JobInfList.Count; i++) {
                if (((CEZLabOrderTbl)m_JobInfList[i]).Order_ID == Order_ID && ((CEZLabOrderTbl)m_JobInfList[i]).Job_ID == Job_ID) {
                    orderPos = i;
                    return true;
                }
            }
            return false;
        }

        private bool GetProcOrder(string Order_ID, uint uiJob_ID, out int orderPos) {
            orderPos = -1;                  // 不正値
            for (int i = 0; i < m_JobInfList.Count; i++) {
                if (((CEZLabOrderTbl)m_JobInfList[i]).Order_ID == Order_ID && ((CEZLabOrderTbl)m_JobInfList[i]).Job_ID == uiJob_ID) {
                    orderPos = i;
                    return true;
                }
            }
            return false;
        }


        //=============================================================
        // CreateXMLFile
        // XML ファイル作成
        //=============================================================
        public static bool CreateXMLFile(string stOutPutPath) {
            // Rewrites an XML file in place: reads it whole, applies ChangeXMLData and writes the
            // result back to the same path. Returns true after a write and false when the file is
            // gone by the time of the check but its folder exists.
            try {
                CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ALL, "[OD4EZLab    ]CALL CreateXMLFile()");

                //データからXML解析に使用するドキュメント作成
                StreamReader sr = new StreamReader(stOutPutPath);
                // A missing file or folder makes the StreamReader constructor throw
                // FileNotFoundException or DirectoryNotFoundException; both derive from
                // IOException and reach the IOException catch below.
                String readData = sr.ReadToEnd();
                sr.Close();

                string stReadData = ChangeXMLData(readData);

                //=================================================
                // Order生成したらファイルを出力
                //=================================================
                if (File.Exists(stOutPutPath)) {
                    // バッファを付けてStreamWriterオブジェクトを作成
                    StreamWriter sw = new StreamWriter(stOutPutPath, false);
                    // ファイルに書き込む
                    sw.Write(stReadData);
                    // StreamWriterを閉じる
                    sw.Close();
                    // StreamWriter with append set to false truncates the file, and without an
                    // explicit encoding it writes UTF-8 without a byte-order mark.
                    return true;    // 成功
                } else {
                    string path = Path.GetDirectoryName(stOutPutPath);
                    if (!Directory.Exists(path)) // カスタマ発注先フォルダがない場合
                    {
                        CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, String.Format("[OD4EZLab    ]IOException : ExportXml() for XIF 1  [{0}]", stOutPutPath));
                        throw new IOException();       // 例外投げる
                    } else {
                        CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.INF, "[OD4EZLab    ]***** File Not Found : CreateXMLFile()");
                    }
                    return false;   // 失敗
                }

            } catch (IOException) {
                // Only IOException keeps its type on the way out, as a fresh instance without the
                // original message or stack trace; every other failure becomes
                // talmevexOutImage4EZLabException.
                CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, "[OD4EZLab    ]IOException : CreateXMLFile() 2");
                throw new IOException();    // ここに書かないと、EZLab ControllerAppのメインループが回りきる事がなくなり、完全フリーズ
            } catch (Exception e) {
                CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);

                throw new talmevexOutImage4EZLabException();
            }
        }

        //*******************************
        // ChangeXMLData
        //*******************************
        public static string ChangeXMLData(string stXMLData) {
            CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ALL, "[OD4EZLab    ]CALL ChangeXMLData()");
            // Works on a copy of the text and rewrites escapes into numeric character references
            // with a fixed list of string replacements and then one regular expression; the order
            // matters because later rules see the output of earlier ones.
            string stRet = stXMLData;
            // Because &amp;#x and &amp;#13; are handled before the general &amp; rule, they become
            // &#x and &#13; rather than &#x26;#x. The pairs &#xE; plus \xD0 to \xD3 turn into
            // punctuation before the Regex could split them, and any remaining backslash-x escape
            // with two hex digits, such as \xAB, becomes &#xAB;.
            try {
                // 条件1の"&amp;#x"を"&#x"に置換
                stRet = stRet.Replace("&amp;#x", "&#x");

                // 条件2の"&lt;"を"&#x3c"に置換
                stRet = stRet.Replace("&lt;", "&#x3c;");

                // 条件3の"&gt;"を"&#x3e"に置換
                stRet = stRet.Replace("&gt;", "&#x3e;");

                // 条件4の"&amp;#13"を"&#13"に置換
                stRet = stRet.Replace("&amp;#13;", "&#13;");

                // 条件8の"\\x0F"を"&#x0f"に置換
                stRet = stRet.Replace("\\x0F", "&#x0f;");

                // 条件9の"\\x0E"を"&#x0e"に置換
                stRet = stRet.Replace("\\x0E", "&#x0e;");

                // 条件10の"\\xC1"を"&#xc1"に置換
                stRet = stRet.Replace("\\xC1", "&#xc1;");

                // 条件4の"\\x0f"を"&#x0f"に置換
                stRet = stRet.Replace("\\x0f", "&#x0f;");

                // 条件8の"\\x0e"を"&#x0e"に置換
                stRet = stRet.Replace("\\x0e", "&#x0e;");

                // 条件9の"\\xc1"を"&#xc1"に置換
                stRet = stRet.Replace("\\xc1", "&#xc1;");

                // 条件11の(&#x0e;)"\\xD0"→"."に置換
                stRet = stRet.Replace("&#xE;\\xD0", ".");

                // 条件11の(&#x0e;)"\\xD1"→":"に置換
                stRet = stRet.Replace("&#xE;\\xD1", ":");

                // 条件11の(&#x0e;)"\\xD2"→" "に置換
                stRet = stRet.Replace("&#xE;\\xD2", " ");
                
                // 条件11の(&#x0e;)"\\xD3"→"-"に置換
                stRet = stRet.Replace("&#xE;\\xD3", "-");

                // AsyncCode108から追加
                stRet = stRet.Replace("&#xF;", "&#x0f;");

                // AsyncCode108から追加
                stRet = stRet.Replace("&amp;", "&#x26;");

                // AsyncCode108から追加
                stRet = Regex.Replace(stRet, @"\\x(?<token>[A-Fa-f0-9]{2})", "&#x${token};");



                // The lowercase and uppercase forms of \x0f, \x0e and \xc1 end as the same
                // lowercase markers; any other escape keeps its letter case through the Regex, so
                // \xab becomes &#xab;.
                return stRet;

            } catch (Exception e) {
                CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);

                throw new talmevexOutImage4EZLabException();
            }
        }

        //=================================================
        // スレッドメイン
        //=================================================
        private void AsyncManageOutdevice4EZLabProc() {
            // for Debug.Log
            if (Thread.CurrentThread.Name == null) {
                // A thread name can be set only once, so the name is assigned only when the pool
                // thread has none.
                Thread.CurrentThread.Name = "OutDevice4EzLabThread";
            }

            CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ALL, "□□□□□□□□□□ OutDevice4EZLab 処理スレッド開始 □□□□□□□□□□");

            try {
                // Runs until StopThread clears m_EndFlag; each pass waits for one semaphore count,
                // takes one event under the lock, and runs its handler outside the lock so callers
                // can keep queuing meanwhile.
                while (m_EndFlag) {
                    // OrderID stays empty for stop events and unknown objects, so a failure while
                    // handling them posts no order-end message.
                    string OrderID = string.Empty;

                    try {
                        // 各種イベントを受信したとき
                        bool doProcRequest;
                        object obj1;
                        m_Semaphore.WaitOne();
                        lock (this.m_lockObject) {
                            doProcRequest = true;

                            obj1 = new object();
                            try {
                                // Fast events always go first; normal events are taken in arrival
                                // order.
                                if (m_FastQue.Count > 0) {
                                    obj1 = m_FastQue.Dequeue();
                                } else {
                                    // A wake-up can find both queues empty, because
                                    // RemoveQueueData drops events without taking back their
                                    // semaphore counts; Dequeue then throws
                                    // InvalidOperationException, which the catch below logs while
                                    // skipping the pass.
                                    obj1 = m_NormalQue.Dequeue();
                                }

                                // OrderIDを取得
                                string queueOrderID;
                                // This order ID is used only for the deleteOrderIDs check; the
                                // dispatch below reads it again for error reporting.
                                if (obj1.GetType() == typeof(T_START_JOB)) {
                                    queueOrderID = ((T_START_JOB)obj1).Order_ID;
                                } else if (obj1.GetType() == typeof(T_END_JOB)) {
                                    queueOrderID = ((T_END_JOB)obj1).Order_ID;
                                } else if (obj1.GetType() == typeof(T_OUT_IMAGE)) {
                                    queueOrderID = ((T_OUT_IMAGE)obj1).Order_ID;
                                } else if (obj1.GetType() == typeof(T_DELETE_JOB)) {
                                    queueOrderID = ((T_DELETE_JOB)obj1).Order_ID;
                                } else if (obj1.GetType() == typeof(T_STOP_JOB)) {
                                    //ここでは指定のjob以外は流さないとこのイベントは意味ない。
                                    //そのためにorderIDは設定しない。
                                    queueOrderID = string.Empty;
                                } else if (obj1.GetType() == typeof(T_ABORT_JOB)) {
                                    queueOrderID = ((T_ABORT_JOB)obj1).Order_ID;
                                } else {
                                    queueOrderID = string.Empty;
                                }

                                //check as pause delete
                                for (int i = 0; i < deleteOrderIDs.Count; i++) {
                                    // An event whose order was aborted is dropped, including a
                                    // later START_JOB with the same order ID, until AbortClear
                                    // removes the ID. Stop events carry an empty ID and pass
                                    // unless an empty ID was recorded.
                                    if (deleteOrderIDs[i] == queueOrderID) {
                                        CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ALL, "[OD4EZLab    ]deleteOrderIDs[i] == queueOrderID(deleteOrderIDs[i] = " + deleteOrderIDs[i] + ",queueOrderID = " + queueOrderID + "," + obj1.GetType().ToString());
                                        doProcRequest = false;
                                        break;
                                    }
                                }


                            } catch (Exception e) {
                                CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, "[OD4EZLab    ]AsyncManageOutdevice4EZLabProc()_1 : キューからイベントを取得 : " + e.Message + " : " + e.GetType().ToString());
                                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);

                                doProcRequest = false;
                            }
                        }
                        // An object of any other type, such as StopThread's dummy, is taken
                        // without any handler running.
                        if (doProcRequest) {
                            if (obj1.GetType() == typeof(T_START_JOB)) {
                                OrderID = ((T_START_JOB)obj1).Order_ID;
                                procEZLAB_T_START_JOB(obj1);
                            } else if (obj1.GetType() == typeof(T_END_JOB)) {
                                OrderID = ((T_END_JOB)obj1).Order_ID;
                                procEZLAB_T_END_JOB(obj1);
                            } else if (obj1.GetType() == typeof(T_OUT_IMAGE)) {
                                OrderID = ((T_OUT_IMAGE)obj1).Order_ID;
                                procEZLAB_T_OUT_IMAGE(obj1);
                            } else if (obj1.GetType() == typeof(T_DELETE_JOB)) {
                                OrderID = ((T_DELETE_JOB)obj1).Order_ID;
                                procEZLAB_T_DELETE_JOB(obj1);
                            } else if (obj1.GetType() == typeof(T_STOP_JOB)) {
                                procEZLAB_T_STOP_JOB(obj1);
                            } else if (obj1.GetType() == typeof(T_ABORT_JOB)) {
                                OrderID = ((T_ABORT_JOB)obj1).Order_ID;
                                procEZLAB_T_ABORT_JOB(obj1);
                            }
                            obj1 = null;    //処理中に後から入って来た割り込みデータをNULL参照されるのを防ぐため
                        }
                    } catch (talmevexOutImage4EZLabException e) {
                        // A handler failure does not end the loop: it shows error attention 15010
                        // and blocks on a newly created or opened named semaphore until it is
                        // released elsewhere, so no further events are processed meanwhile.
                        CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, "[OD4EZLab    ]AsyncManageOutdevice4EZLabProc() : " + e.Message + " : " + e.GetType().ToString());
                        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);

                        commonGlobal.ErrAttn15010Semaphore[10] = new Semaphore(0, 10, "ErrAttn15010Semaphore_10");
                        CtrlCommon.DispErrorAttention(15010, 10);
                        commonGlobal.ErrAttn15010Semaphore[10].WaitOne();


                        //処理中の場合は対象OrderのQueue登録をすべて解除する。
                        if (OrderID != String.Empty) {
                            // The entry of the failing order stays in m_JobInfList; AbortClear is
                            // what removes entries by order ID.
                            EventMessageOrderID evtEnd = new EventMessageOrderID();
                            evtEnd.MessageID = EvtMsg.Q_OUT_DEVICE_ORDER_END;
                            evtEnd.Order_ID = OrderID;
                            m_QueueBuffer.EnqueueEvent(evtEnd);
                        }
                    }

                }       // end while (m_EndFlag)
            } catch (Exception e) {
                // Any exception other than talmevexOutImage4EZLabException ends the loop: after
                // the same attention wait the method logs its end and returns, which triggers the
                // AsyncCallback given to the constructor.
                CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, "[OD4EZLab    ]AsyncManageOutdevice4EZLabProc() : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);

                commonGlobal.ErrAttn15010Semaphore[10] = new Semaphore(0, 10, "ErrAttn15010Semaphore_10");
                CtrlCommon.DispErrorAttention(15010, 10);
                commonGlobal.ErrAttn15010Semaphore[10].WaitOne();
            }

            CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ALL, "□□□□□□□□□□ OutDevice4EZLab 処理スレッド終了 □□□□□□□□□□");
        }

        //=================================================
        // AbortJob
        //=================================================
        public override bool AbortJob(T_ABORT_JOB AbortJob, out E_RET_ERR ErrCode) {

            //　二重処理を防ぐため、同一オーダのキューはすべて削除しておく
            RemoveQueueData(AbortJob.Order_ID);

            // Purging first keeps the order's earlier queued events from running after the abort,
            // though an event the worker has already taken can still finish. The abort itself goes
            // to the normal queue.
            EnqueueEvent(AbortJob, false);
            ErrCode = E_RET_ERR.ERR_SUCCESS;

            return true;
        }


        //=================================================
        // 指定Orderに関連するキューを削除する
        //=================================================
        private void RemoveQueueData(string Order_ID) {
            // Rebuilds each queue without the events whose order ID equals Order_ID while keeping
            // the rest in order; all of it runs under m_lockObject so the worker cannot dequeue
            // halfway through a rebuild.
            Queue<object> removeFastFailedQue, removeNormalFailedQue;

            int listPos;
            object obj1;
            string orderID;
            // ↓独立して消せないのでtempQueueを作っています
            lock (this.m_lockObject) {
                removeFastFailedQue = new Queue<object>();
                removeNormalFailedQue = new Queue<object>();
                listPos = m_FastQue.Count;
                if (listPos > 0) {
                    for (int i = 0; i < listPos; i++) {
                        obj1 = m_FastQue.Dequeue();

                        // Stop events and unknown objects map to an empty order ID and are kept
                        // unless Order_ID itself is empty.
                        if (obj1.GetType() == typeof(T_START_JOB)) {
                            orderID = ((T_START_JOB)obj1).Order_ID;
                        } else if (obj1.GetType() == typeof(T_END_JOB)) {
                            orderID = ((T_END_JOB)obj1).Order_ID;
                        } else if (obj1.GetType() == typeof(T_OUT_IMAGE)) {
                            orderID = ((T_OUT_IMAGE)obj1).Order_ID;
                        } else if (obj1.GetType() == typeof(T_DELETE_JOB)) {
                            orderID = ((T_DELETE_JOB)obj1).Order_ID;
                        } else if (obj1.GetType() == typeof(T_STOP_JOB)) {
                            //ここでは指定のjob以外は流さないとこのイベントは意味ない。
                            //そのためにorderIDは設定しない。
                            orderID = string.Empty;
                        } else if (obj1.GetType() == typeof(T_ABORT_JOB)) {
                            orderID = ((T_ABORT_JOB)obj1).Order_ID;
                        } else {
                            orderID = string.Empty;
                        }

                        if (Order_ID != orderID) {
                            removeFastFailedQue.Enqueue(obj1);     // 再登録
                        }
                    }
                    // Dequeuing exactly the starting count visits each event once; if nothing was
                    // kept the original queue, now emptied by those dequeues, stays in place, so
                    // either way only the kept events remain.
                    if (removeFastFailedQue.Count > 0) {
                        m_FastQue = removeFastFailedQue;
                    }

                }

                // The normal queue gets the same treatment.
                listPos = m_NormalQue.Count;
                if (listPos > 0) {
                    for (int i = 0; i < listPos; i++) {
                        obj1 = m_NormalQue.Dequeue();


                        if (obj1.GetType() == typeof(T_START_JOB)) {
                            orderID = ((T_START_JOB)obj1).Order_ID;
                        } else if (obj1.GetType() == typeof(T_END_JOB)) {
                            orderID = ((T_END_JOB)obj1).Order_ID;
                        } else if (obj1.GetType() == typeof(T_OUT_IMAGE)) {
                            orderID = ((T_OUT_IMAGE)obj1).Order_ID;
                        } else if (obj1.GetType() == typeof(T_DELETE_JOB)) {
                            orderID = ((T_DELETE_JOB)obj1).Order_ID;
                        } else if (obj1.GetType() == typeof(T_STOP_JOB)) {
                            //ここでは指定のjob以外は流さないとこのイベントは意味ない。
                            //そのためにorderIDは設定しない。
                            orderID = string.Empty;
                        } else if (obj1.GetType() == typeof(T_ABORT_JOB)) {
                            orderID = ((T_ABORT_JOB)obj1).Order_ID;
                        } else {
                            orderID = string.Empty;
                        }

                        if (Order_ID != orderID) {
                            removeNormalFailedQue.Enqueue(obj1);     // 再登録
                        }
                    }
                    if (removeNormalFailedQue.Count > 0) {
                        m_NormalQue = removeNormalFailedQue;
                    }
                }
            }
        }


        //=================================================
        // PauseJob
        //=================================================
        public bool PauseJob(string Order_ID, string Order_No_Disp, uint Job_ID) {
            // Pausing one job is queued as a T_DELETE_JOB on the normal queue;
            // procEZLAB_T_DELETE_JOB answers it with a STOP completion and a pause result.
            T_DELETE_JOB _DelData = new T_DELETE_JOB();
            _DelData.Order_ID = Order_ID;
            _DelData.Order_No_Disp = Order_No_Disp;
            _DelData.Job_ID = Job_ID;

            EnqueueEvent(_DelData, false);

            return true;
        }

        //=================================================
        // ジョブ再開
        //=================================================
        public bool RestartJob(uint jobID, ushort frameNo, ushort Offset) {

            return true;
        }

        //=================================================
        // 全体一時停止
        //=================================================
        public bool PauseAll() {

            // The flag is set before the stop event is queued, so END_JOB calls from here on are
            // held in m_EndJobStock rather than queued.
            m_AllStopFlg = true;

            EnqueueEvent(new T_STOP_JOB(), false);

            return true;
        }

        //=================================================
        // 全体再開 ジョブ開始
        //=================================================
        public bool RestartAll() {

            // Requeues held END_JOB events whose order and job still have an entry, in the order
            // they were held; events whose entry was removed meanwhile, for example by an abort,
            // are discarded by the Clear. The flag is cleared only after this lock is released.
            lock (this.m_lockObject) {
                try {
                    // EnqueueEvent takes m_lockObject again, which works because the lock is
                    // re-entrant on the same thread. A held event matching two entries with the
                    // same order and job is queued twice.
                    for (int i = 0; i < m_EndJobStock.Count; i++) {
                        T_END_JOB evt = (T_END_JOB)m_EndJobStock[i];
                        for (int j = 0; j < m_JobInfList.Count; j++) {
                            if (evt.Order_ID == m_JobInfList[j].Order_ID && evt.Job_ID == m_JobInfList[j].Job_ID) {
                                EnqueueEvent(evt, false);
                            }
                        }
                    }

                    m_EndJobStock.Clear();

                } catch (Exception e) {
                    CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, String.Format("Exception : {0} : {1}", e.Message, e.GetType().ToString()));
                    CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                }
            }

            m_AllStopFlg = false;
            return true;
        }

        //=================================================
        // 中止したジョブの情報をクリア
        //=================================================
        public void AbortClear(string Order_ID) {
            // Forgets an aborted order: removes every matching ID from deleteOrderIDs, so new
            // events for it are processed again, and every m_JobInfList entry with that order ID
            // whatever its job ID. Walking backwards keeps RemoveAt from skipping the element that
            // moves into a freed slot.
            lock (this.m_lockObject) {
                try {
                    for (int index = deleteOrderIDs.Count - 1; index >= 0; index--) {
                        if (Order_ID == deleteOrderIDs[index]) {
                            deleteOrderIDs.RemoveAt(index);
                        }
                    }
                    for (int index = m_JobInfList.Count - 1; index >= 0; index--) {
                        if (Order_ID == m_JobInfList[index].Order_ID) {
                            m_JobInfList.RemoveAt(index);
                        }
                    }

                } catch (Exception e) {
                    CCommonLog.outimagelog.LogToMemory(CTalmevexLogCommon2.ERR, String.Format("Exception : {0} : {1}", e.Message, e.GetType().ToString()));
                    CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
                }
            }
        }
        //=================================================================================
        // StartOutJob
        //=================================================================================
        public override bool StartOutJob(T_START_JOB StartJobInf, out E_RET_ERR ErrCode) {
            // Queues the start on the normal queue and reports success at once; the table entry is
            // created later on the worker thread.
            EnqueueEvent(StartJobInf, false);
            ErrCode = E_RET_ERR.ERR_SUCCESS;

            return true;
        }

        /// <summary>
        /// While a full pause is active the END_JOB is held instead of queued, so the order is not
        /// generated until RestartAll; the caller still gets success.
        /// </summary>
        public override bool EndOutJob(T_END_JOB EndJobInf, out E_RET_ERR ErrCode) {
            if (m_AllStopFlg) {
                m_EndJobStock.Add(EndJobInf);
            } else {
                EnqueueEvent(EndJobInf, false);
            }
            ErrCode = E_RET_ERR.ERR_SUCCESS;

            return true;
        }

        /// <summary>
        /// Queues the image event and reports success at once; the backprint files it names are
        /// read and deleted only later, when the worker handles the event.
        /// </summary>
        public override bool OutImage(T_OUT_IMAGE OutImgInf, out E_RET_ERR ErrCode) {
            EnqueueEvent(OutImgInf, false);
            ErrCode = E_RET_ERR.ERR_SUCCESS;

            return true;
        }

        /// <summary>
        /// Order IDs of aborted orders; the worker skips queued events for them and the generators
        /// receive the list together with m_lockObject. Entries are removed only by AbortClear.
        /// </summary>
        private List<string> deleteOrderIDs = new List<string>();
        /// <summary>
        /// END_JOB events held by EndOutJob during a full pause, replayed and then cleared by
        /// RestartAll.
        /// </summary>
        private List<object> m_EndJobStock = new List<object>();
    }
}
