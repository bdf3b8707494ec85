/*
 * Helpers for the operation screen. An instance method trims a string to a byte budget for
 * display. The static methods copy print-channel settings, order info and piece info into reorder
 * and first-order setting structs passed by ref. SetReorderSettings and SetFirstOrderSettings
 * return true on success. On any exception they log the message and stack trace to the operation
 * log and return false, and the struct keeps whatever fields were already written.
 * SetFirstOrderSettings calls IsLabelPrintOK, which reads the media-out services held by the
 * shared config XML object, so that object must already be loaded.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.OperationScreen
{
    /// <summary>
    /// 画面部品の拡張を行います。
    /// </summary>
    /// 
    public class CommonFunction
    {
        /// <summary>
        /// Desc : 指定したバイト数を超えた場合は文字を切り落として返すメソッド
        /// </summary>
        /// <param name="s">調査したい文字列</param>
        /// <param name="maxLength">表示したい文字列の最大バイト数</param>
        /// <returns>表示用文字列</returns>
        public string getDispString(string s, int maxLength)
        {
            // 全体のバイト数を得る
            byte[] byteStr = System.Text.Encoding.Default.GetBytes(s);

            // バッファ内で収まっていたらそのまま返す
            if (byteStr.Length <= maxLength)
                return s;

            // バッファを超えた場合はその場所まで文字列を切る
            int strByte = 0;
            // Reached only when the whole string is longer than maxLength under Encoding.Default.
            // From here each character is costed one at a time as 1 or 2 units.
            StringBuilder retStr = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                byte[] buf = new byte[16];
                // Each char is encoded alone into UTF-8 in a 16-byte scratch buffer only to learn
                // whether it takes one byte. The UTF-8 length itself is never added to the count.
                int nSize = Encoding.UTF8.GetBytes(s, i, 1, buf, 0);

                // A one-byte char counts 1 and every other char counts 2, even when UTF-8 needs 3
                // bytes. Example with maxLength 5 and "ab漢字c": a gives 1, b gives 2, 漢 gives 4 and
                // 字 gives 6, which is over 5, so the result is "ab漢".
                if (nSize == 1)
                {
                    // 半角 1バイト
                    strByte++;
                }
                else
                {
                    // 全角 2バイト
                    strByte += 2;
                }

                // 全体のバイト数が超えたならbreakする
                if (strByte > (maxLength))
                {
                    // Stops at the first char that would overflow, so a later one-byte char is not
                    // added even if it would still fit.
                    break;
                }
                else

                {
                    retStr.Append(s[i]);
                }
            }


            // retStr.valueを返す
            return retStr.ToString();
        }

        // COMMANDにリオーダー設定情報をセットして返信する
        public static bool SetReorderSettings(ref T_REORDER_REGIST_SETTINGS ReorderSettings, PrintCH_Settings pchData, Order_Info OrderInfo,
            List<Piece_Info> pieceInfoData, bool bIsCannelChange)
        {
            // The struct is written in place through ref, so fields assigned before an exception
            // stay assigned when false is returned.
            try
            {
                // 出力CH
                ReorderSettings.nPrintChNo = pchData.m_FPrintChNo;

                // プリント設定
                ReorderSettings.bPrint = (1 == pchData.m_FPrint_Setting.m_FOutPrintSw ? true : false);
                // Each _Org copy is taken right after its current value is set, so it holds the
                // state derived from the channel settings.
                ReorderSettings.bPrint_Org = ReorderSettings.bPrint;
                // Print repeat is always reset to off and 0 here, while index repeat is taken from
                // the channel's index settings.
                ReorderSettings.bPrintRept = false;
                ReorderSettings.nPrintRept = 0;

                // インデックス設定
                ReorderSettings.bIndex = (1 == pchData.m_FIndex_Print_Setting.m_FOutIndexSw ? true : false);
                ReorderSettings.bIndex_Org = ReorderSettings.bIndex;
                ReorderSettings.nIndexRept = pchData.m_FIndex_Print_Setting.m_FOutIndexCount;

                // メディア出力設定
                ReorderSettings.bMedia = (1 == pchData.m_FOutput_Media_Setting.m_FOutMediaSw ? true : false);
                ReorderSettings.bMedia_Org = ReorderSettings.bMedia;
                // strServiceName is assigned only when the channel lists at least one service;
                // otherwise the struct keeps its earlier value.
                if (0 < pchData.m_FOutput_Media_Setting.m_VOutMediaServiceName.Count)
                {
                    ReorderSettings.strServiceName = pchData.m_FOutput_Media_Setting.m_VOutMediaServiceName[0];
                }

                // With no channel change, the media repeat, done count and launch flag come from
                // the order's first media-out entry. Each list is checked separately, so an empty
                // list leaves only that field untouched.
                if (!bIsCannelChange)
                {
                    if (0 < OrderInfo.m_VMediaOut_Info.Count)
                    {
                        if (0 < OrderInfo.m_VMediaOut_Info[0].m_VOutMediaRept.Count)
                        {
                            ReorderSettings.nMediaRept = OrderInfo.m_VMediaOut_Info[0].m_VOutMediaRept[0];
                            ReorderSettings.nMediaRept_Org = ReorderSettings.nMediaRept;
                        }

                        // EF17からのMediaReptDoneを追加
                        if (0 < OrderInfo.m_VMediaOut_Info[0].m_VOutMediaReptDone.Count)
                        {
                            ReorderSettings.nMediaReptDone = OrderInfo.m_VMediaOut_Info[0].m_VOutMediaReptDone[0];
                        }

                        if (0 < OrderInfo.m_VMediaOut_Info[0].m_VOutMeidaLaunch.Count)
                        {
                            ReorderSettings.bMediaLaunch = (1 == OrderInfo.m_VMediaOut_Info[0].m_VOutMeidaLaunch[0] ? true : false);
                        }
                    }
                }
                else if (ReorderSettings.bMedia)
                {
                    // On a channel change with media enabled, the repeat count already in the
                    // struct is kept and recorded as the original, and launch is forced on.
                    ReorderSettings.nMediaRept_Org = ReorderSettings.nMediaRept;
                    ReorderSettings.bMediaLaunch = true;
                    // ReorderSettings.nMediaReptDoneはUNSIGNED型だから0より小さい時はないから
                    if (0 < ReorderSettings.nMediaReptDone)
                    {
                        // A nonzero done count is set equal to the current repeat count, while
                        // zero stays zero.
                        ReorderSettings.nMediaReptDone = ReorderSettings.nMediaRept;
                    }
                }

                // ラベル設定
                if (ReorderSettings.bMedia)
                {
                    // Label settings apply only when media output is on. Otherwise bLabel is
                    // cleared and nLabelRept keeps its earlier value.
                    ReorderSettings.bLabel = (1 == pchData.m_FOutput_Media_Setting.m_FLabelIndexSw ? true : false);
                    ReorderSettings.nLabelRept = pchData.m_FOutput_Media_Setting.m_FLabelIndexCount;
                }
                else
                {
                    ReorderSettings.bLabel = false;
                }
                ReorderSettings.bLabel_Org = ReorderSettings.bLabel;

                // 価格票追加
                if (0 < pchData.m_VPricingSheetPrintSetting.Count)
                {
                    // Only the original price-sheet flag is set here, from the first pricing sheet
                    // entry. With no entries it is left as it was.
                    ReorderSettings.bPriceSheet_Org = (1 == pchData.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw ? true : false);
                }

                // 処理緩和の再出力設定追加
                if (pieceInfoData != null)
                {
                    // Only the first piece decides the judge mode, and values outside 0 to 3 leave
                    // JudgeMode unchanged. An empty list throws here and ends in the catch below,
                    // which returns false.
                    switch (pieceInfoData[0].m_FJudgeMode)
                    {
                        case 0:
                            ReorderSettings.JudgeMode = eAcquireItemJudgeMode.ASAP;
                            break;
                        case 1:
                            ReorderSettings.JudgeMode = eAcquireItemJudgeMode.WideMargin;
                            break;
                        case 2:
                            ReorderSettings.JudgeMode = eAcquireItemJudgeMode.ManyPrintsPriority;
                            break;
                        case 3:
                            ReorderSettings.JudgeMode = eAcquireItemJudgeMode.MinimalMarginPriority;
                            break;
                    }
                }

                // OC優先度機能
                switch (pchData.m_FPrint_Setting.m_FOcPriorityType)
                {
                    // Maps priority types 0 to 4 onto eReorderPriority. Any other value leaves
                    // Priority as it was.
                    case 0:
                        ReorderSettings.Priority = eReorderPriority.NO_SETTING;
                        break;
                    case 1:
                        ReorderSettings.Priority = eReorderPriority.OC_PRIORITY;
                        break;
                    case 2:
                        ReorderSettings.Priority = eReorderPriority.PRINT_SETTING_PRIORITY;
                        break;
                    case 3:
                        ReorderSettings.Priority = eReorderPriority.MEDIA_OUT_PRIORITY;
                        break;
                    case 4:
                        ReorderSettings.Priority = eReorderPriority.SALES_SCAN_PRIORITY;
                        break;
                    default:
                        break;
                }

                return true;

            }
            catch (Exception ex)
            {
                // エラーログ出力
                CCommonLog.opeLog.LogToMemory(eLogKind.ExceptionLog, "[REORDER] GetReorderSettings()");
                CCommonLog.opeLog.LogToMemory(eLogKind.ExceptionLog, "MESSAGE : " + ex.Message);
                CCommonLog.opeLog.LogToMemory(eLogKind.ExceptionLog, "TARACE  : " + ex.StackTrace);

                // false tells the caller the struct may be only partly filled.
                return false;
            }
        }

        // FirstOrderにリオーダー設定情報をセットして返信する
        public static bool SetFirstOrderSettings(ref T_REORDER_FIRST_ORDER_SETTINGS FirstOrderSettings, PrintCH_Settings pchData)
        {
            // Unlike SetReorderSettings, this takes no order or piece data. Every field comes from
            // the channel settings or the RunningMode helpers.
            try
            {
                // 出力CH
                FirstOrderSettings.PrintChNo = pchData.m_FPrintChNo;

                FirstOrderSettings.IsMediaOut = (1 == pchData.m_FOutput_Media_Setting.m_FOutMediaSw ? true : false);

                FirstOrderSettings.IsDuplexPrinting = RunningMode.IsDuplexPrinting(ref pchData);

                // 入力メディアのCHSID
                FirstOrderSettings.InputMediaCHSID = pchData.m_FInput_Media_Type.m_FInput_Media_CHSID;

                // Check if PDF or JPEG
                FirstOrderSettings.IsPDFOrder = RunningMode.IsPDFOrder(pchData);

                // サービス名
                FirstOrderSettings.ServiceName = string.Empty;
                // ServiceName is cleared first, so a channel without services never carries an
                // earlier name.
                if (0 < pchData.m_FOutput_Media_Setting.m_VOutMediaServiceName.Count)
                {
                    FirstOrderSettings.ServiceName = pchData.m_FOutput_Media_Setting.m_VOutMediaServiceName[0];
                }

                // MediaServiceNameからCategoryが-じゃないか確認（ラベルやインデックスは出さないので）
                FirstOrderSettings.IsLabelIndexPrint = false;
                // Label and index printing is checked only when a service name exists. With no
                // name it stays false without reading the config.
                if (string.Empty != FirstOrderSettings.ServiceName)
                {
                    FirstOrderSettings.IsLabelIndexPrint = IsLabelPrintOK(FirstOrderSettings.ServiceName);
                }

                // Seeing if a commercial order, get the item "IsCommercialOrder" added.
                FirstOrderSettings.IsCommercialOrder = RunningMode.IsCommercialPrinter(ref pchData);

                return true;

            }
            catch (Exception ex)
            {
                // エラーログ出力
                CCommonLog.opeLog.LogToMemory(eLogKind.ExceptionLog, "[REORDER] SetFirstOrderSettings()");
                CCommonLog.opeLog.LogToMemory(eLogKind.ExceptionLog, "MESSAGE : " + ex.Message);
                CCommonLog.opeLog.LogToMemory(eLogKind.ExceptionLog, "TARACE  : " + ex.StackTrace);

                return false;
            }
        }        

        // ラベルインデックスのカテゴリが合致するかを検索
        public static bool IsLabelPrintOK(string serviceName)
        {
            // Example: a matching service whose index sections are "A" and "B" gives true, while
            // "A" and "-" gives false. A matching service with no index entries leaves the result
            // unchanged, which is false if nothing matched before it.
            bool bSame = false;
            int n;

            // 同一のサービスネームを探す
            foreach (MediaOutService targetService in CCommonMediaOutConfigXml.MediaOutConfigXml.m_VMediaOutService)
            {
                // The outer loop does not stop on a match, so when names repeat, the last matching
                // service that has index entries decides the result.
                if (targetService.m_FName == serviceName)
                {
                    // 同一のサービスネームを見つけたらそのカテゴリが"-"じゃなかったら
                    for (n = 0; n < targetService.m_VIndexInfo.Count; n++)
                    {
                        // カテゴリが'-'じゃなかったらtrueを返す
                        if ("-" != targetService.m_VIndexInfo[n].m_FIndexInfoSec)
                        {
                            bSame = true;
                        }
                        else
                        {
                            bSame = false;
                            // The first "-" decides false for this service; true needs every one
                            // of its entries to differ from "-".
                            break;
                        }
                    }
                }
            }

            return bSame;
        }
    }
}
