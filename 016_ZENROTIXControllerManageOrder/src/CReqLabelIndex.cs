/*
 * Turns an order's saved media-out images into label-index print requests. ReqImage is the entry
 * point: it loads the printer list, print channel settings, order info and a fresh temp folder
 * into fields, picks a label printer and paper, and then groups matched saved images into batches.
 * Each batch gets its own print number, is stored in the order DB and is sent to the order state
 * machine as an image-creation request, while the caller's result notification counts the
 * requests. Printer choice either takes a fixed index-print printer in media mode or walks
 * override IPs, the order's earlier job IP and the priority list, with magazine checks and, for
 * FAD orders, dispenser checks that abort the order by throwing. The class also changes shared
 * state: the order's job table, priority list and special printer IPs, the whole-data FAD entries
 * and the master priority list held by the output device object.
 */
namespace ZENROTIX.Controller.ManageOrder
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using ZENROTIX.COMMON.LOG;
    using ZENROTIX.Controller.Common;
    using ZENROTIX.Controller.Common.TalmevexException;
    using ZENROTIX.Controller.Common.XMLACC;
    using ZENROTIX.Controller.ManageQueue;
    using ZENROTIX.DB.manageOrder;
    using ZENROTIX.OutDeviceIf;
    using static ZENROTIX.OutDeviceIf.OutDeviceRenveRex;
    using ZENROTIX.OutImageCreate;
    using ZENROTIX.WIN32API;

    /// <summary>
    /// ラベルインデックス印刷指示クラス
    /// </summary>
    public class CReqLabelIndex
    {
        #region 定数

        /// <summary>出力方法種別：ラベルインデックス印刷</summary>
        private const int IF_KIND_INDEX_PRINT = 4;

        /// <summary>Dispenser接続プリンター</summary>
        private const int DISPENSER_CONNECT_PRINTER = 1;

        #endregion

        #region メンバ変数

        /// <summary>管理情報</summary>
        private tWholeData m_wholeData;

        /// <summary>注文情報</summary>
        private tOrderData m_orderData;

        /// <summary>出力画像作成クラスのオブジェクト</summary>
        private OutImageCreate m_outImageCreate;

        /// <summary>管理情報DBアクセス制御クラスのオブジェクト</summary>
        private manageOrderData m_manageOrderData;

        /// <summary>注文情報構造体</summary>
        private Order_Info m_orderInfoData;

        /// <summary>接続プリンター情報</summary>
        private ALLPRNXML m_allPrinterInfo;

        /// <summary>ソフト印刷チャンネル設定</summary>
        private PrintCH_Settings m_printCHSettings;

        /// <summary>外部出力デバイスクラスのオブジェクト</summary>
        private OutDevice4TalmevexPrinter m_OD4P;

        /// <summary>ログ情報</summary>
        private CTalmevexLogCommon2 m_orderLog;

        /// <summary>注文状態遷移処理クラスオブジェクト</summary>
        private OrderStateMachine m_orderStateMachine;

        /// <summary>出力フォルダ(文字列)</summary>
        private string m_strOutputDirPath;

        /// <summary>注文情報複数得意先対応 </summary>
        private string m_strLastOrderID;

        #endregion

        #region メソッド

        #region ラベルインデックス印刷指示クラスのコンストラクタ

        /// <summary>
        /// ラベルインデックス印刷指示クラスのコンストラクタ
        /// </summary>
        /// <param name="wholeData">全体情報</param>
        /// <param name="orderData">注文情報</param>
        /// <param name="outImageCreate">出力画像作成クラスのオブジェクト</param>
        /// <param name="manageOrderData_">管理情報DBアクセス制御クラスのオブジェクト</param>
        /// <param name="OD4P">外部出力デバイスクラスのオブジェクト</param>
        /// <param name="screenEvent">通知用送信メッセージ</param>
        /// <param name="orderLog">ログ情報</param>
        /// <param name="orderStateMachine">注文状態遷移処理クラスオブジェクト</param>
        public CReqLabelIndex(tWholeData wholeData, tOrderData orderData, OutImageCreate outImageCreate, manageOrderData manageOrderData_, OutDevice4TalmevexPrinter OD4P, List<object> screenEvent, CTalmevexLogCommon2 orderLog, OrderStateMachine orderStateMachine)
        {
            // Only references are kept here. The fields that ReqImage loads later (printer list,
            // print channel settings, order info, output folder and last order ID) stay unset
            // until then, so no helper that reads them can run before ReqImage has loaded them.
            this.m_wholeData = wholeData;
            this.m_orderData = orderData;
            this.m_outImageCreate = outImageCreate;
            this.m_manageOrderData = manageOrderData_;
            this.m_OD4P = OD4P;
            this.m_orderLog = orderLog;
            this.m_orderStateMachine = orderStateMachine;
        }

        #endregion

        #region 画像データ作成要求

        /// <summary>
        /// 画像データ作成要求
        /// </summary>
        /// <param name="result">受信情報</param>
        /// <param name="orderData">注文情報</param>
        /// <param name="mesGetSortXML">SortXMLData取得メッセージ</param>
        public void ReqImage(COrderLabelIndexInfo result, tOrderData orderData, ZENROTIX.OutDeviceIf.OutDeviceRenveRex.EventMessageCopyResult mesGetSortXML)
        {
            // ラベルインデックスの保存画像の該当注文の情報を取得
            List<SaveImage_Info> saveImageInfos = this.GetSaveImageInfos();
            // The saved images were looked up for the order, or for a FAD order's original order
            // when the order has none. With none at all, ReqImage returns at once: no DB row, no
            // request, and result is left exactly as the caller passed it.
            if (saveImageInfos.Count == 0)
            {
                return;
            }

            // m_strLastOrderID chooses whose settings are read: the order itself, or for a FAD
            // order with a non-empty OriginalOrderID, the original order. It must be set before
            // the loads below, because GetPrintCHSettings, GetOrderInfoData and GetConfigData all
            // key their DB reads on it.
            this.m_strLastOrderID = this.m_orderData.orderData.Order_ID;
            if (this.m_orderData.orderData.IsFAD && string.Empty != this.m_orderData.orderData.OriginalOrderID)
            {
                // For example, a FAD order whose OriginalOrderID is empty keeps its own Order_ID
                // here, exactly like a non-FAD order.
                this.m_strLastOrderID = this.m_orderData.orderData.OriginalOrderID;
            }

            // The order of these loads matters. GetPrinterInfo reads m_orderInfoData,
            // m_printCHSettings and m_allPrinterInfo, and GetPrintInfoBase reads m_allPrinterInfo
            // and m_orderInfoData, so all three fields must be filled before any printer or paper
            // index is worked out.
            this.m_allPrinterInfo = this.GetAllPrinterInfo();
            this.m_printCHSettings = this.GetPrintCHSettings();
            // The output folder is created right after this. GetPrintInfo and SetCreatedImage
            // append file names straight onto m_strOutputDirPath, so the folder must exist and the
            // field must be set before the first print info is built.
            this.m_orderInfoData = this.GetOrderInfoData();

            // 内部用出力ディレクトリの作成
            this.m_strOutputDirPath = this.CreateOutputDir();

            // 出力プリンタ番号等の設定
            int printerNo;
            // The four values come back together from printer selection. printerNo and paperNo are
            // used directly as indices into m_allPrinterInfo below, so the chosen printer must
            // have a paper at paperNo. prtIpAddr is used for the notification and for job ID
            // lookup.
            int paperNo;
            string prtIpAddr;
            string prtExt;
            // In media mode this takes the fixed index-print lookup. Otherwise it runs the full
            // selection, which may throw for FAD orders; such an exception leaves ReqImage before
            // any DB row or request is made.
            this.GetPrinterInfo(out printerNo, out paperNo, out prtIpAddr, out prtExt);

            // ラベルインデックス印刷コマンド通知で使用される、ラベルプリンター情報を設定
            result.event3081.Order_ID = this.m_orderData.orderData.Order_ID;
            // The notification is reset for this order. The print count starts at zero and the
            // three lists are new, so each ReqImage call reports only its own requests. The loop
            // below adds one entry to each list per request.
            result.event3081.MessageID = EvtMsg.PRINT_LABELINDEX_BY_ORDER;
            result.event3081.LabelPrintCount = 0;
            // The paper name and the first machine type name are read straight from the chosen
            // printer entry. A printer with no machine type name, or a paperNo past its paper
            // list, makes this line throw.
            result.event3081.PaperName = this.m_allPrinterInfo.m_VPrinters_Info[printerNo].m_VPaper_Info[paperNo].m_FPaperName;
            result.event3081.PrinterName = this.m_allPrinterInfo.m_VPrinters_Info[printerNo].m_VCustom_MachineTypeName[0];
            result.event3081.strLabelIndexPrinterIpAdress = prtIpAddr;
            result.event3081.Order_IDs = new List<string>();
            result.event3081.Job_IDs = new List<int>();
            result.event3081.Print_Nos = new List<int>();

            // プリンタ情報
            result.event3081.Paper_No = paperNo;
            // The same printer and paper indices go into every request built below, so all batches
            // of one call print on the same printer and paper.
            result.event3081.Printer_No = printerNo;

            // 印刷情報
            Print_Info printInfoBase = this.GetPrintInfoBase(printerNo, paperNo);

            // Job_ID
            uint jobID = this.GetJobID(prtIpAddr);

            // ご利用注意などの印刷指定ページを取得
            Piece_Info pieceInfo = this.GetPieceInfo();

            // ラベルインデックス印刷の画像の作成枚数(1枚目の画像作成枚数)の取得 
            int numKomaFirstPrint = (int)CTalmevexWin32API.PreGetPrivateProfileInt(this.m_orderData.orderData.LabelSection, "COUNT", 0, this.m_orderData.orderData.LabelTemplateName);
            // numKomaFirstPrint is the batch size, read from the COUNT key of the label section in
            // the template profile, with 0 when the key is missing. numKoma starts equal to it and
            // changes only for a short final batch. With 0, every media-out image closes its own
            // batch, because any count is at least 0.
            int numKoma = numKomaFirstPrint;

            // 振り分けPCの設定部リスト
            CONFIGXML configData = this.GetConfigData();

            // メディア出力情報
            MediaOutOrder mediaOutOrder = this.GetMediaOutOrder();

            // 情報付きオーダー のラベルインデックスオレンジフォルダ内にあるorgファイル名一覧を取得する
            List<string> orgFileNames = this.GetOrgFileNames(mediaOutOrder);

            // PPDC情報
            PRINTERPROFILEINFOXML printerProfileData = this.GetPriterProfileData();

            // ラベルインデックスプリントNo を設定
            int labelIndexPrintNo = 32000;
            // Label-index print numbers start at 32000 and rise by one per request sent. The first
            // batch's print info is built here, and each later one right after a request goes out.
            // Example: three batches get 32000, 32001 and 32002, with image files
            // labelIndex_32000, labelIndex_32001 and labelIndex_32002 from GetPrintInfo.
            Print_Info printInfo = this.GetPrintInfo(printInfoBase, prtExt, labelIndexPrintNo);

            // Each media-out image adds at most one saved image to the current batch. A batch is
            // flushed when it holds numKomaFirstPrint images, or when the last media-out image has
            // been handled. Example: 10 images, all matched, batch size 4: flushes after the 4th,
            // 8th and 10th image, giving batches of 4, 4 and 2.
            for (int imageCount = 0; imageCount < mediaOutOrder.MediaOutImageInfo.Count; imageCount++)
            {
                // メディア出力情報に入っているイメージパスから、保存画像の情報を探す
                this.SetCreatedImage(printInfo, saveImageInfos, mediaOutOrder, labelIndexPrintNo, imageCount);

                // 保存画像作成終了を確認してから、画像作成指示を出す
                if (printInfo.m_VCreated_Image[0].m_VCreated_Image.Count >= numKomaFirstPrint || imageCount >= mediaOutOrder.MediaOutImageInfo.Count - 1)
                {
                    // マシニングが必要な画像は 1枚のみの場合ならば、ラベルインデックス画像作成の設定と合わせる
                    if (printInfo.m_VCreated_Image[0].m_VCreated_Image.Count < numKomaFirstPrint)
                    {
                        // Only the last, short batch reaches this line, because a full batch fails
                        // the test above. numKoma then becomes the frame count of that batch's
                        // first created image. Example: batch size 4 with 2 images left, the first
                        // having 6 frames, sends numKoma 6. It is not reset afterwards, but no
                        // batch follows it.
                        numKoma = printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info.Count;
                    }

                    // The DB row for this order, part 0 and this print number is inserted when it
                    // is absent and overwritten when present. Running ReqImage again for the same
                    // order therefore updates rows 32000, 32001 and so on instead of adding new
                    // ones. printInfo is passed by ref to the check.
                    if (!this.m_manageOrderData.IsPrintInfoOutImageLabelIndexExist(this.m_orderData.orderData.Order_ID, 0, (uint)labelIndexPrintNo, ref printInfo))
                    {
                        // The fixed text Label index is the name stored with the row. The same
                        // name is also written to the state table just below, whichever branch
                        // runs.
                        this.m_manageOrderData.InsertPrint_OutImage_LabelIndex_Info(this.m_orderData.orderData.Order_ID, "Label index", 0, (uint)labelIndexPrintNo, printInfo);
                    }
                    else
                    {
                        // The update path is taken whenever the existence check found a row for
                        // this order, part and print number.
                        this.m_manageOrderData.UpdatePrintOutImageLabelIndexInfo(this.m_orderData.orderData.Order_ID, 0, (uint)labelIndexPrintNo, printInfo);
                    }

                    // 標印図管理画面で印刷中断された際に、グループ名とプリンター名を取得できるように、ラベルインデックスは状態管理テーブルにも登録する
                    this.m_manageOrderData.InsertPrint_OutImage_LabelIndex_Info_Disp(this.m_orderData.orderData.Order_ID, "Label index", 0, (uint)labelIndexPrintNo, printInfo);
                    
                    // 画像作成要求情報を設定
                    T_CREATEIMAGE_INFO inf = new T_CREATEIMAGE_INFO();
                    // Every array in the request holds exactly one entry at index 0, which
                    // describes this one batch: its print info, the full printer list, the printer
                    // and paper indices, the print number and the piece info.
                    inf.Order_ID = this.m_orderData.orderData.Order_ID;
                    inf.Job_ID = jobID;
                    // The print info and printer list are wrapped in object arrays. The helper and
                    // state machine read them back from index 0.
                    inf.structPrintInf = new object[1];
                    ((object[])inf.structPrintInf)[0] = printInfo;
                    inf.structAllPrnInf = new object[1];
                    ((object[])inf.structAllPrnInf)[0] = this.m_allPrinterInfo;
                    inf.dec_PrinterInf = new int[1];
                    inf.dec_PrinterInf[0] = printerNo;
                    inf.dec_PaperInf = new int[1];
                    inf.dec_PaperInf[0] = paperNo;
                    inf.Print_No = new int[1];
                    inf.Print_No[0] = labelIndexPrintNo;
                    inf.pieceInfo = new Piece_Info[1];
                    // Every request receives the same pieceInfo object here. ReqImageHelper then
                    // replaces it with a copy, so the requests do not share it.
                    inf.pieceInfo[0] = pieceInfo;
                    // numKoma is the template count for every batch except a short final batch,
                    // where it is the frame count set above.
                    inf.numKomaFirstPrint = numKoma;
                    inf.structConfig = configData;
                    // The display order number, label template path and section come from
                    // m_orderData. The template values are the same ones used above to read COUNT
                    // and to size the paper.
                    inf.Order_No_Disp = this.m_orderData.dispData.Order_No_Disp;
                    inf.strLblFilePath = this.m_orderData.orderData.LabelTemplateName;
                    inf.strLblSecName = this.m_orderData.orderData.LabelSection;
                    // A new list receives the names, so the request does not hold orgFileNames
                    // itself. Every batch gets the org file names for all of the order's images,
                    // not only the names of its own images.
                    inf.strOrgFileName = new List<string>();
                    inf.strOrgFileName.AddRange(orgFileNames);
                    // bIsLblIdx marks the request as label-index work. It is set to true for every
                    // request this class builds.
                    inf.bIsLblIdx = true;
                    inf.stLogoFilePath = this.m_orderData.orderData.logoFilePath;
                    inf.printerProfileData = printerProfileData;
                    inf.printCH = this.m_printCHSettings;
                    // ReorderCount and the EZQA values below are read from the orderData
                    // parameter, not from m_orderData. The two can be different objects.
                    inf.ReorderCount = orderData.ReOrder_Count;

                    // EZQA保存情報
                    if (orderData.orderData.EZQA_Blk.m_VuploadCollectionName.Count > 0)
                    {
                        // Upload collection and ID names take only element 0 of their lists. When
                        // a list is empty, the request keeps its default value.
                        inf.uploadCollectionName = orderData.orderData.EZQA_Blk.m_VuploadCollectionName[0];
                    }

                    if (orderData.orderData.EZQA_Blk.m_VuploadIdName.Count > 0)
                    {
                        inf.uploadIdName = orderData.orderData.EZQA_Blk.m_VuploadIdName[0];
                    }

                    if (orderData.orderData.EZQA_Blk.m_VoriginalFileName.Count > 0)
                    {
                        // This branch gives the whole file name list when it has entries.
                        // Otherwise a fresh empty list is set, so uploadOriginalFileName is never
                        // left null.
                        inf.uploadOriginalFileName = orderData.orderData.EZQA_Blk.m_VoriginalFileName;
                    }
                    else
                    {
                        inf.uploadOriginalFileName = new List<string>();
                    }

                    // The collection ID is copied with no emptiness check, unlike the list-based
                    // fields above.
                    inf.uploadCollectionId = orderData.orderData.EZQA_Blk.m_FuploadCollectionId;

                    // The source host name is set only when the order info holds one. This order
                    // info was loaded by m_strLastOrderID, so a FAD order may take its original
                    // order's host name.
                    if (this.m_orderInfoData.m_VSrc_Host_Name.Count != 0)
                    {
                        inf.strSrcHostName = this.m_orderInfoData.m_VSrc_Host_Name[0];
                    }

                    // ID & QRコードプリント
                    inf.isQRPrint = false;
                    // A media-out device value of 19 is the only case that turns QR printing on.
                    // It also passes the sales info list, the output image form and half of
                    // UploadFileSize. For any other device, isQRPrint stays false and these fields
                    // keep their defaults.
                    if (orderData.orderData.MediaOutDevice == 19)
                    {
                        inf.m_VMediaOutImageDataSalesInfo = mediaOutOrder.m_VMediaOutImageDataSalesInfo;
                        inf.isQRPrint = true;
                        inf.OutImageForm = orderData.orderData.OutImageForm;
                        // The division truncates if UploadFileSize is an integer type. For
                        // example, 7 would give 3.
                        inf.TotalUploadFileSize = orderData.UploadFileSize / 2;
                    }

                    // 画像作成要求
                    this.ReqImageHelper(ref inf);

                    // ラベルインデックス印刷コマンド通知で使用される、ラベルプリンター情報を設定
                    result.ReqLabenIndexNum++;
                    // After each request, the notification gains one count and one entry in each
                    // list. Job_IDs receives 0 for each entry, while the request itself carries
                    // jobID. The print number then advances, and a fresh print info with an empty
                    // created-image list starts the next batch.
                    result.event3081.LabelPrintCount++;
                    result.event3081.Order_IDs.Add(inf.Order_ID);
                    result.event3081.Job_IDs.Add(0);
                    // Print_Nos records the print number sent in the request, which matches the DB
                    // row written for this batch.
                    result.event3081.Print_Nos.Add(inf.Print_No[0]);

                    // ラベルインデックスプリントNo を更新
                    labelIndexPrintNo++;

                    // 印刷情報をラベルインデックスに更新
                    printInfo = this.GetPrintInfo(printInfoBase, prtExt, labelIndexPrintNo);
                }
            }
        }

        #endregion 画像データ作成要求

        #region 情報取得

        /// <summary>
        /// jobIDを取得する
        /// </summary>
        /// <param name="strIPAddress">プリンタアドレス</param>
        /// <returns>jobID</returns>
        private uint GetJobID(string strIPAddress)
        {
            // 以前、連続して印刷されたプリンタなのかを調べるため、jobIDを取得する
            uint jobID = 0;
            // Job IDs are shared per printer IP within one order. The first table entry with the
            // same IP supplies its Job_ID. Example: the table holds job 1 for IP A and job 2 for
            // IP B; a request for B gets job 2, and one for A gets job 1.
            if (this.m_orderData.printOutImageTbl.Count > 0)
            {
                for (int jobCount = 0; jobCount < this.m_orderData.printOutImageTbl.Count; jobCount++)
                {
                    // 出力先プリンターが同じならば、同じ jobIDにする
                    if (this.m_orderData.printOutImageTbl[jobCount].ipAddress == strIPAddress)
                    {
                        // The first match wins. Later entries with the same IP are not looked at.
                        jobID = this.m_orderData.printOutImageTbl[jobCount].Job_ID;
                        break;
                    }
                }
            }

            // まだ jobIDを取得していなければ、新しい jobIDを発行する
            if (jobID == 0)
            {
                // No entry matched, or the matching entry held Job_ID 0, which is read the same
                // way. The order's counter is raised and its new value is recorded with this IP,
                // so the next request to the same printer reuses it. Example: counter 2 and new IP
                // C: C gets job 3 and the table grows by one entry.
                this.m_orderData.JobID++;
                jobID = this.m_orderData.JobID;
                tOrderDataPrintOutImage tmp = new tOrderDataPrintOutImage(jobID);
                tmp.ipAddress = strIPAddress;
                this.m_orderData.printOutImageTbl.Add(tmp);
                // The log reads back the last table entry, which is the one just added, along with
                // the new table size.
                this.m_orderLog.LogToMemory(
                    (int)LogIndex.OUT_IMG_SHORT,
                    string.Format(
                    "[{0}]orderData.printOutImageTbl.Add2 Count = {1} : JobID = {2}",
                    this.m_orderData.orderData.Order_No_Disp,
                    this.m_orderData.printOutImageTbl.Count,
                    this.m_orderData.printOutImageTbl[this.m_orderData.printOutImageTbl.Count - 1].Job_ID));
            }

            // The result is never 0, because both branches give either an existing non-zero ID or
            // a freshly raised counter. The raised counter could only be 0 if it wrapped around.
            return jobID;
        }

        /// <summary>
        /// 接続プリンター情報取得
        /// </summary>
        private ALLPRNXML GetAllPrinterInfo()
        {
            // The printer list is read from the XML file at the path CRegAcc returns. It is
            // reloaded on each ReqImage call, so printer and paper indices are always relative to
            // the list loaded in that call.
            ALLPRNXML allPrinterInfo;
            XmlAccess.XMLFile2Struct(CRegAcc.getAllPrinterInfoPath(), out allPrinterInfo);
            return allPrinterInfo;
        }

        /// <summary>
        /// ご利用注意などの印刷指定ページを取得
        /// </summary>
        private Piece_Info GetPieceInfo()
        {
            // Returns the first piece of the order that has at least one print info entry, or null
            // when none has. Pieces are read by Order_ID, not by m_strLastOrderID.
            Piece_Info pieceInfo = null;
            List<Piece_Info> piceInfoList;
            this.m_manageOrderData.selectPiece_InfosToStruct(this.m_orderData.orderData.Order_ID, out piceInfoList, false);
            foreach (var tmpPieceInfo in piceInfoList)
            {
                if (tmpPieceInfo.m_VPrint_Info.Count > 0)
                {
                    pieceInfo = tmpPieceInfo;
                    break;
                }
            }

            // A null result still goes into each request's pieceInfo array. ReqImageHelper then
            // tries to copy it, and any failure in that copy is logged there.
            return pieceInfo;
        }

        /// <summary>
        /// 振り分けPCの設定部リスト取得
        /// </summary>
        private CONFIGXML GetConfigData()
        {
            CONFIGXML configData;
            // This is keyed on m_strLastOrderID, so a FAD order that has an original order reads
            // the original order's config.
            this.m_manageOrderData.selectConfigXmlToStruct(m_strLastOrderID, out configData);
            return configData;
        }

        /// <summary>
        /// PPDC情報取得
        /// </summary>
        private PRINTERPROFILEINFOXML GetPriterProfileData()
        {
            // Only the first printer profile is used. With none, a new default profile is
            // returned, so the request's printerProfileData is never null.
            if (m_orderInfoData.m_VPRINTERPROFILEINFOXML.Count <= 0)
            {
                return new PRINTERPROFILEINFOXML();
            }

            // m_orderInfoData must be loaded before this runs. It is filled earlier in ReqImage.
            return m_orderInfoData.m_VPRINTERPROFILEINFOXML[0];
        }

        /// <summary>
        /// ソフト印刷チャンネル設定
        /// </summary>
        private PrintCH_Settings GetPrintCHSettings()
        {
            // The settings object is created before the ref call, so the DB read always receives
            // an instance rather than null.
            PrintCH_Settings printCHSettings = new PrintCH_Settings();
            // This is keyed on m_strLastOrderID. The result also drives UpdatePriorityList and the
            // paper name lookups during printer selection.
            this.m_manageOrderData.selectPrintCH_SettingsToStruct(m_strLastOrderID, ref printCHSettings);
            return printCHSettings;
        }

        /// <summary>
        /// 注文情報データ取得
        /// </summary>
        private Order_Info GetOrderInfoData()
        {
            Order_Info orderInfoData;
            // This is keyed on m_strLastOrderID. GetOutputPrinterIndexNew reloads order info by
            // Order_ID for its FAD checks, so for a FAD order the two loaded records can differ.
            this.m_manageOrderData.selectOrder_InfoToStruct(m_strLastOrderID, out orderInfoData);
            return orderInfoData;
        }

        /// <summary>
        /// ラベルインデックスの保存画像の該当注文の情報を取得
        /// </summary>
        /// <returns>リスト</returns>
        private List<SaveImage_Info> GetSaveImageInfos()
        {
            List<SaveImage_Info> saveImageInfos;
            // Saved images are first looked up for the order itself. Only a FAD order that has
            // none and a non-empty OriginalOrderID falls back to the original order's saved
            // images.
            this.m_manageOrderData.selectMediaOutSaveImageInfoByOrder(this.m_orderData.orderData.Order_ID, out saveImageInfos);

            if (this.m_orderData.orderData.IsFAD && saveImageInfos.Count == 0 && string.Empty != m_orderData.orderData.OriginalOrderID)
            {
                // The out parameter replaces the first, empty result. The caller then sees only
                // the original order's list.
                this.m_manageOrderData.selectMediaOutSaveImageInfoByOrder(this.m_orderData.orderData.OriginalOrderID, out saveImageInfos);
            }

            // An empty list from both lookups makes ReqImage return before anything else is
            // loaded.
            return saveImageInfos;
        }

        /// <summary>
        /// ラベルインデックスのメディア出力情報を取得
        /// </summary>
        /// <returns>クラスオブジェクト</returns>
        private MediaOutOrder GetMediaOutOrder()
        {
            // Returns the media-out XML of the first label-index item that belongs to this order,
            // or, for a FAD order, to its original order, and that has a non-empty XML path. Items
            // with an empty path are logged and skipped, and the search goes on. If nothing
            // qualifies, null is returned.
            MediaOutOrder mediaOutOrder = null;
            for (int i = 0; i < this.m_orderData.LabelIndexItems.Count; i++)
            {
                if (this.m_orderData.LabelIndexItems[i].strOrderID == this.m_orderData.orderData.Order_ID)
                {
                    this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, "★[MEDIA_OUT_MANAGEMENT][" + this.m_orderData.LabelIndexItems[i].Order_No_Disp + "]wholeData.listLabelIndexItem[" + i.ToString() + "].strOrderID == strOrderID");
                    // Only a matching item that has an XML path ends the search. Loading it
                    // replaces mediaOutOrder.
                    if (this.m_orderData.LabelIndexItems[i].strMediaOutXmlFilePath != string.Empty)
                    {
                        XmlAccess.XMLFile2Struct(this.m_orderData.LabelIndexItems[i].strMediaOutXmlFilePath, out mediaOutOrder);
                        this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, "★[MEDIA_OUT_MANAGEMENT][" + this.m_orderData.LabelIndexItems[i].Order_No_Disp + "]wholeData.listLabelIndexItem[" + i.ToString() + "].strMediaOutXmlFilePath==[" + this.m_orderData.LabelIndexItems[i].strMediaOutXmlFilePath + "]");
                        break;
                    }
                }
                else if (this.m_orderData.orderData.IsFAD && this.m_orderData.LabelIndexItems[i].strOrderID == this.m_orderData.orderData.OriginalOrderID)
                {
                    // This mirrors the branch above for a FAD order's original ID. Because it is
                    // an else branch, an item whose ID equals Order_ID never reaches it, even when
                    // both IDs are the same.
                    this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, "★[MEDIA_OUT_MANAGEMENT][" + this.m_orderData.LabelIndexItems[i].Order_No_Disp + "]wholeData.listLabelIndexItem[" + i.ToString() + "].strOrderID == strOrderID");
                    if (this.m_orderData.LabelIndexItems[i].strMediaOutXmlFilePath != string.Empty)
                    {
                        XmlAccess.XMLFile2Struct(this.m_orderData.LabelIndexItems[i].strMediaOutXmlFilePath, out mediaOutOrder);
                        this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, "★[MEDIA_OUT_MANAGEMENT][" + this.m_orderData.LabelIndexItems[i].Order_No_Disp + "]wholeData.listLabelIndexItem[" + i.ToString() + "].strMediaOutXmlFilePath==[" + this.m_orderData.LabelIndexItems[i].strMediaOutXmlFilePath + "]");
                        break;
                    }
                }
            }

            // ReqImage reads MediaOutImageInfo from this result directly, so the order's
            // label-index items must hold a usable XML path.
            return mediaOutOrder;
        }

        /// <summary>
        /// 情報付きオーダー のラベルインデックスオレンジフォルダ内にあるorgファイル名一覧を取得する
        /// </summary>
        /// <param name="mediaOutOrder">メディア出力情報</param>
        /// <returns>情報付きオーダー のラベルインデックスオレンジフォルダ内にあるorgファイル名一覧</returns>
        private List<string> GetOrgFileNames(MediaOutOrder mediaOutOrder)
        {
            // Collects, for each media-out image whose path has a folder named after the order
            // (or, for a FAD order, after the original order), the file name of its first org
            // image. Example: a path with one segment equal to Order_ID adds
            // OrgImageInfo[0].OrgImageFileName once; a path with two such segments adds it twice.
            List<string> orgFileNames = new List<string>();

            try
            {
                for (int i = 0; i < mediaOutOrder.MediaOutImageInfo.Count; i++)
                {
                    // The path is split on the platform directory separator, and whole segments
                    // are compared. An order ID that appears only inside a longer folder or file
                    // name does not match.
                    string[] imageNames = mediaOutOrder.MediaOutImageInfo[i].ImagePath.Split(Path.DirectorySeparatorChar);
                    foreach (string imageName in imageNames)
                    {
                        if (imageName == this.m_orderData.orderData.Order_ID)
                        {
                            // Only element 0 of the org image list is used, even if an image has
                            // several org entries.
                            orgFileNames.Add(mediaOutOrder.MediaOutImageInfo[i].OrgImageInfo[0].OrgImageFileName);
                        }
                        else if (this.m_orderData.orderData.IsFAD && imageName == this.m_orderData.orderData.OriginalOrderID)
                        {
                            // The original-ID test sits in an else branch, so a segment equal to
                            // Order_ID is never counted twice through it.
                            orgFileNames.Add(mediaOutOrder.MediaOutImageInfo[i].OrgImageInfo[0].OrgImageFileName);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, for example an image with an empty org image list, is logged to the
                // common out-image log. The names gathered so far are still returned, so ReqImage
                // goes on with a partial or empty list.
                CCommonLog.outimagelog.LogToMemory((int)LogIndex.ERROR_SHORT, string.Format("Exception : GetOrgFileNames()  Message : {0}", e.Message));
                CCommonLog.outimagelog.LogToMemory((int)LogIndex.ERROR_SHORT, e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
            }

            // The list is never null, even when an exception stopped the loop early.
            return orgFileNames;
        }

        /// <summary>
        /// 内部用出力ディレクトリの作成
        /// </summary>
        /// <returns>出力ディレクトリパス</returns>
        private string CreateOutputDir()
        {
            // Each call makes a folder with a unique name under the temp path: TempPath, a
            // separator, a new GUID, then labelIndexTmp. The trailing backslash matters, because
            // GetPrintInfo and SetCreatedImage append file names with no separator of their own.
            Guid guid = Guid.NewGuid();
            string strOutputDirPath = Path.GetFullPath(
                CCommonCtrlConfig.contConfig.PathReference.TempPath +
                Path.DirectorySeparatorChar +
                guid.ToString() + "\\labelIndexTmp\\");

            // CreateDirectory also creates the GUID parent folder, and it does nothing if the
            // folder already exists.
            Directory.CreateDirectory(strOutputDirPath);
            return strOutputDirPath;
        }

        /// <summary>
        /// 画像作成要求
        /// </summary>
        /// <param name="inf">画像作成要求情報</param>
        private void ReqImageHelper(ref T_CREATEIMAGE_INFO inf)
        {
            E_RET_ERR errCode;
            List<string> lsUseDev;
            List<bool> lsUseSKN;
            // The device and SKN lists are rebuilt from m_wholeData for every request, so each
            // batch reflects the state at the time it is sent.
            MainControl.MakePrintOutImageList(this.m_wholeData, out lsUseDev, out lsUseSKN);

            // 対象注文の注文情報のチャンネル情報をディープコピーする
            try
            {
                // 画像作成要求情報を設定(ピース情報のみディープコピー)
                if (inf.pieceInfo.Length > 0)
                {
                    // The piece info is round-tripped through XML bytes, which gives this request
                    // its own Piece_Info object. ReqImage places the same object in every request,
                    // so without this step all batches would hold one shared instance.
                    Piece_Info dummyPieceInfo;
                    byte[] pDst;
                    XmlAccess.XMLStruct2Mem(inf.pieceInfo[0], out pDst);
                    XmlAccess.XMLMem2Struct(pDst, out dummyPieceInfo);
                    // The copy replaces only index 0. The length check above only guards against
                    // an empty array; a null entry is handled by the catch below.
                    inf.pieceInfo[0] = dummyPieceInfo;
                }
            }
            catch (Exception e)
            {
                // If the copy fails, the failure is logged with its stack trace and the request is
                // still sent, holding the piece info it came with.
                this.m_orderLog.LogToMemory((int)LogIndex.ERROR_SHORT, string.Format("ReqImageHelper() Exception : {0} : {1}", e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(this.m_orderLog, e.StackTrace);
            }

            // 画像作成要求
            this.m_orderStateMachine.OutImageCreateReq_Order(inf, out errCode, true, lsUseDev, lsUseSKN, true);
        }

        #endregion 情報取得

        #region 印刷情報取得

        /// <summary>
        /// プリントNo、ペーパーNo、出力IPアドレス、拡張子 取得 
        /// </summary>
        /// <param name="printInfoNo">プリントNo</param>
        /// <param name="paperInfoNo">ペーパーNo</param>
        /// <param name="strIPAddress">断裁機のIPアドレス</param>
        /// <param name="strExt">出力する画像の拡張子</param>
        private void GetPrinterInfo(out int printInfoNo, out int paperInfoNo, out string strIPAddress, out string strExt)
        {
            // メディア出力を搭載したコントローラーのラベルプリンタ参照後の印刷部数分処理
            if (CCommonConfigXml.IsControllerMediaMode())
            {
                // Both paths take the paper type number from the first label info of the first
                // media-out info, so the order info must hold at least one of each. Media mode
                // uses the fixed index-print lookup, and every other mode runs the full printer
                // selection.
                this.GetEZLabPrinterIndex(
                    this.m_orderInfoData.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VPaper_Type_No[0],
                    out printInfoNo,
                    out paperInfoNo,
                    out strIPAddress,
                    out strExt);
            }
            else
            {
                // The full selection may throw the dispenser and paper-name exceptions to
                // ReqImage. Other failures inside it are logged and swallowed, leaving default or
                // partly set outputs.
                this.GetOutputPrinterIndexNew(
                    this.m_orderInfoData.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VPaper_Type_No[0],
                    out printInfoNo,
                    out paperInfoNo,
                    out strIPAddress,
                    out strExt);
            }
        }

        /// <summary>
        /// 印刷情報基本情報取得 
        /// </summary>
        /// <param name="printInfoNo">プリントNo</param>
        /// <param name="paperInfoNo">ペーパーNo</param>
        private Print_Info GetPrintInfoBase(int printInfoNo, int paperInfoNo)
        {
            // Builds the template print info that every batch copies: paper size, repeat count,
            // scale, margins, background colour and resolution. It also adds one created-image
            // slot whose inner list SetCreatedImage fills.
            Paper_Info paperInfo = this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo];

            // 解像度最小値設定
            int lengthMin = paperInfo.m_VResol_Info[0].m_FLengthMin;
            // lengthMax always comes from the first resolution entry. lengthMin is replaced by the
            // entry whose resolution equals the set resolution, if there is one. Example: entries
            // with resolution 300 (min 100, max 1000) and 600 (min 150, max 900), and set
            // resolution 600, give min 150 and max 1000.
            int lengthMax = paperInfo.m_VResol_Info[0].m_FLengthMax;
            int setResolution = paperInfo.m_VSetResolusion[0];
            foreach (var resolInfo in paperInfo.m_VResol_Info)
            {
                if (resolInfo.m_FResolusion == setResolution)
                {
                    // The first entry with the set resolution wins, and its maximum is not used.
                    lengthMin = resolInfo.m_FLengthMin;
                    break;
                }
            }

            // The width is the paper's width, and the computed label height depends on it.
            uint Paper_Size_W = (uint)paperInfo.m_FWide;

            // The height is computed from the label section (upper-cased) and the template for
            // this width, then clamped to the range from lengthMin to lengthMax. Example: with min
            // 150 and max 1000, 1200 becomes 1000, 80 becomes 150, and 500 stays.
            uint Paper_Size_H = (uint)ZENROTIX.OutImageCreate.IndexPrint.GetIndexPrintLength(this.m_orderData.orderData.LabelSection.ToUpper(),
                                                                     this.m_orderData.orderData.LabelTemplateName,
                                                                     lengthMin,
                                                                     (int)Paper_Size_W);
            if (Paper_Size_H < lengthMin)
            {
                // The low clamp is tested first. The high clamp applies only when the value is not
                // below the minimum.
                Paper_Size_H = (uint)lengthMin;
            }
            else if (Paper_Size_H > lengthMax)
            {
                Paper_Size_H = (uint)lengthMax;
            }

            // ラベルインデックスの印刷部数設定
            uint printRept = 1;
            if (m_orderInfoData.m_VMediaOut_Info.Count > 0
                && m_orderInfoData.m_VMediaOut_Info[0].m_VLabel_Info.Count > 0
                && m_orderInfoData.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept.Count > 0)
            {
                // The repeat count is 1 unless all three nested lists have entries, in which case
                // the first label repeat value is used.
                printRept = m_orderInfoData.m_VMediaOut_Info[0].m_VLabel_Info[0].m_VOutLabelRept[0];
            }

            // All batches share these settings through GetPrintInfo's copies: one repeat count,
            // one size and one resolution per call.
            Print_Info printInfo = new Print_Info();
            printInfo.m_FPaper_Size_W = Paper_Size_W;
            printInfo.m_FPaper_Size_H = Paper_Size_H;
            printInfo.m_FPrintRept = printRept;
            // Fixed values: a size rate of 1000.0, no paper fitting, zero offsets, zero
            // white-border width, and a space colour of 255, 255, 255.
            printInfo.m_VSizeRate.Add(1000.0f);
            printInfo.m_FPaper_Fitting = 0;
            printInfo.m_FOffset_Position_X = 0;
            printInfo.m_FOffset_Position_Y = 0;
            printInfo.m_VWbHaba.Add(0);
            printInfo.m_VSpace_Color_R.Add(255);
            printInfo.m_VSpace_Color_G.Add(255);
            printInfo.m_VSpace_Color_B.Add(255);
            // Integer division of the set resolution by 10. Example: 3000 gives 300, and any value
            // below 10 gives 0.
            printInfo.m_FOutput_Resolution = (uint)setResolution / 10; // W/Bモードの場合は、スルーで 0となっている注意

            // 「画像データ取得要求」で作成する画像に関する情報
            printInfo.m_VCreated_Image.Add(new Created_Image());
            printInfo.m_VCreated_Image[0].m_VTemplete_Info = new List<Templete_Info>();
            printInfo.m_VCreated_Image[0].m_VTemplete_Info.Add(new Templete_Info());
            // One template entry of kind WCODE_ID is added and marked as not yet created.
            printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind.Add((uint)PrintMethodCompInfo.TempleteWbInfo.WCODE_ID);
            printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_IsCreated.Add(0);
            // This inner list starts empty in the base and in every copy GetPrintInfo makes. Its
            // count is both the batch size that ReqImage tests and the running number in the file
            // names SetCreatedImage writes.
            printInfo.m_VCreated_Image[0].m_VCreated_Image = new List<Created_Image>();

            // 印刷紙定義を設定
            printInfo.m_VPaperName.Add(paperInfo.m_FPaperName);

            // The created path of this slot is still unset here; GetPrintInfo fills it in on each
            // copy.
            return printInfo;
        }

        /// <summary>
        /// 保存画像のフレーム情報をメディア出力情報に更新
        /// </summary>
        /// <param name="printInfo">印刷情報</param>
        /// <param name="saveImageInfos">保存画像情報</param>
        /// <param name="mediaOutOrder">メディア出力情報</param>
        /// <param name="indexCount">数値</param>
        /// <param name="imageCount">数値</param>
        private void SetCreatedImage(Print_Info printInfo, List<SaveImage_Info> saveImageInfos, MediaOutOrder mediaOutOrder, int indexCount, int imageCount)
        {
            // メディア出力情報に入っているイメージパスから、保存画像の情報を探す
            for (int saveImageCount = 0; saveImageCount < saveImageInfos.Count; saveImageCount++)
            {
                // 採用されているイメージで、パスが同じなら、フレーム情報を取得する
                if (saveImageInfos[saveImageCount].m_VIsSavePassFrame[0] > 0 && mediaOutOrder.MediaOutImageInfo[imageCount].ImagePath == saveImageInfos[saveImageCount].m_VCreated_Image[0].m_FCreated_Image_Path)
                {
                    // このタイミングで取得しないと、注文情報のとろが入っていない
                    saveImageInfos[saveImageCount].m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Name = mediaOutOrder.MediaOutImageInfo[imageCount].OrgImageInfo[0].OrgImageFileName;
                    // A saved image matches when its first pass-frame flag is positive and its
                    // created path equals the media-out image path. On a match the saved entry is
                    // changed in place: frame 0 takes the org file name, and the path is rewritten
                    // to a temp file named after the print number and the batch position, for
                    // example 32000_0.bmp then 32000_1.bmp. Because the path is rewritten, a later
                    // media-out image with the same path will normally not match this entry again.
                    saveImageInfos[saveImageCount].m_VCreated_Image[0].m_FCreated_Image_Path = this.m_strOutputDirPath + indexCount.ToString() + "_" + printInfo.m_VCreated_Image[0].m_VCreated_Image.Count.ToString() + ".bmp";
                    // The batch position in the name is read before this Add, so numbering starts
                    // at 0 in each batch.
                    printInfo.m_VCreated_Image[0].m_VCreated_Image.Add(saveImageInfos[saveImageCount].m_VCreated_Image[0]);
                    // Only one saved image is taken for each media-out image. The scan stops at
                    // the first match, and an image with no match adds nothing.
                    break;
                }
            }
        }

        /// <summary>
        /// 印刷情報取得
        /// </summary>
        /// <param name="printInfoBase">印刷情報基本情報</param>
        /// <param name="strExt">拡張子</param>
        /// <param name="indexCount">数値</param>
        /// <returns>印刷情報</returns>
        private Print_Info GetPrintInfo(Print_Info printInfoBase, string strExt, int indexCount)
        {
            // ディープコピーする
            Print_Info printInfo;
            // The base is copied through XML bytes, so every batch starts from the same template
            // with its own empty created-image list, and changes to a batch never reach
            // printInfoBase.
            byte[] pDst;
            XmlAccess.XMLStruct2Mem(printInfoBase, out pDst);
            // The copy is fresh for every batch, so the created-image list is empty again after
            // each request.
            XmlAccess.XMLMem2Struct(pDst, out printInfo);

            if (CCommonConfigXml.IsControllerMediaMode())
            {
                // In media mode, the file number is offset by the whole-data label index count;
                // the caller's print number used in the DB and in the request is not changed.
                // Example: print number 32001 with a count of 5 gives labelIndex_32006.
                indexCount += this.m_wholeData.labelIndexCount;
            }

            if (RemotePJP.IsRemotePJPMode() && RemotePJP.BmpToJpeg)
            {
                string ext = strExt.ToLower();
                // In remote PJP mode with BmpToJpeg set, a .bmp extension in any letter case
                // becomes .jpg. Other extensions pass through unchanged.
                if (".bmp" == ext)
                {
                    strExt = ".jpg";
                }
            }

            // Example: the folder from CreateOutputDir followed by labelIndex_32000.bmp. The saved
            // image files from SetCreatedImage land in the same folder, named like 32000_0.bmp.
            printInfo.m_VCreated_Image[0].m_FCreated_Image_Path = this.m_strOutputDirPath + "labelIndex_" + indexCount.ToString() + strExt;

            // Only the outer created-image path is set here. The inner list is left empty for
            // SetCreatedImage.
            return printInfo;
        }

        /// <summary>
        /// 振り分け機(Printing Server)への「プリンター情報通知」で取得した「プリンターリスト優先順位」を、FADのセッション識別パラメータの値に置き換え
        /// </summary>
        private void UpdatePriorityList()
        {
            // EZラボの場合は ラベルインデックス印刷機はローカルの場合しかありえないため、ラベルインデックス印刷機のIPアドレスのみにする
            if (RunningMode.IsEZLabMode() && this.m_orderData.PrtPriorityList.Count == 0)
            {
                // This runs only in EZLab mode and only while the order's priority list is empty.
                // Every printer of kind IF_KIND_INDEX_PRINT has its first IP added once per group
                // name in the print channel settings. Example: one index printer and three group
                // names add the same IP three times.
                foreach (Printers_Info printInfo in this.m_allPrinterInfo.m_VPrinters_Info)
                {
                    if (printInfo.m_FIF_Kind == IF_KIND_INDEX_PRINT)   // ラベルインデックス印刷
                    {
                        string ip = printInfo.m_VIPAddress[0];
                        for (int paperTypeCount = 0; paperTypeCount < m_printCHSettings.m_FPaper_Setting.m_VGroup_Name.Count; paperTypeCount++)
                        {
                            // IPアドレス 値が空白になることはない
                            this.m_orderData.PrtPriorityList.Add(string.Copy(ip));
                        }
                    }
                }
            }

            // With an empty master list the method stops here. Neither the copy from the master
            // list nor the special printer IPs below are updated, so the PrtSpecial values keep
            // whatever they held before.
            if (this.m_OD4P.MasterPrtPriorityList.Count == 0)
            {
                this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, "UpdatePriorityList() : m_OD4P.MasterPrtPriorityList.Count == 0");
                return;
            }

            // The order's list is filled from the master list only while it is still empty, and
            // the master order is kept. A printer's IP is added once for each settings group name
            // that equals the printer's first group name. If the order has duplex print info, only
            // printers whose first duplex flag is 1 count.
            if (this.m_orderData.PrtPriorityList.Count == 0)
            {
                // 通知で取得したプリンターリスト優先順位を、注文情報にコピーする
                // ラベルインデックスのみのオーダーで、ラベルインデックスのオンライン機が 0台の場合
                foreach (string ip in this.m_OD4P.MasterPrtPriorityList)
                {
                    foreach (Printers_Info printInfo in this.m_allPrinterInfo.m_VPrinters_Info)
                    {
                        // Printers are matched by their first IP only. A master IP with no
                        // matching printer adds nothing.
                        if (ip == printInfo.m_VIPAddress[0])
                        {
                            for (int paperTypeCount = 0; paperTypeCount < m_printCHSettings.m_FPaper_Setting.m_VGroup_Name.Count; paperTypeCount++)
                            {
                                if (m_printCHSettings.m_FPaper_Setting.m_VGroup_Name[paperTypeCount] == printInfo.m_VGroupName[0])
                                {
                                    if (m_orderData.orderData.DuplexPrintingInfo.Count > 0)
                                    {
                                        // With duplex info present, a printer with no duplex flag
                                        // is skipped.
                                        if (printInfo.m_VIsDuplexPrinter.Count > 0 && printInfo.m_VIsDuplexPrinter[0] == 1)
                                        {
                                            // IPアドレス 値が空白になることはない
                                            this.m_orderData.PrtPriorityList.Add(string.Copy(ip));
                                        }
                                    }
                                    else
                                    {
                                        // IPアドレス 値が空白になることはない
                                        this.m_orderData.PrtPriorityList.Add(string.Copy(ip));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            {
                // ここから、特別に出力するプリンター情報の設定 
                string[] ip = new string[m_printCHSettings.m_FPaper_Setting.m_VPaper_Type.Count];

                // ソフト印刷チャネル設定情報(PRINTCH.XML)情報のペーパータイプリスト数分処理
                for (int typeCount1 = 0; typeCount1 < m_printCHSettings.m_FPaper_Setting.m_VPaper_Type.Count; typeCount1++)
                {
                    // For each paper type, the IP of the first printer whose first machine type
                    // name and first group name equal that paper type's machine type and the first
                    // settings group name is stored. Paper types with no machine type, or with no
                    // matching printer, keep an empty string.
                    ip[typeCount1] = string.Empty;
                    if (m_printCHSettings.m_FPaper_Setting.m_VPaper_Type[typeCount1].m_VCustom_MachineTypeName.Count > 0)
                    {
                        // 接続プリンタ情報のプリンタ情報数分処理
                        foreach (var printInfo in this.m_allPrinterInfo.m_VPrinters_Info)
                        {
                            // The group test always uses the first settings group name, not a
                            // group tied to this paper type.
                            if (printInfo.m_VCustom_MachineTypeName.Count > 0 && printInfo.m_VCustom_MachineTypeName[0] == m_printCHSettings.m_FPaper_Setting.m_VPaper_Type[typeCount1].m_VCustom_MachineTypeName[0]
                                && printInfo.m_VGroupName.Count > 0 && m_printCHSettings.m_FPaper_Setting.m_VGroup_Name.Count > 0 && printInfo.m_VGroupName[0] == m_printCHSettings.m_FPaper_Setting.m_VGroup_Name[0])
                            {
                                // IPアドレス 値が空白になることはない
                                ip[typeCount1] = string.Copy(printInfo.m_VIPAddress[0]);
                                // Only the first matching printer is used for each paper type.
                                break;
                            }
                        }
                    }
                }

                // A paper type with an IP can fill several special slots at once, because its
                // number may equal more than one configured size. When several paper types map to
                // the same slot, the last one in the list wins. Slots whose paper type found no IP
                // keep their previous value.
                for (int typeCount1 = 0; typeCount1 < m_printCHSettings.m_FPaper_Setting.m_VPaper_Type.Count; typeCount1++)
                {
                    if (ip[typeCount1] != string.Empty)
                    {
                        // EZラボの場合は必ずローカル上の OD4P にインスタンスを作って取得しているため、以下のプリンターのみになる
                        //   Ｃサイズ用プリンタ IP
                        //   Ｐサイズ用プリンタ IP
                        //   Ｈサイズ用プリンタ IP
                        //   １フィルム用プリンタ IP
                        //   ２フィルム用プリンタ IP
                        //   ３フィルム用プリンタ IP
                        //   メディア用プリンタ IP

                        if (this.m_printCHSettings.m_FPaper_Setting.m_VPaper_Type[typeCount1].m_FPaper_Type_No == this.m_printCHSettings.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No)
                        {
                            // The C, P and H slots compare with the paper type numbers set in the
                            // print settings. The roll slots compare with the fixed
                            // ORDER_MEDIA_SIZE values.
                            this.m_orderData.PrtSpecialC = string.Copy(ip[typeCount1]);    // Ｃサイズ用プリンタ IP
                        }

                        if (this.m_printCHSettings.m_FPaper_Setting.m_VPaper_Type[typeCount1].m_FPaper_Type_No == this.m_printCHSettings.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No)
                        {
                            this.m_orderData.PrtSpecialP = string.Copy(ip[typeCount1]);    // Ｐサイズ用プリンタ IP
                        }

                        if (this.m_printCHSettings.m_FPaper_Setting.m_VPaper_Type[typeCount1].m_FPaper_Type_No == this.m_printCHSettings.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No)
                        {
                            this.m_orderData.PrtSpecialH = string.Copy(ip[typeCount1]);    // Ｈサイズ用プリンタ IP
                        }
                        // Roll slots 1 to 3 are the ones that GetOutputPrinterIndexNew reads to
                        // pre-set the label printer.
                        if (this.m_printCHSettings.m_FPaper_Setting.m_VPaper_Type[typeCount1].m_FPaper_Type_No == (uint)ORDER_MEDIA_SIZE.MEDIA_ROLL1)
                        {
                            this.m_orderData.PrtSpecial1 = string.Copy(ip[typeCount1]);    // １フィルム用プリンタ IP
                        }

                        if (this.m_printCHSettings.m_FPaper_Setting.m_VPaper_Type[typeCount1].m_FPaper_Type_No == (uint)ORDER_MEDIA_SIZE.MEDIA_ROLL2)
                        {
                            this.m_orderData.PrtSpecial2 = string.Copy(ip[typeCount1]);    // ２フィルム用プリンタ IP
                        }

                        if (this.m_printCHSettings.m_FPaper_Setting.m_VPaper_Type[typeCount1].m_FPaper_Type_No == (uint)ORDER_MEDIA_SIZE.MEDIA_ROLL3)
                        {
                            this.m_orderData.PrtSpecial3 = string.Copy(ip[typeCount1]);    // ３フィルム用プリンタ IP
                        }

                        // The media slot matches the output media setting's paper type number.
                        if (this.m_printCHSettings.m_FPaper_Setting.m_VPaper_Type[typeCount1].m_FPaper_Type_No == this.m_printCHSettings.m_FOutput_Media_Setting.m_FPaper_Type_No)
                        {
                            this.m_orderData.PrtSpecialLabelIndex = string.Copy(ip[typeCount1]);  // メディア用プリンタ IP
                        }

                        // The pricing sheet slot uses only the first pricing sheet setting. It is
                        // skipped when the list is null or empty.
                        if (m_printCHSettings.m_VPricingSheetPrintSetting != null)
                        {
                            if (m_printCHSettings.m_VPricingSheetPrintSetting.Count != 0 && this.m_printCHSettings.m_FPaper_Setting.m_VPaper_Type[typeCount1].m_FPaper_Type_No == this.m_printCHSettings.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No)
                            {
                                this.m_orderData.PrtSpecialPricingSheet = string.Copy(ip[typeCount1]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// プリントNo、ペーパーNo、出力IPアドレス、拡張子 取得 
        /// </summary>
        /// <param name="Paper_Type_No">プリントNo</param>
        /// <param name="printInfoNo">プリントNo</param>
        /// <param name="paperInfoNo">ペーパーNo</param>
        /// <param name="ipAddress">断裁機のIPアドレス</param>
        /// <param name="ext">出力する画像の拡張子</param>
        private void GetOutputPrinterIndexNew(uint Paper_Type_No, out int printInfoNo, out int paperInfoNo, out string ipAddress, out string ext)
        {
            // The outputs are assigned first so that every way out, including a swallowed general
            // exception, returns defined values: no IP, printer 0, paper 0 and .bmp. The printer
            // is then picked in this order: a roll-specific IP, a changed label IP, the IP of the
            // order's first job, then the priority list with magazine checks, and finally a
            // fallback online printer.
            ipAddress = string.Empty;
            printInfoNo = 0;
            paperInfoNo = 0;
            ext = String.Copy(".bmp");

            // UpdatePriorityList runs first inside the try, so the roll IPs read by the switch
            // below are current. Any failure in it goes to the catches below.
            try
            {
                // 振り分け機(Printing Server)への「プリンター情報通知」で取得した「プリンターリスト優先順位」を、FADのセッション識別パラメータの値に置き換え
                this.UpdatePriorityList();

                // 印刷したい紙サイズ定義
                string paperName = string.Empty;
                // The loop does not break, so if several paper types share the number, the last
                // match wins. A match without a paper name throws talmevexIndexPrintLengthException,
                // which is rethrown after logging.
                for (int TypeCount = 0; TypeCount < this.m_printCHSettings.m_FPaper_Setting.m_VPaper_Type.Count; TypeCount++)
                {
                    // ペーパータイプNo
                    if (this.m_printCHSettings.m_FPaper_Setting.m_VPaper_Type[TypeCount].m_FPaper_Type_No == Paper_Type_No)
                    {
                        // If no paper type number matches at all, paperName stays empty, and later
                        // lookups by name can only match papers whose name is empty.
                        if (this.m_printCHSettings.m_FPaper_Setting.m_VPaper_Type[TypeCount].m_VPaperName.Count > 0)
                        {
                            // ペーパー名称
                            paperName = this.m_printCHSettings.m_FPaper_Setting.m_VPaper_Type[TypeCount].m_VPaperName[0];
                        }
                        else
                        {
                            this.m_orderLog.LogToMemory((int)LogIndex.ERROR_SHORT, string.Format("[{0}]  m_printCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName.Count == 0", this.m_orderData.orderData.Order_No_Disp));
                            throw new talmevexIndexPrintLengthException();
                        }
                    }
                }

                // ip holds a pre-set target. An empty ip sends selection down the search branch
                // further on.
                string ip = string.Empty;

                // Only the three roll paper types have a pre-set printer. Any other type leaves ip
                // empty at this point.
                switch (Paper_Type_No)
                {
                    case (uint)ORDER_MEDIA_SIZE.MEDIA_ROLL1:
                        ip = this.m_orderData.PrtSpecial1; // １フィルム用プリンタ IP
                        break;
                    case (uint)ORDER_MEDIA_SIZE.MEDIA_ROLL2:
                        ip = this.m_orderData.PrtSpecial2; // ２フィルム用プリンタ IP
                        break;
                    case (uint)ORDER_MEDIA_SIZE.MEDIA_ROLL3:
                        ip = this.m_orderData.PrtSpecial3; // ３フィルム用プリンタ IP
                        break;
                }

                // 出力先が振分機(Printing Server)のプリンタグループの 印刷候補 リストから外れた場合は、 出力先を変更して出力する
                // 【通常プリントのグループ出力先プリンタの決定】
                // 通常プリントのオーダーが混在している場合は、コマが生成(記録装置へ印刷指示)されて、プリンタIPアドレスが決まっているため、
                // JDFチケットで、プリンターを指定
                if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FDistribution_Unit == (uint)OpeSels_OrderContlDef.OpeSels_OrderContl.DISTRIBUTION_ORDER)
                {
                    // 出力先プリンタの変更  ラベルのみ
                    if (string.Empty != this.m_orderData.orderData.changePrinterManagement.changedLabelIPAddress)
                    {
                        // With per-order distribution, a non-empty changed label IP overrides any
                        // roll IP.
                        ip = this.m_orderData.orderData.changePrinterManagement.changedLabelIPAddress;
                        this.m_orderLog.LogToMemory(
                            (int)LogIndex.OUT_IMG_SHORT,
                            string.Format(
                            "[{0}]振り分け－ラベル[オーダー単位] 出力先変更 : {1}",
                            this.m_orderData.orderData.Order_No_Disp,
                            ip));
                    }

                    // 【通常プリントのグループ出力先プリンタの決定】
                    // 変更しない場合の注文内のコマの情報が保存されているため、それを確認して取得する
                    if (this.m_orderData.printOutImageTbl.Count > 0 && ip == string.Empty)
                    {
                        // With no override, the IP of the order's first job is reused if it
                        // appears in the order's priority list, so the label goes to the same
                        // printer as the order's other output. The return skips the master list
                        // rotation at the end.
                        ipAddress = this.m_orderData.printOutImageTbl[0].ipAddress;
                        foreach (string priorityPrint in this.m_orderData.PrtPriorityList)
                        {
                            if (ipAddress == priorityPrint) // 通常プリントのコマと同じ IP アドレスの場合
                            {
                                // 通常プリントのコマと同じ IP アドレスを持っているプリンターを出力先とする
                                this.GetPrintAndPaperInfo(ipAddress, paperName, out printInfoNo, out paperInfoNo, out ext);
                                // The paper lookup's success is not tested on this path. If the
                                // printer lacks a paper with paperName, the indices are left where
                                // the search stopped.
                                this.m_orderLog.LogToMemory(
                                    (int)LogIndex.OUT_IMG_SHORT,
                                    string.Format(
                                    "[{0}]振り分け－ラベル[オーダー単位] 通常プリントのコマと同じ : {1}",
                                    this.m_orderData.orderData.Order_No_Disp,
                                    ipAddress));
                                return;
                            }
                        }

                        // When that IP is not in the list, ipAddress keeps it but ip stays empty.
                        // Selection then continues with the search branch, which may overwrite
                        // ipAddress.
                        this.m_orderLog.LogToMemory(
                            (int)LogIndex.OUT_IMG_SHORT,
                            string.Format(
                            "[{0}]振り分け－ラベル[オーダー単位] 出力先未決定 ( グループに含まれていない ) : {1}",
                            this.m_orderData.orderData.Order_No_Disp,
                            ipAddress));
                    }
                }
                else if(this.m_orderData.orderData.IsFAD)
                {
                    //FAD-Action・管理画面・設定での「振分単位」
                    this.m_orderData.orderData.DispenserInfo.DispenserDistributionError = true;

                    // ＦＡＤのオーダーならば、動作させない
                    throw new talmevexOrderDispenserDistributionException("NOT_Dispenser_Distribution");
                }

                // Outside per-order distribution, a FAD order never reaches this line: it was
                // marked with a distribution error and the exception aborted selection. Non-FAD
                // orders in that mode come here with ip as set by the switch.
                bool isFadKiosk = false;     // FADキオスク注文か調べるために使用
                Order_Info orderInfo = new Order_Info();
                // Order info is reloaded here by Order_ID, unlike m_orderInfoData, which was
                // loaded by m_strLastOrderID. This copy feeds the kiosk checks and the FAD CID
                // bookkeeping.
                this.m_manageOrderData.selectOrder_InfoToStruct(this.m_orderData.orderData.Order_ID, out orderInfo);

                // Dispenserオーダーの場合、または、発行後の注文の場合は、優先プリンタをもっていない可能性がある
                // そのため、発行前の Dispenserオーダーと発行後の Dispenserオーダーの場合の処理
                // ラベルインデックスは、通常印刷物などのように、020210：出力候補プリンタが無い場合は追加注文しないという、制御が追加されていない
                if (ip != string.Empty && ip != null)
                {
                    // ラベルインデックスは努力目標
                    ipAddress = ip;

                    // 優先プリンタの対象となった
                    if (this.m_orderData.orderData.IsFAD)
                    {
                        // キオスク設定情報
                        // 管理情報.Parameter情報
                        // ＦＡＤキオスク注文か確認
                        isFadKiosk = MainControl.IsKioskDevOrder(orderInfo);

                        // A pre-set IP on a FAD order must pass each check in turn, or the order
                        // is aborted by an exception: an online dispenser printer, not in the
                        // trouble list, a valid and non-zero FAD attach number, and an idle FAS
                        // state. Every failure except the trouble-list one also shows notice
                        // 10034.
                        if (!this.SearchOnlineDispenserPrinter(ipAddress))
                        {
                            this.m_orderLog.LogToMemory((int)LogIndex.NOTICE_SHORT, string.Format("お知らせ10034: 出力可能なDispenser接続のプリンター見つからず。"));
                            CtrlCommon.DispErrorAttention(10034, 0);
                            // No fallback is tried on this path. A pre-set printer that fails
                            // aborts the whole request, unlike the search branch, which moves on
                            // to the next candidate.
                            throw new talmevexOrderNotExistsDistributionDispenserException("No match Printer");
                        }

                        //------------------------------
                        // トラブル中プリンターからの出力対象外
                        //------------------------------
                        if (this.m_wholeData.DispenserInfo.ErrorDispenserIPList.Contains(ipAddress))
                        {
                            // The trouble-list check throws without the notice and without setting
                            // the distribution error flag.
                            string outLog = string.Format("[{0}][FAD] 機器トラブル等で出力できない！！！ ラベルインデックス", this.m_orderData.orderData.Order_No_Disp);
                            throw new talmevexOrderNotExistsDistributionDispenserException(outLog);
                        }

                        //------------------------------
                        // FAD接続番号チェック
                        //------------------------------
                        uint FadAttachNo = IsFadAttach(ipAddress, this.m_wholeData);
                        // uint.MaxValue and 0 both abort, but only MaxValue sets
                        // DispenserDistributionError. IsFadAttach returns 0 for an IP that is not
                        // in the printer table, so an unknown printer ends at the 0 check.
                        if (uint.MaxValue == FadAttachNo)
                        {
                            this.m_orderData.orderData.DispenserInfo.DispenserDistributionError = true;
                            string outLog = string.Format("[{0}][FAD] FAD接続番号が無効のため出力できない！！！ プリンタ指定 : {1}", this.m_orderData.orderData.Order_No_Disp, ipAddress);
                            
                            //貼付け中止通知
                            CtrlCommon.DispErrorAttention(10034, 0);
                            throw new talmevexOrderNotExistsDistributionDispenserException(outLog);
                        }
                        // A zero attach number shows the notice, but it leaves the distribution
                        // error flag as it was.
                        if (FadAttachNo == 0)
                        {
                            string outLog = string.Format("[{0}][FAD] FAD接続番号が未接続のため出力できない！！！ プリンタ指定 : {1}", this.m_orderData.orderData.Order_No_Disp, ipAddress);

                            //貼付け中止通知
                            CtrlCommon.DispErrorAttention(10034, 0);
                            throw new talmevexOrderNotExistsDistributionDispenserException(outLog);
                        }

                        //------------------------------
                        // FAD状態(アイドル)チェック
                        //------------------------------
                        if (!IsFasIdoling(ipAddress, this.m_wholeData))
                        {
                            // A non-idle FAS state sets the distribution error flag before
                            // throwing, like the invalid attach number case.
                            this.m_orderData.orderData.DispenserInfo.DispenserDistributionError = true;
                            string outLog = string.Format("[{0}][FAD] FADがアイドル中ではないため出力できない！！！ プリンタ指定 : {1}", this.m_orderData.orderData.Order_No_Disp, ipAddress);
                            
                            //貼付け中止通知
                            CtrlCommon.DispErrorAttention(10034, 0);
                            throw new talmevexOrderNotExistsDistributionDispenserException(outLog);
                        }

                        //------------------------------
                        // 指定印刷先のプリンター情報
                        //------------------------------
                        if (!this.m_orderData.orderData.DispenserInfo.AssignPrinterIPAddress.Contains(ip))
                        {
                            // 後で「引き継ぎ情報の設定」で使用する
                            this.m_orderData.orderData.DispenserInfo.AssignPrinterIPAddress.Add(ipAddress);
                        }

                        // The IP is added to AssignPrinterIPAddress only once. ip equals ipAddress
                        // at this point, so the Contains test and the Add use the same value.
                        ip = ipAddress;
                    }


                    // 優先プリンタのアドレスを設定
                    this.GetPrintAndPaperInfo(ip, paperName, out printInfoNo, out paperInfoNo, out ext);
                    // The pre-set printer is used even if it has no paper named paperName. The
                    // indices then reflect where the lookup stopped.
                    this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, string.Format("[{0}]振り分け－ラベル or 価格－特定プリンタ : {1}", this.m_orderData.orderData.Order_No_Disp, ipAddress));
                }
                else
                {
                    // No pre-set IP. The _c variables hold a fallback online printer that
                    // GetOnlinePrinterInfo may fill, used only if no printer has a fitting
                    // magazine. The fallback extension starts as .jpg.
                    int printInfoNo_c = 0;
                    int paperInfoNo_c = 0;
                    bool hasMagazine = false;
                    string ext_c = ".jpg";
                    string ipAddress_c = string.Empty;
                    bool hasOnline = false;
                    bool checkDispenser = false;
                    // checkDispenser and CheckStatus matter only for FAD orders. The first records
                    // that some online dispenser printer was found, and the second that one passed
                    // every check.
                    bool CheckStatus = false;

                    if (this.m_orderData.orderData.IsFAD)
                    {
                        //------------------------------
                        // FADキオスク注文での出力先プリンタ決定
                        //------------------------------
                        // 出力プリンタ カウント方法 詳細設定-作成物-DispenserIP件数管理   =>  OFF
                        string tmpFadKioskIp = "";
                        // For a kiosk FAD order, the printer remembered for its CID is tried
                        // before the priority list. An empty tmpFadKioskIp means there is no
                        // remembered printer to try.
                        isFadKiosk = this.FAD_KioskOrder_Printer(orderInfo, ref tmpFadKioskIp);

                        if (isFadKiosk)
                        {
                            // The kiosk printer is considered only if it owns a paper named
                            // paperName. Otherwise ipAddress is not set from it.
                            if(tmpFadKioskIp != null && tmpFadKioskIp != string.Empty)
                            {
                                //------------------------------
                                // 出力先プリンタ決定
                                //------------------------------
                                if (this.GetPrintAndPaperInfo(tmpFadKioskIp, paperName, out printInfoNo, out paperInfoNo, out ext))
                                {
                                    //------------------------------
                                    // 全体情報.プリントの表より
                                    //     １：印刷先のプリンターＩＰアドレスをセットする
                                    //------------------------------
                                    ipAddress = string.Copy(tmpFadKioskIp);


                                    //------------------------------
                                    // ★１：印刷中でないのを探す
                                    // ★２：状態がアイドルの印刷先を探す
                                    // ★キオスク設定-FAD色々切り替えON対応
                                    //------------------------------
                                    int printerIndex = this.m_OD4P.GetPrinterIndex(tmpFadKioskIp);
                                    // The kiosk printer must be known to OD4P. It is then rejected
                                    // if it is offline or not dispenser connected, full, in
                                    // trouble, has an invalid or zero attach number, or is not
                                    // idle. Unlike the pre-set IP path, a rejection here does not
                                    // throw; selection falls back to the priority list.
                                    if (-1 != printerIndex)
                                    {
                                        // Each check below can only clear this flag, so all checks
                                        // run and any single failure rejects the printer.
                                        bool isKioskPrinterUsable = true;

                                        // Dispenser接続有無,オンラインの判断
                                        if (!SearchOnlineDispenserPrinter(tmpFadKioskIp))
                                        {
                                            isKioskPrinterUsable = false;
                                        }
                                        else
                                        {
                                            //------------------------------
                                            // FULLのプリンターから 出力対象外
                                            //------------------------------
                                            if (this.m_orderData.orderData.DispenserInfo.FullPrinterIPs.Contains(tmpFadKioskIp))
                                            {
                                                isKioskPrinterUsable = false;
                                            }

                                            //------------------------------
                                            // トラブル中プリンターからの出力対象外
                                            //------------------------------
                                            if (this.m_wholeData.DispenserInfo.ErrorDispenserIPList.Contains(tmpFadKioskIp))
                                            {
                                                this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, string.Format("[{0}][FAD] 機器トラブル等で出力できない！！！ ラベルインデックス グループ指定 : {1}", this.m_orderData.orderData.Order_No_Disp, ipAddress));
                                                isKioskPrinterUsable = false;
                                            }

                                            //------------------------------
                                            // FAD接続番号チェック
                                            //------------------------------
                                            uint FadAttachNo = IsFadAttach(ipAddress, this.m_wholeData);
                                            // ipAddress was just set to tmpFadKioskIp, so the
                                            // attach and idle checks look at the kiosk printer.
                                            if (FadAttachNo == uint.MaxValue || FadAttachNo == 0)
                                            {
                                                isKioskPrinterUsable = false;
                                            }

                                            //------------------------------
                                            // FAD状態(アイドル)チェック
                                            //------------------------------
                                            if (!IsFasIdoling(ipAddress, this.m_wholeData))
                                            {
                                                isKioskPrinterUsable = false;
                                            }

                                        }

                                        // Only a usable kiosk printer sets both FAD flags and gets
                                        // a magazine check.
                                        if (isKioskPrinterUsable)
                                        {
                                            checkDispenser = true;
                                            CheckStatus = true;
                                            
                                            // This may record the kiosk printer as the fallback in
                                            // the _c variables and set hasOnline.
                                            OrderStateMachine.GetOnlinePrinterInfo(printInfoNo, paperInfoNo, ext, ref ipAddress_c, ref printInfoNo_c, ref paperInfoNo_c, ref hasOnline, ref ext_c, tmpFadKioskIp, printerIndex, this.m_OD4P);

                                            if (this.m_OD4P.MultiPrnInf[printerIndex].prnState != (uint)OutDeviceRenveRexDef.PrinterIFPrinterStatus.PRINTER_STATUS_OFFLINE)
                                            {
                                                if (this.m_OD4P.MultiPrnInf[printerIndex].Out_Magagine != null)
                                                {
                                                    for (int i = 0; i < this.m_OD4P.MultiPrnInf[printerIndex].Out_Magagine.Count; i++)
                                                    {
                                                        // A magazine fits when its width and surface equal
                                                        // the chosen paper's. It then counts if its feeder
                                                        // is up, or if its first paper name equals the
                                                        // paper's name. The first fitting magazine ends the
                                                        // scan.
                                                        if ((this.m_OD4P.MultiPrnInf[printerIndex].Out_Magagine[i].m_FPaperWidth == this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FWide) &&
                                                            (this.m_OD4P.MultiPrnInf[printerIndex].Out_Magagine[i].m_FSurface == this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_VSurface[0]))
                                                        {
                                                            if (this.m_OD4P.MultiPrnInf[printerIndex].Out_Magagine[i].m_FFeed == (uint)Paper_DevDef.Paper_Dev_Info.FEEDER_UP)
                                                            {
                                                                hasMagazine = true;
                                                                break;
                                                            }
                                                            else if (0 < this.m_OD4P.MultiPrnInf[printerIndex].Out_Magagine[i].m_VPaperName.Count)
                                                            {
                                                                //対となるプリンターにもれなくペーパー名称の設定がされると仮定して処理を作成している
                                                                if (this.m_OD4P.MultiPrnInf[printerIndex].Out_Magagine[i].m_VPaperName[0] == this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FPaperName)
                                                                {
                                                                    hasMagazine = true;
                                                                    break;
                                                                }
                                                                else
                                                                {
                                                                    // A magazine with matching width and surface but a
                                                                    // different paper name does not count, and the scan
                                                                    // goes on.
                                                                    this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, string.Format("ペーパーが一致しない  ペーパー名称 : {0}, IP Address : {1}", this.m_OD4P.MultiPrnInf[printerIndex].Out_Magagine[i].m_VPaperName[0], ipAddress_c));
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // A fitting sheet magazine with no paper name is
                                                                // logged and does not count.
                                                                this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, "シート紙だけど、ペーパー名称が取得できないため、 CheckFeedAttach をコールします");
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // An offline printer is logged along with its state
                                                // and is given no magazine.
                                                this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, string.Format("[{0}]振り分け－ラベル or 価格 出力候補外　IPAddress : {1}  prnState : {2}   0 : オフライン  1 : 調整中  2 : アイドル中  3 : プリント中  4 : お知らせ発生中  5 : エラー発生中", this.m_orderData.orderData.Order_No_Disp, ipAddress, this.m_OD4P.MultiPrnInf[printerIndex].prnState));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // マガジン情報取得通知から取得した対象サイズと同じプリンタが存在するかを検索
                    if (!hasMagazine)
                    {
                        // If the kiosk printer had no fitting magazine, both FAD flags are cleared
                        // and the priority list is searched from the start, so the flags reflect
                        // only this search.
                        checkDispenser = false;
                        CheckStatus = false;

                        // Candidates are tried in priority list order. Duplicate IPs in the list
                        // are simply tried again.
                        foreach (string priorityIP in this.m_orderData.PrtPriorityList)
                        {
                            // Only IPs that own a paper named paperName are candidates. ipAddress
                            // is set to each such candidate before its checks, so after the loop
                            // it holds the last candidate reached, even if that one failed a
                            // check.
                            if (this.GetPrintAndPaperInfo(priorityIP, paperName, out printInfoNo, out paperInfoNo, out ext))  
                            {
                                // 通知で取得したプリンターグループにいるなら、出力先候補 
                                ipAddress = string.Copy(priorityIP);

                                int printerIndex = this.m_OD4P.GetPrinterIndex(ipAddress);
                                // A candidate unknown to OD4P is neither checked nor able to
                                // supply a magazine. The loop moves on, but ipAddress still holds
                                // it.
                                if (-1 != printerIndex)
                                {
                                    if (this.m_orderData.orderData.IsFAD)
                                    {
                                        // Dispenser接続有無,オンラインの判断
                                        if (!SearchOnlineDispenserPrinter(ipAddress))
                                        {
                                            // For FAD orders, offline or non-dispenser printers
                                            // are skipped before checkDispenser is set. After
                                            // that, full, troubled, unattached and non-idle
                                            // printers are skipped, and CheckStatus becomes true
                                            // only for a printer that passes every check.
                                            continue;
                                        }

                                        checkDispenser = true;

                                        //------------------------------
                                        // FULLのプリンターから 出力対象外
                                        //------------------------------
                                        if (this.m_orderData.orderData.DispenserInfo.FullPrinterIPs.Contains(ipAddress))
                                        {
                                            continue;
                                        }

                                        //------------------------------
                                        // トラブル中プリンターからの出力対象外
                                        //------------------------------
                                        if (this.m_wholeData.DispenserInfo.ErrorDispenserIPList.Contains(ipAddress))
                                        {
                                            // The trouble-list skip is the only one that writes a
                                            // log line.
                                            this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, string.Format("[{0}][FAD] 機器トラブル等で出力できない！！！ ラベルインデックス グループ指定 : {1}", this.m_orderData.orderData.Order_No_Disp, ipAddress));
                                            continue;
                                        }

                                        //------------------------------
                                        // FAD接続番号チェック
                                        //------------------------------
                                        uint FadAttachNo = IsFadAttach(ipAddress, this.m_wholeData);
                                        if (FadAttachNo == uint.MaxValue || FadAttachNo == 0)
                                        {
                                            continue;
                                        }

                                        //------------------------------
                                        // FAD状態(アイドル)チェック
                                        //------------------------------
                                        if (!IsFasIdoling(ipAddress, this.m_wholeData))
                                        {
                                            continue;
                                        }
                                        
                                        CheckStatus = true;
                                    }
                                    
                                    // Non-FAD orders reach this line for every candidate known to
                                    // OD4P, with no dispenser checks.
                                    OrderStateMachine.GetOnlinePrinterInfo(printInfoNo, paperInfoNo, ext, ref ipAddress_c, ref printInfoNo_c, ref paperInfoNo_c, ref hasOnline, ref ext_c, priorityIP, printerIndex, this.m_OD4P);

                                    // ここからの処理は、複合機に入れたマガジンのフィードに関する処理
                                    if (this.m_OD4P.MultiPrnInf[printerIndex].prnState != (uint)OutDeviceRenveRexDef.PrinterIFPrinterStatus.PRINTER_STATUS_OFFLINE)
                                    {
                                        // マガジンはプリンターに接続しているため、プリンターごとに持っているペーパー名のリストの個数分処理
                                        if (this.m_OD4P.MultiPrnInf[printerIndex].Out_Magagine != null)
                                        {
                                            for (int i = 0; i < this.m_OD4P.MultiPrnInf[printerIndex].Out_Magagine.Count; i++)
                                            {
                                                // 出力を試みるプリンターにマガジンのそのペーパーがあるか
                                                // 複数プリンターで、同じペーパー名称を登録しうる
                                                if ((this.m_OD4P.MultiPrnInf[printerIndex].Out_Magagine[i].m_FPaperWidth == this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FWide) &&
                                                    (this.m_OD4P.MultiPrnInf[printerIndex].Out_Magagine[i].m_FSurface == this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_VSurface[0]))
                                                {
                                                    // The magazine test is the same as for the kiosk
                                                    // printer: matching width and surface, then either
                                                    // feeder up or the same paper name.
                                                    if (this.m_OD4P.MultiPrnInf[printerIndex].Out_Magagine[i].m_FFeed == (uint)Paper_DevDef.Paper_Dev_Info.FEEDER_UP)
                                                    {
                                                        // ロールにシートが入っている
                                                        hasMagazine = true;
                                                        break;
                                                    }
                                                    else if (0 < this.m_OD4P.MultiPrnInf[printerIndex].Out_Magagine[i].m_VPaperName.Count)
                                                    {
                                                        // 対となるプリンターにもれなくペーパー名称の設定がされると仮定して処理を作成している
                                                        if (this.m_OD4P.MultiPrnInf[printerIndex].Out_Magagine[i].m_VPaperName[0] == this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FPaperName)
                                                        {
                                                            hasMagazine = true;  // MagazineAttachには、印刷データの紙サイズのマガジンがある
                                                            break;               // 優先プリンター検索をやめる。元々の優先順のものを使う。
                                                        }
                                                        else
                                                        {
                                                            this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, string.Format("ペーパーが一致しない  ペーパー名称 : {0}, IP Address : {1}", this.m_OD4P.MultiPrnInf[printerIndex].Out_Magagine[i].m_VPaperName[0], priorityIP));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, "シート紙だけど、ペーパー名称が取得できないため、 CheckFeedAttach をコールします");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, string.Format("[{0}]振り分け－ラベル or 価格 出力候補外　IPAddress : {1}  prnState : {2}   0 : オフライン  1 : 調整中  2 : アイドル中  3 : プリント中  4 : お知らせ発生中  5 : エラー発生中", this.m_orderData.orderData.Order_No_Disp, ipAddress, this.m_OD4P.MultiPrnInf[printerIndex].prnState));
                                    }
                                }
                                
                                // 「振り分けに適正なオンライン印刷機がない」場合は、特定プリンター情報 or どのオンラインプリンター情報 を使って、振り分けて、断裁機フォルダにオーダー移動して、ACTION で記録装置スプーザーへ投げて対応する
                                if (hasMagazine)
                                {
                                    // The search stops at the first candidate with a fitting
                                    // magazine. That candidate's IP and indices become the result.
                                    break;
                                }
                            }
                        }
                    }

                    // For FAD orders, finding no online dispenser printer at all and finding none
                    // that passes every check are separate failures. Both show notice 10034 and
                    // abort.
                    if (this.m_orderData.orderData.IsFAD)
                    {
                        //------------------------------
                        // FADに出力先未決定
                        //------------------------------
                        if (!checkDispenser)
                        {
                            this.m_orderLog.LogToMemory((int)LogIndex.NOTICE_SHORT, string.Format("お知らせ10034: 出力可能なDispenser接続のプリンター見つからず。"));
                            CtrlCommon.DispErrorAttention(10034, 0);
                            throw new talmevexOrderNotExistsDistributionDispenserException("No match Printer");
                        }

                        //------------------------------
                        // FADに出力(アイドル)状態でないオンラインのプリンター
                        //------------------------------
                        if (!CheckStatus)
                        {
                            this.m_orderLog.LogToMemory((int)LogIndex.NOTICE_SHORT, string.Format("お知らせ10034: 出力可能なDispenser接続のプリンター見つからず。NoStatus"));
                            CtrlCommon.DispErrorAttention(10034, 0);
                            throw new talmevexOrderNotExistsDistributionDispenserException("No match Printer");
                        }
                    }


                    // Without a fitting magazine, the fallback online printer is used if
                    // GetOnlinePrinterInfo set one. Otherwise the values from the last candidate,
                    // or the defaults, remain.
                    if (!hasMagazine)
                    {
                        // 該当プリンタがない場合
                        // なければ、 IP アドレスをそれぞれ
                        //   Ｃサイズ用プリンタ IP
                        //   Ｐサイズ用プリンタ IP
                        //   Ｈサイズ用プリンタ IP
                        //   １フィルム用プリンタ IP
                        //   ２フィルム用プリンタ IP
                        //   ３フィルム用プリンタ IP
                        // にして、出力先プリンタを決定する 

                        // マガジンにサイズが同じ紙がなければ、特定プリンタ情報か、どのオンラインプリンター情報にして、振り分けて、断裁機フォルダにオーダーが移動して、オーダーACTIONで記録装置スプーザーへ投げて対応する
                        // ＩＮＩの出力制御の判断基準に
                        //   [Media]
                        //   AutoSearch=
                        // がある
                        // ID カード
                        if (ipAddress_c != string.Empty)
                        {
                            // The fallback replaces all four outputs together, so index and
                            // extension always belong to the same printer.
                            printInfoNo = printInfoNo_c;
                            paperInfoNo = paperInfoNo_c;
                            ext = ext_c;
                            ipAddress = string.Copy(ipAddress_c);
                            this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, string.Format("[{0}]振り分け－ラベル or 価格－マガジン装着プリンタなしで強制 : {1}", this.m_orderData.orderData.Order_No_Disp, ipAddress));
                        }
                    }
                    else
                    {
                        // A fitting magazine keeps the indices and extension from the candidate's
                        // paper lookup.
                        this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, string.Format("[{0}]振り分け－ラベル or 価格－マガジン装着プリンタ : {1}", this.m_orderData.orderData.Order_No_Disp, ipAddress));
                    }
                }

                // FADの場合で、出力するのに該当のプリンターがない場合はエラーを出力
                // FADの注文は、出力先がケンゾー２チャンネルプリンターしか有り得ない。そのため、FADで他のプリンターに接続している場合は、エラーにする必要がある
                {
                    // For a FAD kiosk order, the chosen IP is recorded under the order's first CID
                    // in whole data unless that CID is already there. DeleteWholeDataFAD_OrderInfo
                    // may then move it into the order's dispenser IP list. This also runs after
                    // the pre-set IP path.
                    if (this.m_orderData.orderData.IsFAD)
                    {
                        // FADキオスク注文での出力先プリンタ決定
                        if (isFadKiosk)
                        {
                            // An empty IP for a kiosk order aborts with notice 10034, since no
                            // printer can be tied to its CID.
                            if (ipAddress != string.Empty && ipAddress != null)
                            {
                                // 出力 IP アドレス
                                string orderCID = orderInfo.m_VFAD_Order_Info[0].m_VCID[0];
                                // 全体情報にFAD識別子のオーダー情報を加える
                                AddWholeData_FADOrderInfo(ref this.m_wholeData, ipAddress, orderCID);
                            }
                            else
                            {
                                this.m_orderLog.LogToMemory((int)LogIndex.NOTICE_SHORT, string.Format("お知らせ10034: 出力可能なDispenser接続のプリンター見つからず。"));
                                CtrlCommon.DispErrorAttention(10034, 0);
                                throw new talmevexOrderNotExistsDistributionDispenserException("出力可能なDispenser接続のプリンター見つからず");
                            }

                            // 貼付け完了したら戻る「FADキオスク注文」用情報のカット
                            DeleteWholeDataFAD_OrderInfo(orderInfo);
                        }
                    }

                    // With per-order distribution, the chosen IP moves to the end of the master
                    // list, so later orders try other printers first. Example: master A, B, C with
                    // A chosen becomes B, C, A. An IP not already in the list is simply appended.
                    if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FDistribution_Unit == (uint)OpeSels_OrderContlDef.OpeSels_OrderContl.DISTRIBUTION_ORDER)
                    {
                        // 出力するプリンターを Master表の最後に移動
                        this.m_OD4P.MasterPrtPriorityList.Remove(ipAddress);
                        this.m_OD4P.MasterPrtPriorityList.Add(ipAddress);
                    }
                }
            }
            catch (talmevexOrderDispenserDistributionException doe)
            {
                // The three distribution exceptions are rethrown as new exceptions carrying the
                // same message, without being logged here.
                throw new talmevexOrderDispenserDistributionException(doe.Message);
            }
            catch (talmevexOrderStateMachineException ose)
            {
                throw new talmevexOrderStateMachineException(ose.Message);
            }
            catch (talmevexOrderNotExistsDistributionDispenserException nde)
            {
                throw new talmevexOrderNotExistsDistributionDispenserException(nde.Message);
            }
            catch (talmevexIndexPrintLengthException e)
            {
                // A missing paper name is logged and rethrown to the caller.
                this.m_orderLog.LogToMemory((int)LogIndex.ERROR_SHORT, e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(this.m_orderLog, e.StackTrace);
                throw new talmevexIndexPrintLengthException();
            }
            catch (Exception e)
            {
                // Any other exception is logged and swallowed. The method returns with whatever
                // outputs were set when it failed.
                this.m_orderLog.LogToMemory((int)LogIndex.ERROR_SHORT, string.Format("[{0}]  Exception : GetOutputPrinterIndexNew()", this.m_orderData.orderData.Order_No_Disp));
                this.m_orderLog.LogToMemory((int)LogIndex.ERROR_SHORT, e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(this.m_orderLog, e.StackTrace);
            }
        }

        /// <summary>
        /// プリントNo、ペーパーNo、出力IPアドレス、拡張子 取得
        /// </summary>
        /// <param name="Paper_Type_No">プリントNo</param>
        /// <param name="printInfoNo">プリントNo</param>
        /// <param name="paperInfoNo">ペーパーNo</param>
        /// <param name="ipAddress">断裁機のIPアドレス</param>
        /// <param name="ext">出力する画像の拡張子</param>
        private void GetEZLabPrinterIndex(uint Paper_Type_No, out int printInfoNo, out int paperInfoNo, out string ipAddress, out string ext)
        {
            ipAddress = "255.255.255.255";
            printInfoNo = 0;
            paperInfoNo = 0;
            ext = String.Copy(".bmp");

            try
            {
                // 印刷したい紙サイズ定義
                string paperName = string.Empty;
                // Unlike GetOutputPrinterIndexNew, the first paper type with this number decides:
                // a name ends the loop, and a missing name throws. The extension is then .jpg when
                // the first EZLab output setting reads exactly JPEG, and .bmp otherwise.
                for (int TypeCount = 0; TypeCount < this.m_printCHSettings.m_FPaper_Setting.m_VPaper_Type.Count; TypeCount++)
                {
                    // ペーパータイプNo
                    if (this.m_printCHSettings.m_FPaper_Setting.m_VPaper_Type[TypeCount].m_FPaper_Type_No == Paper_Type_No)
                    {
                        if (this.m_printCHSettings.m_FPaper_Setting.m_VPaper_Type[TypeCount].m_VPaperName.Count > 0)
                        {
                            // ペーパー名称
                            paperName = this.m_printCHSettings.m_FPaper_Setting.m_VPaper_Type[TypeCount].m_VPaperName[0];
                            break;
                        }
                        else
                        {
                            this.m_orderLog.LogToMemory((int)LogIndex.ERROR_SHORT, string.Format("[{0}]  m_printCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName.Count == 0", this.m_orderData.orderData.Order_No_Disp));
                            // This throw is caught below, logged and rethrown as a new exception
                            // of the same type.
                            throw new talmevexIndexPrintLengthException();
                        }
                    }
                }

                // 出力可能な印刷機の存在の確認
                this.GetPrintAndPaperInfo(ipAddress, IF_KIND_INDEX_PRINT, paperName, out printInfoNo, out paperInfoNo);

                // 出力ファイル 拡張子
                ext = CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VsOutputImgType[0] == "JPEG" ? ".jpg" : ".bmp";
            }
            catch (talmevexIndexPrintLengthException e)
            {
                // The rethrow means ReqImage stops before sending any request.
                this.m_orderLog.LogToMemory((int)LogIndex.ERROR_SHORT, e.Message);
                CCommonLog.putLogStackTrace(this.m_orderLog, e.StackTrace);
                throw new talmevexIndexPrintLengthException();
            }
            catch (Exception e)
            {
                // Other exceptions are logged under the GetOutputPrinterIndexNew name and
                // swallowed, leaving the defaults or partly set indices.
                this.m_orderLog.LogToMemory((int)LogIndex.ERROR_SHORT, string.Format("[{0}]  Exception : GetOutputPrinterIndexNew()", this.m_orderData.orderData.Order_No_Disp));
                this.m_orderLog.LogToMemory((int)LogIndex.ERROR_SHORT, e.Message + " : " + e.GetType());
                CCommonLog.putLogStackTrace(this.m_orderLog, e.StackTrace);
            }
        }

        /// <summary>
        /// 開始地点へのリアプリント以外で、通常(情報付き)オーダー情報取得 
        /// </summary>
        /// <param name="prtIP">プリンターのIPアドレス</param>
        /// <param name="IF_Kind">出力をしようとしているプリンターの出力方法の定義</param>
        /// <param name="paperName">紙サイズ 出力するコマの紙サイズ</param>
        /// <param name="printInfoNo">プリントNo</param>
        /// <param name="paperInfoNo">ペーパーNo</param>
        private void GetPrintAndPaperInfo(string prtIP, int IF_Kind, string paperName, out int printInfoNo, out int paperInfoNo)
        {
            // Finds the first printer whose first IP and interface kind match and that has a paper
            // named paperName, and returns both indices. With no match, printInfoNo ends one past
            // the last printer, and paperInfoNo holds 0 or the paper count of the last printer
            // that matched IP and kind. Printers with no IP are skipped.
            paperInfoNo = 0;
            List<Printers_Info> rPrinterInfo = this.m_allPrinterInfo.m_VPrinters_Info;

            // 接続プリンタ情報のプリンタ情報リスト数分処理
            for (printInfoNo = 0; printInfoNo < rPrinterInfo.Count; printInfoNo++)
            {
                // プリンタIPアドレスが同じかつ ラベルインデックス印刷
                if (rPrinterInfo[printInfoNo].m_VIPAddress.Count > 0 && prtIP == rPrinterInfo[printInfoNo].m_VIPAddress[0] && rPrinterInfo[printInfoNo].m_FIF_Kind == IF_Kind)
                {
                    // 接続プリンタ情報のプリンタ情報のペーパー情報リスト数分処理
                    for (paperInfoNo = 0; paperInfoNo < rPrinterInfo[printInfoNo].m_VPaper_Info.Count; paperInfoNo++)
                    {
                        // ペーパー名称
                        if (rPrinterInfo[printInfoNo].m_VPaper_Info[paperInfoNo].m_FPaperName == paperName)
                        {
                            // The return leaves both out values at the matching printer and paper.
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 開始地点へのリアプリント以外で、ラベルインデックスオーダー情報取得
        /// </summary>
        /// <param name="prtIP">プリンターのIPアドレス</param>
        /// <param name="paperName">ペーパー名</param>
        /// <param name="printInfoNo">プリントNo</param>
        /// <param name="paperInfoNo">ペーパーNo</param>
        /// <param name="ext">拡張子</param>
        /// <returns>出力先プリンタ存在状態</returns>
        private bool GetPrintAndPaperInfo(string prtIP, string paperName, out int printInfoNo, out int paperInfoNo, out string ext)
        {
            // Returns true for the first printer matching the IP that has a paper named paperName.
            // In EZLab mode the printer must also be of index-print kind. The extension is .jpg
            // unless the printer's first image info has a first bitmap flag of 1, which selects
            // .bmp.
            paperInfoNo = 0;
            const string defaultExt = ".jpg";
            ext = String.Copy(defaultExt); // ラベルインデックス箱の場合
            // Both loops read m_VIPAddress[0] without a count check, so every printer in the list
            // needs at least one IP.
            if (RunningMode.IsEZLabMode())
            {
                for (printInfoNo = 0; printInfoNo < this.m_allPrinterInfo.m_VPrinters_Info.Count; printInfoNo++)
                {
                    // プリンタIPアドレス
                    if (prtIP == this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VIPAddress[0] && this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_FIF_Kind == IF_KIND_INDEX_PRINT)
                    {
                        for (paperInfoNo = 0; paperInfoNo < this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VPaper_Info.Count; paperInfoNo++)
                        {
                            // ペーパー名称
                            if (this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FPaperName == paperName)
                            {
                                // メディアチャンネルだけが 価格用ラベルプリンターに出力できます
                                if (this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VImage_Info.Count != 0 && this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap.Count != 0 && this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap[0] == 1)
                                {
                                    // ラベルインデックスのみが bmpの PCを常に考慮する。理由は、常駐保存画像が bmpで保存されるため、「画像データ取得要求(4010H)」の対応が必要
                                    ext = String.Copy(".bmp");
                                }
                                
                                // Only the first matching printer and paper are returned. Later
                                // printers with the same IP are not looked at.
                                return true;
                            }
                        }
                    }
                }
            }
            else
            {
                // 接続プリンタ情報のプリンタ情報リスト数分処理
                for (printInfoNo = 0; printInfoNo < this.m_allPrinterInfo.m_VPrinters_Info.Count; printInfoNo++)
                {
                    // プリンタIPアドレスが同じ
                    if (prtIP == this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VIPAddress[0])
                    {
                        // 接続プリンタ情報のプリンタ情報のペーパー情報リスト数分処理
                        for (paperInfoNo = 0; paperInfoNo < this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VPaper_Info.Count; paperInfoNo++)
                        {
                            // ペーパー名
                            if (this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FPaperName == paperName)
                            {
                                // メディアチャンネルだけが 価格用ラベルプリンターに出力できます
                                if (this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VImage_Info.Count != 0 && this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap.Count != 0 && this.m_allPrinterInfo.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap[0] == 1)
                                {
                                    // ラベルインデックスのみが bmpの PCを常に考慮する。理由は、常駐保存画像が bmpで保存されるため、「画像データ取得要求(4010H)」の対応が必要
                                    ext = String.Copy(".bmp");
                                }
                                return true;
                            }
                        }
                    }
                }
            }
            // On false, printInfoNo equals the printer count and ext stays .jpg. Callers that
            // ignore the result index one past the list.
            return false;
        }

        #endregion 印刷情報取得

        #region FADその他(仮)

        /// <summary>
        /// プリンターがDispenser接続の対応機かどうか
        /// </summary>
        /// <param name="printersInfo">プリンターの情報リスト</param>
        /// <returns>Dispenser接続かどうか</returns>
        private bool IsDispenserConnectPrinter(Printers_Info printersInfo)
        {
            // True only when the printer's first dispenser-connect flag equals
            // DISPENSER_CONNECT_PRINTER. An empty list gives false.
            bool isDispenser = false;
            if (0 < printersInfo.m_VIsDispenserConnect.Count)
            {
                if (DISPENSER_CONNECT_PRINTER == printersInfo.m_VIsDispenserConnect[0])
                {
                    isDispenser = true;
                }
            }
            return isDispenser;
        }

        /// <summary>
        /// Dispenserのオンラインプリンター探索
        /// </summary>
        /// <param name="sIpAddress">IPアドレス</param>
        /// <returns>オンライン有無</returns>
        private bool SearchOnlineDispenserPrinter(string sIpAddress)
        {
            // True only for an IP that OD4P knows, whose printer is dispenser connected and in any
            // state other than offline. Unknown or unconnected IPs give false and are not logged
            // here.
            bool isOnline = false;

            // Dispenserのプリンター探索
            if (this.SearchDispenserPrinter(sIpAddress))
            {
                // 対象プリンターのオンラインを探索
                int printerIndex = this.m_OD4P.GetPrinterIndex(sIpAddress);
                // Every state other than PRINTER_STATUS_OFFLINE counts as online here, including
                // error states.
                if (-1 != printerIndex)
                {
                    // オンライン有無
                    if (this.m_OD4P.MultiPrnInf[printerIndex].prnState != (uint)OutDeviceRenveRexDef.PrinterIFPrinterStatus.PRINTER_STATUS_OFFLINE)
                    {
                         this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, string.Format("          オンライン: {0}", sIpAddress));
                        isOnline = true;
                    }
                    else
                    {
                         this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, string.Format("          オフライン: {0}", sIpAddress));
                        isOnline = false;
                    }
                }
            }

            return isOnline;
        }

        /// <summary>
        /// FADのオンラインプリンター探索
        /// </summary>
        /// <param name="sIpAddress">IPアドレス</param>
        /// <returns>Dispenser有無</returns>
        private bool SearchDispenserPrinter(string sIpAddress)
        {
            // Any non-zero IsDispenserConnect counts as connected. An IP unknown to OD4P gives
            // false without a log line.
            bool isDispenser = false;

            // 対象プリンターのDispenser接続有無を探索
            int printerIndex = this.m_OD4P.GetPrinterIndex(sIpAddress);
            if (-1 != printerIndex)
            {
                // Dispenser接続有無
                if (0 != this.m_OD4P.MultiPrnInf[printerIndex].IsDispenserConnect)
                {
                    isDispenser = true;
                    this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, string.Format("          Dispenser接続有り: {0}", sIpAddress));
                }
                else
                {
                    isDispenser = false;
                    this.m_orderLog.LogToMemory((int)LogIndex.OUT_IMG_SHORT, string.Format("          Dispenser接続なし: {0}", sIpAddress));
                }
            }

            return isDispenser;
        }

        /// <summary>
        /// FADキオスクの出力プリンタ決定
        /// </summary>
        /// <param name="orderInfo">注文情報</param>
        /// <param name="specialPrinter">特別なプリンター</param>
        /// <returns>出力プリンタ決定状態</returns>
        private bool FAD_KioskOrder_Printer(Order_Info orderInfo, ref string specialPrinter)
        {
            // Returns true for any order whose first FAD order info has a CID, whatever happens to
            // specialPrinter. The printer comes from the first whole-data FAD entry with the same
            // CID or, when whole data has no FAD entries, from the order's first dispenser IP.
            bool isKioskOrder = false; 
            int idx = 0;

            if (orderInfo.m_VFAD_Order_Info.Count > 0)
            {
                if (orderInfo.m_VFAD_Order_Info[0].m_VCID.Count > 0)
                {
                    isKioskOrder = true;

                    //------------------------------
                    // 全体情報.FAD注文情報の表より、
                    //     一致したCIDの同じオーダーの IPアドレスをセットする
                    // KIOSK設定-FAD色々切り分けON対応 
                    //------------------------------
                    if (0 < this.m_wholeData.FAD_OrderInfo.Count)
                    {
                        // If entries exist but none has this CID, specialPrinter stays unchanged.
                        // The order's own dispenser IPs are not consulted in that case.
                        for (idx = 0; idx < this.m_wholeData.FAD_OrderInfo.Count; idx++)
                        {
                            // 全体情報のFAD_Order_INFO.(string)CIDＩＤが同じ場合
                            if (this.m_wholeData.FAD_OrderInfo[idx].sCID == orderInfo.m_VFAD_Order_Info[0].m_VCID[0])
                            {
                                // When the recorded IP is included in the whole-data dispenser
                                // info, the method returns at once and specialPrinter keeps the
                                // caller's value, usually empty. Otherwise that IP becomes
                                // specialPrinter.
                                if (this.m_wholeData.DispenserInfo.IsIncludeIPAddress(this.m_wholeData.FAD_OrderInfo[idx].sPrinterIP))
                                {
                                    return true;
                                }
                                else
                                {
                                    specialPrinter = this.m_wholeData.FAD_OrderInfo[idx].sPrinterIP;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // 注文情報(FAD関連)
                        if (0 < this.m_orderData.orderData.DispenserInfo.IpAddress.Count)
                        {
                            // 該当と一致したCIDの同じオーダーのIPアドレスが出た場合は、
                            // (共通) 指定IPアドレス と書いてあるが、「指定IPアドレス リストと一致する」ではない
                            if (this.m_wholeData.DispenserInfo.IsIncludeIPAddress(this.m_orderData.orderData.DispenserInfo.IpAddress[0]))
                            {
                                // The same rule applies to the order's first dispenser IP:
                                // included returns true with no printer set, and not included sets
                                // specialPrinter.
                                return true;
                            }
                            else
                            {
                                specialPrinter = this.m_orderData.orderData.DispenserInfo.IpAddress[0];
                            }
                        }
                    }
                }
            }

            // false is returned only when the order has no FAD order info or its first entry has
            // no CID.
            return isKioskOrder;
        }

        /// <summary>
        /// 全体情報にFAD識別子のオーダー情報を加える
        /// </summary>
        /// <param name="wholeData">全体情報</param>
        /// <param name="ipAddress">IPアドレス</param>
        /// <param name="orderCID">CID情報</param>
        private void AddWholeData_FADOrderInfo(ref tWholeData wholeData, string ipAddress, string orderCID)
        {
            // Adds one entry with this IP and CID to whole data unless an entry with the same CID
            // already exists. An existing entry keeps its old IP. wholeData is passed by ref, so
            // the addition reaches m_wholeData.
            bool isAdd = false;            // 追加するか
            int cid = wholeData.FAD_OrderInfo.Count;        // FAD_オーダー リスト CID数

            // FAD_オーダー リストを処理
            if (cid == 0)
            {
                // 未登録なら処理を抜けて追加を行う
                isAdd = true;
            }
            else
            {
                // CompareTo on strings is culture-sensitive, unlike the == tests elsewhere. A
                // result of 0 counts as the same CID.
                bool isMatch = false;
                // FAD_オーダー リストを処理
                for (int i = 0; i < cid; i++)
                {
                    // CIDのＩＤが同じ場合
                    if (wholeData.FAD_OrderInfo[i].sCID.CompareTo(orderCID) == 0)
                    {
                        // CIDと識別ID区切りのが一致フラグをON
                        isMatch = true;
                    }
                }

                // 合致しない場合は全体情報に情報を追加する
                if (!isMatch)
                {
                    // 未登録なら処理を抜けて追加を行う
                    isAdd = true;
                }
            }

            // 全体情報に情報を追加する
            if (isAdd)
            {
                // The new entry goes to the end of the list. FAD_KioskOrder_Printer finds it later
                // by CID, not by position.
                tWholeData_FAD addFAD = new tWholeData_FAD();
                addFAD.sPrinterIP = ipAddress;
                addFAD.sCID = orderCID;
                wholeData.FAD_OrderInfo.Add(addFAD);
            }
        }

        /// <summary>
        /// 貼付け完了したら戻る「FADキオスク注文」用情報のカット
        /// </summary>
        /// <param name="orderInfo">注文情報</param>
        private void DeleteWholeDataFAD_OrderInfo(Order_Info orderInfo)   // FADオーダー情報,印刷機グループID
        {
            // 各オーダーで初回と 物理的ロールがつながっているオーダーの場合のみ、結合のように、 1情報 になっている修正
            if (0 < orderInfo.m_VFAD_Order_Info[0].m_VDivAll.Count && 0 < orderInfo.m_VFAD_Order_Info[0].m_VDivNum.Count)
            {
                // This runs only when both division lists have entries, the first DivAll equals
                // the first DivNum, and a CID exists. Example: DivAll 3 with DivNum 3 runs; DivNum
                // 2 does nothing. m_VFAD_Order_Info[0] is read without a count check, which holds
                // when the caller has found a kiosk order.
                if (orderInfo.m_VFAD_Order_Info[0].m_VDivAll[0] == orderInfo.m_VFAD_Order_Info[0].m_VDivNum[0] && 
                    orderInfo.m_VFAD_Order_Info[0].m_VCID.Count > 0)
                {
                    // The order's dispenser IP list is cleared first. It is then refilled with the
                    // IP of the first whole-data entry with the same CID, and that entry is
                    // removed. If no entry matches, the list stays empty.
                    int i = 0;
                    // 注文情報(FAD関連)クリア
                    this.m_orderData.orderData.DispenserInfo.IpAddress.Clear();

                    for (i = 0; i < this.m_wholeData.FAD_OrderInfo.Count; i++)
                    {
                        // 全体情報のFAD_Order_INFO.(string)CIDＩＤが同じ場合
                        // FADオーダー情報.CID[0] 1CID リストあるが、１つだけということを前提にしているが、エラーでおとすのではなく、正しい方を使うコードのが良い
                        if (this.m_wholeData.FAD_OrderInfo[i].sCID == orderInfo.m_VFAD_Order_Info[0].m_VCID[0])
                        {
                            this.m_orderData.orderData.DispenserInfo.IpAddress.Add(this.m_wholeData.FAD_OrderInfo[i].sPrinterIP);          // 注文情報(FAD関連)キオスクオーダー情報・出力待ち印刷機.IPの追加
                            this.m_wholeData.FAD_OrderInfo.RemoveAt(i);                                                                    // 全体情報.FAD注文情報を削除       
                            // Stopping right after RemoveAt also keeps the index from skipping the
                            // element that shifted into the removed slot.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// FAD接続番号取得処理
        /// </summary>
        /// <param name="ipAddress">プリンターのIPアドレス</param>
        /// <param name="wholeData">全体情報</param>
        /// <returns>FAD接続番号</returns>
        private uint IsFadAttach(string ipAddress, tWholeData wholeData)
        {
            // Returns the attach number of the first printer with this IP, or 0 when none matches.
            // Callers treat 0 as not connected and uint.MaxValue as invalid.
            uint FadAttachNo = 0;
            for (int i = 0; i < wholeData.printer.Count; i++)
            {
                if (ipAddress == wholeData.printer[i].IPAddress)
                {
                    FadAttachNo = wholeData.printer[i].FadAttachNo;
                    break;
                }
            }

            return FadAttachNo;
        }

        /// <summary>
        /// FAS状態(アイドル)チェック
        /// </summary>
        /// <param name="ipAddress">プリンターのIPアドレス</param>
        /// <param name="wholeData">全体情報</param>
        /// <returns>True:アイドル中/False:アイドル以外</returns>
        private bool IsFasIdoling(string ipAddress, tWholeData wholeData)
        {
            // True only when the first printer with this IP has FasState IDLING. A non-idle state
            // or an unknown IP gives false.
            bool fasIdoling = false;
            for (int i = 0; i < wholeData.printer.Count; i++)
            {
                if (ipAddress == wholeData.printer[i].IPAddress)
                {
                    if (wholeData.printer[i].FasState != (uint)DEFINE_FAS_STATE.IDLING)  // アイドル
                    {
                        // The first printer with the IP decides the result. Later printers with
                        // the same IP are not looked at.
                        break;
                    }

                    fasIdoling = true;
                    break;
                }
            }
            return fasIdoling;
        }


        #endregion FADその他(仮)

        #endregion メソッド
    }
}
