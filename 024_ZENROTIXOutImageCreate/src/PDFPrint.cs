/*
 * Turns per-frame image-creation entries into PDF-to-TIFF conversion jobs, runs an external
 * converter for each job, and then moves the converted TIFFs to their final names. PdfAdd queues
 * each frame and collects its page numbers. It groups consecutive frames from the same PDF into
 * one PDFFileInfo job, which goes on a second queue. DoConvert takes one job, writes a parameter
 * file and blocks until the converter process exits. GetPdfObject then dequeues frames in arrival
 * order and moves the sequentially numbered TIFF for each one to a name built from the order ID
 * and print number. m_sProcID and the two abort flags let Abort, called from another thread while
 * DoConvert is blocked, stop the converter; InitSub resets the shared state between runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate
{
    public class PDFPrint
	{
		/// <summary>
		/// Space-separated page numbers collected by PageAdd for the job being built;
		/// AddPDFFileInfo copies it into the job and resets it to null.
		/// </summary>
		String m_sPageList;
		/// <summary>
		/// Number of frames counted since the last job was emitted; it becomes the job's page
		/// count, which DoConvert returns.
		/// </summary>
		int m_iPageLen;
		/// <summary>
		/// Id of the running converter process as a string. It is non-null only while
		/// CallTalmevexPdfAccFunc waits for the process, and Abort treats null as nothing to stop.
		/// </summary>
		String m_sProcID;
		/// <summary>
		/// Order ID of the most recent frame passed to PdfAdd; Abort refuses to stop a conversion
		/// for any other order.
		/// </summary>
		String m_sOrderID;
		/// <summary>
		/// Built in the constructor from the install folder read from the registry.
		/// </summary>
		String m_sStopPfdConvExePath;
		String m_sTalmevexPdfFaccExePath;
		/// <summary>
		/// While null, AddPDFFileInfo takes each job's PDF path from the frame.
		/// </summary>
		String m_sPdfFilePath;
		/// <summary>
		/// TIFF folder of the last frame dequeued by GetPdfObject; InitSub deletes this folder
		/// recursively.
		/// </summary>
		String m_sConvOutDirPath;
		String m_sParamFilePath;
        String m_sLogDirPath;
		
		/// <summary>
		/// Frame queue: holds T_CREATEIMAGE_INFO objects in arrival order until GetPdfObject
		/// dequeues them one at a time.
		/// </summary>
		Queue<Object> m_PdfQue = new Queue<Object>();
		/// <summary>
		/// Job queue: holds PDFFileInfo entries built by AddPDFFileInfo, consumed one at a time by
		/// DoConvert.
		/// </summary>
		Queue<Object> m_PDFFileQue = new Queue<Object>();
		/// <summary>
		/// Invoked with BeginInvoke followed at once by EndInvoke, so the caller of DoConvert still
		/// blocks until the conversion ends.
		/// </summary>
		private delegate Boolean ConvThread(PDFFileInfo qPdfFile);
		ConvThread m_ThreadDelegate;
		IAsyncResult m_ar;
		/// <summary>
		/// Print info of the last frame that was not an end mark; used to flush that PDF's pending
		/// pages when the PDF changes or on abort.
		/// </summary>
		Print_Info m_printInfoDataBefore;
		
		/// <summary>
		/// Set to 1 by Abort once the converter has been stopped; GetPdfObject then returns null on
		/// a failed move instead of logging it.
		/// </summary>
		Int16 m_wAbortFlg;
		/// <summary>
		/// Set to 1 while Abort waits, and cleared by CallTalmevexPdfAccFunc after each converter
		/// run, which releases Abort's wait loop.
		/// </summary>
		Int16 m_wAbortingFlg;
		/// <summary>
		/// PDF path of the previous frame, compared in PdfAdd to detect a switch to another PDF.
		/// </summary>
		String m_sBeforePDFPath;
		
		//-----------------------------------------------
		//機　能：クラスコンストラクタ
		//機　能：メンバー変数の初期化
		//機　能：PDF変換用実行ファイルパス文字列をセットする
		//機　能：スレッドデリゲートに null をセットする
		//備　考：なし
		//-----------------------------------------------
		public PDFPrint()
		{
			m_sPageList = null;
			m_sProcID = null;
			m_sOrderID = null;
			m_sConvOutDirPath = null;
			m_sParamFilePath = null;
			m_sTalmevexPdfFaccExePath = null;
			m_sStopPfdConvExePath = null;
			m_sPdfFilePath = null;
		    m_sLogDirPath = null;

			m_iPageLen = 0;
			m_sBeforePDFPath = null;


			m_printInfoDataBefore = null;
			
			// If the registry lookup fails, GetInputCtrlCurrDirPath returns null, and
			// concatenation with null leaves only the relative suffix, such as
			// "nkcpdfaccbin/nkcpdfacc.exe".
			SetTalmevexFaccExePath();
			SetStopPdfConvExePath();
		    SetLogDirPath();

			m_ThreadDelegate = null;
			m_ar = null;	

			m_wAbortFlg = 0;  //2006.10.24 追加
			CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PDF] 中断フラグをOFF"));

			m_wAbortingFlg = 0;  //2006.10.24 追加
			CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PDF] 中断中フラグをOFF"));

		}

		/// <summary>
		/// PDF変換に必要なメンバー変数を初期化する
		/// </summary>
        public void InitSub(Boolean bType)
		{
			m_sPageList = null;
			m_sProcID = null;
			m_sOrderID = null;
			m_sPdfFilePath = null;
			m_iPageLen = 0;
			m_sParamFilePath = null;
			m_sBeforePDFPath = null;
			
			m_printInfoDataBefore = null;
			
			m_ar = null;
			
			m_wAbortFlg = 0;
			CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PDF] 中断フラグをOFF:InitSub()"));
			
			m_wAbortingFlg = 0;
			CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PDF] 中断中フラグをOFF:InitSub()"));
			
			m_ThreadDelegate = null;

			// The conversion folder is deleted here, before its path is cleared below; after that
			// point InitSub could no longer find it.
			if (m_sConvOutDirPath != null)
			{
			//もし、PDFを以下で指定したフォルダに変換している場合は削除する。
			//<macdrive(ex:z/Xprint/tmp/TALMEVEX_RT00000000099999/TIFF)>
					DeleteDirectory(m_sConvOutDirPath);
			}
			m_sConvOutDirPath = null;
            // Only when bType is true are queued frames and jobs discarded; with false they
            // survive the reset.
            if (bType)
            {
                PDFQueClear();
                PDFFileQueClear();
            }
		}
	    
		public int GetPDFFileQueNum()
		{
			return m_PDFFileQue.Count;
		}
		
		
        /***
        機能：PDFのキューに追加
        備考：qviCommandId（コマand/or注文ID）毎にコマ構造体キューに追加
        ***/
        public bool PdfAdd(Object qObj, Boolean qbEnd)
		{

			bool bRtn = true;

			//■キューに追加(コマ単位)
			T_CREATEIMAGE_INFO openqueOut = (T_CREATEIMAGE_INFO) qObj;

			// Only the first Print_Info of the entry is read.
			Print_Info oPrint_Info = (Print_Info)(openqueOut.structPrintInf[0]);
			
			// Uses the first frame of the first created image, or, if that image has no frames,
			// the first frame of its first nested image. If neither has frames, oFrame_Info stays
			// null and the PDF path access below throws NullReferenceException.
			Frame_Info oFrame_Info = null;
			if (oPrint_Info.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
				oFrame_Info = oPrint_Info.m_VCreated_Image[0].m_VFrame_Info[0];
			else if (oPrint_Info.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
				oFrame_Info = oPrint_Info.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];
				
			m_PdfQue.Enqueue(qObj);
			CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[PDF] PDFコマキューへ追加"));
			
			// The first frame seeds the previous path, so no job is flushed for it.
			if (m_sBeforePDFPath == null)
				m_sBeforePDFPath = oFrame_Info.m_FOriginal_Image_Source.m_VPDF_Info[0].m_FFilePath;
				
			// Flushes the previous PDF's pages as a job before this frame's page is added. For
			// frames A p1, A p2 and B p1 (end): at B, the job (A, "1 2 ", 2) is queued, then the
			// end mark queues (B, "1 ", 1).
			if (m_sBeforePDFPath != oFrame_Info.m_FOriginal_Image_Source.m_VPDF_Info[0].m_FFilePath)   //途中のコマを飛ばして違うPDFファイルの情報が来たらPDF変換する		
				AddPDFFileInfo(m_printInfoDataBefore);

			//注文IDを格納
			m_sOrderID = openqueOut.Order_ID;
				
				
			// An end mark adds its page and emits the job at once with this frame's print info. It
			// returns without updating m_sBeforePDFPath or m_printInfoDataBefore.
			if (qbEnd)//エンドマークの場合、
			{
				CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[PDF] PDF変換の区切りコマ"));
				m_iPageLen++;

				PageAdd(oFrame_Info.m_FOriginal_Image_Source.m_VPDF_Info[0].m_FPageNo);

				//１ファイル検出のときは次の処理へ進ませる
				AddPDFFileInfo(oPrint_Info);

				return true;
			}
				
				
			m_iPageLen++;
			PageAdd(oFrame_Info.m_FOriginal_Image_Source.m_VPDF_Info[0].m_FPageNo);

			// Remembers this frame's PDF and print info for the change check and for
			// CreateOutImageFromPDFByAbort.
			m_sBeforePDFPath = oFrame_Info.m_FOriginal_Image_Source.m_VPDF_Info[0].m_FFilePath;  //処理対象PDFを識別するために、フルパスのファイルネムを取る
			m_printInfoDataBefore = oPrint_Info; //中断時の処理の為
			
			return bRtn;
		}
		
		/// 機　能：中断処理
		public Boolean CreateOutImageFromPDFByAbort()
		{
			// Returns false when no non-end frame has been added since construction or InitSub;
			// otherwise it queues the pending pages as a job.
			if (m_printInfoDataBefore == null)
				return false;

			AddPDFFileInfo(m_printInfoDataBefore);
			return true;
		}	
	
		//-----------------------------------------------
		//機　能：コマキューの情報を、ファイル単位のキューに変更して追加
		//用　途：キュー：コマ単位 → ファイル単位
		//備　考：コマ単位で出されたキューを、ファイル単位のキューに変更する
		//-----------------------------------------------
		private Boolean AddPDFFileInfo(Print_Info printInfoData)
		{
			Frame_Info oFrame_Info = null;
			// Chooses the frame by the same rule as PdfAdd.
			if (printInfoData.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
				oFrame_Info = printInfoData.m_VCreated_Image[0].m_VFrame_Info[0];
			else if (printInfoData.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
				oFrame_Info = printInfoData.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];
				
			PDFFileInfo pPDFFileInfo = new PDFFileInfo();

			// Output goes to a "TIFF" folder beside the created image path; the parameter file
			// goes inside that folder.
			pPDFFileInfo.m_sPFIConvOutDirPath = CreateTiffDirRootPath(printInfoData.m_VCreated_Image[0].m_FCreated_Image_Path);
			pPDFFileInfo.m_sPFIParamFilePath = SetParamFilePath(pPDFFileInfo.m_sPFIConvOutDirPath);
			
			if (m_sPdfFilePath == null)
				pPDFFileInfo.m_sPFIPdfFilePath = oFrame_Info.m_FOriginal_Image_Source.m_VPDF_Info[0].m_FFilePath;
				
			pPDFFileInfo.m_uiPFIResolution = printInfoData.m_FOutput_Resolution;
			pPDFFileInfo.m_sPFIPageList = m_sPageList;
			pPDFFileInfo.m_iPFIPageLen = m_iPageLen;

			m_PDFFileQue.Enqueue(pPDFFileInfo);			

			// Clears the accumulator so the next job starts with no pages.
			m_iPageLen = 0;
			m_sPageList = null;
			
			return true;
		}

		/// <summary>
		///     cPdfQueueのユーザー定義ぱ変数を整理し呼出し元にObjectを返す。
		/// </summary>
		/// <param name="qiPdfCnt"> cPdfQueue内のインデックス
		/// <returns>    物件リスト（構造図は「EZ-Controller Process DLL仕様説明書」参照）
		/// <history>1.00 2005.02.01作成
		/// <histiry>1.40 2005.02.07完成
		/// </history>
		public object GetPdfObject(int qiPdfCnt)
		{
			// Queue.Dequeue throws InvalidOperationException when the frame queue is empty.
			object oPdfObject = m_PdfQue.Dequeue();
			CCommonLog.outimageCreateLog.LogToMemory(3, string.Format("[PDF] PDFコマキューから取り出し"));

			if (oPdfObject == null)
				return oPdfObject;

			T_CREATEIMAGE_INFO temp1 = (T_CREATEIMAGE_INFO) oPdfObject;
			Print_Info pPrintInfo = (Print_Info)(temp1.structPrintInf[0]);

			Frame_Info oFrame_Info = null;
			if (pPrintInfo.m_VCreated_Image[0].m_VFrame_Info.Count > 0)
				oFrame_Info = pPrintInfo.m_VCreated_Image[0].m_VFrame_Info[0];
			else if (pPrintInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info.Count > 0)
				oFrame_Info = pPrintInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];

			// 作成イメージパスからTIFFファイルのルートパスを取り出し、
			string sCreateImagePath = pPrintInfo.m_VCreated_Image[0].m_FCreated_Image_Path;
			string sTiffDirRootPath = CreateTiffDirRootPath(sCreateImagePath);
			// Recorded so that InitSub can delete this folder later.
			m_sConvOutDirPath = sTiffDirRootPath;
    		
			//変換後画像のパスを生成（ファイル名を連番）
			uint newOrderNum = (uint) (qiPdfCnt + 1);

			String fFileName = null;
			if (qiPdfCnt <= 999)
			{
				fFileName = "o" + string.Format("{0,3:000}", newOrderNum) + "_p00.tif"; 
			}
			else
			{
				fFileName = "o" + newOrderNum.ToString() + "_p00.tif";
			}

			String DrctpathPDFConvertImg = (sTiffDirRootPath + "/" + fFileName);
			// The target is the full-scan image's folder, named OrderID_PrintNo.tif. It is written
			// back into the frame before the move, so the frame shows the new path even if the
			// move fails.
			String orgpath = System.IO.Path.GetDirectoryName(oFrame_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0]);
			orgpath = orgpath.Replace("\\", "/");
			
			orgpath = orgpath + "/" + temp1.Order_ID + "_" + temp1.Print_No[0] + ".tif";

            oFrame_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0] = (String)null;  //[R1.0]
            oFrame_Info.m_FOriginal_Image_Source.m_VFullScan_Image_Path[0] = orgpath;

			try
			{
				// On failure during an abort, null is returned. Otherwise the error is logged and
				// the entry is still returned.
				File.Move(DrctpathPDFConvertImg, orgpath);
			}
			catch (Exception e)
			{
		        // 中断処理中のエラーは無視
		        if (m_wAbortFlg == 1)
		        {
					return null;
				}
				CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog,e.StackTrace);
				CCommonLog.outimageCreateLog.LogToMemory(0, "[PDF] GetPdfObject()::File.Move失敗");
				CCommonLog.outimageCreateLog.LogToMemory(1, e.Message + " : " + e.GetType().ToString());
			}	
			
			
			return oPdfObject;
		}
		
		
		/// <summary>
		///     フルパスからTIFFファイルを格納しているルートパスを取り出す。
		/// </summary>
		/// <param name="qsFilePath"> filepath
		/// <returns>    ルートパス
		/// <preconditon>なし
		/// <postconditon>なし
		/// <history>1.00 20120206作成
		/// </history>
		public String CreateTiffDirRootPath(String qsFilePath)
		{
			// For example, "C:\work\img\a.jpg" becomes "C:/work/img/TIFF". A path with no slash
			// gives LastIndexOf -1, which removes the whole string and yields "TIFF".
			String sRootPath = "";
			String sFilePath = qsFilePath;
			sFilePath = sFilePath.Replace("\\", "/");
			
			int cnt1 = sFilePath.LastIndexOf('/');  //最後にスラッシュが入っているところをカウント
			int cnt2 = sFilePath.Length;			//stringの文字数
			sRootPath = sFilePath.Remove(cnt1 + 1, cnt2 - cnt1 - 1);
			
			sRootPath = sRootPath + "TIFF";  //最後に"TIFF"を追加


			return sRootPath;
		}

		
		/// <summary>
		///     PDFキューの長さを返す。
		/// </summary>
		/// <nop>
		/// <returns>    PDFキューのレングス</returns>
		/// <preconditon>なし
		/// <postconditon>なし
		/// <history>1.40 20050208作成
		/// </history>
		public int GetPdfQueLength()
		{
			return m_PdfQue.Count;
		}
		
		
		/// <summary>
		///     ページ数文字列を高速化の為にあらかじめ作っておく
		/// </summary>
		/// <param name="quiPage"> Refaセット用ページ番号</param>
		private void PageAdd(uint quiPage)
		{
			// Pages 3, 5 and 8 give "3 5 8 ", with a trailing space; this string is written as the
			// outpage value.
			m_sPageList = m_sPageList + quiPage.ToString();
			m_sPageList = m_sPageList + " ";
		}
		
		
		/// <summary>
		///     オーダー番号を取得する
		/// </summary>
		/// <returns>オーダー番号</returns>
		public String GetOrderID()
		{
			return m_sOrderID;
		}
		
		
		/// <summary>
		///     PDF変換
		/// </summary>
		/// <returns>PDF変換したページ数</returns>
		public int DoConvert(int qiPdfFileCnt)
		{
			try
			{
				//キューからcPDFFileInfoを取り出し
				PDFFileInfo cPDFFile = (PDFFileInfo)m_PDFFileQue.Dequeue();
			
				//一時フォルダを作る
				System.IO.Directory.CreateDirectory(cPDFFile.m_sPFIConvOutDirPath);
				System.IO.Directory.CreateDirectory(m_sLogDirPath);
				
				//パラメータファイルのパスセット
				cPDFFile.m_sPFIParamFilePath = SetParamFilePath(cPDFFile.m_sPFIConvOutDirPath);

				//パラメータファイルを作成 取り出した構造体情報から
				if(CreateParamFile(cPDFFile) == false)
				{
					CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PDF] PDF変換用パラメータファイル[ {0} ]作成失敗：OrderID = {1}", m_sParamFilePath, m_sOrderID));
					return -1;
				}
				
				// EndInvoke blocks until CallTalmevexPdfAccFunc returns and rethrows any exception
				// it raised, which the catch below turns into -1.
				m_ThreadDelegate = CallTalmevexPdfAccFunc;
				m_ar = m_ThreadDelegate.BeginInvoke(cPDFFile, null, null);
				m_ThreadDelegate.EndInvoke(m_ar);
				
				// The job's page count is returned once the converter exits, whatever its exit
				// code.
				return cPDFFile.m_iPFIPageLen;


			}
			catch(Exception e)
			{
				CCommonLog.outimageCreateLog.LogToMemory(2, "Exception：[PDF] DoConvert()");
				CCommonLog.outimageCreateLog.LogToMemory(2, e.Message + " : " + e.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog,e.StackTrace);
				return -1;
			}
		}
		
		
		/// <summary>
		///     パラメータファイルの作成
		/// </summary>
		/// <param name="qcPDFFile">パラメータ作成に使うオリジナルファイルのパス</param>
		/// <returns>true. 処理に失敗しなかった / false. 処理に失敗した</returns>
		private Boolean CreateParamFile(PDFFileInfo qcPDFFile)
		{
			Boolean bRet = true;
			
			try
			{
				// StreamWriter overwrites any existing file. The lines written are
				// extract="image", then outdir, outpage (the page list), dpi (the resolution) and
				// maxpixel=1.
				using (System.IO.StreamWriter outFile = new System.IO.StreamWriter(qcPDFFile.m_sPFIParamFilePath))
				{
					String sOut = null;
					outFile.WriteLine("extract=\"image\"");

					sOut = "outdir=" + qcPDFFile.m_sPFIConvOutDirPath;
					outFile.WriteLine(sOut);

					sOut = null;
					sOut = "outpage=" + qcPDFFile.m_sPFIPageList;       //ページ指定
					outFile.WriteLine(sOut);

					sOut = null;
					sOut = "dpi=" + qcPDFFile.m_uiPFIResolution.ToString();    //解像度指定
					outFile.WriteLine(sOut);

					outFile.WriteLine("maxpixel=1");
					outFile.Close();
				}//using ここまで
			}//tryここまで

			catch (Exception pE)
			{
				CCommonLog.outimageCreateLog.LogToMemory(0, "Exception : [PDF]  CreateParamFile()");
				CCommonLog.outimageCreateLog.LogToMemory(0, pE.Message + " : " + pE.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog,pE.StackTrace);
				bRet = false;
			}
			return(bRet);
			
		}
		
		
		
		/// <summary>
		///     パラメータファイルの削除
		/// </summary>
		/// <param><NOP/></param>
		/// <returns><NOP/></returns>
		/// <histiry>1.00 2010.08.02 作成
		/// </history>
		private void RemoveParamFile(String qsParamFilePath)
		{
			try
			{
				// Errors are logged and not rethrown, so a failed delete does not fail the
				// conversion.
				System.IO.FileInfo finf = new System.IO.FileInfo(qsParamFilePath);
				finf.Delete();
			}
			catch(Exception e)
			{
				CCommonLog.outimageCreateLog.LogToMemory(0, string.Format("Exception : {0} : {1}", e.Message, e.GetType().ToString()));
				CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog,e.StackTrace);
				CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("RemoveParamFile()::該当ファイルが見つかりません [ {0} ]",
					qsParamFilePath));
			}
		}
		
		
		/// <summary>
		///     中断処理中かを確認する
		/// </summary>
		/// <returns>PdfAbortFlg</returns>
		/// <histiry>1.40 20050217 m_wAbortFlgの参照でエラー
		/// </history>
		public Int16 RefAbortFlg()
		{
			return m_wAbortFlg;
		}
		
		
		/// <summary>
		///     PDF変換処理用スレッド関数
		/// </summary>
		/// <param name="qcPdfFile">PDF変換に必要な情報</param>
		/// <returns>true. 処理に失敗しなかった / false. 処理に失敗した</returns>
		private Boolean CallTalmevexPdfAccFunc(PDFFileInfo qcPdfFile)
		{
			CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PDF] PDF変換スレッド開始：OrderID = {0}",m_sOrderID));
  
			//PDF変換を行う
			ProcessStartInfo info = new ProcessStartInfo();
			info.FileName = m_sTalmevexPdfFaccExePath;
			// Produces arguments such as -p "<dir>/TIFF/convprm.txt" -l
			// "<install>/nkcpdfaccbin/mainlog" -i "<pdf path>".
			info.Arguments = " -p \"" + qcPdfFile.m_sPFIParamFilePath + "\" -l \"" + m_sLogDirPath + "\" -i \"" + qcPdfFile.m_sPFIPdfFilePath + "\"";

			info.CreateNoWindow = true;
			info.UseShellExecute = false;
			info.ErrorDialog = true;
			info.Verb = "Open";
			info.WindowStyle = ProcessWindowStyle.Hidden;

			// The process id is visible to Abort only between Start and WaitForExit; that window
			// is the only time Abort can stop the converter.
			Process process = Process.Start(info);
			m_sProcID =process.Id.ToString();
			process.WaitForExit();
			m_sProcID = null;
			
			CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PDF] PDF変換スレッド終了：OrderID = {0}",m_sOrderID));

			//パラメータファイル削除
			RemoveParamFile(qcPdfFile.m_sPFIParamFilePath);
			
			// Cleared after every run, so a waiting Abort proceeds once the stopped process has
			// exited.
			m_wAbortingFlg = 0;
			CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PDF] 中断中フラグをOFF:CallTalmevexPdfAccFunc()"));
			return true;
		}
		
		
		/// <summary>
		///     PDF変換を中断する
		/// </summary>
		/// <param name="qsOrderID">中断対象の注文ID</param>
		/// <returns>true. 処理に失敗しなかった / false. 処理に失敗した</returns>
		public Boolean Abort(String qsOrderID)
		{
			// Returns true without setting the abort flag when no converter is running.
			if(m_sProcID == null)
			{
				CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PDF] PDF処理中のプロセスが無いため中断処理をスルー"));
				return true;
			}
			
			// Set before the order check; on a mismatch the flag stays 1 until the current run
			// ends and CallTalmevexPdfAccFunc clears it.
			m_wAbortingFlg = 1;  //2006.11.02
			CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PDF] 中断実行中フラグをON"));

			// 指定された注文の処理で無ければ処理不可
			// 中断対象がQueにあれば中断性しなくても削除されている
			if (m_sOrderID != qsOrderID)
			{
				return false;
			}


			CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PDF] PDF変換処理中断開始：OrderID = {0}：PageNum = {1}", m_sOrderID, m_sPageList));
			
			ProcessStartInfo info = new ProcessStartInfo();
			info.FileName = m_sStopPfdConvExePath;
			// コマンドラインオプションでプロセス終了
			info.Arguments = " " + m_sProcID;
			info.CreateNoWindow = true;
			info.UseShellExecute = false;
			info.ErrorDialog = true;
			info.Verb = "Abort";
			info.WindowStyle = ProcessWindowStyle.Hidden;
			
			Process process = Process.Start(info);
			process.WaitForExit();
			
			// Waits for the conversion thread to see its process exit. If the converter never
			// exits, this loop does not end.
			while(m_wAbortingFlg == 1)
			{
				System.Threading.Thread.Sleep(10);
			}
			
			
			// The flag stays 1 until InitSub clears it, which changes how GetPdfObject handles
			// move failures.
			m_wAbortFlg = 1; 
			CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PDF] 中断フラグをON"));
			
			
			CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PDF] PDF変換処理中断完了：OrderID = {0}",m_sOrderID));

			return true;
		}
		
		
		/// <summary>
		///     レジストリから任意の値を取得する
		/// </summary>
		/// <param name="qsKey"> 取得対象のキー
		/// <param name="qsGetValName">取得するキー値の名前
		/// <returns>取得した値の文字列。失敗時は null を返す</returns>
		/// <historystart>1.40 2005.02.20 作成
		/// <historyend>
		private String GetRegVal(String qsKey, String qsGetValName)
		{
			try
			{
				// Reads from HKEY_LOCAL_MACHINE. A missing key gives null. A non-string value
				// makes the cast throw, which is caught and also gives null.
				RegistryKey registKey = Registry.LocalMachine.OpenSubKey(qsKey);
				String sGetRegVal = null;

				if (registKey != null)
				{
					sGetRegVal = (String) registKey.GetValue(qsGetValName);
					registKey.Close();
				}
				return sGetRegVal;
			}
			catch(Exception e)
			{
				CCommonLog.outimageCreateLog.LogToMemory(1, "Exception : [PDFPrint   ] GetRegVal()");
				CCommonLog.outimageCreateLog.LogToMemory(0, e.Message + " : " + e.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog,e.StackTrace);
				return null;
			}
		}
		
		/// <summary>
		///     iphacc.exeがインストールされているパスを取得する
		/// </summary>
		/// <param><NOP/></param>
		/// <returns>真の場合：成功：パスの取得　偽の場合：失敗</returns>
		/// <historystart>1.40 2005.02.22 作成
		/// <historyend>
		private String GetInputCtrlCurrDirPath()
		{
			String path = GetRegVal("SOFTWARE\\Talnovex\\EZ Controller\\InputController\\InstallInfo", "InstallPath");
			if (path == null)
				return null;

			// Returns the parent of the install folder with a trailing slash. For example,
			// "C:\App\Input\iphacc.exe" becomes "C:/App/".
			path = Path.GetDirectoryName(path);
			path = path.Replace("\\", "/");
			int iLastSlash = path.LastIndexOf('/');
			int iLength = path.Length;
			path = path.Remove(iLastSlash + 1, iLength - iLastSlash - 1);
			return path;
		}
		
		/// <summary>
		///     nkcpdfacc.exeのパスをセット
		/// </summary>
		/// <param><NOP/></param>
		/// <returns><NOP/></returns>
		/// <historystart>1.40 2005.02.22 作成
		/// <historyend>
		private void SetTalmevexFaccExePath()
		{
			m_sTalmevexPdfFaccExePath = GetInputCtrlCurrDirPath() + "nkcpdfaccbin/nkcpdfacc.exe";
		}
		
		/// <summary>
		///     stoppdfconv.exeのパスをセット
		/// </summary>
		/// <param><NOP/></param>
		/// <returns><NOP/></returns>
		/// <historystart>1.40 2005.02.22 作成
		/// <historyend>
		private void SetStopPdfConvExePath()
		{
			m_sStopPfdConvExePath = GetInputCtrlCurrDirPath() + "nkcpdfaccbin/stoppdfconv.exe";
		}
		
		/// <summary>
		///     ログフォルダパスの設定
		/// </summary>
		/// <param><NOP/></param>
		/// <returns><NOP/></returns>
		/// <historystart>1.40 2010.1.7 作成
		/// <historyend>
		private void SetLogDirPath()
		{
			m_sLogDirPath = GetInputCtrlCurrDirPath() + "nkcpdfaccbin/mainlog";
		}
		
		/// <summary>
		///     PDF変換用パラメータファイルがあるパス
		/// </summary>
		/// <param><NOP/></param>
		/// <returns>PDF変換用パラメータファイルがあるパス 
		/// <preconditon>
		/// <postconditon>
		/// <histiry>1.00 2012.02.02 作成
		/// </history>
		private String SetParamFilePath(String qsConvOutDirPath)
		{
			return (qsConvOutDirPath + "/convprm.txt");
		}
		
		/// <summary>
		///     PDFのキューをクリアする
		/// </summary>
		/// <param><NOP/></param>
		/// <returns><NOP/></returns>
		/// <historystart>1.40 2005.03.03 RTNG-DL1.4
		/// <historyend>
		public void PDFQueClear()
		{
			m_PdfQue.Clear();
			CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PDF] PDFキュークリア"));
		}
		
		public void PDFFileQueClear()
		{
			m_PDFFileQue.Clear();
			CCommonLog.outimageCreateLog.LogToMemory(2, string.Format("[PDF] PDFファイル管理キュークリア"));
		}
		
		/// <summary>
		///     指定したディレクトリとサブディレクトリのファイルを 
		///     それぞれ削除するよ。 
		/// </summary> 
		/// <param><NOP/></param>
		/// <returns><NOP/></returns>
		/// <historystart>2006.10.4</historystart>
		/// <historyend>
		public static void DeleteDirectory(string stDirPath)
		{
			DeleteDirectory(new DirectoryInfo(stDirPath));
		}
		
		/// <summary>
		/// Clears read-only on the files here, deletes each subfolder by recursion, clears
		/// read-only on this folder, then deletes it with its contents. A missing folder is
		/// ignored, and errors are logged, not thrown.
		/// </summary>
		public static void DeleteDirectory(DirectoryInfo hDirectoryInfo)
		{
			try
			{
				if (!hDirectoryInfo.Exists) return;
				foreach (FileInfo f in hDirectoryInfo.GetFiles())
				{
					// 読み取り専用属性が付与されている場合は、読み取り専用属性を解除する 
					if ((f.Attributes & FileAttributes.ReadOnly)
					    == FileAttributes.ReadOnly)
					{
						f.Attributes = FileAttributes.Normal;
					}
				}
				// 再帰を使って、サブディレクトリ内のファイルを削除している 
				foreach (DirectoryInfo d in hDirectoryInfo.GetDirectories())
				{
					//サブディレクトリに及ぶ 
					DeleteDirectory(d);
				}
				// 明示的にフォルダ及びサブフォルダの読み取り専用属性を解除する 
				if ((hDirectoryInfo.Attributes & FileAttributes.ReadOnly)
				    == FileAttributes.ReadOnly)
				{
					// Assigning Directory replaces every other attribute flag on the folder.
					hDirectoryInfo.Attributes = FileAttributes.Directory;
				}
				// フォルダを削除する 
				hDirectoryInfo.Delete(true);
			}
			catch(Exception _ex)
			{
				CCommonLog.outimageCreateLog.LogToMemory(2, "Exception : DeleteDirectory()");
				CCommonLog.outimageCreateLog.LogToMemory(2, _ex.Message + " : " + _ex.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog,_ex.StackTrace);
			}
		}
	}
}
