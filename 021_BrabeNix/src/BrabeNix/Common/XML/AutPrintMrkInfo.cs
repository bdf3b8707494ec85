/*
 * Loads a DPOF AUTPRINT.MRK print-order file as Shift_JIS text, keeps its header lines and one
 * text block per [JOB], and writes an edited copy for one order. readAutPrintMrk must run first,
 * because it fills mAutPrintMrkInfoHDR and mAutPrintMrkInfoJOBList, which every other method reads
 * or changes. Sort and Rename can then reorder the jobs and copy their images to sequential names
 * in a temporary folder, and setPCHNo changes the PRT PCH count. outputDPOF writes the result into
 * a p-prefixed folder and moves it to an o-prefixed name, which ChangeFolderNameOtoE can later
 * change to an e-prefixed one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace BrabeNix.Common.XML
{
    public class AutPrintMrkInfo
    {
        /// <summary>
        /// AUTPRINT.MRKのパスです。
        /// </summary>
        private string AutPrintMrkPath;
        private string AutPrintMrkFolderPath;
        private string[] AutPrintMrk_Original;

        /// <summary>
        /// AutPrintMrkInfoHDRのオブジェクトです
        /// </summary>
        public AutPrintMrkInfoHDR mAutPrintMrkInfoHDR;

        /// <summary>
        /// AutPrintMrkJOBListのオブジェクトです。
        /// </summary>
        public List<AutPrintMrkInfoJOB> mAutPrintMrkInfoJOBList;

        public AutPrintMrkInfo()
        {
            mAutPrintMrkInfoHDR = new AutPrintMrkInfoHDR();
            mAutPrintMrkInfoJOBList = new List<AutPrintMrkInfoJOB>();
        }

        public void readAutPrintMrk(string srcDPOFFolder)
        {
            CCommonLog.logger.Info(String.Format("AUTPRINT.MRKを読み込む : {0}", srcDPOFFolder));

            AutPrintMrkPath = Path.Combine(srcDPOFFolder, @"MISC\AUTPRINT.MRK");
            AutPrintMrkFolderPath = Path.Combine(srcDPOFFolder, @"MISC");
            // Root that every image path must stay inside; an empty source folder means the
            // current directory.
            string srcRootFullPath = Path.GetFullPath(string.IsNullOrEmpty(srcDPOFFolder) ? "." : srcDPOFFolder);
            System.Text.Encoding enc = System.Text.Encoding.GetEncoding("shift_jis");
            // Throws if the file is missing or unreadable, and nothing here catches it, so the
            // exception reaches the caller.
            AutPrintMrk_Original = System.IO.File.ReadAllLines(AutPrintMrkPath, enc);

            // Stays 0 until the first [JOB] line, then 1. Lines before it become header text, each
            // [JOB] line opens a new job, and every other later line goes to the newest job. The
            // lists are not cleared, so a second call appends to them.
            int iSwitch = 0;
            foreach (string str in AutPrintMrk_Original)
            {
                if (iSwitch == 0)
                {
                    if (str.StartsWith("[JOB]"))
                    {
                        this.mAutPrintMrkInfoJOBList.Add(new AutPrintMrkInfoJOB());
                        this.mAutPrintMrkInfoJOBList[this.mAutPrintMrkInfoJOBList.Count - 1].JOB_TEXT.Add(str);
                        iSwitch = 1;
                    }
                    else
                    {
                        this.mAutPrintMrkInfoHDR.HDR_TEXT.Add(str);
                    }
                }
                else
                {
                    if (str.StartsWith("[JOB]"))
                    {
                        this.mAutPrintMrkInfoJOBList.Add(new AutPrintMrkInfoJOB());
                        this.mAutPrintMrkInfoJOBList[this.mAutPrintMrkInfoJOBList.Count - 1].JOB_TEXT.Add(str);
                    }
                    else
                    {
                        this.mAutPrintMrkInfoJOBList[this.mAutPrintMrkInfoJOBList.Count - 1].JOB_TEXT.Add(str);
                    }
                }
            }

            foreach (string str in mAutPrintMrkInfoHDR.HDR_TEXT)
            {
                if (str.StartsWith("PRT PCH"))
                {
                    // "PRT PCH = " is 10 characters, so Substring(10) is the number: "PRT PCH = 3"
                    // gives 3. A value that is not a number throws.
                    mAutPrintMrkInfoHDR.PRT_PCH = int.Parse(str.Substring(10));
                }
            }

            foreach (AutPrintMrkInfoJOB mJOB in mAutPrintMrkInfoJOBList)
            {
                mJOB.IMG_DTM_DateTime = DateTime.MaxValue;

                foreach (string str in mJOB.JOB_TEXT)
                {
                    if (str.StartsWith("<IMG SRC = "))
                    {
                        // Skips "<IMG SRC = " (11 characters) plus the opening quote, then
                        // RemoveAtLast cuts the closing quote and '>': <IMG SRC = "../DCIM/A.JPG">
                        // gives ../DCIM/A.JPG.
                        string wk = str.Substring(12);
                        mJOB.IMG_SRC_Original = RemoveAtLast(wk, "\">");
                        try
                        {
                            string imgFullPath = Path.GetFullPath(Path.Combine(AutPrintMrkFolderPath, mJOB.IMG_SRC_Original));
                            // A path that resolves outside the DPOF root is treated like a path
                            // that GetFullPath cannot handle.
                            if (!IsUnderFolder(imgFullPath, srcRootFullPath))
                            {
                                throw new ArgumentException("IMG SRC is outside the DPOF folder.");
                            }
                            mJOB.IMG_SRC_FullPath = imgFullPath;
                        }
                        catch (Exception)
                        {
                            // Fallback: the path is built with a plain placeholder name and
                            // '??.jpg' is put in afterwards, so the job points at no real image
                            // file.
                            mJOB.IMG_SRC_FullPath = Path.GetFullPath(Path.Combine(AutPrintMrkFolderPath, "aaaaaa.jpg"));
                            mJOB.IMG_SRC_FullPath = mJOB.IMG_SRC_FullPath.Replace("aaaaaa.jpg", "??.jpg");
                        }
                    }
                    else if (str.StartsWith("PRT CVP1 = "))
                    {
                        mJOB.CVP1 = str;
                    }
                    else if (str.StartsWith("IMG DTM = "))
                    {
                        // "IMG DTM = " is 10 characters. Fields are read at fixed offsets (year
                        // 0-3, month 5-6, day 8-9, hour 11-12, minute 14-15, second 17-18), so the
                        // separators at 4, 7, 10, 13 and 16 can be any character. A shorter or
                        // non-numeric value throws.
                        mJOB.IMG_DTM_Orignal = str.Substring(10);
                        int tmpYear = int.Parse(mJOB.IMG_DTM_Orignal.Substring(0, 4));
                        int tmpMonth = int.Parse(mJOB.IMG_DTM_Orignal.Substring(5, 2));
                        int tmpDay = int.Parse(mJOB.IMG_DTM_Orignal.Substring(8, 2));
                        int tmpHour = int.Parse(mJOB.IMG_DTM_Orignal.Substring(11, 2));
                        int tmpMinute = int.Parse(mJOB.IMG_DTM_Orignal.Substring(14, 2));
                        int tmpSecond = int.Parse(mJOB.IMG_DTM_Orignal.Substring(17, 2));
                        mJOB.IMG_DTM_DateTime = new DateTime(tmpYear, tmpMonth, tmpDay, tmpHour, tmpMinute, tmpSecond);
                    }
                }
            }
        }

        private string RemoveAtLast(string self, string value)
        {
            // Removes only the last occurrence of value; earlier ones stay.
            return self.Remove(self.LastIndexOf(value), value.Length);
        }

        private static bool IsUnderFolder(string fullPath, string folderFullPath)
        {
            // The trailing separator keeps a sibling with a longer name from matching:
            // C:\a\b\x.jpg is under C:\a\b, but C:\a\bc\x.jpg is not. Case is ignored.
            string root = folderFullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// pchのページ数を再設定します。
        /// </summary>
        /// <param name="pPCHNo"></param>
        public void setPCHNo(int pPCHNo)
        {
            this.mAutPrintMrkInfoHDR.PRT_PCH = pPCHNo;
        }

        /// <summary>
        /// 注文番号を変更したDPOF出力先を上書きして出力
        /// </summary>
        /// <param name="mTargetDPOF"></param>
        /// <param name="selectedOrderItem"></param>
        public string outputDPOF(TargetDPOF mTargetDPOF, OrderItem selectedOrderItem)
        {
            return(this.outputDPOF(mTargetDPOF.OutputFolder, selectedOrderItem.orderNumber));
        }

        public string outputDPOF(string pOutputFolder, string pOrderNumber)
        {
            // The first character of the order number is replaced: order A0001 is written into
            // p0001 and ends as o0001.
            string WritingPath = Path.Combine(pOutputFolder, "p" + pOrderNumber.Substring(1));
            string DistPath = Path.Combine(pOutputFolder, "o" + pOrderNumber.Substring(1));

            // 再プリントの場合は、上書きを行わない
            if (Directory.Exists(DistPath))
            {
                return (DistPath);
            }

            if (!Directory.Exists(WritingPath))
            {
                Directory.CreateDirectory(WritingPath);
            }



            // 1. フォルダを変更する。
            string outputFile = Path.Combine(WritingPath, @"MISC\AUTPRINT.MRK");
            if (!Directory.Exists(Path.GetDirectoryName(outputFile)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(outputFile));
            }
            System.Text.Encoding enc = System.Text.Encoding.GetEncoding("shift_jis");
            System.IO.StreamWriter sw = new System.IO.StreamWriter(outputFile, false, enc);

            // Becomes true once a PRT PCH line has been rewritten, so the VUQ RGN = END branch
            // adds PRT PCH and IMG SDR only when no PRT PCH line came before it.
            bool m_NonExistHder = false;
            foreach (string str in this.mAutPrintMrkInfoHDR.HDR_TEXT)
            {
                if (str.StartsWith("PRT PCH = "))
                {
                    sw.WriteLine(String.Format("PRT PCH = {0}", this.mAutPrintMrkInfoHDR.PRT_PCH));
                    // IMG SDR takes the folder of the first job's image, so the job list must not
                    // be empty; the job lines below carry only file names.
                    sw.WriteLine("IMG SDR = \"" + Path.GetDirectoryName(this.mAutPrintMrkInfoJOBList[0].IMG_SRC_FullPath) + "\"");
                    m_NonExistHder = true;
                }
                else if(str.StartsWith("VUQ RGN = END") && (false == m_NonExistHder))
                {
                    sw.WriteLine(String.Format("PRT PCH = {0}", this.mAutPrintMrkInfoHDR.PRT_PCH));
                    sw.WriteLine("IMG SDR = \"" + Path.GetDirectoryName(this.mAutPrintMrkInfoJOBList[0].IMG_SRC_FullPath) + "\"");
                    sw.WriteLine(str);
                }
                else
                {
                    sw.WriteLine(str);
                }
            }
            int JobCount = 1;
            foreach (AutPrintMrkInfoJOB mjob in this.mAutPrintMrkInfoJOBList)
            {
                foreach (string str in mjob.JOB_TEXT)
                {
                    if (str.StartsWith("<IMG SRC = "))
                    {
                        // Only the file name is written, because its folder is given once by IMG
                        // SDR in the header.
                        sw.WriteLine(String.Format("<IMG SRC = \"{0}\">", Path.GetFileName(mjob.IMG_SRC_FullPath)));
                    }
                    else if (str.StartsWith("PRT CVP1 = "))
                    {
                        sw.WriteLine(mjob.CVP1);
                    }
                    else if (str.StartsWith("PRT PID = "))
                    {
                        // PRT PID is renumbered 1, 2, 3 and onward in output order across all
                        // jobs, whatever values the source held.
                        sw.WriteLine(String.Format("PRT PID = {0}", JobCount));
                        JobCount++;
                    }
                    else
                    {
                        sw.WriteLine(str);
                    }
                }
            }
            sw.Close();

            // 2. フォルダ名を変更する。
            CCommonLog.logger.Info(String.Format("フォルダーをリネームする : {0} : {1}", WritingPath, DistPath));
            // The folder gets its o-prefixed name only after the file is complete and closed.
            Directory.Move(WritingPath, DistPath);

            return DistPath;
        }

        public void ChangeFolderNameOtoE(string DpofPath)
        {
            string strParentPath = Directory.GetParent(DpofPath).FullName;
            string strfolderName = Path.GetFileName(DpofPath);
            // Keeps the same parent and replaces the first character of the folder name, so o0001
            // becomes e0001. Directory.Move throws if that name already exists.
            string distPath = Path.Combine(strParentPath, "e" + strfolderName.Substring(1));
            Directory.Move(DpofPath, distPath);
        }

        public void Rename(string tempFolder)
        {
            CCommonLog.logger.Info(String.Format("リネームを行う : {0}", tempFolder));

            // A random subfolder name, so each call copies into a new folder.
            string tmpPath = Path.Combine(tempFolder, Path.GetRandomFileName());
            Directory.CreateDirectory(tmpPath);

            int iCount = 1;
            foreach (AutPrintMrkInfoJOB mjob in this.mAutPrintMrkInfoJOBList)
            {
                string fileExt = Path.GetExtension(mjob.IMG_SRC_FullPath);
                string newFileName;
                // The number width follows the job count: 12 jobs give 01.jpg to 12.jpg for .jpg
                // sources, and above 99999 jobs the width stays at five digits.
                if (this.mAutPrintMrkInfoJOBList.Count <= 9)
                {
                    newFileName = String.Format("{0:0}{1}", iCount, fileExt);
                }
                else if (this.mAutPrintMrkInfoJOBList.Count <= 99)
                {
                    newFileName = String.Format("{0:00}{1}", iCount, fileExt);
                }
                else if (this.mAutPrintMrkInfoJOBList.Count <= 999)
                {
                    newFileName = String.Format("{0:000}{1}", iCount, fileExt);
                }
                else if (this.mAutPrintMrkInfoJOBList.Count <= 9999)
                {
                    newFileName = String.Format("{0:0000}{1}", iCount, fileExt);
                }
                else if (this.mAutPrintMrkInfoJOBList.Count <= 99999)
                {
                    newFileName = String.Format("{0:00000}{1}", iCount, fileExt);
                }
                else
                {
                    newFileName = String.Format("{0:00000}{1}", iCount, fileExt);
                }

                // ファイルをコピーする
                string txxx = Path.Combine(tmpPath, newFileName);
                File.Copy(mjob.IMG_SRC_FullPath, txxx);
                // File.Copy above throws if the source is missing, for instance the '??.jpg'
                // fallback, and nothing here catches it. The job now points at the copy, so IMG
                // SDR in outputDPOF names the temporary folder, and CVP1 is rebuilt with the new
                // file name.
                mjob.IMG_SRC_FullPath = txxx;

                // 変数変換
                mjob.CVP1 = String.Format("PRT CVP1 = 1 -STR \"{0}\"", newFileName);

                // カウントアップ
                iCount++;
            }
        }

        public void Sort()
        {
            CCommonLog.logger.Info(String.Format("ソートを行う"));

            // Uses the job type's default comparison; running it before Rename makes the
            // sequential file names follow the sorted order.
            this.mAutPrintMrkInfoJOBList.Sort();
        }

    }
}
