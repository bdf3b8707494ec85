/*
 * Builds output-print images and the settings around them. A GDI+ editor trims, zooms and rotates
 * a bitmap and saves it as BMP. A split ICCS request runs trimming, resizing, an optional CMS
 * profile step and an optional format conversion as separate calls, staging each result in a
 * temporary file that the next step reads and then deletes. Lookup helpers pick paper type,
 * resolution and duplex binding direction from print-order structures: GetPchQTResol and
 * SetRealPaperInfo both resolve resolutions through SearchQTRealResol, and GetBDD_Print turns the
 * BD_Dir code from GetDuplexPrintingInfo into a print-time direction through RotateBDDir.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using ZENROTIX.WIN32API;
using ZENROTIX.Controller.TALMEVEXImgIFCs;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;



namespace ZENROTIX.OutImageCreate
{
    /// <summary>
    /// 画像変換クラス
    /// </summary>
    public static partial class Collect
    {
        /// <summary>
        /// 画像編集(トリミング/回転/変倍)実行
        /// </summary>
        /// <param name="SrcBmp">編集対象BMPイメージ</param>
        /// <param name="dstPath">編集結果出力先</param>
        /// <param name="imgFltInf">編集内容情報構造体</param>
        /// <param name="OutImgSize">OUT指定サイズ</param>
        /// <returns>true:成功 false:失敗</returns>
        public static bool ImgFltEditExec(Bitmap SrcBmp, string dstPath, tagT_IMGFLTINF imgFltInf, out Size OutImgSize)
        {
            // The edit runs as a chain of stages. workBmpNext holds the trimmed image, or SrcBmp
            // itself when there is no trim. workBmp holds the zoomed image, or the same object as
            // workBmpNext when there is no zoom. Rotation is then applied in place on workBmp
            // before the save, and rtn stays true unless an exception is caught.
            bool rtn = true;
            // The rotated size is built here and copied into OutImgSize only after RotateFlip
            // returns, so a failure in trimming, zooming or rotating leaves the caller with the
            // empty size.
            Size TmpOutImgSize = new Size();

            Bitmap workBmp = null;
            Bitmap workBmpNext = null;
            Graphics SrcBmpGrapics = null;
            Graphics tmpGrapics = null;
            // The out parameter must be assigned before any exception can escape into the catch;
            // an empty Size is what the caller sees when the edit fails early.
            OutImgSize = new Size();

            try
            {
                // This Graphics is used only as the resolution source for the new Bitmap(width,
                // height, Graphics) calls, so the trimmed and zoomed bitmaps take on SrcBmp's
                // resolution.
                SrcBmpGrapics = Graphics.FromImage(SrcBmp);

                // トリミング
                if (imgFltInf.TrmRect[0] == 0
                  && imgFltInf.TrmRect[1] == 0
                  && imgFltInf.TrmRect[2] == 0
                  && imgFltInf.TrmRect[3] == 0)
                {   // トリミングなしの場合は、そのままの画像を使う
                    // Trimming is skipped only when all four values are zero; a rectangle with
                    // just some zero entries still goes through the trim branch.
                    workBmpNext = SrcBmp;
                }
                else
                {   // トリミングありの場合
                    // TrmRect is read as top, left, bottom, right. For example, {10, 20, 110, 220}
                    // gives width 200 and height 100, copied from x=20, y=10. A zero or negative
                    // extent makes the Bitmap constructor throw, and the catch turns that into a
                    // false return.
                    int wid = imgFltInf.TrmRect[3] - imgFltInf.TrmRect[1];
                    int hei = imgFltInf.TrmRect[2] - imgFltInf.TrmRect[0];

                    workBmpNext = new Bitmap(wid, hei, SrcBmpGrapics);
                    tmpGrapics = Graphics.FromImage(workBmpNext);

                    Rectangle srcRect = new Rectangle(imgFltInf.TrmRect[1], imgFltInf.TrmRect[0], wid, hei);
                    // The source rectangle is drawn at the origin of the new bitmap, so only the
                    // cropped region ends up in workBmpNext.
                    tmpGrapics.DrawImage(SrcBmp, 0, 0, srcRect, GraphicsUnit.Pixel);
                    tmpGrapics.Dispose();
                    // Disposing and clearing tmpGrapics here lets the zoom step reuse the variable
                    // without leaking the first Graphics.
                    tmpGrapics = null;
                }

                // 変倍
                if (imgFltInf.SrcSizeWid == 0
                  && imgFltInf.SrcSizeHei == 0)
                {   // 変倍なしの場合は、そのままの画像を使う
                    // The no-zoom test looks at SrcSizeWid and SrcSizeHei only; the target size
                    // used when zooming comes from OutWid and OutHei instead.
                    workBmp = workBmpNext;
                }
                else
                {   // 変倍ありの場合
                    // The whole trimmed image is stretched to exactly OutWid by OutHei, so the
                    // aspect ratio is not kept unless those values already match it.
                    workBmp = new Bitmap(imgFltInf.OutWid, imgFltInf.OutHei, SrcBmpGrapics);
                    tmpGrapics = Graphics.FromImage(workBmp);
                    // 補間モードの設定
                    tmpGrapics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bicubic;
                    // Bicubic interpolation, set on the Graphics just above, applies to this
                    // scaling draw.
                    tmpGrapics.DrawImage(workBmpNext, 0, 0, imgFltInf.OutWid, imgFltInf.OutHei);

                    tmpGrapics.Dispose();
                    tmpGrapics = null;
                }

                // DEGによる回転処理
                RotateFlipType rotFlip = RotateFlipType.RotateNoneFlipNone;
                // Deg is truncated to an int, and only 90, 180 and 270 select a rotation. Any
                // other value, including 0, 360 or -90, leaves the image unrotated.
                switch ((int)imgFltInf.Deg)
                {
                    case 90:
                        rotFlip = RotateFlipType.Rotate90FlipNone;
                        break;
                    case 180:
                        rotFlip = RotateFlipType.Rotate180FlipNone;
                        break;
                    case 270:
                        rotFlip = RotateFlipType.Rotate270FlipNone;
                        break;
                }

                // The reported size swaps width and height when Deg is not a multiple of 180. For
                // example, Deg 90 with OutWid 1800 and OutHei 1200 reports 1200 by 1800. The size
                // is taken from OutWid and OutHei whether or not the zoom branch ran.
                if ((int)imgFltInf.Deg % 180 != 0)
                {   // 縦横が入れ替わる回転の場合
                    TmpOutImgSize.Width = imgFltInf.OutHei;
                    TmpOutImgSize.Height = imgFltInf.OutWid;
                }
                else
                {   // 縦横が入れ替わらない場合
                    TmpOutImgSize.Width = imgFltInf.OutWid;
                    TmpOutImgSize.Height = imgFltInf.OutHei;
                }

                // RotateFlip changes workBmp in place, so whatever object workBmp refers to,
                // including the trimmed image or SrcBmp, is rotated.
                workBmp.RotateFlip(rotFlip);
                OutImgSize = TmpOutImgSize;
                // The file is always written in BMP format, whatever extension dstPath has.
                workBmp.Save(dstPath, ImageFormat.Bmp);
            }
            catch (Exception ex)
            {
                // When only the save fails, OutImgSize already holds the rotated size even though
                // the method returns false.
                rtn = false;
                CCommonLog.outimageCreateLog.LogToMemory(LogCategory.OUTIMG, "Collet::ImgFltEditExec() Image EditFailured ");
                CCommonLog.outimageCreateLog.LogToMemory(LogCategory.OUTIMG, "ErrorMsg:" + ex.Message + " : " + ex.GetType().ToString());
            }

            // リソース解放
            if (workBmp != null)
            {
                // The stage bitmaps are disposed whether or not the edit succeeded. When no trim
                // was requested, workBmpNext is SrcBmp, so the caller's bitmap is disposed here as
                // well.
                workBmp.Dispose();
            }
            if (workBmpNext != null)
            {
                workBmpNext.Dispose();
            }
            if (SrcBmpGrapics != null)
            {
                SrcBmpGrapics.Dispose();
            }

            return (rtn);
        }

        /// <summary>
        /// パノラマ135のIndex判定
        /// </summary>
        /// <param name="FType">フィルム種類</param>
        /// <param name="printSize">プリントサイズ</param>
        /// <param name="pchSet">プリント発注情報</param>
        /// <returns>true:パノラマ false:パノラマ以外</returns>
        private static bool IsPanorama135IdxJudge(FilmeType FType, uint printSize, PrintCH_Settings pchSet)
        {
            // The two panorama film types return true at once. The four regular 135 types return
            // true only for printSize 1 when the P-size paper's feed-to-haba ratio is above the
            // threshold. Every other film type returns false.
            bool rtn = false;

            if (FType == FilmeType.FILMTP_135_PANO
              || FType == FilmeType.FILMTP_135_PANO_POSI)
            {   // パノラマフィルム
                rtn = true;
            }
            else if (FType == FilmeType.FILMTP_135_NEGA
                   || FType == FilmeType.FILMTP_135_POSI
                   || FType == FilmeType.FILMTP_135_SEPIA
                   || FType == FilmeType.FILMTP_135_BW)
            {
                if (printSize == 1)     // パノラマプリント
                {
                    // Feed length and paper type both come from the P-size print setting; haba is
                    // then looked up from the paper list by that type number.
                    uint feed = pchSet.m_FPrint_Setting.m_FPrint_P_Size.m_FFeed;
                    uint paperType = pchSet.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No;
                    uint haba = 0;
                    // The loop does not break, so if paper type numbers are duplicated the last
                    // matching haba wins. If nothing matches, haba stays 0 and the result is
                    // false.
                    for (int ii = 0; ii < pchSet.m_FPaper_Setting.m_VPaper_Type.Count; ii++)
                    {
                        if (pchSet.m_FPaper_Setting.m_VPaper_Type[ii].m_FPaper_Type_No == paperType)
                        {
                            haba = pchSet.m_FPaper_Setting.m_VPaper_Type[ii].m_FHaba;
                        }
                    }

                    // 送り長と幅の比率でパノラマかを判定
                    if (haba != 0 && (double)feed / (double)haba > 2.31)
                    {
                        // The haba check keeps a zero width from producing an infinite ratio that
                        // would pass the comparison. For example, feed 2540 with haba 1000 gives
                        // 2.54 and counts as panorama, while 2000 with 1000 gives 2.0 and does
                        // not.
                        rtn = true;
                    }
                }
            }

            return (rtn);
        }

        //iccsが返すパノラマか由来のフルサイズエラーに対応する為、Iccsコマンドの分割リクエストを行う(特殊対応)
        /// <summary>
        /// ICCS分割リクエスト
        /// </summary>
        /// <param name="iccs"></param>
        /// <returns></returns>
        /// <remarks>単発処理で期待していたICCSの処理内容を、最大4回に分けて実施</remarks>
        private static bool DivideReqIccs(
            ICCS iccs,
            Print_Info printInfo,
            Frame_Info FrameInf,
            int CalcAngle_Scan
          )
        {
            // One ICCS job is replayed as up to four steps. Revisionprocess trims into
            // TmpFilePath1, ExecTALMEVEXImg resizes into TmpFilePath2, DoCmsIf applies the scan
            // profile if there is one, and DoExtChangeIfRemotePJP converts to the requested
            // format. iccs is edited in place and not restored. Any failing step logs which
            // request failed and returns false.
            bool rtn = true;
            byte[] byteXmlBomb;

            // 2.トリミング情報を退避する
            XmlAccess.XMLStruct2Mem(iccs.m_VFramPara[0].m_VImgFltInf[0], out byteXmlBomb);
            // Writing the structure to XML bytes and reading it back gives a separate ImgFltInf,
            // so the original trim, zoom, rotation and colour values survive the edits made to
            // iccs below.
            ImgFltInf ImgFltBunkatuOrg;
            XmlAccess.XMLMem2Struct(byteXmlBomb, out ImgFltBunkatuOrg);

            // The same round trip keeps the original destination path and destination size, which
            // the resize and conversion steps need later.
            XmlAccess.XMLStruct2Mem(iccs.m_VFramPara[0].m_VImgInf[0], out byteXmlBomb);
            ImgInf ImgIffBankatuOrg;
            XmlAccess.XMLMem2Struct(byteXmlBomb, out ImgIffBankatuOrg);

            String Scan_DatProfile = String.Empty;
            // The profile is taken only when the first CMS switch is 1. Clearing the CMS list
            // removes that entry from the request given to Revisionprocess, and the saved profile
            // is applied later through DoCmsIf instead.
            if ((iccs.m_VFramPara[0].m_VCmsInf.Count > 0)
            && (iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsSW[0] == 1))
            {
                Scan_DatProfile = iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsDat[0];
                iccs.m_VFramPara[0].m_VCmsInf.Clear();
            }


            // TrmRct1 is read here as x0, y0, x1, y1. For example, {100, 50, 1300, 850} gives
            // Inp_OutWid 1200 and Inp_OutHei 800. This is a different index order from the TrmRect
            // used by ImgFltEditExec.
            int Inp_OutWid = (int)(iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1[2] - iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1[0]);
            int Inp_OutHei = (int)(iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1[3] - iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1[1]);

            // ３．先にリサイズを一旦無視して、トリミングだけ行う。
            String TmpFilePath1 = CreateTmpFilePath(".bmp");

            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstWid[0] = Inp_OutHei;                 // 副走査は入力パラなのでH/W反転
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstHei[0] = Inp_OutWid;                 // 主走査は入力パラなのでH/W反転
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstCh[0] = 4;
            // The first step writes into a temporary BMP rather than the final destination,
            // because that file becomes the input of the resize request.
            iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg[0] = TmpFilePath1;
            // The trim rectangle moves from TrmRct1 into TrmRct3, and TrmRct1 and TrmRct2 are
            // zeroed. TrmRct2 and TrmRct3 must have at least as many entries as TrmRct1.
            for (Int32 JJ = 0; JJ < iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1.Count; JJ++)
            {
                iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct3[JJ] = iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1[JJ];
                iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct1[JJ] = 0;
                iccs.m_VFramPara[0].m_VImgFltInf[0].m_VTrmRct2[JJ] = 0;
            }
            // Rotation and zoom are zeroed so the first pass trims only. Their original values
            // come back in the second request from the saved copy.
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VDeg[0] = 0;
            iccs.m_VFramPara[0].m_VImgFltInf[0].m_VZmHei[0] = iccs.m_VFramPara[0].m_VImgFltInf[0].m_VZmWid[0] = 0;
            // Revisionprocess receives the altered iccs together with the scan angle, frame and
            // print info unchanged.
            rtn = Revisionprocess(iccs, CalcAngle_Scan, FrameInf, printInfo);
            if (!rtn)
            {
               CCommonLog.outimageCreateLog.LogToMemory(LogCategory.ACTIVITY, string.Format("◆◆◆ICCS Divide 1st Request Failure"));
               return false;
            }

            // ４．続いて、リサイズ目的でICCSを呼び出す。
            String TmpFilePath2 = CreateTmpFilePath(".bmp");

            // ICCS設定を作成
            ICCS iccsReSize = new ICCS();
            {
                // The resize request is built from scratch rather than copied from iccs, so only
                // the fields set in this block reach ExecTALMEVEXImg.
                iccsReSize.m_VCmdHD.Add(new CmdHD());
                iccsReSize.m_VCmdHD[0].m_FCmdID = 13;
                iccs.m_VCmdHD[0].m_VDstCacheEnable2.Clear();
                iccs.m_VCmdHD[0].m_VDstCacheEnable2.Add(0);

                iccsReSize.m_VFramPara.Add(new FramPara());
                ImgInf ImgInfToInitial = new ImgInf();
                // The resize reads the first step's output, since DstImg was set to TmpFilePath1
                // above. It writes another temporary file at the original requested destination
                // size.
                ImgInfToInitial.m_VSrcImg.Add(iccs.m_VFramPara[0].m_VImgInf[0].m_VDstImg[0]);
                ImgInfToInitial.m_VDstImg.Add(TmpFilePath2);
                ImgInfToInitial.m_VDstWid.Add(ImgIffBankatuOrg.m_VDstWid[0]);
                ImgInfToInitial.m_VDstHei.Add(ImgIffBankatuOrg.m_VDstHei[0]);
                iccsReSize.m_VFramPara[0].m_VImgInf.Add(ImgInfToInitial);
                if (iccsReSize.m_VFramPara[0].m_VCFName.Count > 0)
                {
                   iccsReSize.m_VFramPara[0].m_VCFName.Clear();
                }

                ImgFltInf ImgFltInfToInitial = new ImgFltInf();
                // TrmRct1 is zeroed because trimming is already done. TrmRct2 and TrmRct3 are
                // copied from the snapshot taken before the edits.
                for (Int32 II = 0; II < ImgFltBunkatuOrg.m_VTrmRct1.Count; II++)
                {
                    ImgFltInfToInitial.m_VTrmRct1.Add(0);
                    ImgFltInfToInitial.m_VTrmRct2.Add(ImgFltBunkatuOrg.m_VTrmRct2[II]);
                    ImgFltInfToInitial.m_VTrmRct3.Add(ImgFltBunkatuOrg.m_VTrmRct3[II]);
                }
                // The original zoom, rotation and first three BlkCol values are restored here, so
                // the snapshot must hold at least three BlkCol entries.
                ImgFltInfToInitial.m_VZmHei.Add(ImgFltBunkatuOrg.m_VZmHei[0]);
                ImgFltInfToInitial.m_VZmWid.Add(ImgFltBunkatuOrg.m_VZmWid[0]);
                ImgFltInfToInitial.m_VDeg.Add(ImgFltBunkatuOrg.m_VDeg[0]);
                ImgFltInfToInitial.m_VBlkCol.Add(ImgFltBunkatuOrg.m_VBlkCol[0]);
                ImgFltInfToInitial.m_VBlkCol.Add(ImgFltBunkatuOrg.m_VBlkCol[1]);
                ImgFltInfToInitial.m_VBlkCol.Add(ImgFltBunkatuOrg.m_VBlkCol[2]);
                iccsReSize.m_VFramPara[0].m_VImgFltInf.Add(ImgFltInfToInitial);
            }

            rtn = ExecTALMEVEXImg(iccsReSize);
            // The trimmed temporary file is deleted as soon as the resize has run, whether or not
            // the resize succeeded.
            DelTmpFile(TmpFilePath1);
            if (!rtn)
            {
               CCommonLog.outimageCreateLog.LogToMemory(LogCategory.ACTIVITY, string.Format("◆◆◆ICCS Divide 2nd Request Failure"));
               return false;
            }


            // ５．トリミング前画像のDstの拡張子を確認し、取得
            String DstExt = string.Empty;
            try
            {
                // The extension of the final destination decides whether a format conversion is
                // needed. A path that cannot be parsed is logged and ends the request with false.
                DstExt = Path.GetExtension(ImgIffBankatuOrg.m_VDstImg[0]);
            }
            catch (Exception ex)
            {
                CCommonLog.outimageCreateLog.LogToMemory(LogCategory.ACTIVITY, string.Format("Colect::ExecCorrectImage() 拡張子取得失敗"));
                CCommonLog.outimageCreateLog.LogToMemory(LogCategory.ACTIVITY, "ErrorMsg:" + ex.Message + " : " + ex.GetType().ToString());
                return false;
            }

            // Only ".BMP" and ".bmp" count as BMP, so a mixed-case extension such as ".Bmp" is
            // treated as needing conversion.
            bool IsNotDispExtBMPorto = false;                       // ToBMP変換フラグ 0:しない 1:する
            if (DstExt != ".BMP" && DstExt != ".bmp")
            {                                                      // 出力拡張子がbmp以外なら 
                IsNotDispExtBMPorto = true;                            // BMPに変換する必要ありフラグを1にしておく 
            }

            // ６．ICMプロファイルを適用させる場合はここで適用
            String TmpFilePath3 = ImgIffBankatuOrg.m_VDstImg[0];
            // By default the CMS result is written straight to the final destination. For a
            // non-BMP destination it goes to a new temporary BMP first, so the conversion step can
            // read it.
            if (Scan_DatProfile != String.Empty)
            {
                if(IsNotDispExtBMPorto == true)
                {   //Dstの拡張子がBMPなら、一時出力先パスは原所在DstImage、BMP以外なら新規一時ファイルパスを取得する。
                    TmpFilePath3 = CreateTmpFilePath(".bmp");
                }

                // DoCmsIf reads the resized temporary BMP and writes TmpFilePath3. The resized
                // file is deleted immediately afterwards, even if DoCmsIf failed.
                rtn =  DoCmsIf(TmpFilePath2, TmpFilePath3, Scan_DatProfile, 3);

                DelTmpFile(TmpFilePath2);

                if (rtn == false)
                {
                   CCommonLog.outimageCreateLog.LogToMemory(LogCategory.ACTIVITY, string.Format("◆◆◆ICCS Divide 3rd Request Failure"));
                   return false;
                }
            }
            else
            {
                // Without a profile, the resized image still sits at a temporary path. Conversion
                // is therefore forced even for a BMP destination, so that DoExtChangeIfRemotePJP
                // moves the result to the real destination.
                TmpFilePath3 = TmpFilePath2;
                IsNotDispExtBMPorto = true;
            }

            // ７．もしアウトputがbmp以外の画像を求められていたらここで変換する。
            if (IsNotDispExtBMPorto == true)
            {                                                                            // 出力拡張子がbmp以外なら 
                // The converted image is written to the original destination at
                // m_IMAGEQUALITY_MAX, and the intermediate file is then deleted. When a profile
                // was applied to a BMP destination this branch is skipped, so the final file is
                // never deleted.
                rtn = DoExtChangeIfRemotePJP(TmpFilePath3, ImgIffBankatuOrg.m_VDstImg[0], m_IMAGEQUALITY_MAX);
                DelTmpFile(TmpFilePath3);

                if(rtn == false)
                {
                   CCommonLog.outimageCreateLog.LogToMemory(LogCategory.ACTIVITY, string.Format("◆◆◆ICCS Divide 4th Request Failure"));
                   return false;
                }
            }

            return (rtn);
        }

        /// <summary>
        /// 一時ファイルパスを作成
        /// </summary>
        /// <returns></returns>
        public static String CreateTmpFilePath(String ExStr)
        {
            String TmpPath = String.Empty;
            do
            {
                // The path points to a Tmp folder beside the application's startup folder and uses
                // a random name plus the requested extension. The loop draws again while that name
                // already exists. The file itself and the Tmp folder are not created here.
                TmpPath = Application.StartupPath + @"\..\Tmp\" + Path.GetRandomFileName() + ExStr;
            } while (File.Exists(TmpPath) == true);              // 作成したパスが既に存在しているなら

            return (TmpPath);
        }

        /// <summary>
        /// 一時ファイルの削除
        /// </summary>
        /// <param name="path">一時ファイルパス</param>
        public static void DelTmpFile(String path)
        {
            // A missing file returns quietly. A failed delete is logged and swallowed, so callers
            // never learn whether the temporary file is gone.
            if (File.Exists(path) == false)
            {
                return;
            }
            try
            {
                File.Delete(path);
            }
            catch (Exception ex)
            {
                CCommonLog.outimageCreateLog.LogToMemory(LogCategory.OUTIMG, string.Format("File Delete Exception Path:{0}", path));
                CCommonLog.outimageCreateLog.LogToMemory(LogCategory.OUTIMG, "ErrorMsg:" + ex.Message + " : " + ex.GetType().ToString());
            }
        }

        /// <summary>
        /// トリミング情報の初期化
        /// </summary>
        /// <param name="imgFltInf">トリミング情報</param>
        public static void InitImgInf(out  ImgFltInf imgFltInf)
        {

            // 構造体設定の初期化
            imgFltInf = new ImgFltInf();
            // Each rectangle gets four zero entries and zoom and rotation get one entry each,
            // which matches the element counts DivideReqIccs indexes when it copies these lists.
            imgFltInf.m_VTrmRct1.Add(0);
            imgFltInf.m_VTrmRct1.Add(0);
            imgFltInf.m_VTrmRct1.Add(0);
            imgFltInf.m_VTrmRct1.Add(0);
            imgFltInf.m_VZmHei.Add(0);
            imgFltInf.m_VZmWid.Add(0);
            imgFltInf.m_VDeg.Add(0);

            imgFltInf.m_VTrmRct2.Add(0);
            imgFltInf.m_VTrmRct2.Add(0);
            imgFltInf.m_VTrmRct2.Add(0);
            imgFltInf.m_VTrmRct2.Add(0);
            imgFltInf.m_VTrmRct3.Add(0);
            imgFltInf.m_VTrmRct3.Add(0);
            imgFltInf.m_VTrmRct3.Add(0);
            imgFltInf.m_VTrmRct3.Add(0);
            // The three BlkCol entries default to 255 each.
            imgFltInf.m_VBlkCol.Add(255);
            imgFltInf.m_VBlkCol.Add(255);
            imgFltInf.m_VBlkCol.Add(255);
        }
        /// <summary>
        /// Index発注かどうか
        /// </summary>
        /// <param name="PrintInfo"></param>
        /// <returns></returns>
        public static bool IsIndexType(Print_Info PrintInfo)
        {
            // A print counts as an index print only when the first template kind of the first
            // created image is 4. m_VCreated_Image is indexed without a count check, so it must
            // not be empty.
            bool bRtn = false;

            // インデックスプリント時
            if ((PrintInfo.m_VCreated_Image[0].m_VTemplete_Info.Count > 0)
              && (PrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind.Count > 0)
              && (PrintInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == 4))     // インデックス用テンプレート
            {
                bRtn = true;
            }

            return (bRtn);
        }
        /// <summary>
        /// 入力画像種別を取得する
        /// </summary>
        /// <param name="pieceInfo"></param>
        /// <returns></returns>
        public static EInpMediaType GetInpMediaType(Piece_Info pieceInfo)
        {
            // 入力画像種別を取得する
            EInpMediaType InpMediaType = EInpMediaType.eUnknownType;
            // A film attribute marks film input. The film code then separates 240 from every other
            // film, and input without an attribute is treated as media. Each branch assigns a
            // value, so eUnknownType is never returned.
            if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count > 0)
            {
                // フィルム種類を調べる
                if (CheckFilmCode.FilmCodeAnalysis(pieceInfo.m_VScanning_Info[0].m_FFilm_Code) == FilmeType.FILMTP_240)
                {
                    InpMediaType = EInpMediaType.eFilm_240;
                }
                else
                {
                    InpMediaType = EInpMediaType.eFilm_Other;
                }
            }
            else
            {
                InpMediaType = EInpMediaType.eMedia;
            }
            return (InpMediaType);
        }

        /// <summary>
        /// ノーマルプリントの用紙種別を取得
        /// </summary>
        /// <param name="PrintSize"></param>
        /// <param name="pchSet"></param>
        /// <returns></returns>
        public static uint GetNormalPrintPaperType(uint PrintSize, PrintCH_Settings pchSet)
        {
            uint rtn = 0;
            // Print size 2 selects the H-size paper and 1 the P-size paper. Any other value, not
            // only 0, falls back to the C-size paper.
            switch (PrintSize)
            {
                case 2:			// Highプリント
                    rtn = pchSet.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No;
                    break;
                case 1:		    // パノラマプリント
                    rtn = pchSet.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No;
                    break;
                case 0:		    // クラシック(ノーマル)プリント
                default:
                    rtn = pchSet.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No;
                    break;
            }

            return (rtn);
        }
        /// <summary>
        /// Indexプリントの用紙種別を取得
        /// </summary>
        /// <param name="InpMediaType"></param>
        /// <param name="LabelIdx"></param>
        /// <param name="pchSet"></param>
        /// <returns></returns>
        public static uint GetIndexPaperType(EInpMediaType InpMediaType, bool LabelIdx, PrintCH_Settings pchSet)
        {
            uint rtn = 0;
            // A label index ignores the media type and uses the output media paper. Otherwise,
            // film other than 240 uses the 135 index setting, and an unrecognised media type falls
            // through to the media index setting.
            if (LabelIdx == false)
            {
                switch (InpMediaType)
                {
                    case EInpMediaType.eFilm_Other:
                        rtn = pchSet.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No;
                        break;
                    case EInpMediaType.eFilm_240:
                        rtn = pchSet.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No;
                        break;
                    case EInpMediaType.eMedia:
                    default:
                        rtn = pchSet.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No;
                        break;
                }
            }
            else
            {	// ラベル印刷の場合
                rtn = pchSet.m_FOutput_Media_Setting.m_FPaper_Type_No;
            }

            return (rtn);
        }

        /// <summary>
        /// PRNQT解像度取得を取得する
        /// </summary>
        /// <param name="PrintSize">プリントサイズ</param>
        /// <param name="pchSet">プリント発注情報</param>
        /// <returns></returns>
        public static uint GetPchQTResol(uint PrintSize, PrintCH_Settings pchSet)
        {
            uint rtn = 0;
            //現在のプリントサイズから用紙を確定
            uint paperType = 0;
            // The paper type is chosen with the same mapping as GetNormalPrintPaperType, and
            // unexpected sizes fall back to C size.
            switch (PrintSize)
            {
                case 2:     // Highプリント
                    paperType = pchSet.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No;
                    break;
                case 1:     // パノラマプリント
                    paperType = pchSet.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No;
                    break;
                case 0:     // クラシック(ノーマル)プリント
                default:
                    paperType = pchSet.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No;
                    break;
            }

            //プリント品質はValueを一つだけもつＶＡＲ。
            if (pchSet.m_FImage_Quality_Setting.m_VPrint_Quality_Setting.Count > 0)
            {
                // Only the first quality setting is searched. The result is 0 when there is no
                // quality setting or no entry for the paper type.
                rtn = SearchQTRealResol(paperType, pchSet.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0]);
            }

            return (rtn);
        }

        /// <summary>
        /// 解像度取得
        /// </summary>
        /// <param name="PaperTypeNo"></param>
        /// <param name="prnQTSet"></param>
        /// <returns></returns>
        public static uint SearchQTRealResol(uint PaperTypeNo, Print_Quality_Setting prnQTSet)
        {
            uint rtn = 0;
            // The first entry with a matching paper type wins because of the break; with no match
            // the method returns 0.
            for (int ii = 0; ii < prnQTSet.m_VPaper_Type_PQ.Count; ii++)
            {
                if (prnQTSet.m_VPaper_Type_PQ[ii].m_FPaper_Type_No == PaperTypeNo)
                {
                    rtn = prnQTSet.m_VPaper_Type_PQ[ii].m_FSetResolusion;
                    break;
                }
            }
            return (rtn);
        }

        /// <summary>
        /// 最小解像度取得
        /// </summary>
        /// <param name="papInfo"></param>
        /// <remarks>解像度が複数登録されているなかで最小解像度を取得する。</remarks>
        public static uint GetMinResoInfo(Paper_Info papInfo)
        {
            uint rtn = 0;
            uint minReso = 0;

            // 一番小さい解像度を探す
            minReso = (uint)papInfo.m_VResol_Info[0].m_FResolusion;  //先頭の要素で初期化 
            // The scan starts from element 0, so m_VResol_Info must not be empty; rtn only holds
            // the current candidate. For example, resolutions {600, 300, 400} give 300. Each value
            // is cast to uint before it is compared.
            for (int ii = 1; ii < papInfo.m_VResol_Info.Count; ii++)
            {
                rtn = (uint)papInfo.m_VResol_Info[ii].m_FResolusion;
                //最小解像度更新
                if (minReso > rtn)
                {
                    minReso = rtn;
                }
            }

            return (minReso);
        }

        /// <summary>
        /// プリント品質用パラメータを補正する
        /// </summary>
        /// <param name="iccs"></param>
        /// <param name="OutReso"></param>
        private static void AdjustPrnQTSetting(ref ICCS iccs,int OutReso)
        {
            //iccs精査
            if(iccs.m_VFramPara.Count == 0){
                // The method returns without changes when there is no frame, when the output
                // resolution is below m_PRNQT_THRESHOLD_RESO, or when the frame info list is
                // empty.
                return; 				//初期値だったら何もせず抜ける。
            }
            if (OutReso < m_PRNQT_THRESHOLD_RESO) 
            {				// 出力解像度が境界解像度未満なので何もせず抜ける。
                return; 
            }
            if(iccs.m_VFramPara[0].m_VFrameInf.Count == 0){
                return; 				//初期値だったら何もせず抜ける。
            }

            //設定ファイル参照値初期化
            int AcVal = 0;          //Appearance
            int GrainVal = 0;       //Grain

            //パラメータ参照
            String RegPrnQTCfg = @"..\Data\PrintQuality.ini";
            // This relative path is resolved against the current working directory. If the file is
            // missing, both offsets stay 0 and the addition below leaves the values unchanged.
            if (File.Exists(RegPrnQTCfg) == true) 
            {
                //重要：設定ファイルから取得するのはオフセット値なので、取得した数値をICCSに渡すパラメータに加算して書き戻す
                AcVal = (int)CTalmevexWin32API.GetPrivateProfileInt("Quality",@"AcValOffset",0, RegPrnQTCfg);
                GrainVal = (int)CTalmevexWin32API.GetPrivateProfileInt("Quality", @"GrainValOffset", 0, RegPrnQTCfg);
            }

            //ICCSに渡すパラメータに加算
            if(iccs.m_VFramPara[0].m_VFrameInf[0].m_VAsVal.Count > 0){
                // The offset is added to the value already in the request. For example, an AsVal
                // of 10 with an AcValOffset of 3 becomes 13. An empty value list is left
                // untouched.
                iccs.m_VFramPara[0].m_VFrameInf[0].m_VAsVal[0] += AcVal;
            }
            if (iccs.m_VFramPara[0].m_VFrameInf[0].m_VGrainVal.Count > 0){
                iccs.m_VFramPara[0].m_VFrameInf[0].m_VGrainVal[0] += GrainVal;
            }
        }

        /// <summary>
        /// 解像度情報を補正する
        /// </summary>
        /// <param name="PapType"></param>
        /// <param name="PrintInfo"></param>
        /// <param name="PCH"></param>
        /// <param name="PrinterInf"></param>
        /// <param name="srcPaperInf"></param>
        /// <param name="OutImageType"></param>
        /// <param name="PaperInf"></param>
        /// <param name="dstOrgReso"></param>
        /// <param name="indexResolution"></param>
        public static void SetRealPaperInfo(
            uint PapType,
            Print_Info PrintInfo,
            PrintCH_Settings PCH,
            Printers_Info PrinterInf,
            Paper_Info srcPaperInf,
            EOutImageType OutImageType,
            out Paper_Info PaperInf,
            out uint dstOrgReso,
            out uint indexResolution)
        {
            byte[] byteTemp;
            Paper_Info TmpPaperInf;

            // Copying srcPaperInf through an XML round trip means every change below lands on the
            // returned PaperInf, and the caller's source structure is left as it was.
            XmlAccess.XMLStruct2Mem(srcPaperInf, out byteTemp);
            XmlAccess.XMLMem2Struct(byteTemp, out TmpPaperInf);
            PaperInf = TmpPaperInf;

            // 基本解像度をここで取る。これは返り値用。
            UInt32 Width = (uint)PaperInf.m_VSetResolusion[0];

            // indexResolution starts at the base set resolution and changes only in EZSM mode for
            // index prints when a quality entry matches PapType.
            indexResolution = Width;

            if (IsIndexType(PrintInfo) == true)
            {
                if (RunningMode.IsEZSMMode()
                  && PCH.m_FImage_Quality_Setting.m_VPrint_Quality_Setting.Count > 0)
                {
                    //IndexのときはIndex設定の解像度取得にすり替え
                    for (int ii = 0; ii < PCH.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ.Count; ii++)
                    {
                        if (PCH.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[ii].m_FPaper_Type_No == PapType)
                        {
                            indexResolution = PCH.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[ii].m_FSetResolusion;
                            break;
                        }
                    }
                }

                //Indexで最小の解像度に絞る。
                Width = GetMinResoInfo(PaperInf);
                // For index prints, the set resolution is forced down to the lowest resolution
                // listed for the paper, whatever the quality setting says.
                PaperInf.m_VSetResolusion[0] = (int)Width;
            }
            else
            {   //印画紙の解像度設定値　＆　プリント品質設定値　＆　アウトプット用紙がすべて合致しているなら、印画紙の解像度設定値を変更する

                //解像度を得る =======================================
                System.UInt32 ModifiedReso = 0;
                if (PCH.m_FImage_Quality_Setting.m_VPrint_Quality_Setting.Count > 0)
                {
                    ModifiedReso = SearchQTRealResol(PapType, PCH.m_FImage_Quality_Setting.m_VPrint_Quality_Setting[0]);
                }

                // 取得した解像度がRI情報にあれば差し替える
                if (ModifiedReso > 0)
                {
                    // The quality resolution replaces the set resolution only when the paper's
                    // resolution list contains it. Otherwise both Width and the set resolution
                    // stay at the base value.
                    Resol_Info res = GetRosolInfo(PaperInf.m_VResol_Info, (int)ModifiedReso);
                    if (res != null)
                    {
                        Width = (UInt32)ModifiedReso;
                        PaperInf.m_VSetResolusion[0] = (int)ModifiedReso;
                    }
                }
            }

            // 長尺プリント対応 -----------------------------
            if (PrinterInf.m_VNPS_Kind.Count > 0)
            {
                // For a long NKC print on a non-Imetto printer, the set resolution and its
                // matching Resol_Info entry are both halved, for example 300 to 150. Width keeps
                // the value from before halving.
                bool IsImettoMachine = OutImageCreate.IsImettoPrinter(PrinterInf);
                if ((PrinterInf.m_VNPS_Kind[0] == 2)        // NKC機
                 && (IsImettoMachine == false)
                 && (PrintInfo.m_FPaper_Size_H > 9144))     // 36inch
                {   // NKCでイメトプリンター以外で送り長が36inch超
                    Resol_Info resX = (GetRosolInfo(PaperInf.m_VResol_Info, (int)PaperInf.m_VSetResolusion[0]));
                    PaperInf.m_VSetResolusion[0] /= 2;
                    resX.m_FResolusion /= 2;
                }
            }

            // 画像品質対応 -----------------------------        
            UInt32 OrgSizeH = PrintInfo.m_FPaper_Size_H;
            // For test prints the paper height is temporarily replaced by the total test feed, so
            // the limit check below sees the full length. The original height is put back right
            // after the check.
            if (PrintInfo.m_FPrint_Kind == 1)           // テストプリント
            {
                T_TEST_PRINT_INF TestPrintInf;
                PrintInfo.m_FPaper_Size_H = (uint)GetTestPrintTotalFeed(PrintInfo, PaperInf, out TestPrintInf);
            }

            int outIFWReso = 0;
            if (IsOverICCSLimitSizeIf(PrintInfo, PaperInf, OutImageType, out outIFWReso))
            {
                // When the size exceeds the ICCS limit, both the set resolution and its matching
                // Resol_Info entry are replaced by the resolution the check returned.
                PaperInf.m_VSetResolusion[0] = GetRosolInfo(PaperInf.m_VResol_Info, (int)PaperInf.m_VSetResolusion[0]).m_FResolusion = outIFWReso;
            }
            PrintInfo.m_FPaper_Size_H = OrgSizeH;

            // dstOrgReso reports the resolution chosen before the long-print halving and the limit
            // adjustment, so it can differ from PaperInf's final set resolution.
            dstOrgReso = Width;
        }
        /// <summary>
        /// 回転情報を取得する
        /// </summary>
        /// <param name="guiInfo">操作ガイド情報</param>
        /// <returns></returns>
        public static uint GetEnlargeRotate(Gui_Info guiInfo)
        {
            // m_Vprintsize is indexed without a count check. Print size 1 reads the P value, 2 the
            // H value, and anything else the C value.
            uint printSize = guiInfo.m_Vprintsize[0];
            uint mulValue = 0;            //回転情報

            //現在のプリントサイズ取得
            if (guiInfo.m_VEnlargeRotate.Count > 0)
            {
                EnlargeRotate enlargeRotate = guiInfo.m_VEnlargeRotate[0];
                switch (printSize)
                {
                    //Pプリント時
                    case 1:
                        mulValue = enlargeRotate.m_FP;
                        break;
                    //Hプリント時
                    case 2:
                        mulValue = enlargeRotate.m_FH;
                        break;
                    //Cプリント時
                    case 0:
                    default:
                        mulValue = enlargeRotate.m_FC;
                        break;
                }
            }

            // The stored value counts half turns, so 1 gives 180 degrees. With no EnlargeRotate
            // entry the result is 0.
            return (mulValue * 180);
        }
        /// <summary>
        /// 現状のICCS制限サイズを取得
        /// </summary>
        /// <returns>T_LIMITSIZE_INFO</returns>
        private static T_LIMITSIZE_INFO GetLimitSizeICCS()
        {
            // The zero defaults are all overwritten by the four limits copied from the ICCS
            // interface.
            T_LIMITSIZE_INFO rtn = new T_LIMITSIZE_INFO();
            rtn.MaxHeight = rtn.MaxWidth = rtn.MinHeight = rtn.MinWidth = 0;

            TALMEVEXImgIFCs.T_NKCIMG_LIMITSIZE_INFO ICCSInf = TALMEVEXImgIFCs.GetLimitImgSizeInfo();
            rtn.MaxHeight = ICCSInf.MaxHeight;
            rtn.MaxWidth = ICCSInf.MaxWidth;
            rtn.MinHeight = ICCSInf.MinHeight;
            rtn.MinWidth = ICCSInf.MinWidth;

            return(rtn);
        }

        /// <summary>
        /// Same copy as GetLimitSizeICCS, except the limits are queried with OutPath and DatBpc.
        /// </summary>
        private static T_LIMITSIZE_INFO GetLimitSizeICCS_Rev2(
              string OutPath
            , uint   DatBpc
        )
        {
            T_LIMITSIZE_INFO rtn = new T_LIMITSIZE_INFO();
            rtn.MaxHeight = rtn.MaxWidth = rtn.MinHeight = rtn.MinWidth = 0;

            TALMEVEXImgIFCs.T_NKCIMG_LIMITSIZE_INFO ICCSInf = TALMEVEXImgIFCs.GetLimitImgSizeInfo(OutPath, DatBpc);
            rtn.MaxHeight = ICCSInf.MaxHeight;
            rtn.MaxWidth = ICCSInf.MaxWidth;
            rtn.MinHeight = ICCSInf.MinHeight;
            rtn.MinWidth = ICCSInf.MinWidth;

            return(rtn);
        }

        /// <summary>
        /// Same copy again, using the MO variant of the limit query with OutPath and DatBpc.
        /// </summary>
        private static T_LIMITSIZE_INFO GetLimitSizeICCS_MO_Rev2(
              string OutPath
            , uint   DatBpc
        )
        {
            T_LIMITSIZE_INFO rtn = new T_LIMITSIZE_INFO();
            rtn.MaxHeight = rtn.MaxWidth = rtn.MinHeight = rtn.MinWidth = 0;

            TALMEVEXImgIFCs.T_NKCIMG_LIMITSIZE_INFO ICCSInf = TALMEVEXImgIFCs.GetLimitImgSizeInfoMO(OutPath, DatBpc);
            rtn.MaxHeight = ICCSInf.MaxHeight;
            rtn.MaxWidth = ICCSInf.MaxWidth;
            rtn.MinHeight = ICCSInf.MinHeight;
            rtn.MinWidth = ICCSInf.MinWidth;

            return (rtn);
        }

        /// <summary>
        /// Same copy again, using the EZLab limit query.
        /// </summary>
        private static T_LIMITSIZE_INFO GetLimitSizeICCS_EZLab()
        {
            T_LIMITSIZE_INFO rtn = new T_LIMITSIZE_INFO();
            rtn.MaxHeight = rtn.MaxWidth = rtn.MinHeight = rtn.MinWidth = 0;

            TALMEVEXImgIFCs.T_NKCIMG_LIMITSIZE_INFO ICCSInf = TALMEVEXImgIFCs.GetLimitImgSizeInfoEZLab();
            rtn.MaxHeight = ICCSInf.MaxHeight;
            rtn.MaxWidth = ICCSInf.MaxWidth;
            rtn.MinHeight = ICCSInf.MinHeight;
            rtn.MinWidth = ICCSInf.MinWidth;

            return (rtn);
        }

        /// <summary>
        /// 両面印刷の情報を取得する
        /// </summary>
        /// <param name="pchSet"></param>
        /// <param name="doDplxPnt"></param>
        /// <param name="BD_Dir"></param>
        /// <param name="BD_Width"></param>
        public static void GetDuplexPrintingInfo(PrintCH_Settings pchSet, out Boolean doDplxPnt,out Int32 BD_Dir,out Int32 BD_Width)
        {
            //初期化
            doDplxPnt = false;
            // All three outputs default to off and zero, which is also the result for a null
            // pchSet or an empty option list.
            BD_Dir = 0;
            BD_Width = 0;

            //プリント設定で行う処理
            if (pchSet == null) { return; }  // NULLなら即抜け

            // Only the first option setting is read. Any nonzero duplex value turns duplex
            // printing on.
            if (pchSet.m_VOption_Setting.Count > 0)
            {
                Option_Setting opt = pchSet.m_VOption_Setting[0];

                //両面印刷有無
                doDplxPnt = (opt.m_FDuplex_Printing > 0) ? true : false;	// 0:しない 1-3：する

                //綴じ代幅
                BD_Width = (Int32)opt.m_FBinding_Width;

                //綴じ代位置
                switch (opt.m_FBinding_Direction)
                {
                    case 2:
                        BD_Dir = 1;
                        break;
                    case 1:
                        BD_Dir = 2;
                        break;
                    case 3:
                        BD_Dir = 3;
                        break;
                    default:
                        BD_Dir = 0;
                        break;
                }
            }

        }
        /// <summary>
        /// BD_Dir情報を回転する
        /// </summary>
        /// <param name="srcBDD"></param>
        /// <param name="Rot90"></param>
        /// <returns></returns>
        private static Int32 RotateBDDir(Int32 srcBDD, Int32 Rot90)
        {
            Int32 newBDDir = 0;

            // The rotation becomes a count of quarter steps. Rot90 of 90 gives (360 - 90) / 90 =
            // 3, so a BDD of 1 becomes (1 + 3) % 4 = 0. Rot90 of 0 gives 4, which is no change
            // after the modulo. Angles that are not multiples of 90 are truncated, so 45 also
            // gives 3.
            Int32 ii = (360 - Rot90 % 360) / 90;
            newBDDir = ((srcBDD + ii) % 4);

            return (newBDDir);
        }
        /// <summary>
        /// 印刷段階で使用するBD_Dirを取得する
        /// </summary>
        /// <param name="BD_Dir"></param>
        /// <param name="dplxside"></param>
        /// <param name="doBD_ImgRot180"></param>
        /// <param name="OutH"></param>
        /// <param name="OutW"></param>
        /// <returns></returns>
        public static Int32 GetBDD_Print(Int32 BD_Dir,UInt32 dplxside,Int32 OutH,Int32 OutW,out Boolean doBD_ImgRot180)
        {
            doBD_ImgRot180 = false;
            Int32 newBD_Dir = BD_Dir;
            // A portrait output, taller than wide, first rotates the binding direction by 90.
            if( OutH>OutW ){
                newBD_Dir = RotateBDDir(BD_Dir,90);
            }
            // The back-side rule tests the original BD_Dir, not the rotated one. For directions 1
            // and 3 the back side turns the direction by 180; for other directions the direction
            // stays and the image is flagged to be turned instead. For example, BD_Dir 1 on a
            // portrait back side goes 1 to 0, then 0 to 2.
            if ((BD_Dir == 1) || (BD_Dir == 3))
            {
                if (dplxside != 0)
                {
                    newBD_Dir = RotateBDDir(newBD_Dir, 180);
                }
            }
            else
            {
                if (dplxside != 0)
                {
                    doBD_ImgRot180 = true;
                }
            }

            return (newBD_Dir);
        }

    }	// public static class Collect
}
