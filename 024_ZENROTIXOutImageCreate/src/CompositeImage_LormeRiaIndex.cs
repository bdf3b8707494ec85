/*
 * Builds this model's index image by having the base compositor render a BMP into a temporary
 * file, then cropping it, optionally turning it 90 degrees, and converting it into the final
 * output path. The path in the first created-image entry is swapped out for the base call and
 * restored right after, so the base writes only the temporary file. The crop size comes from the
 * paper width and height plus margins, in pixels at the first resolution entry. Intermediate BMPs
 * are collected in a list and deleted at the end.
 */
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.Common;


namespace ZENROTIX.OutImageCreate
{
    public class CompositeImage_LormeRiaIndex : CompositeImage
    {
        /// <summary>
        /// Index used for every lookup into the paper's resolution lists in this class.
        /// </summary>
        private const int m_ciROOL = 0;

        /// <summary>
        /// Passes every argument unchanged to the base compositor; this subclass adds no state of
        /// its own.
        /// </summary>
        public CompositeImage_LormeRiaIndex(
            Print_Info prnInf,
            Paper_Info paperInf,
            CONFIGXML strConfig,
            Piece_Info pcInf,
            PrintNum prntNum,
            TitleStr str,
            IndexDate date,
            LabelIndexFileInfo lblFileInfo,

            Printers_Info printerInf,
            PRINTERPROFILEINFOXML PProfile,
            PrintCH_Settings printCHxml,
            string stLogoFilePath,
            APSFilm_Mag_Info apsInfo,
            int totalPrnNum,
            int printNum,
            List<Created_Image> totalCreateImage,
            T_CPIndexPieceInfo CPIndexPieceInfo,
            string OrderID
            )
            : base(prnInf, paperInf, strConfig, pcInf, prntNum, str, date, lblFileInfo, printerInf, PProfile, printCHxml, stLogoFilePath, apsInfo
            , totalPrnNum, printNum, totalCreateImage, CPIndexPieceInfo, OrderID)
        {
        }

