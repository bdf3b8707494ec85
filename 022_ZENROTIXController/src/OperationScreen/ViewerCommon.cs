/*
 * Holds fixed keys and numbers for the viewer screens as read-only static properties, plus helpers
 * that use them. AddAt makes sure a string begins with the "@" marker. The two CmbBox_Load
 * overloads clear a WinForms ComboBox and refill it from a string array. They skip exact
 * duplicates and the "COUNT" entry, then set the shown text to the first array element. The
 * three-argument overload also drops later items whose parallel code was already used.
 */
using System;

namespace ZENROTIX.Controller.OperationScreen
{
    /// <summary>
    /// Viewer 共同定義クラス
    /// 2010/10/08 Modify Viewer 改修（作業完了機能の追加）対応
    /// </summary>
    public class ViewerCommon
    {
        /// <summary>
        ///ペーパー枚数取得位置への文字 
        ///</summary>
        public static string DisplaySoftStr
        {
            // AddAt uses this marker to decide whether a string still needs the prefix.
            get { return "@"; }
        }

        /// <summary>
        /// 仕様追加対応
        /// 2014/12/10 SIZE
        /// 2015/02/07 finename追加
        /// </summary>
        public static string SimOrderID
        {
            get { return "SimOrder"; }
        }
        public static int SimPrinteUnitNo
        {
            get { return -1; }
        }
        public static string TestDeviceStr
        {
            get { return "TestDevice"; }
        }
        public static string MachineTypeStr
        {
            get { return "MachineType"; }
        }
        public static string PaperTypeStr
        {
            get { return "Paper"; }
        }
        /// <summary>
        /// Both CmbBox_Load overloads leave out any array entry equal to this value.
        /// </summary>
        private static string ExcptStr
        {
            get { return "COUNT"; }
        }
        public static string MediaTypeStr
        {
            get { return "Media"; }
        }
        public static string finenameStr
        {
            get { return "finename"; }
        }
        /// <summary>
        /// 2012/04/23 Page_Displayのリストの高さ取得位置 
        /// </summary>
        public static int Size
        {
            get { return 100; }
        }

        

        /// <summary>
        /// 取得オーダID、CO色出力用
        /// 運用メデイア取得位置への文字。
        /// </summary>
        public static string AddAt(string OrgStr)
        {

            // IndexOf is 0 only when the marker is already at the start, so "@A1" comes back
            // unchanged, while "A1" and "A@1" become "@A1" and "@A@1". A null OrgStr throws here.
            int iRet = OrgStr.IndexOf(DisplaySoftStr);
            if (iRet == 0)
            {
                return OrgStr;
            }
            return DisplaySoftStr + OrgStr;
        }

        /// <summary>viewer部品コントロールロード
        /// C - cboMediaTypeID - ComboBox
        /// P - cboMediaTypeID
        /// H - cboMediaTypeID
        /// </summary>
        /// <param name="CmbCtrl">Perameter 1.コントロール名</param>
        /// <param name="ItemStr">Parameter 2.調整部品コード</param>
        public static void CmbBox_Load(System.Windows.Forms.ComboBox CmbCtrl, string[] ItemStr)
        {
            // Clearing first means each call replaces the list rather than adding to earlier
            // contents.
            CmbCtrl.Items.Clear();
            int i = 0;
            int nret = 0;
            
            for (i = 0; i < ItemStr.Length; i++)
            {
                // Items.IndexOf finds only equal entries, so {"A","COUNT","A","B"} loads as A, B.
                // The text set afterwards is still ItemStr[0], whatever that value is.
                nret = CmbCtrl.Items.IndexOf(ItemStr[i]);
                if (nret == -1 && !ItemStr[i].Equals(ExcptStr))
                {
                    CmbCtrl.Items.Add(ItemStr[i]);
                }

            }
            //初期値をセット
            if (CmbCtrl.Items.Count != 0)
                CmbCtrl.Text = ItemStr[0];
        }
        /// <summary>viewer部品コントロールロード
        /// onlyOutDevice対応
        /// M - cboMaterialID - ComboBox       
        /// </summary>
        /// <param name="CmbCtrl">Perameter 1.コントロール名</param>
        /// <param name="ItemStr">Parameter 2.名称</param>
        /// <param name="CheckStr">Parameter 2.調整部品コード</param>
        public static void CmbBox_Load(System.Windows.Forms.ComboBox CmbCtrl, string[] ItemStr, string[] CheckStr)
        {
            CmbCtrl.Items.Clear();
            int i = 0;
            int nret = 0;
            int nchecret = 0;
            // This combo is never shown; its Items list only records which codes from CheckStr
            // have already been used.
            System.Windows.Forms.ComboBox Wk_CmbCtrl = new System.Windows.Forms.ComboBox();

            for (i = 0; i < ItemStr.Length; i++)
            {
                nret = CmbCtrl.Items.IndexOf(ItemStr[i]);
                if (nret == -1 && !ItemStr[i].Equals(ExcptStr))
                {
                    // Codes are matched to names by position. Take ItemStr {"X","Y","Z"} and
                    // CheckStr {"c1","c1"}. X is added and c1 is recorded. Y is skipped because c1
                    // is already recorded. Z is added without a check, since index 2 has no code.
                    if (i < CheckStr.Length)
                    {
                        nchecret = Wk_CmbCtrl.Items.IndexOf(CheckStr[i]);
                        if (nchecret == -1)
                        {
                            CmbCtrl.Items.Add(ItemStr[i]);
                            Wk_CmbCtrl.Items.Add(CheckStr[i]);
                        }
                    }
                    else
                    {
                        CmbCtrl.Items.Add(ItemStr[i]);
                    }
                }
            }
            //初期値をセット
            if (CmbCtrl.Items.Count != 0)
                CmbCtrl.Text = ItemStr[0];
            // The temporary combo's reference is dropped before returning, and it is never added
            // to any form.
            Wk_CmbCtrl = null;
        }

        /// <summary>
        /// ビューア出力枚数列挙型
        /// </summary>
        public enum ePrintNum
        {
            /// <summary/>
            PrintNumTotal = 24,

            /// <summary/>
            PrintNumC = 12,

            /// <summary/>
            PrintNumP = 6,

            /// <summary/>
            PrintNumH = 6,

            /// <summary/>
            IndexPrintNum = 2,

            /// <summary/>
            MediaOutNum = 1,
        }
    }
}
