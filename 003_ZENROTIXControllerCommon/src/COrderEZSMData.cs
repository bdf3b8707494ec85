/*
 * Keeps, per order ID, a list of per-frame records with the nDoImgProcOnEZSM decision. That
 * decision comes from remote-mode state, the device config and the print channel's paper type. All
 * order data lives in one static list shared by every caller; the order methods create it lazily,
 * and no lock is taken. AddOrderEZSMData computes the decision through GetDoImgProcOnEZSM and
 * stores it. GetDoImgProcOnEZSM_OnOrderEZSMData finds it again by print style, piece and frame,
 * and RemoveOrderEZSMData drops a whole order. GetUsePrinterProfile separately answers, from the
 * printer profile XML, whether a printer at a given IP uses a profile for a paper type.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// 注文毎の情報クラス
    /// </summary>
    public class COrderEZSMData
    {
        /// <summary>
        /// 注文一件毎の情報
        /// </summary>
        public struct tORDER_EZSM_DATA
        {
            public uint nPieceID;
            public uint nFrameNo;
            public ePrintStyle ePrintStyle;
            /// <summary>
            /// Holds the value GetDoImgProcOnEZSM returned: 0 or 1 from its fixed branches, or the
            /// raw first config value otherwise.
            /// </summary>
            public uint nDoImgProcOnEZSM;
        }

        /// <summary>
        /// 注文ID
        /// </summary>
        public string sOrderGUID;

        /// <summary>
        /// 注文一件毎の情報リスト
        /// </summary>
        public List<tORDER_EZSM_DATA> m_tOrderEZSMData;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_sOrderGUID">注文ID</param>
        public COrderEZSMData(string _sOrderGUID)
        {
            sOrderGUID = _sOrderGUID;
            m_tOrderEZSMData = new List<tORDER_EZSM_DATA>();
        }
    }

    public class COrderEZSMDataAcc
    {
        /// <summary>
        /// コレクション
        /// </summary>
        private static List<COrderEZSMData> m_OrderEZSMData;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public COrderEZSMDataAcc()
        {
            // The field is static but this constructor runs per instance, so constructing an
            // accessor replaces the shared list and discards every order registered so far.
            m_OrderEZSMData = new List<COrderEZSMData>();
        }

        /// <summary>
        /// 注文情報登録
        /// </summary>
        /// <param name="_OrderGUID">注文ID</param>
        /// <param name="_ePrintStyle">プリントスタイル</param>
        /// <param name="_nPieceID">ピースID</param>
        /// <param name="_nFrameID">フレームNo</param>
        /// <param name="_printCHData">プリントチャンネル設定</param>
        /// <param name="_nPaperTypeNo">用紙種類No</param>
        public static void AddOrderEZSMData(
            string _OrderGUID,
            ePrintStyle _ePrintStyle, uint _nPieceID, uint _nFrameID,PrintCH_Settings _printCHData,
            uint _nPaperTypeNo )
        {
            // Only null is rejected here. An empty string is stored as an ordinary order ID,
            // whereas the lookup and remove methods return early on empty.
            if (_OrderGUID == null)
            {
                return;
            }
            if (m_OrderEZSMData == null)
            {
                m_OrderEZSMData = new List<COrderEZSMData>();
            }

            bool bfindOrderGUID = false;
            int iodrIdx = 0;
            // Linear search for an existing order; the break leaves iodrIdx at the match.
            for (iodrIdx = 0; iodrIdx < m_OrderEZSMData.Count; iodrIdx++)
            {
                if (_OrderGUID == m_OrderEZSMData[iodrIdx].sOrderGUID)
                {
                    bfindOrderGUID = true;
                    break;
                }

            }
            if (bfindOrderGUID == false)
            {
                COrderEZSMData ezsmData = new COrderEZSMData(_OrderGUID);
                m_OrderEZSMData.Add(ezsmData);
                // A new order is appended, so its index is the last one.
                iodrIdx = (m_OrderEZSMData.Count - 1);
            }

            // 注文一件毎のデータを作成し、格納
            COrderEZSMData.tORDER_EZSM_DATA data = new COrderEZSMData.tORDER_EZSM_DATA();
            data.ePrintStyle = _ePrintStyle;
            data.nPieceID = _nPieceID;
            data.nFrameNo = _nFrameID;
            data.nDoImgProcOnEZSM = GetDoImgProcOnEZSM(_printCHData,_nPaperTypeNo);
            // No duplicate check is made: registering the same style, piece and frame twice keeps
            // both entries, and the lookup returns the earlier one.
            m_OrderEZSMData[iodrIdx].m_tOrderEZSMData.Add(data);
        }

        /// <summary>
        /// 画像処理実行設定の取得
        /// </summary>
        /// <param name="_printCHData">プリントチャンネル設定</param>
        /// <param name="_nPaperTypeNo">用紙種類No</param>
        /// <returns>処理判断</returns>
        public static uint GetDoImgProcOnEZSM(
            ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings _printCHData,
            uint _nPaperTypeNo)
        {
            // The result stays 0 when the config has no EZSM settings entry and no paper type rule
            // applies.
            uint RetDoImgProcOnEZSM = 0; // ゼロセッティング
            // In remote mode the answer comes from RemotePJP.GetProfileData alone (true gives 1,
            // false gives 0), and neither the config nor the paper type is consulted.
            if (RemotePJP.IsRemotePJPMode() == true)
            {
                if (RemotePJP.GetProfileData == true)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }

            if (m_OrderEZSMData == null)
            {
                m_OrderEZSMData = new List<COrderEZSMData>();
            }

            // 装置設定ファイル 
            EZSM_Settings ezsm_setting;
            // Only the first EZSM settings entry and its first DoImgProcOnEZSM value count, and an
            // entry with no such value counts as 1. For example, a config value of 0 stays 0
            // unless the paper rule below applies.
            if (CCommonConfigXml.configXml.m_VEZSM_Settings.Count > 0)
            {
                ezsm_setting = CCommonConfigXml.configXml.m_VEZSM_Settings[0];
                if (ezsm_setting.m_VDoImgProcOnEZSM.Count > 0)
                {
                    RetDoImgProcOnEZSM = ezsm_setting.m_VDoImgProcOnEZSM[0];
                }
                else
                {
                    RetDoImgProcOnEZSM = 1;
                }
            }

            // プリントチャンネル要素
            ZENROTIX.Controller.Common.XMLACC.Paper_Setting papersetOfPrintCh = _printCHData.m_FPaper_Setting;
            for (int papertypeidx = 0;
                papertypeidx < papersetOfPrintCh.m_VPaper_Type.Count;
                papertypeidx++)
            {
                // The first paper type with a matching number decides, and later ones are never
                // examined. If its first custom machine type name is non-empty, the result becomes
                // 1 regardless of config; otherwise the config value stands. For example, config 0
                // plus a matching type with a non-empty name returns 1.
                if (_nPaperTypeNo == papersetOfPrintCh.m_VPaper_Type[papertypeidx].m_FPaper_Type_No)
                {
                    if (papersetOfPrintCh.m_VPaper_Type[papertypeidx].m_VCustom_MachineTypeName.Count > 0)
                    {
                        if (papersetOfPrintCh.m_VPaper_Type[papertypeidx].m_VCustom_MachineTypeName[0] != string.Empty)
                        {
                            RetDoImgProcOnEZSM = 1;
                        }

                    }
                    break;
                }
            }
            return RetDoImgProcOnEZSM;
        }

        /// <summary>
        /// _OrderGUIDより処理を決定する。
        /// </summary>
        /// <param name="_RetDoImgProcOnEZSM">処理判断</param>
        /// <param name="_OrderGUID">注文ID</param>
        /// <param name="_ePrintStyle">プリントスタイル</param>
        /// <param name="_nPieceID">ピースID</param>
        /// <param name="_nFrameID">フレームNo</param>
        /// <returns>見つかればtrue</returns>
        public static bool GetDoImgProcOnEZSM_OnOrderEZSMData(
                    ref uint _RetDoImgProcOnEZSM,
                    string _OrderGUID,
                    ePrintStyle _ePrintStyle,
                    uint _nPieceID, uint _nFrameID)
        {
            // An empty ID returns false at once. Null is not checked, but it cannot match, since
            // AddOrderEZSMData never stores a null ID.
            if (_OrderGUID == string.Empty)
            {
                return false;
            }
            if (m_OrderEZSMData == null)
            {
                m_OrderEZSMData = new List<COrderEZSMData>();
            }

            // 検索
            List<COrderEZSMData.tORDER_EZSM_DATA> ezsmDl = null;
            for (int iodrIdx = 0; iodrIdx < m_OrderEZSMData.Count; iodrIdx++)
            {
                if (m_OrderEZSMData[iodrIdx].sOrderGUID == _OrderGUID)
                {
                    ezsmDl = m_OrderEZSMData[iodrIdx].m_tOrderEZSMData;
                    break;
                }
            }
            if (ezsmDl != null)
            {
                for (int ezsmIdx = 0; ezsmIdx < ezsmDl.Count; ezsmIdx++)
                {
                    COrderEZSMData.tORDER_EZSM_DATA ezsmData = ezsmDl[ezsmIdx];
                    // All three keys must match, and the first matching entry in insertion order
                    // wins.
                    if (ezsmData.ePrintStyle == _ePrintStyle
                        && ezsmData.nPieceID == _nPieceID
                        && ezsmData.nFrameNo == _nFrameID)
                    {
                        // Only a hit writes the ref value; every false return leaves the caller's
                        // value unchanged.
                        _RetDoImgProcOnEZSM = ezsmData.nDoImgProcOnEZSM;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 注文キャンセル時に呼ばれる・削除
        /// </summary>
        /// <param name="_OrderGUID">注文ID</param>
        public static void RemoveOrderEZSMData(string _OrderGUID)
        {
            // Same empty-string guard as the lookup; with a null ID no order matches and nothing
            // is removed.
            if (_OrderGUID == string.Empty)
            {
                return;
            }
            if (m_OrderEZSMData == null)
            {
                m_OrderEZSMData = new List<COrderEZSMData>();
            }
            for (int iodrIdx = 0; iodrIdx < m_OrderEZSMData.Count; iodrIdx++)
            {

                COrderEZSMData odrEZSMDt = m_OrderEZSMData[iodrIdx];
                if (odrEZSMDt.sOrderGUID == _OrderGUID)
                {
                    // Only the first order with that ID is removed. That is the only one, because
                    // AddOrderEZSMData reuses an existing order rather than adding a second.
                    m_OrderEZSMData.RemoveAt(iodrIdx);
                    break;
                }
            }

        }

        /// <summary>
        /// Finds the first printer profile whose first IP address equals IPAddress and reports
        /// whether its CMS setting for the paper type is 0 or 2. If no profile has that address,
        /// the answer is false. Both outcomes are logged to outimagelog.
        /// </summary>
        public static bool GetUsePrinterProfile(string IPAddress, Paper_Info PaperInfo)
        {
            int vIdx;
            int iRetCode = 0;
            bool bRet = false;
            List<PrinterProfileSetting_Info> printerprofileSettingInfo = new List<PrinterProfileSetting_Info>();
            printerprofileSettingInfo = CCommonPRINTERPROFILEINFOxml.printerProfileXml.m_VPrinterProfileSetting_Info;

            for (vIdx = 0; vIdx < printerprofileSettingInfo.Count; vIdx++)
            {
                // Index 0 of the IP list is read without a count check, so each profile needs at
                // least one IP entry.
                if (printerprofileSettingInfo[vIdx].m_VIPAddress[iRetCode] == IPAddress)
                {
                    // Paper type 0 uses the first CMS setting entry, guarded by a count check,
                    // instead of searching by paper type number.
                    if (PaperInfo.m_FPaperType == 0)
                    {
                        if ((0 < printerprofileSettingInfo[vIdx].m_VQSSPaperTypeCMSSetting_Info.Count) &&
                            ((printerprofileSettingInfo[vIdx].m_VQSSPaperTypeCMSSetting_Info[0].m_VQSSPaperTypeCMSSetting[0] == 0) ||
                             (printerprofileSettingInfo[vIdx].m_VQSSPaperTypeCMSSetting_Info[0].m_VQSSPaperTypeCMSSetting[0] == 2)))
                        {
                            bRet = true;
                        }
                        break;
                    }
                    else
                    {
                        // For other paper types, the first entry whose first paper type number
                        // matches decides, and with no match the result stays false. Example:
                        // paper type 5 with an entry of (5, setting 2) gives true, while (5,
                        // setting 1) gives false.
                        for (int num = 0; num < printerprofileSettingInfo[vIdx].m_VQSSPaperTypeCMSSetting_Info.Count; num++)
                        {
                            if (printerprofileSettingInfo[vIdx].m_VQSSPaperTypeCMSSetting_Info[num].m_VQSSPaperType_Num[0] == PaperInfo.m_FPaperType)
                            {
                                if ((printerprofileSettingInfo[vIdx].m_VQSSPaperTypeCMSSetting_Info[num].m_VQSSPaperTypeCMSSetting[iRetCode] == 0) ||
                                    (printerprofileSettingInfo[vIdx].m_VQSSPaperTypeCMSSetting_Info[num].m_VQSSPaperTypeCMSSetting[iRetCode] == 2))
                                {
                                    bRet = true;
                                }
                                break;
                            }
                        }
                    }
                    // The first profile with a matching IP ends the search whether or not a paper
                    // type matched, so later profiles with the same IP are ignored.
                    break;
                }
            }
            CCommonLog.outimagelog.LogToMemory(ZENROTIX.COMMON.LOG.LogData.eLogLevel.TIS_FUNC_DETAIL, String.Format("[EZC KIDS]  GetUsePrinterProfile  UseProfile : {0}, IPAddress : {1}", bRet, IPAddress));
            return bRet;
        }
    }
}
