/*
 * Stands in for real print image creation. For each print entry it writes a placeholder image to
 * that entry's first created-image path. It then queues one completion event on the base class's
 * queue buffer and logs it. The placeholder is copied from a configured file when that file
 * exists; otherwise a 1000x1000 solid red bitmap is drawn and saved.
 */
using System;
using System.Drawing;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using System.Windows.Forms;

namespace ZENROTIX.OutImageCreate
{
    public class OutImageCreateDummy : OutImageCreate
    {
        private readonly Size IMG_SIZE = new Size(1000, 1000);
        private readonly Color BK_COLOR = Color.Red;

        public OutImageCreateDummy(ManageQueueBuffer QueueBuffer):base(QueueBuffer)
        {
        }

        /// <summary>
        /// obj must be a T_CREATEIMAGE_INFO, or the cast throws. It returns the ThreadID it was
        /// given. structPrintInf and Print_No are read with the same index, so Print_No needs at
        /// least as many entries as structPrintInf.
        /// </summary>
        protected override int OutImageCreate_Print(object obj, int ThreadID, bool NumCpuParallelFlg)
        {
            T_CREATEIMAGE_INFO stCreateImageInfo = (T_CREATEIMAGE_INFO)obj;

            uint[] Print_No = new uint[stCreateImageInfo.Print_No.Length];
            // Every entry is set to 0 below, and that zero is the result the event reports for
            // each print.
            uint[] result   = new uint[stCreateImageInfo.Print_No.Length];
            //画像作成先のパスを作成する
            bool bLabelPrint = false;
            int i;
            Print_Info PrintInf;
            string strDestiImg;
            for (i = 0; i < stCreateImageInfo.structPrintInf.Length; i++)
            {
                PrintInf = (Print_Info)stCreateImageInfo.structPrintInf[i];
                // A single LABEL entry anywhere in the list marks the whole job as a label print.
                if (PrintInf.m_FPrint_Kind == (uint)enmDIVIDE.LABEL)
                {
                    bLabelPrint = true;
                }
                // Only the first created image of each print info gets a placeholder.
                strDestiImg = PrintInf.m_VCreated_Image[0].m_FCreated_Image_Path;

                _SetDmyImgData(strDestiImg);

                Print_No[i] = (uint)stCreateImageInfo.Print_No[i];
                result[i] = 0;
            }

            TEvent305A EvData = new TEvent305A();
            // With no label index and no LABEL entry, the plain image-complete message is sent.
            // Any LABEL entry selects the label-print message, even when bIsLblIdx is set.
            // bIsLblIdx alone selects the label-image message.
            if (!stCreateImageInfo.bIsLblIdx && !bLabelPrint)
            {
                EvData.MessageID = EvtMsg.msg_ImageCreate_COMPLETE;
            }
            else if (bLabelPrint)
            {
                EvData.MessageID = EvtMsg.msg_LabelPrint_AND_ImageCreate_COMPLETE;
            }
            else
            {
                EvData.MessageID = EvtMsg.msg_LabelImageCreate_COMPLETE;
            }
            EvData.Order_ID = stCreateImageInfo.Order_ID;
            EvData.Job_ID = stCreateImageInfo.Job_ID;
            EvData.Order_No_Disp = stCreateImageInfo.Order_No_Disp;
            EvData.Print_No = new uint[stCreateImageInfo.Print_No.Length];
            EvData.result = new uint[stCreateImageInfo.Print_No.Length];
            EvData.tax = 0;
            for (int cnt = 0; cnt < stCreateImageInfo.structPrintInf.Length; cnt++)
            {
                EvData.Print_No[cnt] = (uint)Print_No[cnt];
                EvData.result[cnt] = (uint)result[cnt];
            }
            // One event covers the whole job and is queued only after every placeholder has been
            // written.
            base.queBuffer.EnqueueEvent(EvData);
            CCommonLog.outimageCreateLog.LogToMemory((int)CCommonLog.cCommonLogLevel.INFOR, String.Format("[PRINT IMAGE][{1}]出力ダミー画像作成完了 ThreadID = {0}", ThreadID, stCreateImageInfo.Job_ID));

            return (ThreadID);
        }

        private void _SetDmyImgData(string dstPath)
        {
            //設定ファイルにパス設定されている場合はそこからコピーする
            string srcPath = _GetDummyImgDataPath();
            // An empty string from the lookup means the configured dummy file was not found.
            if (srcPath == string.Empty)
            {
                _CreateNewDmyImg(IMG_SIZE, BK_COLOR, dstPath);
                return;
            }
            // File.Copy without overwrite throws an IOException if dstPath already exists.
            System.IO.File.Copy(srcPath, dstPath);
        }

        /// <summary>
        /// ダミー画像コピー元パスを取得する
        /// </summary>
        /// <returns></returns>
        private string _GetDummyImgDataPath()
        {
            string result = string.Empty;
            string dummyImgPath = CCommonCtrlConfig.contConfig.PathReference.ImgDataDir + @"\" + CCommonCtrlConfig.contConfig.DisplaySoftware.DmyImgName;
            if (System.IO.File.Exists(dummyImgPath))
            {
                result = dummyImgPath;
            }
            return result;
        }

        /// <summary>
        /// dummyカラー画像を作成する
        /// </summary>
        /// <param name="ImgSize">作成画像サイズ</param>
        /// <param name="color">指定色</param>
        private void _CreateNewDmyImg(Size ImgSize, Color color,string dstPath)
        {
            // Fills the whole bitmap with the colour and always saves it in BMP format, whatever
            // extension dstPath has.
            Bitmap newImage = new Bitmap(ImgSize.Width, ImgSize.Height);
            Graphics newGraphics = Graphics.FromImage(newImage);
            System.Drawing.SolidBrush blackBrush = new SolidBrush(color);
            newGraphics.FillRectangle(blackBrush, 0, 0, ImgSize.Width, ImgSize.Height);
            newImage.Save(dstPath, System.Drawing.Imaging.ImageFormat.Bmp);
            newImage.Dispose();
            newGraphics.Dispose();
        }

        /// <summary>
        /// 一時ファイルパスを作成する
        /// </summary>
        /// <param name="ExStr">拡張子</param>
        /// <returns></returns>
        private string _CreateTmpFilePath(string ExStr)
        {
            string tmpPath = string.Empty;
            // Draws new random names until one does not match an existing file. It only checks
            // existence and creates no file.
            do
            {
                tmpPath = Application.StartupPath + @"\..\Tmp\" + System.IO.Path.GetRandomFileName() + ExStr;
            } while (System.IO.File.Exists(tmpPath));
            return tmpPath;
        }

    }
}
