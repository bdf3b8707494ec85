/*
 * Fills an EZLab crop request from print, piece, paper and frame data, works out a rotation code
 * for media output, and decides whether a frame's special-adjust file asks for a rotation that is
 * not a multiple of 900. It also sets up a newly detected normal or reserve order. The EZLab
 * methods catch every exception, write the message and stack trace to m_OrderLog, and report
 * failure as false. Both order-detection paths reset the order's display and progress data, may
 * enqueue a CHANGE_ORDER RESETTIME event on m_Queue, and then set each row of the order's stage
 * table through paired changeState calls.
 */
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.OutImageCreate;
using System.Diagnostics;
using System.IO;
using System;
using ZENROTIX.WIN32API;
using Microsoft.VisualBasic;

namespace ZENROTIX.Controller.ManageOrder
{
	public partial class OrderStateMachine
	{
        #region EZLabに必要な処置
        /// <summary>
        /// EZLabのCrop情報を取得
        /// </summary>
        /// <returns></returns>
        public bool GetCropParam(Print_Info printInfo, Piece_Info pieceInfo, Paper_Info paperInfo, Frame_Info FrameInf, out Collect.T_IMGFCROP_ARG CropReqInf)
        {
            // CropReqInf is an out parameter, so it is assigned before the try. If an exception is
            // thrown, the caller gets a partly filled struct and a false return.
            CropReqInf = new Collect.T_IMGFCROP_ARG();

            bool bRet = false;
            try
            {
                m_OrderLog.LogToMemory(3, "          [EZLab]CALL GetCropParam()");
                #region PaperSize/MediaSize

                // The paper sizes are cast to int millimetres before conversion, so any fractional
                // part is dropped. Every conversion in this method uses the first entry of
                // m_VSetResolusion.
                CropReqInf.DstSize_H = Collect.ConverPixfromMm((int)printInfo.m_FPaper_Size_H, paperInfo.m_VSetResolusion[0]);
                CropReqInf.DstSize_W = Collect.ConverPixfromMm((int)printInfo.m_FPaper_Size_W, paperInfo.m_VSetResolusion[0]);
                #endregion

                #region 微小回転設定

                // Mode 2 is the micro-rotation check. Only the boolean is used here: a true result
                // gives LimitFeedFlg 0 and a false result gives 1. The pCSize4PaperSize output is
                // not read.
                if (VarietyFit.ExecVarietyFitIF(printInfo, paperInfo, out VarietyFit.CSize pCSize4PaperSize, 2/*微小回転をするとき*/))
                {
                    CropReqInf.LimitFeedFlg = 0;
                }
                else
                {
                    CropReqInf.LimitFeedFlg = 1;
                }
                #endregion

                #region　PaperFit/MediaPaperFit

                // A FilmCode of 0 means no film code was found, and the paper fitting taken from
                // printInfo is kept.
                uint FilmCode = 0;
                bool IsPoss = false;

                int iPaperFit = (int)printInfo.m_FPaper_Fitting;                                 //プリント紙の外周サイズ返信
                if (printInfo.m_FPrint_Kind == (uint)Order_Print_Kind.KIND_VARIETY_PAPER)       //紙プリント（バリエティ）の場合
                {
                    IsPoss = true;
                }
                // The film code is read from the first scanning-info entry only when the first
                // input media has at least one film attribute. Indexing [0] on an empty list
                // throws, and the catch below then returns false.
                if (IsPoss && pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count > 0)  //媒体からフィルムコードが変換されていれば優先
                {
                    FilmCode = pieceInfo.m_VScanning_Info[0].m_FFilm_Code;
                }
                else if (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count > 0)
                {
                    FilmCode = pieceInfo.m_VScanning_Info[0].m_FFilm_Code;
                }

                // A nonzero film code overrides the fitting. FFT_20x25 gives 1, and any other
                // analysed type gives 0.
                if (FilmCode != 0)
                {
                    FilmeType filmType = CheckFilmCode.FilmCodeAnalysis(FilmCode);
                    if (filmType == FilmeType.FFT_20x25)
                    {
                        iPaperFit = 1; //ペーパーの場合、プリントのみ
                    }
                    else
                    {
                        iPaperFit = 0; //ペーパの場合、プリントと媒体共存
                    }
                }
                CropReqInf.PaperFit = iPaperFit;
                #endregion

                // Only the first size rate is used, truncated to int.
                CropReqInf.SizeRate = (int)printInfo.m_VSizeRate[0];

                #region SpecialAdjust
                // The file name stays empty unless the genuine-frame test below passes and the
                // frame's GUI info names a special-adjust file.
                CropReqInf.SpAdjFileName = string.Empty;

                // The test passes only for KIND_NORMAL prints that have at least one created image
                // whose nested created-image and template lists are both empty.
                bool IsEZlabChange = false;
                //純正コマの判定条件は以下と同一
                if ((printInfo.m_FPrint_Kind == (uint)Order_Print_Kind.KIND_NORMAL)&&
                    (printInfo.m_VCreated_Image.Count > 0 )&&
                    (printInfo.m_VCreated_Image[0].m_VCreated_Image.Count == 0)&&
                    (printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count == 0))
                {
                    IsEZlabChange = true;
                }

                // Only the first special-adjust file name of the first GUI info entry is copied.
                if (IsEZlabChange && FrameInf.m_VGui_Info.Count >0 && FrameInf.m_VGui_Info[0].m_VSpecialAdjFileName.Count > 0)
                {
                    CropReqInf.SpAdjFileName = string.Copy(FrameInf.m_VGui_Info[0].m_VSpecialAdjFileName[0]);
                }
                #endregion

                #region  PJP Angle
                if (IsEZlabChange)
                {
                    #region Print_Kindの取得

                   // IsPoss is true only for variety paper prints and is passed to GetPJPAngle as
                   // its third argument.
                   int iAngle = Collect.GetPJPAngle(FrameInf, pieceInfo, IsPoss,false);
                    #endregion

                    #region 振り向き補正

                    // A source rotation of 180 or 270 adds 180 before the modulo. For example, a
                    // PJP angle of 270 with a source rotation of 180 gives 450, and 450 % 360 =
                    // 90.
                    if (FrameInf.m_FOriginal_Image_Source.m_VRotation_Angle[0] == 180 || FrameInf.m_FOriginal_Image_Source.m_VRotation_Angle[0] == 270)
                    {
                        iAngle += 180;
                    }
                    #endregion

                    CropReqInf.RotAngle = iAngle % 360;
                }
                else
                {  
                    // A print that fails the genuine-frame test above always gets a rotation of 0.
                    CropReqInf.RotAngle = 0;  //純正コマの場合の回転角度はゼロ固定
                }
                #endregion

                // The allocation info supplies the spillover margins in millimetres. They are
                // converted to pixels below at the same resolution as the paper size.
                Allocation_Info CPrm = Collect.GetAllocationInfo(printInfo, paperInfo);

                #region Spillover

                // The four slots are ordered top, left, bottom, right. The WB arrays below use the
                // same order, which is why their left and right corrections go in slots 1 and 3.
                CropReqInf.SpilOverPix = new int[4];
                CropReqInf.SpilOverPix[0] = Collect.ConverPixfromMm(CPrm.m_FTop, paperInfo.m_VSetResolusion[0]);
                CropReqInf.SpilOverPix[1] = Collect.ConverPixfromMm(CPrm.m_FLeft, paperInfo.m_VSetResolusion[0]);
                CropReqInf.SpilOverPix[2] = Collect.ConverPixfromMm(CPrm.m_FBottom, paperInfo.m_VSetResolusion[0]);
                CropReqInf.SpilOverPix[3] = Collect.ConverPixfromMm(CPrm.m_FRight, paperInfo.m_VSetResolusion[0]);
                #endregion

                // The valid sizes come from the full-scan image and are only cast to int. No
                // millimetre-to-pixel conversion is applied to them.
                CropReqInf.ValidSize_H = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_H[0];
                CropReqInf.ValidSize_W = (int)FrameInf.m_FOriginal_Image_Source.m_VFullScan_Image_Valid_Size_W[0];

                #region WBHanba

                CropReqInf.WBHanbaHoseiPix = new int[4];
                // Casting to int and comparing with the original value detects a fractional paper
                // width. A fractional width zeroes all four corrections. A whole width puts the
                // negated left and right WB adjustments in slots 1 and 3; for example, a 12-pixel
                // left adjustment becomes -12.
                int iPaperPixWidth = (int)printInfo.m_FPaper_Size_W;
                if (iPaperPixWidth != printInfo.m_FPaper_Size_W)
                {
                    //length included cutter margin allowance 
                    CropReqInf.WBHanbaHoseiPix[0] = 0;
                    CropReqInf.WBHanbaHoseiPix[1] = 0;
                    CropReqInf.WBHanbaHoseiPix[2] = 0;
                    CropReqInf.WBHanbaHoseiPix[3] = 0;
                }
                else
                {
                    //length included cutter margin allowance 
                    CropReqInf.WBHanbaHoseiPix[0] = 0;
                    CropReqInf.WBHanbaHoseiPix[1] = -Collect.ConverPixfromMm(paperInfo.m_FWBAdjustLeft, paperInfo.m_VSetResolusion[0]);
                    CropReqInf.WBHanbaHoseiPix[2] = 0;
                    CropReqInf.WBHanbaHoseiPix[3] = -Collect.ConverPixfromMm(paperInfo.m_FWBAdjustRight, paperInfo.m_VSetResolusion[0]);
                }

                // All four sides get the same width, converted from the first m_VWbHaba entry.
                CropReqInf.WBHanbaPix = new int[4];
                CropReqInf.WBHanbaPix[0] = Collect.ConverPixfromMm((int)printInfo.m_VWbHaba[0], paperInfo.m_VSetResolusion[0]);
                CropReqInf.WBHanbaPix[1] = Collect.ConverPixfromMm((int)printInfo.m_VWbHaba[0], paperInfo.m_VSetResolusion[0]); ;
                CropReqInf.WBHanbaPix[2] = Collect.ConverPixfromMm((int)printInfo.m_VWbHaba[0], paperInfo.m_VSetResolusion[0]); ;
                CropReqInf.WBHanbaPix[3] = Collect.ConverPixfromMm((int)printInfo.m_VWbHaba[0], paperInfo.m_VSetResolusion[0]); ;
                #endregion

                #region  OutPtResolution

                // This is the same first resolution entry used for every conversion above, so the
                // receiver sees the resolution its pixel values were computed at.
                CropReqInf.OutPutResolution = paperInfo.m_VSetResolusion[0];
                #endregion

                // The result becomes true only after every field has been filled without an
                // exception.
                bRet = true;
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(0, "          [EZLab]Exception : GetCropParam()");
                m_OrderLog.LogToMemory(0, "          [EZLab]Message : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Rotate制御のために回転角度を出力
        /// </summary>
        /// <param name="printInfo"></param>
        /// <param name="specialAdjFileName"></param>
        /// <param name="cdRot"></param>
        /// <param name="pieceInfo"></param>
        /// <returns></returns>
        public bool GetRotate4Media(Print_Info printInfo, string specialAdjFileName, ref int cdRot, Piece_Info pieceInfo)
        {
            try
            {
                m_OrderLog.LogToMemory(3, "          [EZLab]CALL GetRotate4Media()");
                bool IsVPrint = false;
                // The variety-paper flag is used only as an argument to GetPJPAngle below.
                if (printInfo.m_FPrint_Kind == (uint)Order_Print_Kind.KIND_VARIETY_PAPER)
                {
                    IsVPrint = true;
                }

                // The frame is taken from printInfo through Collect. pieceInfo is used only for
                // the PJP angle.
                Frame_Info FrameInf = Collect.GetFrameInfo(printInfo);

                int iRot90 = 0;

                // An empty special-adjust name leaves iRot90 at 0.
                if (specialAdjFileName != string.Empty)
                {
                    iRot90 = Collect.GetRot90_1KomaEZLab(specialAdjFileName);
                }

                int iRotAngle = 0;

                // The rotation list is checked for entries before it is read, so an empty list
                // leaves the angle at 0 instead of throwing.
                if (FrameInf.m_FOriginal_Image_Source.m_VRotation_Angle.Count > 0)
                {
                    iRotAngle = (int)FrameInf.m_FOriginal_Image_Source.m_VRotation_Angle[0];
                }

                // Both values stay 0 when the frame has no GUI info.
                int iTopBottomInf = 0;
                int iRotate90 = 0;
                if (FrameInf.m_VGui_Info.Count > 0)
                {
                    if (FrameInf.m_VGui_Info[0].m_VTopBottomInf.Count > 0)
                    {
                        iTopBottomInf = (int)FrameInf.m_VGui_Info[0].m_VTopBottomInf[0];
                    }

                    // iRotate90 becomes 1 only when the rotate list has entries and GetPJPAngle
                    // returns a positive angle. The values in the rotate list are never read.
                    if (FrameInf.m_VGui_Info[0].m_Vrotate.Count > 0)
                    {
                        iRotate90 = 0;
                        int iAngle = Collect.GetPJPAngle(FrameInf,pieceInfo, IsVPrint,false); 
                        if (iAngle > 0)
                        {
                            iRotate90 = 1;
                        }
                    }
                }

                // The four values are combined into cdRot by Collect. cdRot is written only on
                // this success path, so after an exception it keeps the value the caller passed
                // in.
                cdRot = Collect.GetAngle4MediaOut_EZLab(iRotAngle, iTopBottomInf, iRot90, iRotate90);

                return true;
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(0, "          [EZLab]  Exception : GetRotate4Media()");
                m_OrderLog.LogToMemory(0, "          [EZLab]  Message : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                return false;
            }
        }
         
        /// <summary>
        /// EZLabで微小回転判定
        /// </summary>
        /// <param name="printInfo"></param>
        /// <returns></returns>
        public bool IsMicroRotate(Print_Info printInfo)
        {
            // The method defaults to no micro-rotation. This value is returned outside EZLab mode
            // and after any exception.
            bool isMicroRotate = false;

            try
            {
                // Outside EZLab mode the method returns at once and writes no log line.
                if (!RunningMode.IsEZLabMode())
                {
                    return isMicroRotate;
                }

                Frame_Info frameInfo;
                // With templates and nested created images, the first frame of the first nested
                // image is used. In every other case, the first frame of the first created image
                // is used. An empty list here throws into the catch.
                if (printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count > 0)
                {
                    if (printInfo.m_VCreated_Image[0].m_VCreated_Image.Count > 0)
                    {
                        frameInfo = printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];
                    }
                    else
                    {
                        frameInfo = printInfo.m_VCreated_Image[0].m_VFrame_Info[0];
                    }
                }
                else
                {
                    frameInfo = printInfo.m_VCreated_Image[0].m_VFrame_Info[0];
                }
                string specialAdjFileName = null;

                // A special-adjust file is considered only when the GUI info, DSA info and
                // special-adjust name lists all have entries.
                if (frameInfo.m_VGui_Info.Count != 0  &&
                    frameInfo.m_VGui_Info[0].m_VDsa_Info.Count != 0 &&
                    frameInfo.m_VGui_Info[0].m_VSpecialAdjFileName.Count != 0)
                {
                    specialAdjFileName = frameInfo.m_VGui_Info[0].m_VSpecialAdjFileName[0];
                }

                if (specialAdjFileName != null)
                {
                    Collect.T_SP_ADJUEST pSpecial = new Collect.T_SP_ADJUEST();
                    // The newly constructed struct is replaced straight away by the value read
                    // from the file.
                    pSpecial = Collect.ReadSpecialAdjParam(specialAdjFileName);
                    // Negative degrees are shifted up by 3600, and any remainder modulo 900 counts
                    // as micro-rotation. For example, -450 becomes 3150, and 3150 % 900 = 450,
                    // which is true. By contrast, -900 becomes 2700, and 2700 % 900 = 0, which is
                    // false. A value below -3600 stays negative, its remainder cannot be positive,
                    // and the result is false.
                    int degree = pSpecial.Degree;
                    if (degree < 0)
                        degree += 3600;
                    if (degree % 900 > 0)
                    {
                        isMicroRotate = true;
                    }
                }

                // The result is logged only after a normal run in EZLab mode.
                m_OrderLog.LogToMemory(3, string.Format("        [EZLab]CALL IsMicroRotate()  return value : {0} [ true : 微小回転あり , false : 微小回転なし ]", isMicroRotate));
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(0, "          [EZLab]Exception : IsMicroRotate()");
                m_OrderLog.LogToMemory(0, "          [EZLab]Message : " + e.Message + " : " + e.GetType().ToString());
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
                isMicroRotate = false;
            }

            return isMicroRotate;

        }
        #endregion

        /// <summary>
        /// Sets up an order detected on the normal path. When procFlg is true, the priority and
        /// schedule time are recomputed and a fresh display item is created. When it is false, the
        /// existing priority and display item are kept, Order_Operation is forced to 1, and stage
        /// row 6 is set to reserve instead of NONE.
        /// </summary>
        private void ProcDetectOrder_Normal(ref tOrderData orderData, EventMessagePathOrderID evNPDetOrder, bool procFlg)
		{
			orderData.OpenJudgeWindow = false;
			
			if (procFlg)
			{
				// Each priority type sets both the internal priority and a schedule time of now
				// plus the configured minutes. For example, a configured normal finish of 30 at
				// 10:00 gives 10:30. HOLD uses one day instead of a config value. An unlisted type
				// leaves priority and scheduleTime unchanged.
				switch (orderData.orderData.OcPriorityType)
				{
					case (int)ePriority.NORMAL :
						orderData.orderData.priority = eWholeDataPriority.NORMAL;
                        orderData.orderData.scheduleTime = System.DateTime.Now.AddMinutes(CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FNormal_Finish);
						break;
					case (int)ePriority.EXPRESS :
						orderData.orderData.priority = eWholeDataPriority.SPECIALEX;
                        orderData.orderData.scheduleTime = System.DateTime.Now.AddMinutes(CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FSpecial_express_Finish);
						break;
					case (int)ePriority.IMMEDIATELY :
						orderData.orderData.priority = eWholeDataPriority.ASAP;
                        orderData.orderData.scheduleTime = System.DateTime.Now.AddMinutes(CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FImmediately_Finish);
						break;
					case (int)ePriority.SLOW :
						orderData.orderData.priority = eWholeDataPriority.SLOWSTART;
                        orderData.orderData.scheduleTime = System.DateTime.Now.AddMinutes(CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_FSlow_Finsh);
						break;
					case (int)ePriority.HOLD :
						orderData.orderData.priority = eWholeDataPriority.HOLD;
						orderData.orderData.scheduleTime = System.DateTime.Now.AddDays(1);
						break;
				}
				// nowTime is refreshed only when procFlg is true. The RESETTIME event below
				// carries whatever value it already holds.
				orderData.orderData.nowTime = System.DateTime.Now;
			}
			
			orderData.orderData.TotalFrameCount = 0;
            orderData.orderData.Order_Register_Kind = evNPDetOrder.Order_Register_Kind;

            // ディレクトリ作成速度UP
            string CpPrintChNoIni = CRegAcc.getSettingsPath() + "\\MediaOutSpeedUp.ini";
            // Only channels 1 to 300 are looked up. The section name is the channel zero-padded to
            // three digits, so 7 becomes "007". A missing key yields 0, and so does a missing file
            // or an out-of-range channel.
            if (evNPDetOrder.PrintChNo >= 1 && evNPDetOrder.PrintChNo <= 300)
            {
                if (System.IO.File.Exists(CpPrintChNoIni))
                {
                    orderData.orderData.UseInputImage = (uint)CTalmevexWin32API.GetPrivateProfileInt(evNPDetOrder.PrintChNo.ToString("D3")
                                                        , "UseInputImage", 0, CpPrintChNoIni);
                }
                else
                {
                    orderData.orderData.UseInputImage = 0;
                }
            }
            else
            {
                orderData.orderData.UseInputImage = 0;
            }
            // This reads Order_Operation before the !procFlg branch further down forces it to 1.
            // On that path, the previous value decides between STOP and PROCESSING.
            if (orderData.orderData.Order_Register_Kind == (uint)OpeScreenOrderRegisterKind.WriteGrabber)
            {
                // WriteGrabber経由のオーダは
                //   検査モード：検査待ちを含む
                //   確認モード：確認待ちを含む
                if (orderData.orderData.Order_Operation == 0)
                {
                    orderData.AcquireImageWGOrderStatus = eOpeScreenOrderStatus.STOP;
                }
                else
                {
                    orderData.AcquireImageWGOrderStatus = eOpeScreenOrderStatus.PROCESSING;
                }
            }
			//01.02.01
			EventMessageChangeOrder ev;
			// The RESETTIME event is enqueued on both paths with state NORMAL, carrying the
			// priority and times as they stand after the block above.
			ev = new EventMessageChangeOrder();
			ev.MessageID = EvtMsg.CHANGE_ORDER;
			ev.Order_ID = orderData.evtData.Order_ID;
			ev.procType = EventMessageChangeOrder_procType.RESETTIME;
			ev.state = eWholeDataState.NORMAL;
			ev.priority = orderData.orderData.priority;
			ev.scheduleTime = orderData.orderData.scheduleTime;
			ev.nowTime = orderData.orderData.nowTime;
			ev.Order_No_Disp = orderData.orderData.Order_No_Disp;
			m_Queue.EnqueueEvent(ev);
			
			// When procFlg is false, the existing display item is reused, and every assignment
			// below overwrites fields on it.
			if (procFlg)
			{
				orderData.dispData = new Common.OpeScreenOrder_Item();
			}
			orderData.dispData.Order_ID = evNPDetOrder.Order_ID;

            orderData.dispData.m_strRefIdDisp = evNPDetOrder.m_strRefIdDisp;

            // WriteGrabber連携オーダの接頭辞付きメディアシリアル番号を取得する
            if (orderData.orderData.WGOrderInfo.OrderType == (uint)WriteGrabberOrderType.JOB_GRABBER)
            {
                orderData.dispData.Order_No_Disp = orderData.orderData.WGOrderInfo.OrderRefID;
            }
            else
            {
                orderData.dispData.Order_No_Disp = evNPDetOrder.Order_No_Disp;
            }
            orderData.dispData.Name = evNPDetOrder.Name;
			orderData.dispData.scheduleTime = orderData.orderData.scheduleTime;
			orderData.dispData.dt = System.DateTime.Now;
			orderData.dispData.receipt = System.DateTime.Now;
			
			// The judge gauge starts at 0 of 100.
			orderData.dispData.JUDGE.dispFlag	= true;		// 基本表示は表示でその後 要素変更で更新される
			orderData.dispData.JUDGE.value		= 0;
			orderData.dispData.JUDGE.maxValue	= 100;
			
			orderData.TestPrintNum = 0;
			
			// Test-print count, print-size counts, cancel flag and donePsDisp4MOut are reset for
			// the newly detected order.
			orderData.PrintSizeCount = new tOrderPrintSizeCount();

			orderData.IsCancel = false;

			orderData.donePsDisp4MOut = false;

			// 紙とメディアが出さない設定の時は表示しない
			if (orderData.orderData.OutPrintSw == eOnOff.ON || orderData.orderData.OutIndexSw == eOnOff.ON)
			{
				orderData.dispData.PRINT.dispFlag	= true;		// 基本表示は表示でその後 要素変更で更新される
				orderData.dispData.PRINT.value		= 0;
				orderData.dispData.PRINT.maxValue	= 0;
			}

			// 紙とメディアが出さない設定の時は表示しない
			if (orderData.orderData.OutMediaSw == eOnOff.ON)
			{
				orderData.dispData.MEDIA.dispFlag	= true;		// 基本表示は表示でその後 要素変更で更新される
				orderData.dispData.MEDIA.value		= 0;
				orderData.dispData.MEDIA.maxValue	= 0;
				orderData.dispData.MediaOutType		= orderData.orderData.OutImageForm;
			}
			orderData.dispData.OutMediaServiceName	= orderData.orderData.OutMediaServiceName;
			orderData.dispData.Src_Host_Name		= orderData.orderData.Src_Host_Name;

			// An OutMediaLaunch of 0 is local, and any other value is remote.
			if ( orderData.orderData.OutMediaLaunch == 0)
			{
				orderData.dispData.mediaGroup = eOpeScreenOrderMediaGroup.LOCAL;
				
			}
			else
			{
				orderData.dispData.mediaGroup = eOpeScreenOrderMediaGroup.REMOTE;
			}
			orderData.dispData.mediaGroupSelected = false;

			
			// The internal priority is mapped to the display priority. Only ASAP orders are logged
			// here.
			switch (orderData.orderData.priority)
			{
				case eWholeDataPriority.ASAP :
					orderData.dispData.priority = Common.eOpeScreenOrderPriority.IMMEDIATELY;
					m_OrderLog.LogToMemory(2,"[" + orderData.orderData.Order_No_Disp + "] : 特急");
					
					break;
				case eWholeDataPriority.SPECIALEX :
					orderData.dispData.priority = Common.eOpeScreenOrderPriority.EXPRESS;
					break;
				case eWholeDataPriority.NORMAL :
					orderData.dispData.priority = Common.eOpeScreenOrderPriority.NORMAL;
					break;
				case eWholeDataPriority.SLOWSTART :
					orderData.dispData.priority = Common.eOpeScreenOrderPriority.SLOW;
					break;
				case eWholeDataPriority.HOLD :
					orderData.dispData.priority = Common.eOpeScreenOrderPriority.HOLD;
					break;
			}
            // WriteGrabber v9.0.0対応
            if (!procFlg)
            {
                // 内部経路削除時は「1:確認モード」設定に切り替え
                orderData.orderData.Order_Operation = 1;
            }
			// Operation 0 stops both statuses. Otherwise processing runs, but the display shows
			// PROCESSING only for WriteGrabber orders.
			if (orderData.orderData.Order_Operation == 0)
			{
				orderData.dispData.status_Disp = eOpeScreenOrderStatus.STOP;
				orderData.dispData.status_Proc = eOpeScreenOrderStatus.STOP;
			}
			else
			{
                if (orderData.orderData.Order_Register_Kind == (uint)OpeScreenOrderRegisterKind.WriteGrabber)
                {
                    orderData.dispData.status_Disp = eOpeScreenOrderStatus.PROCESSING;
                }
                else
                {
                    orderData.dispData.status_Disp = eOpeScreenOrderStatus.STOP;
                }
                orderData.dispData.status_Proc = eOpeScreenOrderStatus.PROCESSING;
			}
            orderData.orderData.OutCTMediaSW = evNPDetOrder.OutCTMediaSW;
            // Each duplex detection appends one entry to both duplex lists, and a non-duplex
            // detection empties both.
            if (evNPDetOrder.IsDuplexPrinting)
            {
                orderData.orderData.DuplexPrintingInfo.Add(new CDuplexPrintingInfo(evNPDetOrder.Sorting));
                orderData.dispData.DuplexPrintingDispInfo.Add(new CDuplexPrintingDispInfo());
            }
            else
            {
                orderData.orderData.DuplexPrintingInfo.Clear();
                orderData.dispData.DuplexPrintingDispInfo.Clear();
            }

			// WriteGrabber
            if (orderData.orderData.Order_Register_Kind == (uint)OpeScreenOrderRegisterKind.WriteGrabber)
            {
                // The judge gauge is hidden only for NO_JUDGE. Changing the judge mode is enabled
                // only when Order_Operation is 1.
                orderData.dispData.JudgeMode = (eAcquireItemJudgeMode)evNPDetOrder.WGJudgeMode;
                // 受付項目表示
                orderData.dispData.JUDGE.dispFlag = true;
                // そのままで表示しない
                if (orderData.dispData.JudgeMode == Common.eAcquireItemJudgeMode.NO_JUDGE)
                {
                    orderData.dispData.JUDGE.dispFlag = false;
                }
                if (orderData.orderData.Order_Operation == 1)
                {
                    orderData.dispData.IsEnableChangeJudgeMode = true;
                }
            }
			// 表示段取りを抑止(初期化データ設定のみ) 必ず「処理済み」扱い
			{
				// Media is always marked finished at detection.
				orderData.dispData.m_bMediaFinished = true;
			}
			
            orderData.dispData.IsFAD = orderData.orderData.IsFAD;

            // v9.0.0追加
            if (0 < orderData.orderData.WGOrderInfo.ISOImagePath.Count && 0 < orderData.orderData.WGOrderInfo.ISOImagePath[0].Length)
            {
                // WGと紐づいたジョブなら
                orderData.dispData.IsWGDVDOrder = true;
            }
            //#4786 
            orderData.dispData.IsPhotoBookCorrectOrder = orderData.orderData.IsPhotoBookCorrectOrder;

			// READER_TYPE別変更
			changeState(1,0,eOrderState.ACQUIRE_IMAGE,ref orderData);
			changeState(2,0,eOrderState.ACQUIRE_IMAGE_START,ref orderData);

            changeState(1, 1, eOrderState.JUDGE, ref orderData);
			changeState(2, 1, eOrderState.JUDGE_UNPROCESSING, ref orderData);
			
			changeState(1, 2, eOrderState.PRINT, ref orderData);
			changeState(2, 2, eOrderState.PRINT_UNPRINT, ref orderData);
			
			changeState(1,3,eOrderState.MEDIA,ref orderData);
			changeState(2,3,eOrderState.MEDIA_UNWRITING,ref orderData);
			
			changeState(1,4,eOrderState.PRINT_OUTIMAGE,ref orderData);
			changeState(2,4,eOrderState.PRINT_OUTIMAGE_UNMAKE,ref orderData);
			
			changeState(1,5,eOrderState.MEDIA_OUTIMAGE,ref orderData);
			changeState(2,5,eOrderState.MEDIA_OUTIMAGE_UNMAKE,ref orderData);

			// Row 6 is set to reserve only on the procFlg false path. Otherwise it is cleared to
			// NONE.
			if(procFlg == false)
			{
				changeState(1,6,eOrderState.RESERVE,ref orderData);
				changeState(2,6,eOrderState.RESERVE_PROCESSING,ref orderData);
            }
            else
			{
				changeState(1, 6, eOrderState.NONE, ref orderData);
				changeState(2, 6, eOrderState.NONE, ref orderData);
			}

			//ガベイジによって内部バッファが開放されないので強制解放
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();
		}
		/// <summary>ワンパス処理クラス管理のセット</summary>
		/// <param name="OnePassProc">ワンパス処理クラス管理</param>
		public void Set_OnePassThread(OnePassProc OnePassProc) {
			// Stores the reference in m_OnePassProc, replacing any earlier one.
			m_OnePassProc = OnePassProc;
		}

		/// <summary>The whole state machine: its printer selection serves the order's index prints too.</summary>
		private WholeStateMachine m_WSM;
		/// <summary>
		/// Stores the reference in m_WSM, replacing any earlier one.
		/// </summary>
		public void Set_WholeStateMachine(WholeStateMachine wsm) {
			m_WSM = wsm;
		}

		/// <summary>
		/// Sets up an order on the reserve path. On first registration, the priority is set from
		/// OcPriorityType, the schedule time is MinValue, and no event is sent. On later calls, the
		/// priority is kept and a RESETTIME event with state RESERVE is enqueued. Both paths clear
		/// all progress tables and leave only stage row 6 active.
		/// </summary>
		private void ProcDetectOrder_Reserve(ref tOrderData orderData, EventMessagePathOrderID evNPDetOrder, bool bInitialRegist)
		{
			//06.11.30
			orderData.OpenJudgeWindow = false;
			
			if (bInitialRegist)
			{
				// An unlisted priority type leaves the priority unchanged.
				switch (orderData.orderData.OcPriorityType)
				{
					case (int)ePriority.NORMAL :
						orderData.orderData.priority = eWholeDataPriority.NORMAL;
						break;
					case (int)ePriority.EXPRESS :
						orderData.orderData.priority = eWholeDataPriority.SPECIALEX;
						break;
					case (int)ePriority.IMMEDIATELY :
						orderData.orderData.priority = eWholeDataPriority.ASAP;
						break;
					case (int)ePriority.SLOW :
						orderData.orderData.priority = eWholeDataPriority.SLOWSTART;
						break;
					case (int)ePriority.HOLD :
						orderData.orderData.priority = eWholeDataPriority.HOLD;
						break;
				}
				orderData.orderData.scheduleTime = DateTime.MinValue;
				orderData.orderData.nowTime = System.DateTime.Now;
			}
			
			orderData.orderData.TotalFrameCount = 0;
			// Stores the command order XML path from the event.
			orderData.orderData.strCmdOdrXmlPath = evNPDetOrder.commandOrderXmlPath;
			
			if (bInitialRegist == false)
			{
				//01.02.01
				EventMessageChangeOrder ev;
				ev = new EventMessageChangeOrder();
				ev.MessageID = EvtMsg.CHANGE_ORDER;
				ev.Order_ID = orderData.evtData.Order_ID;
				ev.procType = EventMessageChangeOrder_procType.RESETTIME;
				ev.state = eWholeDataState.RESERVE;
				ev.priority = orderData.orderData.priority;
				ev.scheduleTime = orderData.orderData.scheduleTime;
				ev.nowTime = orderData.orderData.nowTime;
				ev.Order_No_Disp = orderData.orderData.Order_No_Disp;
				m_Queue.EnqueueEvent(ev);
			}
			
			/*---------------------------------------------
			 burst分割情報
			---------------------------------------------*/
			orderData.acquireTblEndMark = eEndMark.PROCESSING;
			orderData.judgeTblEndMark = eEndMark.PROCESSING;
			orderData.judgeProcessingPieceID = 0;
			orderData.printTblEndMark = eEndMark.PROCESSING;
			orderData.printOutImageTblEndMark = eEndMark.PROCESSING;
			orderData.mediaTblEndMark = eEndMark.PROCESSING;
			orderData.mediaOutImageTblEndMark = eEndMark.PROCESSING;
			
			orderData.acquireTbl.Clear();
			orderData.judgeTbl.Clear();
			orderData.printTbl.Clear();
			orderData.printOutImageTbl.Clear();
			orderData.mediaTbl.Clear();
			orderData.mediaOutImageTbl.Clear();

			orderData.indexState.Clear();
            // The count of received output-complete events and the film image wait list are reset
            // as well.
            orderData.iEventOutputCompleteJobReceiveCount = 0;
            // 指数面
            orderData.FilmImageWait.Clear();
			//Reset
			orderData.dispData = new Common.OpeScreenOrder_Item();
			orderData.dispData.Order_ID = evNPDetOrder.Order_ID;
			orderData.dispData.Order_No_Disp = evNPDetOrder.Order_No_Disp;
			orderData.dispData.Name = evNPDetOrder.Name;
			orderData.dispData.scheduleTime = orderData.orderData.scheduleTime;
			orderData.dispData.dt = System.DateTime.Now;
			orderData.dispData.receipt = System.DateTime.Now;

			//03.04.04
			orderData.dispData.JUDGE.dispFlag	= false;		// 基本表示は抑止
			orderData.dispData.PRINT.dispFlag	= false;
			orderData.dispData.MEDIA.dispFlag	= false;
			orderData.dispData.RESERVE.dispFlag	= true;
			orderData.dispData.RESERVE.State	= (uint)eNKRSVOrderStatus.NKRSV_OrderStatus_Ready;
			orderData.dispData.RESERVE.StateMessageID = CtrlCommon.GetReserveStatusMessageID((int)orderData.dispData.RESERVE.State, true);
			
			orderData.TestPrintNum = 0;
			
			orderData.PrintSizeCount = new tOrderPrintSizeCount();

			orderData.IsCancel = false;

			orderData.donePsDisp4MOut = false;
			orderData.dispData.OutMediaServiceName = orderData.orderData.OutMediaServiceName;
			orderData.dispData.Src_Host_Name = orderData.orderData.Src_Host_Name;
			
			if ( orderData.orderData.OutMediaLaunch == 0)
			{
				orderData.dispData.mediaGroup = eOpeScreenOrderMediaGroup.LOCAL;
			}
			else
			{
				orderData.dispData.mediaGroup = eOpeScreenOrderMediaGroup.REMOTE;
			}
			orderData.dispData.mediaGroupSelected = false;
			
            //13.07.10
            orderData.dispData.priority = Common.eOpeScreenOrderPriority.RESERVE;
            m_OrderLog.LogToMemory(2, "[" + orderData.orderData.Order_No_Disp + "] : 予約");
            // The display status is STOP on both branches. Only the processing status depends on
            // Order_Operation.
            if (orderData.orderData.Order_Operation == 0)
			{
				orderData.dispData.status_Disp = eOpeScreenOrderStatus.STOP;
				orderData.dispData.status_Proc = eOpeScreenOrderStatus.STOP;
			}
			else
			{
				orderData.dispData.status_Disp = eOpeScreenOrderStatus.STOP;
				orderData.dispData.status_Proc = eOpeScreenOrderStatus.PROCESSING;
			}
			// 表示段取りを抑止(初期化データ設定のみ) 必ず「処理済み」扱い
			{
				orderData.dispData.m_bMediaFinished = true;
			}
			
			//03.05.29
			orderData.dispData.IsFAD = orderData.orderData.IsFAD;
			
			// READER_TYPE別変更
			changeState(1,0,eOrderState.NONE,ref orderData);
			changeState(2,0,eOrderState.NONE,ref orderData);
            
            changeState(1, 1, eOrderState.NONE, ref orderData);
			changeState(2, 1, eOrderState.NONE, ref orderData);
			
			changeState(1, 2, eOrderState.NONE, ref orderData);
			changeState(2, 2, eOrderState.NONE, ref orderData);
			
			changeState(1,3,eOrderState.NONE,ref orderData);
			changeState(2,3,eOrderState.NONE,ref orderData);
			
			changeState(1,4,eOrderState.NONE,ref orderData);
			changeState(2,4,eOrderState.NONE,ref orderData);
			
			changeState(1,5,eOrderState.NONE,ref orderData);
			changeState(2,5,eOrderState.NONE,ref orderData);

			changeState(1,6,eOrderState.RESERVE,ref orderData);
			changeState(2,6,eOrderState.RESERVE_PROCESSING,ref orderData);

			// The detection event is stored on the order data.
			orderData.orderData.evNPDetOrder = evNPDetOrder;
		}
	}
}
