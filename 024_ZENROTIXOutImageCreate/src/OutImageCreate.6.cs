/*
 * Composes one landscape print image for an upload order, saves it as a BMP, keeps a backup copy
 * and, for collection uploads, appends a row to a CSV log. OutImageCreate_Print_QRPrint drives the
 * whole flow. It picks a template ini file, and getEditWebTemplateIniData turns the chosen section
 * into scaled rectangles and text slots. A temporary copy of the template bitmap is then prepared
 * by FillPasswordArea. The template, the customer photo (pasteImage2), the QR code and the order
 * texts (PasteString) are drawn onto one Graphics in that order. Temporary files come from
 * CreateTmpFilePath and are deleted at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Data;
using System.Runtime.InteropServices;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.WIN32API;
using ZENROTIX.Controller.Common;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace ZENROTIX.OutImageCreate
{
    public partial class OutImageCreate
    {
        /// <summary>
        /// Builds the print image for slot i from the first entry of each order list and writes it
        /// over the created image path. It reads many lists at index 0 without checking them, so
        /// those entries must exist. ID[i] and RESULT[i] are set for the caller, and PrintInfo's
        /// target size is rewritten to landscape.
        /// </summary>
        private void OutImageCreate_Print_QRPrint(
            ref T_CREATEIMAGE_INFO Execute_CreateImg,
            uint[] ID,
            uint[] RESULT,
            Int32 i,
            ZENROTIX.Controller.Common.XMLACC.Print_Info PrintInfo,
            ZENROTIX.Controller.Common.XMLACC.Printers_Info PrinterInf,
            ZENROTIX.Controller.Common.XMLACC.Paper_Info PaperInf,
            ZENROTIX.Controller.Common.XMLACC.Piece_Info pieceInfo,
            int numKomaFirstPrint,
            ZENROTIX.Controller.Common.XMLACC.CONFIGXML structConfig,
            ZENROTIX.Controller.Common.XMLACC.PRINTERPROFILEINFOXML PProfile,
            ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings PCH,
            ref ZENROTIX.Controller.Common.XMLACC.APSFilm_Mag_Info apsMagInfo,
            ref int totalPrintNum,
            ref int printNum,
            ref List<ZENROTIX.Controller.Common.XMLACC.Created_Image> TotalCreateImage,
            ref T_CPIndexPieceInfo CPIndexPieceInfo,
            string Order_No_Disp,
            uint ReorderCount)
        {
            double ratio_dpi;
            float ratio_96;
            // ratio_dpi scales the ini coordinates and ratio_96 scales the font sizes. For
            // example, a stored resolution of 3000 gives ratio_dpi 3000/10/300 = 1.0 and ratio_96
            // 3000/10/96 = 3.125.
            ratio_dpi = (double)PaperInf.m_VSetResolusion[0] / 10d / 300d;
            ratio_96 = (float)PaperInf.m_VSetResolusion[0] / 10f / 96f;

            uint imageWidth = PrintInfo.m_VCreated_Image[0].m_FTarget_Size_W; // 予定印画サイズ:幅
            uint imageHeight = PrintInfo.m_VCreated_Image[0].m_FTarget_Size_H; // 予定印画サイズ:高さ

            // The fixed 1270x890 layout matches the "ID-890-1270" keys read in
            // getEditWebTemplateIniData.
            uint printWidth = 1270; // 印画サイズの幅
            uint printHeight = 890; // 印画サイズの高さ

            Int32 paperWide = PaperInf.m_FWide; // 設定印画サイズの幅

            bool paperSizeRevFlag;
            // With the fixed sizes here, height 890 is not above width 1270, so the else branch
            // decides. A paper width of 1200 gives true, and the finished image is turned 90
            // degrees before saving.
            if (printHeight > printWidth)
            {
                paperSizeRevFlag = (((!(printHeight > paperWide)) || (printWidth > paperWide)) ? true : false);
            }
            else
            {
                paperSizeRevFlag = ((paperWide < printWidth) ? true : false);
            }

            uint wk;
            // Swaps the sides so the canvas is landscape, for example 890x1270 becomes 1270x890.
            // The template coordinates assume this orientation.
            if (imageHeight > imageWidth)
            {
                wk = imageHeight;
                imageHeight = imageWidth;
                imageWidth = wk;
            }

            // QR生成時と同じ倍率で合成する
            PrintInfo.m_VCreated_Image[0].m_FTarget_Size_W = imageWidth;
            PrintInfo.m_VCreated_Image[0].m_FTarget_Size_H = imageHeight;
            // Records this slot's print number and clears its result before any drawing starts.
            ID[i] = (UInt32)Execute_CreateImg.Print_No[i];
            RESULT[i] = 0;

			// テンプレート情報
			string t = "EditWebTemplate.ini";
			// Uses the customer-specific template "EditWebTemplate_{id}.ini" only when the first
			// customer id exists and that file is in the settings folder. Otherwise the default
			// template name stays.
			if (1 <= Execute_CreateImg.m_VMediaOutImageDataSalesInfo.Count)
			{
				if (1 <= Execute_CreateImg.m_VMediaOutImageDataSalesInfo[0].m_VIDS_orderInfo.Count)
				{
					if (1 <= Execute_CreateImg.m_VMediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_ResultGroupCustomerId.Count)
					{
						t = string.Format("EditWebTemplate_{0}.ini", Execute_CreateImg.m_VMediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_ResultGroupCustomerId[0]);		
						string template1 = Path.Combine(CRegAcc.getSettingsPath(), t);
						if (!(File.Exists(template1)))
						{
							// 存在しない
							t = "EditWebTemplate.ini";
						}
					}
				}
			}
			
			// EditWebTemplateIni.ini内の位置情報に、イメージロードのPX解像度を掛けた実座標(96dpiモード)を使用する。
			string EditWebTemplateIniPath = Path.Combine(CRegAcc.getSettingsPath(), t);
			int isPassword = 0;
			// Only the value 1 selects the password layout. Any other value, including 0, uses the
			// no-password section and blanking.
			if (Execute_CreateImg.m_VMediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_isPassword[0] == 1)
			{
				isPassword = 1;
			}
			EditWebTemplateIniData editWebTemplateIniData = new EditWebTemplateIniData();
			// Must run before the copy below, because it is what fills template_image. If the
			// target section is not found, the fields keep their defaults.
			getEditWebTemplateIniData(isPassword, EditWebTemplateIniPath, editWebTemplateIniData, ratio_dpi);

			// パスワードの有り無しで使えるテンプレート画像が異なる
			string tmpBmp = CreateTmpFilePath(".bmp");
			// CreateTmpFilePath returns a name that does not exist yet, so this copy without
			// overwrite does not hit an existing target.
			File.Copy(editWebTemplateIniData.template_image, tmpBmp);
			editWebTemplateIniData.template_image_Fill = CreateTmpFilePath(".bmp");
			// Writes the possibly blanked template to a second temporary file, and that file
			// becomes the background drawn next.
			FillPasswordArea(tmpBmp, editWebTemplateIniData.template_image_Fill, isPassword);
			
			// 画像のリードは96dpiのモードで行う
			// 出力イメージ作成
			Bitmap image = new Bitmap(
				(int)imageWidth,
				(int)imageHeight,
				PixelFormat.Format24bppRgb);
			Graphics g = Graphics.FromImage(image);
			// The template is stretched to the whole canvas. The later drawing goes on top of it,
			// so this call must come first.
			pasteImage(g, editWebTemplateIniData.template_image_Fill, new Rectangle(0,0,(int)imageWidth,(int)imageHeight), InterpolationMode.HighQualityBilinear);

			string dtmp = "";
			// Form 3 draws the original source file. Every other form draws the already created
			// image, and pasteImage2 rotates only in that case.
			if (Execute_CreateImg.OutImageForm == 3)
			{
				dtmp = PrintInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path;
			}
			else
			{
				dtmp = PrintInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_FCreated_Image_Path;
			}
			 
			// 99 stays as the orientation when the EXIF list is empty or any level of the lookup
			// throws. The exception is only logged.
			uint OrgExifOrientation = 99;
			uint TopButtomInfo = 0;
			try
			{
				if (PrintInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VOrientation.Count > 0)
				{
					OrgExifOrientation = PrintInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VEXIF_Info[0].m_VOrientation[0];
				}
			}
			catch (Exception ex)
			{
				CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, "StackTrace : " + ex.StackTrace);
			}
			// TopButtomInfo stays 0 when the GUI info is missing. It is later used as the index
			// into QRImageRotateFlipTypeTbl.
			try
			{
				if (PrintInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VTopBottomInf.Count > 0)
				{
					TopButtomInfo = PrintInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0].m_VGui_Info[0].m_VTopBottomInf[0];
				}
			}
			catch (Exception ex)
			{
				CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, "StackTrace : " + ex.StackTrace);
			}
			
			// The photo is fitted into drawimg with its aspect kept. The QR code uses
			// nearest-neighbour scaling so its modules keep hard edges.
			pasteImage2(g, dtmp, editWebTemplateIniData.drawimg, InterpolationMode.HighQualityBilinear, OrgExifOrientation, TopButtomInfo, Execute_CreateImg.OutImageForm);
			pasteImage(g, Execute_CreateImg.m_VMediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_qrCode[0], editWebTemplateIniData.drawqr, InterpolationMode.NearestNeighbor);
			// Passing false means the slot's itemString is used as a pattern, with "%s" replaced
			// by the value.
			PasteString(g, editWebTemplateIniData.eoid, ratio_96, Execute_CreateImg.m_VMediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_uploadOrderId[0], InterpolationMode.HighQualityBilinear, false);
			PasteString(g, editWebTemplateIniData.uptime, ratio_96, Execute_CreateImg.m_VMediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_uploadDate[0], InterpolationMode.HighQualityBilinear, false);
			// DateTime.Parse uses the current culture and throws on text it cannot read. The
			// parsed date is also passed to createUploadInfoCsv, so the image and the CSV show the
			// same yyyy/MM/dd value.
			DateTime dt = DateTime.Parse(Execute_CreateImg.m_VMediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_downloadPeriod[0]);
			PasteString(g, editWebTemplateIniData.loaddate, ratio_96, dt.ToString("yyyy/MM/dd"), InterpolationMode.HighQualityBilinear, false);
			// A limit of 0 or less is shown as "-" instead of a number.
			if ( Execute_CreateImg.m_VMediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_downloadLimit[0] > 0 )
			{
				PasteString(g, editWebTemplateIniData.downlimit, ratio_96, Execute_CreateImg.m_VMediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_downloadLimit[0].ToString(), InterpolationMode.HighQualityBilinear, false);
			}
			else
			{
				PasteString(g, editWebTemplateIniData.downlimit, ratio_96, "-", InterpolationMode.HighQualityBilinear, false);
			}
		  // The first original file name's base name is shown unless uploadOriginalFileName has
		  // entries. In that case its first entry is used instead.
		  string fname = Execute_CreateImg.strOrgFileName[0];
        string filename = Path.GetFileNameWithoutExtension(fname);
            if ( Execute_CreateImg.uploadOriginalFileName.Count == 0 )
            {

                PasteString(g, editWebTemplateIniData.firstimagefilename, ratio_96, filename, InterpolationMode.HighQualityBilinear, false);
            }
            else
            {
                PasteString(g, editWebTemplateIniData.firstimagefilename, ratio_96, Path.GetFileNameWithoutExtension(Execute_CreateImg.uploadOriginalFileName[0]), InterpolationMode.HighQualityBilinear, false);
            }
			string groupIdName;
			// The group name is drawn only when all three lists have an entry. The name is stored
			// as hex text and removeAtLast00 turns it back into a string.
			if (1 <= Execute_CreateImg.m_VMediaOutImageDataSalesInfo.Count &&
					1 <= Execute_CreateImg.m_VMediaOutImageDataSalesInfo[0].m_VIDS_orderInfo.Count &&
					1 <= Execute_CreateImg.m_VMediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_ResultUploadCollectionNameBinary.Count)
			{
				groupIdName = removeAtLast00(Execute_CreateImg.m_VMediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_ResultGroupCustomerIdNameBinary[0]);
				PasteString(g, editWebTemplateIniData.groupIdName, ratio_96, groupIdName, InterpolationMode.HighQualityBilinear);
			}
			// The five-argument overload draws the value as given, at the slot's left and top.
			PasteString(g, editWebTemplateIniData.uploadName, ratio_96, Execute_CreateImg.uploadCollectionName, InterpolationMode.HighQualityBilinear);
			PasteString(g, editWebTemplateIniData.orderName, ratio_96, Execute_CreateImg.uploadIdName, InterpolationMode.HighQualityBilinear);
			PasteString(g, editWebTemplateIniData.imagenum, ratio_96, Execute_CreateImg.strOrgFileName.Count.ToString(), InterpolationMode.HighQualityBilinear, false);
			
			string totalFileSize;
			// Picks the unit by thresholds: over 1 GiB gives Gbyte, over 1 MiB gives Mbyte, and
			// anything else gives Kbyte. For example, 5,242,880 bytes gives "5.00Mbyte", and
			// exactly 1,048,576 falls through to "1024.00Kbyte".
			if ( Execute_CreateImg.TotalUploadFileSize > (1024*1024*1024))
			{
				float tmpSize = (float)Execute_CreateImg.TotalUploadFileSize / 1024 / 1024 / 1024;
				totalFileSize = String.Format("{0:0.00}Gbyte", tmpSize);
			}
			else if ( Execute_CreateImg.TotalUploadFileSize > 1048576 )
			{
				float tmpSize = (float)Execute_CreateImg.TotalUploadFileSize / 1024 / 1024;
				totalFileSize = String.Format("{0:0.00}Mbyte", tmpSize);
			}
			else
			{
				float tmpSize = (float)Execute_CreateImg.TotalUploadFileSize / 1024;
				totalFileSize = String.Format("{0:0.00}Kbyte", tmpSize);
			}
			PasteString(g, editWebTemplateIniData.imagepixel, ratio_96, totalFileSize, InterpolationMode.HighQualityBilinear, false);
			// These slots are drawn only in the password layout. eoid2 is the second "eoid" entry
			// in the ini, and passwordT gets its pattern with "%s" removed.
			if ( isPassword == 1 )
			{
				PasteString(g, editWebTemplateIniData.eoid2, ratio_96, Execute_CreateImg.m_VMediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_uploadOrderId[0], InterpolationMode.HighQualityBilinear, false);
				PasteString(g, editWebTemplateIniData.passwordT, ratio_96, "", InterpolationMode.HighQualityBilinear, false);
				PasteString(g, editWebTemplateIniData.password, ratio_96, Execute_CreateImg.m_VMediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_password[0], InterpolationMode.HighQualityBilinear);
			}
			PasteString(g, editWebTemplateIniData.accessurl, ratio_96, Execute_CreateImg.m_VMediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_accessUrl[0], InterpolationMode.HighQualityBilinear);
			PasteString(g, editWebTemplateIniData.accesskey, ratio_96, Execute_CreateImg.m_VMediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_accessKey[0], InterpolationMode.HighQualityBilinear, false);

			//用紙幅に収まらない場合は回転しておく
			if (paperSizeRevFlag)
			{
				image.RotateFlip(RotateFlipType.Rotate90FlipNone);
			}
			
			//印刷用画像を保存し、バックアップフォルダにコピーをしておく。

			string outputPath = PrintInfo.m_VCreated_Image[0].m_FCreated_Image_Path;
			// Overwrites the created image path, so this BMP becomes the file that is printed.
			image.Save(outputPath, ImageFormat.Bmp);
			
			// The reorder count is raised by one before it becomes part of the backup folder name,
			// for example "A123_02".
			backupQRCodeImage(Order_No_Disp, ReorderCount+1, outputPath, Execute_CreateImg.m_VMediaOutImageDataSalesInfo, Execute_CreateImg.uploadCollectionName, Execute_CreateImg.uploadIdName, Execute_CreateImg.uploadCollectionId);
			// The CSV log is written only for collection uploads, which are recognised by a
			// non-empty collection id.
			if (Execute_CreateImg.uploadCollectionId != "")
			{
				createUploadInfoCsv(Execute_CreateImg.m_VMediaOutImageDataSalesInfo, Execute_CreateImg.uploadCollectionName, Execute_CreateImg.uploadIdName, Execute_CreateImg.uploadCollectionId, Execute_CreateImg, totalFileSize, isPassword, dt);
			}
			g.Dispose();
			image.Dispose();
			// Failing to delete a temporary file is logged and does not stop the print.
			try {
				File.Delete(tmpBmp);
				File.Delete(editWebTemplateIniData.template_image_Fill);
			} catch ( Exception ex ) {
				CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, "StackTrace : " + ex.StackTrace);
			}

	
		}
		
		// 走行ログ用グループ名のcsvを作成する
		private void createUploadInfoCsv(List<MediaOutImageDataSalesInfo> MediaOutImageDataSalesInfo,
			string uploadCollectionName,
			string uploadIdName,
			string uploadCollectionId,
			T_CREATEIMAGE_INFO Execute_CreateImg,
			string totalFileSize,
			Int32 isPassword,
			DateTime dt)
		{
			// The result folder comes from WEB_ENTRY_SERVICE/SaveUploadResultRootPath. The same
			// fallback folder is used when the ini file or the key is missing.
			string NetworkSettingsIniPath = Path.Combine(ZENROTIX.Controller.Common.CRegAcc.getSettingsPath(), "NetworkServiceSettings.ini");
			string SaveUploadResultRootPath = "";
			if (File.Exists(NetworkSettingsIniPath)) {
				StringBuilder tmpStr = new StringBuilder(1024);
				CTalmevexWin32API.PreGetPrivateProfileString("WEB_ENTRY_SERVICE", "SaveUploadResultRootPath", "C:\\UploadResult", tmpStr, (uint)tmpStr.Capacity, NetworkSettingsIniPath);
				SaveUploadResultRootPath = tmpStr.ToString();
			} else {
				SaveUploadResultRootPath = "C:\\UploadResult";
			}
			
			// 指定したディレクトリがなければ作成
			if (!Directory.Exists(SaveUploadResultRootPath)) {
				Directory.CreateDirectory(SaveUploadResultRootPath);
			}
			
			// There is one CSV file per collection name, and each call appends one row to it.
			string outputPath = Path.Combine(SaveUploadResultRootPath, uploadCollectionName + ".csv");
			
			string groupIdName = removeAtLast00(MediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_ResultGroupCustomerIdNameBinary[0]);
			
			// The header is written only when the file does not exist yet. Later rows are appended
			// under it.
			if (!File.Exists(outputPath)) {
				string lineData = "グループ名,オーダー名,オーダーNo,アップロード日,ダウンロード期限,ダウンロード回数上限,アップロード画像ファイル数,アップロード画像サイズ,URL,アクセスキー,ダウンロード用パスワード" + Environment.NewLine;
				File.AppendAllText(outputPath, lineData, Encoding.UTF8);
			}
			
			string lineData2 = "";
			// Only the two name columns are wrapped in quotes. The remaining nine values are
			// written as they are.
			lineData2 = lineData2 + "\"" + groupIdName + "\"" + ",";
			lineData2 = lineData2 + "\"" + uploadIdName + "\"" + ",";
			lineData2 = lineData2 + MediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_uploadOrderId[0] + ",";
			lineData2 = lineData2 + MediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_uploadDate[0] + ",";
			lineData2 = lineData2 + dt.ToString("yyyy/MM/dd") + ",";
			if ( MediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_downloadLimit[0] > 0 )
			{
				lineData2 = lineData2 + MediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_downloadLimit[0].ToString() + ",";
			}
			else
			{
				lineData2 += "-,";
			}
			lineData2 = lineData2 + Execute_CreateImg.strOrgFileName.Count.ToString() + ",";
			lineData2 = lineData2 + totalFileSize + ",";
			lineData2 = lineData2 + MediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_accessUrl[0] + ",";
			lineData2 = lineData2 + MediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_accessKey[0] + ",";
			// Without a password the last column stays empty. The trailing comma after the access
			// key still keeps 11 columns, matching the header.
			if ( isPassword == 1 )
			{
				lineData2 = lineData2 + MediaOutImageDataSalesInfo[0].m_VIDS_orderInfo[0].m_VIDS_password[0];
			}
			lineData2 = lineData2 + Environment.NewLine;
			File.AppendAllText(outputPath, lineData2, Encoding.UTF8);
		}

		/// <summary>
		/// Deletes every "00" pair in the string, searching from the end each time, then reads the
		/// rest as hex byte pairs and decodes them as UTF-8. For example, "414200" becomes "4142",
		/// which gives bytes 0x41 and 0x42, which decode to "AB".
		/// </summary>
		private string removeAtLast00(string s)
		{
			string outStr = s;
			while (true)
			{
				Int32 pos = outStr.LastIndexOf("00");
				if (pos < 0 )
				{
					break;
				}
				outStr = outStr.Remove(pos, 2);
			}
			
			List<byte> b = new List<byte>();
			// Integer division drops an odd trailing character. A pair that is not hex makes
			// Convert.ToByte throw.
			for (int i = 0; i < (outStr.Length / 2); i++)
			{
				b.Add(Convert.ToByte(outStr.Substring(i*2, 2), 16));
			}
			byte[] bytes = b.ToArray();
			outStr = Encoding.UTF8.GetString(bytes);
			
			return outStr;
		}

		// QR画像のバックアップ処理
		private void backupQRCodeImage(string order_No_Disp, uint ReorderCount, string outputPath, List<MediaOutImageDataSalesInfo> MediaOutImageDataSalesInfo, string uploadCollectionName, string uploadIdName, string uploadCollectionId)
		{
			// Nothing is copied unless the network settings ini exists.
			string PictWatchPath = CRegAcc.getSettingsPath();
			string NetworkSettingsIniPath = Path.Combine(PictWatchPath, "NetworkServiceSettings.ini");
			if (File.Exists(NetworkSettingsIniPath)) {
				StringBuilder tmpStr = new StringBuilder(1024);
				CTalmevexWin32API.PreGetPrivateProfileString("WEB_ENTRY_SERVICE", "SaveFolderRootPath", "", tmpStr, (uint)tmpStr.Capacity, NetworkSettingsIniPath);
				string SaveFolderRootPath = tmpStr.ToString();
				StringBuilder tmpStr2 = new StringBuilder(1024);
				CTalmevexWin32API.PreGetPrivateProfileString("WEB_ENTRY_SERVICE", "SaveLimit", "", tmpStr2, (uint)tmpStr2.Capacity, NetworkSettingsIniPath);
				// SaveLimit must be an integer. This parse runs outside the try below, so a bad
				// value makes the exception leave the method.
				Int32 SaveLimit = Int32.Parse(tmpStr2.ToString());
				string outputDir = "";
				bool uploadCollectionOut = false;
				if ( uploadCollectionId != "" )
				{
					outputDir = Path.Combine(SaveFolderRootPath, uploadCollectionName);
					outputDir = Path.Combine(outputDir, uploadIdName);
					uploadCollectionOut = true;
				}
				
				if (uploadCollectionOut == false)
				{
					outputDir = Path.Combine(SaveFolderRootPath, String.Format("{0}_{1:00}", order_No_Disp, ReorderCount));
				}
				string outputPath2 = Path.Combine(outputDir, "PrintImage.bmp");
				try {
					if (!Directory.Exists(outputDir)) {
						try {
							Directory.CreateDirectory(outputDir);
						} catch ( DirectoryNotFoundException ) {
							//EZController_Ordersのドライブがないので、Cドライブに保存するようにする
							CCommonLog.outimageCreateLog.LogToMemory(LOGGERK.Logger.LOGLEVEL.ERROR, String.Format("EZController_Ordersのドライブがないので、Cドライブに保存するようにする : {0}", outputDir));
							// When the directory cannot be created, the first character of both
							// paths is replaced with 'C' to move them to drive C. tmpStr is
							// changed the same way so the pruning scan below looks at the same
							// root.
							outputDir = "C" + outputDir.Substring(1);
							outputPath2 = "C" + outputPath2.Substring(1);
							tmpStr[0] = 'C';
							if (!Directory.Exists(outputDir)) {
								Directory.CreateDirectory(outputDir);
							}
						}
					}
					// Overwrite is true, so a reprint of the same order replaces the old
					// PrintImage.bmp.
					File.Copy(outputPath, outputPath2, true);
					
					// オーダーが保存上限を超えたら古いものを削除する
					String[] dirs = System.IO.Directory.GetDirectories(tmpStr.ToString(), "*", System.IO.SearchOption.TopDirectoryOnly);
					// Each pass deletes the folder with the earliest creation time, together with
					// everything inside it, then scans again. For example, a limit of 3 with 5
					// folders removes the two oldest.
					while (dirs.Length > SaveLimit) {
						DateTime maxDt = DateTime.MaxValue;
						string tgtDir = "";
						for (int i = 0; i < dirs.Length; i++) {
							DateTime dt = System.IO.Directory.GetCreationTime(dirs[i]);
							if (dt < maxDt) {
								maxDt = dt;
								tgtDir = dirs[i];
							}
						}
						System.IO.Directory.Delete(tgtDir, true);

						dirs = System.IO.Directory.GetDirectories(tmpStr.ToString(), "*", System.IO.SearchOption.TopDirectoryOnly);
					}
				} catch ( Exception ex5 ) {
					CCommonLog.outimageCreateLog.LogToMemory(LOGGERK.Logger.LOGLEVEL.INFO, ex5.Message + " : " + ex5.GetType());
					CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, ex5.StackTrace);
				}
			}
		}
		
		//テンプレート画像のファイルパスを作成
		private string CreateTmpFilePath(string ExStr)
		{
			string FullPath = string.Empty;
			do
			{
				// Places the file in a Tmp folder next to the startup folder and retries random
				// names until one does not exist. The folder itself is not created here.
				FullPath = System.IO.Path.GetFullPath(Application.StartupPath+"\\.."+"\\Tmp"+"\\" + System.IO.Path.GetRandomFileName() + ExStr);
			} while (System.IO.File.Exists(FullPath));
			return FullPath;
		}

		//パスワードがない場合は余白部分を適当に塗りつぶす。
		private void FillPasswordArea(string pTmpBmp, string fillBmp, int isPassword)
		{
			// The Bitmap keeps pTmpBmp open until it is disposed, so the result is saved under a
			// different path.
			Bitmap img = new Bitmap(pTmpBmp);
			int imgHeight = img.Height;
			int state = 0;
			
			Color bcol=new Color();
			Color ccol = new Color();
			Color dcol = new Color();
			int dcol_h = imgHeight-1;
			// Walks the leftmost column from the bottom up. State 0 takes the bottom colour, state
			// 1 waits for a second colour, and state 2 waits for a third colour and records its
			// row in dcol_h. For example, white in rows 999-900, then grey in rows 899-850, then
			// blue at row 849 gives dcol blue and dcol_h 849.
			for (int i = imgHeight-1; i >= 0; i--) {
				if (state == 3) {
					break;
				}
				Color col = img.GetPixel(0, i);
				switch (state) {
				case 0:
					bcol=col;
					state=1;
					break;
				case 1:
					if (bcol!=col) {
						ccol = col;
						state=2;
						break;
					}
					break;
				case 2:
					if (ccol!=col) {
						dcol = col;
						dcol_h = i;
						state=3;
					}
					break;
				}
			}
			Graphics g = Graphics.FromImage(img);
			// Alpha is dropped. If fewer than three colours are found, dcol stays empty and gives
			// black, and dcol_h stays at the last row.
			SolidBrush dBrush = new SolidBrush(System.Drawing.Color.FromArgb((int)dcol.R,(int)dcol.G,(int)dcol.B));
			if (isPassword == 0)
			{
				// Without a password, everything from dcol_h down is painted with the third
				// colour. The rectangle's height reaches past the bitmap and is clipped at the
				// bottom.
				g.FillRectangle(dBrush, 0.0f, dcol_h, img.Width, img.Height);
			}
			img.Save(fillBmp, ImageFormat.Bmp);
			img.Dispose();
			dBrush.Dispose();
			g.Dispose();
		}
		
		// 文字列を描画する
		private void PasteString(Graphics g, EditWebTemplateDrawData drawData, float fontRatio, string dispString, InterpolationMode mode, bool direct)
		{
			// The template's size is scaled by ratio_96, for example 10 times 3.125 gives 31.25.
			Font font = new Font(drawData.fontType, drawData.fontSize * fontRatio, FontStyle.Regular);

			string dispValue;
			if (! direct)
			{
				// Every "%s" in the template's pattern is replaced by the value. A pattern with no
				// "%s" is drawn unchanged.
				dispValue = drawData.itemString.Replace("%s", dispString);
			}
			else
			{
				dispValue = dispString;
			}
			g.DrawString(dispValue, font, new SolidBrush((Color)drawData.fontBrush), drawData.left, drawData.top);
			
			font.Dispose();
		}
		
		/// <summary>
		/// Variant for EditWebTemplateDrawValue slots, which have no pattern and draw the value
		/// exactly as passed.
		/// </summary>
		private void PasteString(Graphics g, EditWebTemplateDrawValue drawData, float fontRatio, string dispString, InterpolationMode mode)
		{
			Font font = new Font(drawData.fontType, drawData.fontSize * fontRatio, FontStyle.Regular);

			string dispValue = dispString;
			g.DrawString(dispValue, font, new SolidBrush((Color)drawData.fontBrush), drawData.left, drawData.top);
			
			font.Dispose();
		}
		
		private void pasteImage(Graphics g, string imageFilePath, Rectangle rect, InterpolationMode mode)
		{
			// Image.FromFile keeps the file open until Dispose, which is why the image is disposed
			// right after drawing.
			Bitmap image = (Bitmap)Image.FromFile(imageFilePath);
			g.InterpolationMode = mode;
			g.DrawImage(image, rect.Left, rect.Top, rect.Width, rect.Height);
			
			image.Dispose();
		}

		/// <summary>
		/// Fits the photo into rect while keeping its aspect ratio, and centres it along the other
		/// axis.
		/// </summary>
		private void pasteImage2(Graphics g, string imageFilePath, Rectangle rect, InterpolationMode mode, uint orientation, uint TopButtomInf, int OutImageForm)
		{
			Bitmap image = (Bitmap)Image.FromFile(imageFilePath);
			if (OutImageForm != 3)
			{
				//回転が必要なものを回転
				RotateImage(ref image, QRImageRotateFlipTypeTbl[TopButtomInf]);
			}
			float ratio = 1.0f;
			Rectangle drawRect14;
			// A wider image is scaled to the rect's width. For example, a 600x400 rect and a
			// 3000x2000 image give ratio 0.2, yh 400 and ys 0.
			if (image.Width > image.Height)
			{
				ratio = (float)rect.Width / (float)image.Width;
				int yh = (int)(image.Height * ratio);
				int ys = (rect.Height - yh) / 2;
				drawRect14 = new Rectangle(
					rect.X,
					rect.Y + ys,
					rect.Width,
					yh);
			}
			else
			{
				// A tall or square image is scaled to the rect's height. For example, 2000x3000
				// into 600x400 gives ratio 0.133, xw 266 and xs 167.
				ratio = (float)rect.Height / (float)image.Height;
				int xw = (int)(image.Width * ratio);
				int xs = (rect.Width - xw) / 2;
				drawRect14 = new Rectangle(
					rect.X + xs,
					rect.Y,
					xw,
					rect.Height);
			}
			Rectangle srcRect = new Rectangle(0, 0, image.Width, image.Height);
			
			g.InterpolationMode = mode;
			g.DrawImage(image, drawRect14, srcRect, GraphicsUnit.Pixel);

			image.Dispose();
		}

		/// <summary>
		///output処理における画像の回転
		/// </summary>
		private static void RotateImage(ref Bitmap backImg, RotateFlipType rotateFlieType)
		{
			backImg.RotateFlip(rotateFlieType);
		}
		
		// EditWebTemplateのiniファイル読み込み
		private void getEditWebTemplateIniData(int isPassword, string EditWebTemplateIniPath, EditWebTemplateIniData editWebTemplateIniData, double ratio)
		{
			// The [generic] key names the section to read, which differs for the password and
			// no-password layouts. "ID-default" is used when the key is missing.
			StringBuilder tmpStr = new StringBuilder(32);
			if (isPassword == 1) {
				CTalmevexWin32API.GetPrivateProfileString("generic", "ID-890-1270", "ID-default", tmpStr, (uint)tmpStr.Capacity, EditWebTemplateIniPath);
			} else {
				CTalmevexWin32API.GetPrivateProfileString("generic", "ID-890-1270-NP", "ID-default", tmpStr, (uint)tmpStr.Capacity, EditWebTemplateIniPath);
			}

			string targetName = String.Format("[{0}]", tmpStr.ToString());
			System.Text.Encoding enc = Encoding.GetEncoding("shift_jis");
			// The file is read as Shift_JIS and scanned line by line, not through the profile API,
			// so several lines with the same key can each be seen.
			string[] EditWebTemplateDataArray = System.IO.File.ReadAllLines(EditWebTemplateIniPath, enc);
			bool searchFlag = false;
			bool imageFlag = false;
			bool firstIdFlag = false;
			
			// Lines before the line containing "[name]" are skipped. After it, the next line
			// containing "[" ends the method.
			foreach ( string EditWebTemplateData in EditWebTemplateDataArray ) {
				if ( ! searchFlag ) {
					// まだターゲットのパラメータに到達していないので、ターゲットかどうかの判別                    
					if ( EditWebTemplateData.Contains(targetName) ) {
						searchFlag = true;
					}
				} else {
					// ターゲットのパラメータ内、ターゲットのパラメータかどうか判定をしてターゲットが終われば終了
					if ( EditWebTemplateData.Contains("[") ) {
						return;
					}
					// Keys are matched with Contains in this order. Each Substring skips the key
					// plus one separator, for example "template_size" is 13 characters, so the
					// value starts at 14.
					if ( EditWebTemplateData.Contains("template_size") ) {
						string reg = EditWebTemplateData.Substring(14);
						string[] sa = reg.Split(',');
						editWebTemplateIniData.template_size.Width = Int32.Parse(sa[0]);
						editWebTemplateIniData.template_size.Height = Int32.Parse(sa[1]);
					} else if ( EditWebTemplateData.Contains("template_image") ) {
						// The first template_image line whose file exists wins, and later ones are
						// ignored.
						if (! imageFlag ) {
							string reg = EditWebTemplateData.Substring(15).Trim();
							if ( File.Exists(reg) ) {
								// 存在したらテンプレート保存
								editWebTemplateIniData.template_image = reg;
								imageFlag = true;
							}
						}
					} else if ( EditWebTemplateData.Contains("drawimg") ) {
						string reg = EditWebTemplateData.Substring(8);
						string[] sa = reg.Split(',');
						// The rectangle values are template pixels multiplied by ratio_dpi and
						// truncated to int, for example 100.7 times 1.0 gives 100.
						editWebTemplateIniData.drawimg.X      = (int)(Double.Parse(sa[0]) * ratio);
						editWebTemplateIniData.drawimg.Y      = (int)(Double.Parse(sa[1]) * ratio);
						editWebTemplateIniData.drawimg.Width  = (int)(Double.Parse(sa[2]) * ratio);
						editWebTemplateIniData.drawimg.Height = (int)(Double.Parse(sa[3]) * ratio);
					} else if ( EditWebTemplateData.Contains("fillrect") ) {
						string reg = EditWebTemplateData.Substring(9);
						string[] sa = reg.Split(',');
						editWebTemplateIniData.fillrect.X      = (int)(Double.Parse(sa[0]) * ratio);
						editWebTemplateIniData.fillrect.Y      = (int)(Double.Parse(sa[1]) * ratio);
						editWebTemplateIniData.fillrect.Width  = (int)(Double.Parse(sa[2]) * ratio);
						editWebTemplateIniData.fillrect.Height = (int)(Double.Parse(sa[3]) * ratio);
					} else if ( EditWebTemplateData.Contains("drawqr") ) {
						string reg = EditWebTemplateData.Substring(7);
						string[] sa = reg.Split(',');
						editWebTemplateIniData.drawqr.X      = (int)(Double.Parse(sa[0]) * ratio);
						editWebTemplateIniData.drawqr.Y      = (int)(Double.Parse(sa[1]) * ratio);
						editWebTemplateIniData.drawqr.Width  = (int)(Double.Parse(sa[2]) * ratio);
						editWebTemplateIniData.drawqr.Height = (int)(Double.Parse(sa[3]) * ratio);
					} else if ( EditWebTemplateData.StartsWith("drawdata") ) {
						string reg = EditWebTemplateData.Substring(9);
						string[] sa = reg.Split(',');
						
						// The tenth field names the slot. The first "eoid" fills eoid and any
						// later one fills eoid2. Unknown names are ignored.
						switch ( sa[9].Trim() ) {
						case "eoid":
							if ( ! firstIdFlag ) {
								editWebTemplateIniData.eoid.setDrawData(sa, ratio);
								firstIdFlag = true;
							} else {
								editWebTemplateIniData.eoid2.setDrawData(sa, ratio);
							}
							break;
						case "uptime":
							editWebTemplateIniData.uptime.setDrawData(sa, ratio);
							break;
						case "loaddate":
							editWebTemplateIniData.loaddate.setDrawData(sa, ratio);
							break;
						case "downlimit":
							editWebTemplateIniData.downlimit.setDrawData(sa, ratio);
							break;
						case "imagenum":
							editWebTemplateIniData.imagenum.setDrawData(sa, ratio);
							break;
						case "imagepixel":
							editWebTemplateIniData.imagepixel.setDrawData(sa, ratio);
							break;
						case "passwordT":
							editWebTemplateIniData.passwordT.setDrawData(sa, ratio);
							break;
						case "accesskey":
							editWebTemplateIniData.accesskey.setDrawData(sa, ratio);
							break;
						case "firstimagefilename" :
							editWebTemplateIniData.firstimagefilename.setDrawData(sa, ratio);
							break;
						default:
							break;
						}
					} else if ( EditWebTemplateData.Contains("drawvalue") ) {
						string reg = EditWebTemplateData.Substring(10);
						string[] sa = reg.Split(',');
						
						// drawvalue lines carry the slot name in the ninth field instead of the
						// tenth.
						switch ( sa[8].Trim() ) {
						case "password":
							editWebTemplateIniData.password.setDrawData(sa, ratio);
							break;
						case "accessurl":
							editWebTemplateIniData.accessurl.setDrawData(sa, ratio);
							break;
						case "groupIdName":
							editWebTemplateIniData.groupIdName.setDrawData(sa, ratio);
							break;
						case "uploadName":
							editWebTemplateIniData.uploadName.setDrawData(sa, ratio);
							break;
						case "orderName":
							editWebTemplateIniData.orderName.setDrawData(sa, ratio);
							break;
						default:
							break;
						}
					}
				}
			}
		}

    }
}
