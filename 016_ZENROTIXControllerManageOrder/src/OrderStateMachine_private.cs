/*
 * Picks output printers and image file types for print orders. UpdatePriorityList builds an
 * order's printer priority list from the master list and the printer XML. It also records which
 * printer IP holds each specially assigned paper type. CheckOutputPrinterForOrder can then shrink
 * that list to printers whose magazines hold every paper the order needs. GetPrintAndPaperInf
 * finds a printer entry by IP and a paper entry by name, and picks the output extension from the
 * printer's image-format flags and the paper's tone; the NTO3 helpers supply the paper name and
 * type when a frame sets them. GetOutImageExt4EZLab maps an acquired piece's image format to an
 * extension.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient; //databaseのために追加
using System.Linq;
using ZENROTIX.COMMON;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using System.Windows.Forms;
using ZENROTIX.DB.manageOrder;
using System.Management;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using ZENROTIX.OutDeviceIf;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {

        /// <summary>
        /// 刷新优先出纸列表
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="apcmXmlStruct"></param>
        /// <param name="configXml"></param>
        /// <param name="PrintCHSettings"></param>
        private void UpdatePriorityList(ref tOrderData orderData, ALLPRNXML apcmXmlStruct, PrintCH_Settings PrintCHSettings, CONFIGXML configXml, tWholeData wholeData)
        {
            // Any exception is logged with the order number and stack trace and then swallowed.
            // Because orderData is passed by ref, entries already added to PrtPriorityList or
            // PrtSpecial* before the failure stay in place.
            try
            {
                // In EZSM mode the print channel settings come from the order itself, not from the
                // PrintCHSettings argument.
                if (RunningMode.IsEZSMMode())
                {
                    // Settings are read from the database only when the order has none cached. The
                    // loaded copy is added to the order, so later calls for the same order skip
                    // the database read.
                    if (0 == orderData.orderData.EzsmInfo.PrintChSettings.Count)
                    {
                        PrintCH_Settings local_prt = new PrintCH_Settings();
                        m_ManageOrderData.selectPrintCH_SettingsToStruct(orderData.evtData.Order_ID, ref local_prt);
                        orderData.orderData.EzsmInfo.PrintChSettings.Add(local_prt);
                    }
                    if (0 < orderData.orderData.EzsmInfo.PrintChSettings.Count)
                    {
                        // This replaces the by-value parameter for the rest of this call only; the
                        // caller's variable is unchanged.
                        PrintCHSettings = orderData.orderData.EzsmInfo.PrintChSettings[0];
                    }
                }

                // This single counter is reused by every loop below and is reset by each for
                // statement.
                int i = 0;
                // In EZLab mode an empty list is seeded from the printer XML before the
                // master-list check, so the list is filled even if the method returns early below.
                if (RunningMode.IsEZLabMode())
                {
                    if (0 == orderData.PrtPriorityList.Count)
                    {
                        foreach (Printers_Info prt in apcmXmlStruct.m_VPrinters_Info)
                        {
                            // Only printers whose m_FIF_Kind equals 4 are added here.
                            if (4 == prt.m_FIF_Kind)
                            {
                                string strIP = prt.m_VIPAddress[0];
                                // The IP is added once per group name in the paper settings, not
                                // once per printer. With three group names, each kind-4 printer's
                                // IP appears three times in a row.
                                for (i = 0; i < PrintCHSettings.m_FPaper_Setting.m_VGroup_Name.Count; i++)
                                {
                                    orderData.PrtPriorityList.Add(string.Copy(strIP));
                                }
                            }
                        }
                    }
                }
                // When the master list is empty the method stops here, so the PrtSpecial* fields
                // are not updated and no narrowing happens.
                if (0 == m_OD4P.MasterPrtPriorityList.Count)
                {
                    m_OrderLog.LogToMemory(3, "UpdatePriorityList() : m_OD4P.MasterPrtPriorityList.Count == 0");
                    return;
                }

                // The list is built only when empty, so an existing list (including one seeded in
                // EZLab mode above) is kept as is.
                if (0 == orderData.PrtPriorityList.Count)
                {
                    // Outer loop over the master list, so the resulting order follows the master
                    // priority order.
                    foreach (string ip in m_OD4P.MasterPrtPriorityList)
                    {
                        foreach (Printers_Info prt in apcmXmlStruct.m_VPrinters_Info)
                        {
                            // Only the first IP address of each printer entry is compared.
                            if (ip == prt.m_VIPAddress[0])
                            {
                                for (i = 0; i < PrintCHSettings.m_FPaper_Setting.m_VGroup_Name.Count; i++)
                                {
                                    // A printer is added for every settings group name equal to
                                    // its first group name. Example: settings groups [G1, G1] and
                                    // printer group G1 add that IP twice.
                                    if (PrintCHSettings.m_FPaper_Setting.m_VGroup_Name[i] == prt.m_VGroupName[0])
                                    {
                                        // Orders with duplex info accept only printers whose first
                                        // duplex flag is 1. Orders without it accept any printer
                                        // that matches a group.
                                        if (0 < orderData.orderData.DuplexPrintingInfo.Count)
                                        {
                                            // The Count check keeps the indexer from throwing on a
                                            // printer with no duplex flag.
                                            if (0 < prt.m_VIsDuplexPrinter.Count && 1 == prt.m_VIsDuplexPrinter[0])
                                            {
                                                orderData.PrtPriorityList.Add(string.Copy(ip));
                                            }
                                        }
                                        else
                                        {
                                            orderData.PrtPriorityList.Add(string.Copy(ip));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                #region 指定用紙出力システムリストを作成する
                //注文に設定されたネットプリント指定用紙名を出力システム優先リストに設定する。
                string[] local_List_IP = new string[PrintCHSettings.m_FPaper_Setting.m_VPaper_Type.Count];
                {
                    // First pass: for each paper type with a custom machine type name, find the IP
                    // of a printer serving it; the slot stays empty if none is found.
                    for (i = 0; i < PrintCHSettings.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                    {
                        // An empty string marks "no dedicated printer" for this paper type and is
                        // tested in the second pass.
                        local_List_IP[i] = string.Empty;
                        // Paper types without a custom machine type name never get a dedicated
                        // printer.
                        if (0 < PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_VCustom_MachineTypeName.Count)
                        {
                            foreach (Printers_Info prt in apcmXmlStruct.m_VPrinters_Info)
                            {
                                if (0 < prt.m_VCustom_MachineTypeName.Count)
                                {
                                    if (prt.m_VCustom_MachineTypeName[0] == PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_VCustom_MachineTypeName[0])
                                    {
                                        // Both group lists are checked for entries so the [0]
                                        // indexing below cannot throw.
                                        if (0 < prt.m_VGroupName.Count && 0 < PrintCHSettings.m_FPaper_Setting.m_VGroup_Name.Count)
                                        {
                                            // The printer is matched against the first settings
                                            // group name, whatever the paper type's index.
                                            if (prt.m_VGroupName[0] == PrintCHSettings.m_FPaper_Setting.m_VGroup_Name[0])
                                            {
                                                local_List_IP[i] = string.Copy(prt.m_VIPAddress[0]);
                                                // The first printer in XML order with a matching
                                                // machine type and group wins; later matches are
                                                // ignored.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //指定用紙出力システムをリストに追加する。
                    {
                        // Second pass: assigns each found IP to the special-output fields whose
                        // paper type number matches this paper type.
                        for (i = 0; i < PrintCHSettings.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                        {
                            // Paper types with no dedicated printer leave the corresponding
                            // PrtSpecial* fields untouched, including any value from an earlier
                            // call.
                            if (string.Empty != local_List_IP[i])
                            {
                                // These checks are independent, so one IP can fill several fields.
                                // If two paper types share a type number, the later index
                                // overwrites the earlier one.
                                if (PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == PrintCHSettings.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No)
                                {
                                    orderData.PrtSpecialC = string.Copy(local_List_IP[i]);
                                }
                                if (PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == PrintCHSettings.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No)
                                {
                                    orderData.PrtSpecialP = string.Copy(local_List_IP[i]);
                                }
                                if (PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == PrintCHSettings.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No)
                                {
                                    orderData.PrtSpecialH = string.Copy(local_List_IP[i]);
                                }
                                // Type numbers 1, 2 and 3 are compared as fixed values, not
                                // against a setting.
                                if (PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == 1)
                                {
                                    orderData.PrtSpecial1 = string.Copy(local_List_IP[i]);
                                }
                                if (PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == 2)
                                {
                                    orderData.PrtSpecial2 = string.Copy(local_List_IP[i]);
                                }
                                if (PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == 3)
                                {
                                    orderData.PrtSpecial3 = string.Copy(local_List_IP[i]);
                                }
                                // Output media (label index) paper assigned through the same
                                // type-number match.
                                if (PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == PrintCHSettings.m_FOutput_Media_Setting.m_FPaper_Type_No)
                                {
                                    orderData.PrtSpecialLabelIndex = string.Copy(local_List_IP[i]);
                                }
                                // The pricing-sheet setting may be null or empty, so both are
                                // checked before reading its first entry.
                                if ((null != PrintCHSettings.m_VPricingSheetPrintSetting) && (0 != PrintCHSettings.m_VPricingSheetPrintSetting.Count) && PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No == PrintCHSettings.m_VPricingSheetPrintSetting[0].m_FPaper_Type_No)
                                {
                                    orderData.PrtSpecialPricingSheet = string.Copy(local_List_IP[i]);
                                }
                            }
                        }

                        //マスク処理はオーダ優先で印刷するモードでオーダを離脱する時の不具合対応
                        //オーダ優先で印刷する機能はデフォルトで使用不可状態
                        if (false == RunningMode.IsEZLabMode() && 0 != CCommonConfigXml.getOrderPriority() && 0 == configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FDistribution_Unit)
                        {
                            // Narrowing runs only outside EZLab mode, when order priority is
                            // enabled and the distribution unit is 0.
                            CheckOutputPrinterForOrder(orderData,wholeData);
                        }
                    }
                }
                #endregion
            }
            catch (System.Exception ex)
            {
                // Order_No_Disp is included so the log entry can be traced to the order.
                m_OrderLog.LogToMemory(0, string.Format("[{0}]UpdatePriorityList() Exception  : {1} : {2}", orderData.orderData.Order_No_Disp, ex.Message, ex.GetType()));
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
            }
        }

        /// <summary>
        /// オーダテーブルの内容に合わせて、出力システム優先リストを絞る
        /// </summary>
        /// <param name="orderData"></param>
        private static void CheckOutputPrinterForOrder(tOrderData orderData, tWholeData wholeData)
        {
            // If no acquired image matches the order ID, index 0 is used, so the first entry's
            // paper settings are checked.
            int intOrderIndex = 0; // 取得するイメージデータインデックス
            // First acquired-image entry whose Order_ID equals this order's ID.
            for (int j = 0; j < wholeData.acqImage.Count; j++)
            {
                if (wholeData.acqImage[j].Order_ID == orderData.orderData.Order_ID)
                {
                    intOrderIndex = j;
                    break;
                }
            }

            // Candidate printers collected in the order they appear in PrtPriorityList.
            List<string> orderPrinterIPAdress = new List<string>(); // オーダ設定で印刷に使用したい用紙名を有するプリンタ IPアドレス
            for (int j = 0; j < orderData.PrtPriorityList.Count; j++)
            {
                // Only printers listed in paperSortValidMagazinePrinter are checked; any other IP
                // in the priority list is dropped from the candidate list.
                for (int n = 0; n < wholeData.paperSortValidMagazinePrinter.Count; n++)
                {
                    if (wholeData.paperSortValidMagazinePrinter[n].IPAdress == orderData.PrtPriorityList[j])
                    {
                        // Counts matching (paper type, magazine) pairs for this printer. Each
                        // magazine whose paper name matches adds one, so two magazines with the
                        // same paper count twice.
                        int okCount = 0;
                        // Only the first paper name of each required paper type is compared with
                        // the magazine paper names.
                        for (int i = 0; i < wholeData.acqImage[intOrderIndex].PaperSetting.m_VPaper_Type.Count; i++)
                        {
                            for (int k = 0; k < wholeData.paperSortValidMagazinePrinter[n].magazine.Count; k++)
                            {
                                // 用紙名が一致するマガジンがあるなら
                                if (wholeData.acqImage[intOrderIndex].PaperSetting.m_VPaper_Type[i].m_VPaperName[0] == wholeData.paperSortValidMagazinePrinter[n].magazine[k].PaperName)
                                {
                                    // A resolution check is made only when the first print channel
                                    // number is 9999. For any other number, a paper-name match
                                    // alone counts.
                                    if (orderData.m_PrintChData3401[0].m_FPrintChNo == 9999) //カスタム選択PCが特定できなければ実行しない
                                    {
                                        // Stays 0 when no quality setting has the paper's type
                                        // number; 0 means "no resolution requirement".
                                        uint outCustomResol = 0; //取得200 or 400
                                        //パルス値からimage情報から検索する解像度に変換
                                        uint paperType = (uint)wholeData.acqImage[intOrderIndex].PaperSetting.m_VPaper_Type[i].m_FPaper_Type_No;
                                        // Only the first print quality setting is searched, and
                                        // the first entry with a matching paper type number is
                                        // taken.
                                        if (0 < orderData.m_PrintChData3401[0].m_FImage_Quality_Setting.m_VPrint_Quality_Setting.Count)
                                        {
                                            for (int k2 = 0; k2 < orderData.m_PrintChData3401[0].m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ.Count; k2++)
                                            {
                                                if (orderData.m_PrintChData3401[0].m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[k2].m_FPaper_Type_No == paperType)
                                                {
                                                    outCustomResol = orderData.m_PrintChData3401[0].m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[k2].m_FSetResolusion;
                                                    break;
                                                }
                                            }
                                        }
                                        // When a resolution is required, the printer counts only
                                        // if the XML lists that resolution for the paper.
                                        if (outCustomResol > 0) //解像度が分かれば、出力先イメージ情報から解像度を検索する
                                        {
                                            ALLPRNXML local_APCMXml;
                                            // The printer XML is read from disk again for each
                                            // magazine match that needs a resolution check.
                                            XmlAccess.XMLFile2Struct<ALLPRNXML>(ZENROTIX.Controller.Common.CRegAcc.getAllPrinterInfoPath(), out local_APCMXml);
                                            string paperName = wholeData.acqImage[intOrderIndex].PaperSetting.m_VPaper_Type[i].m_VPaperName[0];
                                            {
                                                for (int k3 = 0; k3 < local_APCMXml.m_VPrinters_Info.Count; k3++)
                                                {
                                                    // The printer is found again in the freshly read XML
                                                    // by its first IP address.
                                                    if (orderData.PrtPriorityList[j] == local_APCMXml.m_VPrinters_Info[k3].m_VIPAddress[0])
                                                    {
                                                        for (int k4 = 0; k4 < local_APCMXml.m_VPrinters_Info[k3].m_VPaper_Info.Count; k4++)
                                                        {
                                                            if (local_APCMXml.m_VPrinters_Info[k3].m_VPaper_Info[k4].m_FPaperName == paperName)
                                                            {
                                                                // Printers without image info are skipped, so
                                                                // resolution matches there never count.
                                                                if (0 != local_APCMXml.m_VPrinters_Info[k3].m_VImage_Info.Count) //管理解像度有効フラグ（XMLから取得なので、XMLで信用する。旧版はsysSettingsから取得していた）
                                                                {
                                                                    //注文解像度が一致したら、注文用紙名が有るのでOK判定
                                                                    for (int k5 = 0; k5 < local_APCMXml.m_VPrinters_Info[k3].m_VPaper_Info[k4].m_VResol_Info.Count; k5++)
                                                                    {
                                                                        // A paper entry with the same name must list the
                                                                        // required resolution. Example: required 400 and
                                                                        // resolutions [200, 400] gives one count.
                                                                        if (local_APCMXml.m_VPrinters_Info[k3].m_VPaper_Info[k4].m_VResol_Info[k5].m_FResolusion == outCustomResol)
                                                                        {
                                                                            // The break limits each paper entry to a single
                                                                            // count even if the resolution is listed twice.
                                                                            okCount++;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Resolution unknown for this paper type, so the name
                                            // match is accepted.
                                            okCount++;
                                        }
                                    }
                                    else
                                    {
                                        // Not the 9999 channel, so the name match is accepted.
                                        okCount++;
                                    }
                                }
                            }
                        }
                        // The printer qualifies when okCount reaches the number of required paper
                        // types. Example: two types needed and okCount 2 adds the IP.
                        if (wholeData.acqImage[intOrderIndex].PaperSetting.m_VPaper_Type.Count <= okCount)
                        {
                            orderPrinterIPAdress.Add(orderData.PrtPriorityList[j]);
                        }
                    }
                }
            }
            // If no printer qualifies, the original priority list is kept, so narrowing never
            // leaves it empty.
            if (orderPrinterIPAdress.Count > 0)
            {
                // The order's list is replaced by the qualifying subset.
                orderData.PrtPriorityList = orderPrinterIPAdress; //印刷可能なプリンタが都合よく見つかったら絞る。
            }
        }

        /// <summary>
        /// EZLabの場合に、イメージの拡張子をPieceから取る。
        /// </summary>
        /// <param name="orderData"></param>
        /// <param name="Piece_ID"></param>
        /// <param name="ext"></param>
        /// <param name="EZLabPiecePos"></param>
        private static void GetOutImageExt4EZLab(ref tOrderData orderData, uint Piece_ID, ref string ext, ref int EZLabPiecePos)
        {
            //いまのPieceIDからPosを探す。
            for (int j = 0; j < orderData.acquireTbl.Count; j++)
            {
                // Looks for the position of this piece in the acquire table.
                if (orderData.acquireTbl[j].Piece_ID == Piece_ID)
                {
                    // The first match wins. If no entry matches, EZLabPiecePos keeps the value the
                    // caller passed in, and that entry's format is used.
                    EZLabPiecePos = j;
                    break;
                }
            }

            // Format strings map to extensions; any unlisted format, such as an empty string,
            // falls back to .jpg.
            switch (orderData.acquireTbl[EZLabPiecePos].ImageFormat)
            {
            case "JPEG":
                ext = ".jpg";
                break;
            case "FlashPix":
                ext = ".fpx";
                break;
            case "BMP":
            // Both "BMP" and "Bitmap" spellings map to .bmp.
            case "Bitmap":
                ext = ".bmp";
                break;
            case "TIFF":
                ext = ".tif";
                break;
            default:
                ext = ".jpg";
                break;
            }
        }

        /// <summary>
        /// プリンタと用紙を判定してprintInfoNoと拡張子を決める。
        /// </summary>
        /// <param name="prtIP"></param>
        /// <param name="apcmXmlStruct"></param>
        /// <param name="printName"></param>
        /// <param name="PrintCHSettings"></param>
        /// <param name="printInfoNo"></param>
        /// <param name="ext"></param>
        /// <param name="printInfoStrct">orderDataの印刷情報</param>
        /// <param name="printType">印刷種別</param>
        /// <returns>true:判定できた。  false:判定できなかった。</returns>
        private bool GetPrintAndPaperInf(string prtIP
            , ALLPRNXML apcmXmlStruct
            , string paperName
            , PrintCH_Settings PrintCHSettings
            , out int printInfoNo, out int paperInfoNo
            , out string ext
            , Print_Info printInfoStrct = null
            , eOrderDataJudge_PrintType printType = eOrderDataJudge_PrintType.NORMAL_PRINT)
        {
            // Out values are reset first, so every return path leaves them assigned. After a false
            // return printInfoNo equals the printer count.
            printInfoNo = 0;
            paperInfoNo = 0;
            ext = string.Copy(".jpg");

            // 追加伝票出力機能を使用有りで、
            // NTO3注文の場合だけ
            if (this.IsNTO3Order(printInfoStrct, printType))
            {
                // NTO3注文の印刷サイズが指定した用紙名を使用する
                // 印刷データを受け取った出力システムに出力する。
                this.GetNTO3OrderPrintPaperName(printInfoStrct, ref paperName);
            }

            // Printers are scanned in XML order. Several entries with the same first IP are tried
            // in turn if earlier ones yield no usable paper.
            for (printInfoNo = 0; printInfoNo < apcmXmlStruct.m_VPrinters_Info.Count; printInfoNo++)
            {
                // Only the first IP of each printer entry is compared.
                if (prtIP == apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VIPAddress[0])
                {
                    //printInfoは用紙を特定できないのでpaperNameで用紙を特定する。
                    for (paperInfoNo = 0; paperInfoNo < apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info.Count; paperInfoNo++)
                    {
                        // The first paper entry whose name equals paperName is used; NTO3 orders
                        // may have replaced paperName above.
                        if (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_FPaperName == paperName)
                        {
                            //拡張子を決める
                            //このフラグが無効(0)なら、この拡張子は使えない
                            //それ以外はイメージ情報に寄らない拡張子

                            if (0 != apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info.Count)
                            {
                                //1:enable 0:disable
                                #region 拡張子を決める
                                eOrderDataJudge_PrintType printTypeWk = printType;
                                // Only NORMAL_PRINT uses the tone-based choice. Every other print
                                // type falls to default, where only the bitmap flag matters.
                                switch (printTypeWk)
                                {
                                    // 通常印刷の場合、まずPrint#4Printerの２面目の印刷ジョブイメージの処理（拡張子を決める）を行う
                                    case eOrderDataJudge_PrintType.NORMAL_PRINT:
                                        // 出力する用紙の判定
                                        // 通常印刷の時はサイズ指定の用紙を判定する。
                                        uint local_printPaper = 1;

                                        // This try covers choosing local_printPaper. Missing lists
                                        // or a null printInfoStrct go to the catch, which picks
                                        // the paper by name instead.
                                        try
                                        {
                                            // 追加伝票出力機能を使用有りで、
                                            // NTO3注文の場合だけ
                                            if (this.IsNTO3Order(printInfoStrct, printType))
                                            {
                                                // NTO3注文指定の出力用紙
                                                local_printPaper = GetNTO3OrderPrintPaperTypeNo(printInfoStrct);

                                                uint outCustomResol = 0;   //カスタム選択プリントCHから取得するので、常時有効 1:常に上書き

                                                // Only the first print quality setting is searched
                                                // for the NTO3 paper type's resolution.
                                                if (0 < PrintCHSettings.m_FImage_Quality_Setting.m_VPrint_Quality_Setting.Count)
                                                {
                                                    for (int k = 0; k < PrintCHSettings.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ.Count; k++)
                                                    {
                                                        // Matches the NTO3 paper type number, not the paper
                                                        // chosen by print size.
                                                        if (PrintCHSettings.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[k].m_FPaper_Type_No == local_printPaper)
                                                        {
                                                            outCustomResol = PrintCHSettings.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[k].m_FSetResolusion;
                                                            break;
                                                        }
                                                    }
                                                }
                                                // With no resolution set (0), any paper entry with
                                                // the right name is accepted.
                                                if (0 < outCustomResol)
                                                {
                                                    // Set when this paper entry lists the required
                                                    // resolution.
                                                    bool isChange = false;
                                                    for (int i = 0; i < apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_VResol_Info.Count; i++)
                                                    {
                                                        if (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[paperInfoNo].m_VResol_Info[i].m_FResolusion == outCustomResol)
                                                        {
                                                            isChange = true;
                                                            break;
                                                        }
                                                    }
                                                    // The continue here moves the paper-entry loop to
                                                    // its next entry, which must also match paperName.
                                                    // If none is left, the search goes on to the next
                                                    // printer, and false can be returned.
                                                    if (false == isChange)
                                                    {
                                                        // 解像度が一致しない用紙は使用しない
                                                        continue;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // The first created image, frame and GUI entry's
                                                // print size picks the C, P or H paper type. Any
                                                // other value leaves local_printPaper at 1.
                                                switch (printInfoStrct.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize[0])
                                                {
                                                    case (int)eOrderDataJudge_PrintSize.fOrderPrintSize_CType:
                                                        local_printPaper = PrintCHSettings.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No;
                                                        break;
                                                    case (int)eOrderDataJudge_PrintSize.fOrderPrintSize_PType:
                                                        local_printPaper = PrintCHSettings.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No;
                                                        break;
                                                    case (int)eOrderDataJudge_PrintSize.fOrderPrintSize_HType:
                                                        local_printPaper = PrintCHSettings.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No;
                                                        break;
                                                }
                                            }
                                        }
                                        catch (System.Exception ex)
                                        {
                                            // The exception is logged, then the paper is chosen by
                                            // name below instead of being given up.
                                            m_OrderLog.LogToMemory(0, string.Format("GetPrintAndPaperInf() Exception : {0} : {1}", ex.Message, ex.GetType()));
                                            ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                                            //念の為、用紙名が一致する用紙を印刷用紙にする。
                                            for (int i = 0; i < PrintCHSettings.m_FPaper_Setting.m_VPaper_Type.Count; i++)
                                            {
                                                // Settings paper types whose first name equals
                                                // paperName are used; if several match, the last one
                                                // wins.
                                                if (PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_VPaperName[0] == paperName)
                                                {
                                                    local_printPaper = PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[i].m_FPaper_Type_No;
                                                }
                                            }
                                        }

                                        //上段で判別した用紙の印刷階調を取得する
                                        if (PrintCHSettings.m_FImage_Quality_Setting.m_VPrint_Quality_Setting.Count > 0)
                                        {
                                            // Stays 0 when no quality entry has the chosen paper
                                            // type, which then takes the low-tone branch.
                                            uint local_FPrinterTone = 0;
                                            for (int j = 0; j < PrintCHSettings.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ.Count; j++)
                                            {
                                                if (PrintCHSettings.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[j].m_FPaper_Type_No == local_printPaper)
                                                {
                                                    local_FPrinterTone = PrintCHSettings.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[j].m_FSetTone;
                                                    break;
                                                }
                                            }

                                            // Tones above 24 go through a cascade of formats; each
                                            // format must be enabled and rated for at least this
                                            // tone.
                                            if (local_FPrinterTone > 24)
                                            {
                                                // Set by the first format in the cascade that
                                                // qualifies, so later checks are skipped.
                                                bool outputFlag = false;

                                                //印刷グラデーションの段数によって拡張子を決める

                                                //１６ビット諧調のraw形式画像フラグが0時は１６ビット諧調のraw形式画像が使用不可
                                                if ((apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VRAW48_BGR_UPPER12LSB.Count > 0) &&
                                                    (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VRAW48_BGR_UPPER12LSB[0] == (int)GlobalDefine.TALMEVEXEnableDiv.Enable) &&
                                                    ((uint)apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VRAW48_BGR_UPPER12LSB_Tone[0] >= local_FPrinterTone))
                                                {
                                                    // 48-bit raw is tried first. Example: tone 30 with
                                                    // RAW48 enabled at tone 36 gives .raw.
                                                    ext = ".raw";
                                                    outputFlag = true;
                                                }

                                                //２４ビット諧調のraw形式が使用不可能な場合はbmpを使用してください
                                                if (false == outputFlag && (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VRAW24.Count > 0) &&
                                                    (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VRAW24[0] == (int)GlobalDefine.TALMEVEXEnableDiv.Enable) &&
                                                    ((uint)apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VRAW24_Tone[0] >= local_FPrinterTone))
                                                {
                                                    // 24-bit raw also gives .raw, but only if its tone
                                                    // rating covers the required tone.
                                                    ext = ".raw";
                                                    outputFlag = true;
                                                }

                                                //bmp形式が使用不可能な場合はjpgを使用します
                                                if (false == outputFlag && (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap.Count > 0) &&
                                                    (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap[0] == (int)GlobalDefine.TALMEVEXEnableDiv.Enable) &&
                                                    ((uint)apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap_Tone[0] >= local_FPrinterTone))
                                                {
                                                    // Bitmap is tried next. Example: tone 30, both raw
                                                    // formats off, bitmap enabled at tone 32 gives .bmp.
                                                    ext = ".bmp";
                                                    outputFlag = true;
                                                }

                                                //もしjpgが使えなければ、次に使用可能な場合はbmpを使用してください
                                                if (false == outputFlag && (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VJpeg.Count > 0) &&
                                                    (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VJpeg[0] == (int)GlobalDefine.TALMEVEXEnableDiv.Enable) &&
                                                    ((uint)apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VJpeg_Tone[0] >= local_FPrinterTone))
                                                {
                                                    // JPEG is chosen only when rated for the tone; ext
                                                    // already holds .jpg, but outputFlag is set here.
                                                    ext = ".jpg";
                                                    outputFlag = true;
                                                }

                                                //jpgが使えない場合はbmpを使用します
                                                if (false == outputFlag && (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap.Count > 0) &&
                                                    (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap[0] == (int)GlobalDefine.TALMEVEXEnableDiv.Enable))
                                                {
                                                    // Last resort: bitmap enabled but rated below the
                                                    // tone still gives .bmp; if it is disabled too, ext
                                                    // stays .jpg.
                                                    ext = ".bmp";
                                                }
                                            }
                                            else
                                            {
                                                //bmp形式が使用不可能な場合はjpgを使用します
                                                if ((apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap.Count > 0) && (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap[0] == (int)GlobalDefine.TALMEVEXEnableDiv.Enable))
                                                {
                                                    // Tone 24 or less: .bmp when the bitmap flag is
                                                    // enabled, otherwise the default .jpg.
                                                    ext = string.Copy(".bmp");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            //bmp形式が使用不可能な場合はjpgを使用します
                                            if ((apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap.Count > 0) && (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap[0] == (int)GlobalDefine.TALMEVEXEnableDiv.Enable))
                                            {
                                                // No quality settings at all: the same
                                                // bitmap-or-jpeg rule as for low tones.
                                                ext = string.Copy(".bmp");
                                            }
                                        }
                                        // Ends NORMAL_PRINT; the extension is settled before the
                                        // RemotePJP and paper-size steps below.
                                        break;
                                    // 伝票印刷時はPrint#4Printerの３面目（印刷情報３）の印刷ジョブイメージの処理（拡張子を決める）を行う
                                    default:
                                        //bmp形式が使用不可能な場合はjpgを使用します
                                        if ((apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap.Count > 0) && (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VImage_Info[0].m_VBitmap[0] == (int)GlobalDefine.TALMEVEXEnableDiv.Enable))
                                        {
                                            // Non-normal print types: .bmp only when the bitmap
                                            // flag is enabled, otherwise .jpg.
                                            ext = string.Copy(".bmp");
                                        }
                                        break;
                                }
                                #endregion
                            }

                            // RemotePJPの機能設定「BMPをJPEGに変換」が有効になっている場合BMPでの印刷は行わないため、先に対応するプリンタの拡張子に置き換えておく
                            if (RemotePJP.IsRemotePJPMode() == true && RemotePJP.BmpToJpeg == true)
                            {
                                // This runs even when the printer has no image info, but it only
                                // changes an extension that is already .bmp.
                                if (ext == ".bmp")
                                {
                                    ext = ".jpg";
                                }
                            }

                            /////////////////////////////////////
                            // 用紙サイズが変更になった場合はプリンタのprintInfoNoに紐づくpaperInfoは
                            // 注文のpaperであっても、プリンタに登録している用紙情報がprintInfoNoに
                            // は登録されている場合があるので用紙情報の更新をする
                            /////////////////////////////////////
                            if (null != printInfoStrct && PrintCHSettings.m_FInput_Media_Type.m_VInput_Media_NetAttribute.Count > 0 && (uint)GlobalDefine.TALMEVEXEnableDiv.Enable == PrintCHSettings.m_FInput_Media_Type.m_VInput_Media_NetAttribute[0])
                            {
                                // 注文の文字列の用紙の中から
                                // 同一文字列で、数値が含まれる用紙が現在の printInfoNo の定義の用紙と
                                // 用紙の数値が違う場合。
                                bool bIsChangedPaperSize = false;
                                // Flags a size change when a settings paper type has the order's
                                // paper name but a different width (m_FHaba) from the order's
                                // paper width.
                                for (int paperIndex = 0; paperIndex < PrintCHSettings.m_FPaper_Setting.m_VPaper_Type.Count; paperIndex++)
                                {
                                    if (PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[paperIndex].m_VPaperName[0] == printInfoStrct.m_VPaperName[0] &&
                                        PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[paperIndex].m_FHaba != printInfoStrct.m_FPaper_Size_W)
                                    {
                                        // The loop keeps going after a match, but the flag stays
                                        // true.
                                        bIsChangedPaperSize = true;
                                    }
                                }

                                // The extension chosen above is kept; only paperInfoNo is
                                // redirected.
                                if (bIsChangedPaperSize == true)
                                {
                                    // 変更された用紙情報を使用する用紙インデックス
                                    for (int changePaperName = 0; changePaperName < PrintCHSettings.m_FPaper_Setting.m_VPaper_Type.Count; changePaperName++)
                                    {
                                        // Settings paper types whose width equals the order's
                                        // width are looked up by name in this printer's paper
                                        // list. Example: order width 152 matches a type named X,
                                        // and the printer entry named X becomes paperInfoNo.
                                        if (printInfoStrct.m_FPaper_Size_W == PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[changePaperName].m_FHaba)
                                        {
                                            for (int k3 = 0; k3 < apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info.Count; k3++)
                                            {
                                                // Each name match overwrites paperInfoNo, so the
                                                // last match across all same-width types wins. If
                                                // none match, the name-matched index stays.
                                                if (apcmXmlStruct.m_VPrinters_Info[printInfoNo].m_VPaper_Info[k3].m_FPaperName == PrintCHSettings.m_FPaper_Setting.m_VPaper_Type[changePaperName].m_VPaperName[0])
                                                {
                                                    // 再計算した用紙情報でインデックス更新
                                                    paperInfoNo = k3;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // True means printInfoNo and paperInfoNo point at valid entries of
                            // apcmXmlStruct.
                            return true;
                        }
                    }
                }
            }
            // Reached when no printer with this IP has a usable paper entry with this name.
            return false;
        }

        /// <summary>
        /// 指定されたオーダーが追加伝票出力機能を使用するNTO3注文かどうかを返す
        /// </summary>
        /// <param name="printInfo">オーダの印刷情報</param>
        /// <param name="printType">印刷種別</param>
        /// <returns>true:追加伝票出力機能を使用するNTO3注文</returns>
        private bool IsNTO3Order(Print_Info printInfo, eOrderDataJudge_PrintType printType)
        {
            // A null printInfo or empty nested lists throw inside this try. The exception is
            // logged and false is returned.
            try
            {
                // 追加伝票出力機能を使用有りで、
                // NTO3注文の場合（部標と印刷情報処理を使用する場合）
                if (printType == eOrderDataJudge_PrintType.NORMAL_PRINT
                    && 0 < printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VFrame_PrintSize.Count
                    && 0 < printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VFrame_PrintSize[0].m_VPaper_Type_No.Count)
                {

                    // True only for NORMAL_PRINT when the first frame's first print-size entry has
                    // at least one paper type number.
                    return true; // 追加伝票出力機能を使用する
                }
            }
            catch (System.Exception ex)
            {
                m_OrderLog.LogToMemory(0, string.Format("IsNTO3Order() Exception : {0} : {1}", ex.Message, ex.GetType()));
            }
            // Non-normal print types and frames without print-size paper types return false.
            return false;
        }

        /// <summary>
        /// 指定されたオーダーの印刷サイズが指定している用紙名を返す
        /// </summary>
        /// <param name="printInfo">オーダの印刷情報</param>
        /// <param name="strPaperName"></param>
        /// <returns>true:用紙名取得成功</returns>
        private bool GetNTO3OrderPrintPaperName(Print_Info printInfo, ref string strPaperName)
        {
            // Same nested path as IsNTO3Order; access failures are logged and give false with
            // strPaperName unchanged.
            try
            {
                // 追加伝票出力機能を使用有りで、
                // NTO3注文の印刷サイズが指定した用紙名を使用する場合
                if (0 < printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VFrame_PrintSize.Count
                    && 0 < printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VFrame_PrintSize[0].m_VPaperName.Count
                    && string.Empty != printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VFrame_PrintSize[0].m_VPaperName[0])
                {
                    // The name is replaced only when the frame gives a non-empty one; otherwise
                    // the caller's paper name stays.
                    strPaperName = string.Copy(printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VFrame_PrintSize[0].m_VPaperName[0]);
                    return true; // 印刷サイズが指定している用紙名
                }
            }
            catch (System.Exception ex)
            {
                m_OrderLog.LogToMemory(0, string.Format("GetNTO3OrderPrintPaperName() Exception : {0} : {1}", ex.Message, ex.GetType()));
            }
            // Returns false when no name is given; GetPrintAndPaperInf ignores this result and
            // keeps its original paperName.
            return false;
        }

        /// <summary>
        /// 指定されたオーダーの印刷サイズが指定している用紙の用紙タイプNoを返す
        /// </summary>
        /// <param name="printInfo">オーダの印刷情報</param>
        /// <returns>用紙タイプNo</returns>
        private uint GetNTO3OrderPrintPaperTypeNo(Print_Info printInfo)
        {
            // デフォルトはイーペーパー用紙で処理
            uint paperTypeNo = 1;
            // Any failure along the nested path is logged, and the default value is returned.
            try
            {
                // 追加伝票出力機能を使用有りで、
                // NTO3注文の印刷サイズが指定した用紙を使用する場合
                if (0 < printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VFrame_PrintSize.Count
                    && 0 < printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VFrame_PrintSize[0].m_VPaper_Type_No.Count)
                {
                    // The first paper type number of the first frame print-size entry is used.
                    paperTypeNo = printInfo.m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VFrame_PrintSize[0].m_VPaper_Type_No[0];
                }
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(0, string.Format("GetNTO3OrderPrintPaperTypeNo() Exception : {0} : {1}", ex.Message, ex.GetType()));
            }
            // Returns 1 when the frame gives no paper type number or access fails.
            return paperTypeNo;
        }

    }  //end class
} 