        //#####################################################################################
        //   処理概要: Index画像の作成
        //   引数説明: transJpg JPG出力時 true
        //   戻り値: 正常終了:true 異常終了:false
        //   備考: LabelIndex 対応版
        //#####################################################################################
        protected override bool Composite_Index(bool transJpg)
        {
            // Rotation is decided once below and drives both the frame-size swap and the 90-degree
            // filter angle later on.
            bool bRetVal = true;

            // 仕上りチェック用のロカール変数
            bool bNeedIdxRot = false;

            // 縦短チェック用
            if (ZENROTIX.OutImageCreate.IndexPrint.NeedIndexPrintRotate(
                this.OrgID, PaperInf.m_VResol_Info[(int)m_ciROOL].m_FLengthMin, (int)printInfo.m_FPaper_Size_W, strLblIdxFileInfo))
            {
                // 運用仕様チェック
                // 縦小Index判定OKだった場合
                bNeedIdxRot = true;
            }

            // 画像の格納パス取得
            string tmpPath = printInfo.m_VCreated_Image[0].m_FCreated_Image_Path;
            // PAN対応
            #region PAN対応
            if(transJpg)
            {
                // For JPG output only the final path's extension changes; the base still renders a
                // BMP because it is called with false below.
                tmpPath = Path.ChangeExtension(tmpPath, ".jpg");
            }
            #endregion

            // 一時的にBMP格納パスを作成
            string tempReNamePath = string.Empty;
            // Random names are retried until one not already on disk turns up, so the base render
            // does not overwrite an existing file.
            do
            {
                tempReNamePath = System.Windows.Forms.Application.StartupPath + @"\..\Tmp\"
                    + Path.GetRandomFileName()
                    + ".bmp";
            } while (File.Exists(tempReNamePath));

            // パスを差し替え
            printInfo.m_VCreated_Image[0].m_FCreated_Image_Path = tempReNamePath;
            // BMPの画像生成
            bRetVal = base.Composite_Index(false);

            // パスを戻す
            printInfo.m_VCreated_Image[0].m_FCreated_Image_Path = tmpPath;

            // The path is restored before this check, so a failed render still leaves the final
            // output path in the created-image entry.
            if (!bRetVal)
            {
                CCommonLog.outimageCreateLog.LogToMemory(0, "CompositeImage_LormeRiaIndex::Composite_Index() Index画像合成失敗");
                return false;
            }

            OutImageCreate.BitmapInfoStruct bmpSt;
            // A failed size read is only logged, and processing carries on with whatever bmpSt
            // holds.
            if (!OutImageCreate.GetBitmapImgSize(tempReNamePath, out bmpSt))
            {
                CCommonLog.outimageCreateLog.LogToMemory(0, "Composite_Index()  GetBitmapImgSize() Return value : false");
            }

            Allocation_Info allocInfo = Collect.GetAllocationInfo(printInfo.m_FPaper_Size_H, PaperInf);

                // 縦方向の最終htとposの計算
                int iHpitch = Collect.ConverPixfromMm(allocInfo.m_FLeft + allocInfo.m_FRight, PaperInf.m_VSetResolusion[(int)m_ciROOL]);
                // 補正分の引数を追加（H方向左側余白値、H方向右側余白値）
                iHpitch += Collect.ConverPixfromMm(PaperInf.m_FWBAdjustLeft + PaperInf.m_FWBAdjustRight, PaperInf.m_VSetResolusion[(int)m_ciROOL]);
                int iHsize = 0;
                // When the feed type is Flgt, GetRealPaperHabaPix converts the width instead of
                // the plain millimetre conversion; the height below makes the same choice.
                if (PaperInf.m_FFeed == INFO.FEEDING.Flgt)
                {
                    iHsize = Collect.GetRealPaperHabaPix((int)printInfo.m_FPaper_Size_W, PaperInf.m_VSetResolusion[(int)m_ciROOL]) + iHpitch;
                }
                else
                {
                    iHsize = Collect.ConverPixfromMm((int)printInfo.m_FPaper_Size_W, PaperInf.m_VSetResolusion[(int)m_ciROOL]) + iHpitch;
                }

                //ここから横方向の設定
                int iVpitch = Collect.ConverPixfromMm(allocInfo.m_FTop + allocInfo.m_FBottom, PaperInf.m_VSetResolusion[(int)m_ciROOL]);

                // iVsize is the minimum length plus the vertical margins and acts as a lower
                // bound: a frame shorter than this gets a crop of this height starting at the top.
                int iVsize = Collect.ConverPixfromMm(PaperInf.m_VResol_Info[0].m_FLengthMin, PaperInf.m_VSetResolusion[(int)m_ciROOL]) + iVpitch;
                int iVsize2 = 0;
                if (PaperInf.m_FFeed == INFO.FEEDING.Flgt)
                {
                    iVsize2 = Collect.GetRealPaperHabaPix((int)printInfo.m_FPaper_Size_H, PaperInf.m_VSetResolusion[(int)m_ciROOL]) + iVpitch;
                }
                else
                {
                    iVsize2 = Collect.ConverPixfromMm((int)printInfo.m_FPaper_Size_H, PaperInf.m_VSetResolusion[(int)m_ciROOL]) + iVpitch;
                }

                // 工程のための一時ファイルを保存するリスト
                List<string> lstTempPath = new List<string>();

                // 以下ワークの作成
                string workPath2 = Collect.CreateTmpFilePath(".bmp");
                // Cropping and rotation run on a copy passed through the 32-bit conversion, and
                // the base render is queued for deletion.
                Collect.DoBMP32ChangeIf(tempReNamePath, workPath2);

                lstTempPath.Add(tempReNamePath);
                Size frameSize = new Size(bmpSt.bmpWidth, bmpSt.bmpHeight);

                // 回転のための補正
                if (bNeedIdxRot)
                {
                    // A 90-degree turn swaps width and height, so the crop is computed against the
                    // turned frame; for example, a 1800x1200 bitmap becomes 1200 wide and 1800
                    // high.
                    int ipos = frameSize.Height;

                    frameSize.Height = frameSize.Width;
                    frameSize.Width = ipos;
                }

                Rectangle rCutRect = new Rectangle();
                // The crop is centred horizontally; when iHsize exceeds the frame width X goes
                // negative, e.g. frame 1000 and iHsize 1200 give X = -100, so the crop reaches 100
                // pixels past each side.
                if (iHsize > frameSize.Width)
                {
                    rCutRect.X = (frameSize.Width - iHsize) / 2;
                }
                else
                {
                    rCutRect.X = (frameSize.Width - iHsize) / 2;
                }
                rCutRect.Width = iHsize;

                if (iVsize > frameSize.Height)
                {
                    rCutRect.Y = 0;
                    rCutRect.Height = iVsize;
                }
                else
                {
                    // Between the two bounds a taller frame is centred on iVsize2, e.g. height
                    // 1200 with iVsize2 1000 gives Y = 100 and height 1000; otherwise the full
                    // frame height is kept from the top.
                    if (frameSize.Height > iVsize2)
                    {
                        rCutRect.Y = (frameSize.Height - iVsize2) / 2;
                        rCutRect.Height = iVsize2;
                    }
                    else
                    {
                        rCutRect.Y = 0;
                        rCutRect.Height = frameSize.Height;
                    }
                }

                ImgFltInf fltInf;
                InitImgInf(out fltInf);
                // The angle is 90 only when rotation was decided at the start; the trim rectangle
                // is written in top, left, bottom, right order.
                fltInf.m_VDeg[0] = bNeedIdxRot ? 90 : 0;
                fltInf.m_VTrmRct3[0] = rCutRect.Top;
                fltInf.m_VTrmRct3[1] = rCutRect.Left;
                fltInf.m_VTrmRct3[2] = rCutRect.Bottom;
                fltInf.m_VTrmRct3[3] = rCutRect.Right;
                string workPath3 = Collect.CreateTmpFilePath(".bmp");
                bRetVal = Collect.Do32BmpEnlarge(workPath2,
                                    workPath3,
                                    fltInf
                );

                //     フォーマットを変更してIndex画像の完成
                lstTempPath.Add(workPath2);
                // The enlarged BMP is written to the final path with argument 100; the value from
                // this step is what the method returns.
                bRetVal = Collect.DoExtChangeIfRemotePJP(workPath3, tmpPath, 100);

                lstTempPath.Add(workPath3);

                // 作った一時ファイルを削除していく
                for (int i = 0; i < lstTempPath.Count; i++)
                {
                    // Each intermediate file, the base render and both work BMPs, is deleted
                    // whatever the last two steps returned.
                    Collect.DelTmpFile(lstTempPath[i]);
                }


            return bRetVal;
        }

#region 初期化関数
        /// <summary>
        /// Adds one placeholder per slot so that Composite_Index can assign m_VDeg[0] and
        /// m_VTrmRct3[0] to [3] by index, which needs those elements to exist first.
        /// </summary>
        private void InitImgInf(out ImgFltInf imgFltInf)
        {
            imgFltInf = new ImgFltInf();
            //TRIM_RECT1
            imgFltInf.m_VTrmRct1.Add(0);
            imgFltInf.m_VTrmRct1.Add(0);
            imgFltInf.m_VTrmRct1.Add(0);
            imgFltInf.m_VTrmRct1.Add(0);

            //Reserve : Zoom機能
            imgFltInf.m_VZmHei.Add(0);
            imgFltInf.m_VZmWid.Add(0);

            //90度単位で正で右回り
            imgFltInf.m_VDeg.Add(0);

            //TRIM_RECT2
            imgFltInf.m_VTrmRct2.Add(0);
            imgFltInf.m_VTrmRct2.Add(0);
            imgFltInf.m_VTrmRct2.Add(0);
            imgFltInf.m_VTrmRct2.Add(0);

            //TRIM_RECT3
            imgFltInf.m_VTrmRct3.Add(0);
            imgFltInf.m_VTrmRct3.Add(0);
            imgFltInf.m_VTrmRct3.Add(0);
            imgFltInf.m_VTrmRct3.Add(0);

            //ブランク色
            imgFltInf.m_VBlkCol.Add(255);
            imgFltInf.m_VBlkCol.Add(255);
            imgFltInf.m_VBlkCol.Add(255);
        }
#endregion
    }
}
