/*
 * Holds one job entry of a spool: the source image name and path, timestamps as text and as a
 * DateTime, and marking text lines. Implementing IComparable lets a list of jobs be sorted by
 * image date, oldest first, with the file name breaking ties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace BrabeNix.Common.XML
{
    /// <summary>
    /// DPOFファイルのスプール情報(JOB)
    /// </summary>
    public class AutPrintMrkInfoJOB : IComparable
    {
        /// <summary>
        /// ソース画像ファイル名
        /// </summary>
        public string IMG_SRC_Original;
        /// <summary>
        /// ソース画像ファイル名(フルパス)
        /// </summary>
        public string IMG_SRC_FullPath;
        /// <summary>
        /// ソースファイルの最終更新日時(String)
        /// </summary>
        public string CVP1;
        /// <summary>
        /// 画像データ内の日時データ
        /// </summary>
        public string IMG_DTM_Orignal;
        /// <summary>
        /// 画像データ内の日時データ(Datetime型)
        /// </summary>
        public DateTime IMG_DTM_DateTime;
        /// <summary>
        /// プリントマーキング文字列
        /// </summary>
        public List<string> JOB_TEXT;

        public AutPrintMrkInfoJOB()
        {
            JOB_TEXT = new List<string>();
            // The timestamp strings start empty rather than null, while IMG_DTM_DateTime keeps
            // DateTime.MinValue until it is set.
            this.CVP1 = "";
            this.IMG_DTM_Orignal = "";
        }

        /// <summary>
        /// 比較メソッド
        /// </summary>
        /// <param name="obj">比較先のオブジェクト</param>
        public int CompareTo(object obj)
        {
            AutPrintMrkInfoJOB IOrignal = this;
            // The cast throws InvalidCastException if obj is of another type.
            AutPrintMrkInfoJOB ICompared = (AutPrintMrkInfoJOB)obj;

            //  対象ファイルの日付(IMG_DTM_?)
            if (IOrignal.IMG_DTM_DateTime == ICompared.IMG_DTM_DateTime)
            {
                //  日付がまったく同じだった場合にはファイル名で
                return Path.GetFileName(IOrignal.IMG_SRC_FullPath).CompareTo(Path.GetFileName(ICompared.IMG_SRC_FullPath));
            }
            else
            {
                // Equal dates were handled above, so >= acts as >. For example, 10:00 compared
                // with 09:00 returns 1, placing this job after the other.
                return (IOrignal.IMG_DTM_DateTime >= ICompared.IMG_DTM_DateTime ? 1 : -1);
            }
        }
    }
}
