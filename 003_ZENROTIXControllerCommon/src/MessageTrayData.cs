/*
 * Plain message classes passed between processes: order IDs for cancelling orders, folder paths
 * for size queries and for deleting a folder, and the full set of parameters for building a
 * full-scan image and its thumbnail. Most of them are field-only, and only CreateFullScan and
 * CDeleteNhfPlusFolder set defaults in their constructors. ProcPhotoBookCorrectImageCopy is the
 * one class that acts. The caller fills its public fields and m_listCopyInfo, then calls Execute.
 * Execute reads the output folder from the order information INI, may stamp a unique ID into that
 * INI, copies the correction images and renames the order folder. When Execute returns false,
 * m_ErrorMessage holds the reason.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// プロセス間通信 OpetaionScreenからの情報 注文取消処理DB分
    /// </summary>
	public class COrderProcDeleteOrderDB
	{
        /// <summary>
        /// 注文解析情報基幹連携p情報.注文番号
        /// </summary>
		public string Order_ID;
	}

    /// <summary>
    /// プロセス間通信 COrderProceからの情報 注文取消処理
    /// </summary>
    public class COrderProceDeleteOrder
    {
        /// <summary>
        /// 注文解析情報基幹連携p情報.注文番号
        /// </summary>
        public string Order_ID;

        /// <summary>
        /// 画像サイズ
        /// </summary>
        public long imageSize;
    }

    /// <summary>
    /// プロセス間通信　NHF2フォルダのサイズ
    /// </summary>
    public class CNhfPlusImageSize
    {
        /// <summary>
        /// CNhfPlusImageSize情報.注文番号
        /// </summary>
        public string Order_ID;
        /// <summary>
        /// CNhfPlusImageSize情報.注文番号
        /// </summary>
        public string Order_No_Disp;

    }

    /// <summary>
    /// プロセス間通信　EZControllerOrdersフォルダの容量取得用
    /// </summary>
    public class COrderProceEZControllerOrdersFree
    {
        /// <summary>
        /// プロセス間通信　EZControllerOrdersフォルダの容量取得用のパス
        /// </summary>
        public string EZController_OrdersPath;
    }
    /// <summary>
    /// プロセス間通信　NHF2フォルダを削除用
    /// </summary>
    public class CDeleteNhfPlusFolder
    {
        /// <summary>
        /// プロセス間通信　NHF2フォルダを削除のパス
        /// </summary>
        public string NhfPlusFolderPath;
        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDeleteNhfPlusFolder()
        {
            // Starting from an empty string means a receiver sees "" rather than null when the
            // sender never sets a path.
            NhfPlusFolderPath = string.Empty;
        }
    }
    
    /// <summary>
    /// プロセス間通信 ProcQuality_M/ProcQueAssoDigicamからの情報 画像作成
    /// </summary>
    public class CreateFullScan
    {
        /// <summary>
        /// 注文解析情報基幹連携p情報.注文番号
        /// </summary>
        public string Order_ID;

        /// <summary>
        /// 注文解析情報プリント情報.プリント番号
        /// </summary>
        public uint Piece_ID;

        /// <summary>
        /// フレームNo
        /// </summary>
        public uint Frame_No;

        /// <summary>
        /// 機器配下のパス情報（ファイル名含まずフォルダパスのみ）
        /// </summary>
        public string FullScanPath;

        /// <summary>
        /// 機器配下のパス情報（ファイル名含まずフォルダパスのみ）
        /// </summary>
        public string OriginalPath;

        /// <summary>
        /// 注文内での通し番号
        /// </summary>
        public uint Frame_No_InOrder;

        /// <summary>
        /// 画像の横幅
        /// </summary>
        public int Width;

        /// <summary>
        /// 画像の縦幅
        /// </summary>
        public int Height;

        /// <summary>
        /// フィルムタイプ
        /// </summary>
        public eAcquireItemMedia media;

        /// <summary>
        /// 全スキャン済みフレームが黒画像の場合にTRUEにセットする
        /// </summary>
        public bool invalidImageFlg;

        /// <summary>
        /// trim矩形情報
        /// </summary>
        public System.Drawing.Rectangle trimRect;

        /// <summary>
        ///  オートコレクション ON/OFF
        /// </summary>
        public eOnOff autoCorrSW;

        /// <summary>
        /// 生成された画像を出力する先のエンドユーザ個人化管理サーバのパス
        /// </summary>
        public string APF_FullScan_Image_Path;

        /// <summary>
        /// サムネイル画像を出力する先のエンドユーザ個人化管理サーバのパス
        /// </summary>
        public string APF_Thumbnail_Image_Path;

        /// <summary>
        /// 画像カラースペース法定
        /// </summary>
        public eColorSpace colorSpace;

        /// <summary>
        /// 縮小画像の縦・横幅
        /// </summary>
        public uint Thumbnail_Image_Size_H;     // 縮小画像縦
        /// <summary>
        /// 縮小画像の縦・横幅
        /// </summary>
        public uint Thumbnail_Image_Size_W;     // 縮小画像横

        /// <summary>
        /// プレビュー画像の方向 0:CCW0度 1:CCW90度 2:CCW180度 3:CCW270度
        /// </summary>
        public uint Rotation_Angle;

        /// <summary>
        /// DigicameRawFile
        /// </summary>
        public int DigicameRawFile;

        /// <summary>
        /// Return type of ProcQuality_M
        /// </summary>
        public int returnType;

        /// <summary>
        /// ページプリント用の場合true
        /// </summary>
        public bool WGMediaOrder;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CreateFullScan()
        {
            // Only these fields get explicit defaults. Order_ID, Piece_ID, Frame_No, the scan
            // paths, Width, Height, media and trimRect keep the language defaults (null, zero, the
            // zero enum value, an empty rectangle) until the sender fills them.
            invalidImageFlg = false;
            DigicameRawFile = 0;
            autoCorrSW = eOnOff.OFF;
            APF_FullScan_Image_Path = string.Empty;
            APF_Thumbnail_Image_Path = string.Empty;
            colorSpace = eColorSpace.sRGB;
            Thumbnail_Image_Size_H = 0;
            Thumbnail_Image_Size_W = 0;
            Rotation_Angle = 0;
            returnType = 0;
            WGMediaOrder = false;
        }
    }
    /// <summary>
    /// プロセス間通信 ProcQuality_Mからの情報 画像作成 途中中止
    /// </summary>
    public class AbortFullScan
    {
        /// <summary>
        /// 機器配下のパス情報（ファイル名含まずフォルダパスのみ）
        /// </summary>
        public string FullScanPath;
    }

    /// <summary>
    /// 前作注文受注後の処理情報(フォトブック修正用)
    /// </summary>
    public class ProcPhotoBookCorrectImageCopy
    {
        /// <summary>
        /// The leading backslash matters because Execute joins this path to the ProgramFiles
        /// environment value by plain string concatenation, with no Path.Combine.
        /// </summary>
        private const string COMPOSITION_INI_PATH = "\\talnovex\\ctml\\exe\\composition.ini";
        private const string SECTION_CONFIG = "CONFIG";
        private const string SECTION_INFO = "INFO";
        /// <summary>
        /// The flag is compared against the exact lowercase text "true", so "True" or "1" in the
        /// INI counts as off.
        /// </summary>
        private const string IS_CHECK_UNIQUE_ID_KEY = "isCheckUniqueID";
        private const string UNIQUE_ID_KEY = "UniqueID";

        /// <summary>
        /// 修正した 注文受注後の処理情報(フォトブック修正用)
        /// </summary>
        public string m_Order_ID;

        /// <summary>
        /// 取り込んだ CT オーダーフォルダパス
        /// </summary>
        public string m_CT_Order_Folder;

        /// <summary>
        /// CT カレントオーダー情報ファイルパス
        /// </summary>
        public string m_CT_Order_Info_INI_Path;

        /// <summary>
        /// 再注文カウント、再注文カウントが０で補正画像が存在した場合は上書きする事に注意
        ///  id0507
        /// </summary>
        public uint m_ReOrder_Count;

        /// <summary>
        /// 処理実行
        /// </summary>
        /// <returns>【true】実行成功　【false】実行失敗　失敗時はm_ErrorMessageが設定されます</returns>
        public bool Execute()
        {
            // Execute runs strictly in order: read the output folder, handle the unique ID, check
            // the order folder, create the output folder, copy the files, then rename the order
            // folder. A failed step returns false at once and leaves the later steps undone.
            string Order_Info_Out_Folder = "";
            StringBuilder stringOutFolder = new StringBuilder(1024);
            // The OutFolder value from section PATH is read before anything else. Its return value
            // rt is only tested further down, after the unique-ID step. A zero rt means no value
            // was obtained and ends Execute with an error.
            uint rt = ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString("PATH", "OutFolder", "", stringOutFolder, (uint)stringOutFolder.Capacity, m_CT_Order_Info_INI_Path);
            string programFilesPath = Environment.GetEnvironmentVariable("ProgramFiles");
            string compositionIniPath = programFilesPath + COMPOSITION_INI_PATH;
            // The unique-ID step only logs when it cannot go ahead. Whatever happens here, Execute
            // never returns false because of it.
            if (File.Exists(compositionIniPath))
            {
                StringBuilder isCheckUniqueId = new StringBuilder(1024);
                ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(SECTION_CONFIG, IS_CHECK_UNIQUE_ID_KEY, "false", isCheckUniqueId, (uint)isCheckUniqueId.Capacity, compositionIniPath);
                if (isCheckUniqueId.ToString() == "true")
                {
                    StringBuilder UniqueId = new StringBuilder(1024);
                    ZENROTIX.WIN32API.CTalmevexWin32API.PreGetPrivateProfileString(SECTION_CONFIG, UNIQUE_ID_KEY, "", UniqueId, (uint)UniqueId.Capacity, compositionIniPath);
                    // The ID is written only when it is non-empty and the order information INI
                    // exists. The two else branches log which of the two conditions was not met.
                    if (UniqueId.ToString() != "" && File.Exists(m_CT_Order_Info_INI_Path))
                    {
                        // The ID read from section CONFIG of composition.ini is copied into
                        // section INFO of the order information INI, under the same key name.
                        ZENROTIX.WIN32API.CTalmevexWin32API.WritePrivateProfileString(SECTION_INFO, UNIQUE_ID_KEY, UniqueId.ToString(), m_CT_Order_Info_INI_Path);
                        CCommonLog.ctrCommonLog.LogToMemory(2, String.Format("{0}.{1}() : [{2}]{3}={4}です",GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, SECTION_INFO, UNIQUE_ID_KEY, UniqueId.ToString()));
                    }
                    else if (UniqueId.ToString() == "")
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(1, String.Format("{0}.{1}() : [{2}]{3}={4}です",GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, SECTION_CONFIG, UNIQUE_ID_KEY, UniqueId.ToString()));
                    }
                    else
                    {
                        CCommonLog.ctrCommonLog.LogToMemory(1, String.Format("{0}.{1}() : {2}が存在しません",GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, m_CT_Order_Info_INI_Path));
                    }
                }
                else
                {
                    CCommonLog.ctrCommonLog.LogToMemory(1, String.Format("{0}.{1}() : [{2}]{3}={4}です",GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, SECTION_CONFIG, IS_CHECK_UNIQUE_ID_KEY, isCheckUniqueId.ToString()));
                }
            }
            else
            {
                CCommonLog.ctrCommonLog.LogToMemory(1, String.Format("{0}.{1}() : {2}が存在しません",GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, compositionIniPath));
            }

            if (rt > 0)
            {
                Order_Info_Out_Folder = stringOutFolder.ToString();

                // 相対パスの場合は注文オーダーフォルダ配下からの相対パスであるものとして絶対パスに変換
                if( !Path.IsPathRooted( Order_Info_Out_Folder ) )
                {
                    try
                    {
                        // The trailing backslash makes the order folder itself the base for
                        // resolving. For example, with base C:\x\e01 and OutFolder "out", the
                        // result is C:\x\e01\out. Without the backslash, Uri resolution replaces
                        // the last segment and gives C:\x\out.
                        Uri ctOrderUri = new Uri(m_CT_Order_Folder + "\\");
                        Uri ctOrderOutputPath = new Uri(ctOrderUri, Order_Info_Out_Folder);
                        Order_Info_Out_Folder = ctOrderOutputPath.LocalPath;
                    }
                    catch( Exception e )
                    {
                        // A malformed base or relative path lands here. The exception is logged
                        // with its stack trace, and Execute fails with a conversion message.
                        CCommonLog.ctrCommonLog.LogToMemory( 0, String.Format( "Exception : {0} : {1}", e.Message, e.GetType().ToString() ) );
                        CCommonLog.putLogStackTrace( CCommonLog.ctrCommonLog, e.StackTrace );
                        m_ErrorMessage = "補正画像ファイル保存フォルダパス 相対パスから絶対パスへの変換失敗";
                        return false;
                    }
                }
            }
            else
            {
                m_ErrorMessage = "CT が作成した情報ファイルからの情報取得失敗";
                return false;
            }
            
            // CT 発注フォルダ名を取得
            string ctRecvFolderName = System.IO.Path.GetFileName( m_CT_Order_Folder );
            if( ctRecvFolderName.Length <= 0 )
            {
                m_ErrorMessage = "CT オーダーフォルダ Length 0 ?";
                return false;
            }
            // ToLower makes the prefix test case-insensitive, so "E..." is accepted as well as
            // "e...".
            if( ctRecvFolderName.ToLower()[0] != 'e' )
            {
                m_ErrorMessage = "CT オーダーフォルダ プリフィックス e でない";
                return false;
            }
            if (!System.IO.Directory.Exists(m_CT_Order_Folder))
            {
                m_ErrorMessage = "CT オーダーフォルダが存在しない";
                return false;
            }

            // The output folder is created only when it is missing. CreateDirectory also builds
            // any missing parent folders.
            if (!System.IO.Directory.Exists(Order_Info_Out_Folder))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(Order_Info_Out_Folder);
                }
                catch (Exception ex)
                {
                    m_ErrorMessage = "補正画像保存フォルダ作成失敗:" + ex.Message;
                    return false;
                }
            }

            // ファイルのコピー
            foreach (CopyInfo info in m_listCopyInfo)
            {
                // Each destination is the output folder plus DST_FILENAME, so two entries with the
                // same DST_FILENAME write to the same file, and the later copy wins.
                string dst_path = Order_Info_Out_Folder + "\\" + info.DST_FILENAME;
                try
                {
                    // id0507
                    if (m_ReOrder_Count > 0)
                    {
                        if (info.IsSavePassFrame == 1)
                            System.IO.File.Copy(info.SRC_PATH, dst_path, true);
                    }
                    else
                        System.IO.File.Copy(info.SRC_PATH, dst_path, true);
                }
                catch (Exception ex)
                {
                    // The first failed copy stops the loop. Files already copied stay in place,
                    // and the order folder keeps its e prefix.
                    m_ErrorMessage = "ファイルコピー失敗:" + ex.Message;
                    return false;
                }
            }

            // CT 発注フォルダ名変更
            // e で始まる "e2007110702_305301" → "r2007110702_305301" 

            string parentPath = System.IO.Path.GetDirectoryName(m_CT_Order_Folder);    // CT 発注フォルダ親ディレクトリを取得
            // The rename comes last, so the r prefix appears only after every copy has succeeded.
            // When a relative OutFolder resolved inside the order folder, the copied files move
            // along with the rename.
            string ctOrderName = System.IO.Path.GetFileName(m_CT_Order_Folder);        // CT 発注フォルダ名を取得
            string ctOrdertName_after = ctOrderName;
            // Only the first character is swapped for "r". The rest of the folder name is kept
            // unchanged.
            ctOrdertName_after = ctOrdertName_after.Remove(0, 1);
            ctOrdertName_after = ctOrdertName_after.Insert(0, "r");
            try
            {
                // The new name is built from GetDirectoryName plus a backslash. Directory.Move
                // fails if a folder with the r-prefixed name already exists, and that failure is
                // reported as a rename error.
                System.IO.Directory.Move(m_CT_Order_Folder, parentPath + "\\" + ctOrdertName_after); // CT 発注フォルダ名を r で始める
            }
            catch (Exception ex)
            {
                m_ErrorMessage = "CT オーダーフォルダリネーム失敗:" + ex.Message;
                return false;
            }

            // True means the copies and the rename both succeeded. The unique-ID step may still
            // have only logged.
            return true;
        }

        /// <summary>
        /// ファイルコピー情報
        /// </summary>
        public class CopyInfo
        {
            /// <summary>
            /// コピー元ファイルパス
            /// </summary>
            public string SRC_PATH = "";

            /// <summary>
            /// コピー先ファイル名（フォルダパスなし、ファイル名のみ）
            /// 
            /// 発注前の修正である場合は、
            ///   出力情報ファイルの FMNO にセットされたフレーム番号
            /// </summary>
            public string DST_FILENAME = "";

            /// <summary>
            /// Quality_M内で補正画像を保存するかの判断に使用。
            /// [ f<DPEをクリア．発注中にオーダー停止．発注中のオーダ削除．]     0
            /// [ f>画像補正．発注後画像編集．再発注 ]                           1
            /// </summary>
            public uint IsSavePassFrame = 1;
        }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string m_ErrorMessage = "";

        /// <summary>
        /// コピー情報リスト
        /// </summary>
        public List<CopyInfo> m_listCopyInfo = new List<CopyInfo>();
    }
}
