/*
 * Process-wide shared state for the controller. CPickingOutSettings holds the destination, file
 * names and format for picking output, plus m_org fields holding earlier settings. commonGlobal
 * holds static semaphores, flags, lock objects and an event that threads and processes use to
 * signal each other. Most semaphores are created with a system-wide name when commonGlobal is
 * first touched, starting at count 0, so a WaitOne blocks until someone calls Release. The Result
 * and DispFlg fields beside them are plain statics with no synchronization of their own.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.Controller.Common.XMLACC;   //COMポートファイル用
using System.Diagnostics;  // IPC, Assertion
using System.Threading;  // Semaphore
using System.Runtime;   // MemoryFailPoint, InsufficientMemoryException
using ZENROTIX.COMMON.LOG;
using ZENROTIX.WIN32API;

namespace ZENROTIX.Controller.Common
{
    public class CPickingOutSettings
    {
        public enum eFormat
        {
            /// <summary>
            /// Only JPEG (1) and BMP (3) are defined, so a cast from 2 yields an unnamed value.
            /// </summary>
            JPEG = 1,
            BMP = 3
        }

        /// <summary>
        /// 出力先パス
        /// </summary>
        public string m_strDstDir;
        /// <summary>
        /// Starts as an empty list, so names can be added without a null check; the other reference
        /// fields start null.
        /// </summary>
        public List<string> m_strFileNames = new List<string>();
        /// <summary>
        /// 出力形式
        /// </summary>
        public eFormat m_eFormat;
        /// <summary>
        /// ファイル名変更フラグ
        /// </summary>
        public bool m_bChangeFileName;
        /// <summary>
        /// 元々の様式設定。  出力変更しているので。 20130626
        /// </summary>
        public T_REORDER_REGIST_SETTINGS m_orgReorderSettings;

        /// <summary>
        /// 出力時ダミー元データ修正
        /// </summary>
        public bool m_bDummyResultMediaOutImage;
        /// <summary>
        /// 出力時ダミー元データ修正       20160217 TFT対応
        /// </summary>
        public int m_orgOutImageForm;
        /// <summary>
        /// 出力時ダミー元データ修正       20160217 TFT対応
        /// </summary>
        public int m_orgSize_W;
        /// <summary>
        /// 出力時ダミー元データ修正       20160217 TFT対応
        /// </summary>
        public int m_orgSize_H;
        /// <summary>
        /// 出力時ダミー元データ修正       20160217 TFT対応
        /// </summary>
        public int m_orgMediaOutFormat;
        /// <summary>
        /// 出力時ダミー元データ修正       20160217 TFT対応
        /// </summary>
        public int m_orgMediaOutThumbnail;
        /// <summary>
        /// 出力時ダミー元データ修正       20160217 TFT対応
        /// </summary>
        public int m_orgMediaOutimageQuality;
        /// <summary>
        /// 出力時ダミー元データ修正       20160217 TFT対応
        /// </summary>
        public bool m_orgIsPictureCD;

        public int m_orgSavePassFrame;
    }
    /// <summary>
    /// Every member is static, so all threads in the process see one copy, and the named semaphores
    /// are also shared with other processes.
    /// </summary>
    public class commonGlobal
    {
        /// <summary>
        /// Named semaphore with initial count 0 and maximum 10: WaitOne blocks until a Release, and
        /// an 11th Release with no intervening wait throws SemaphoreFullException. If a semaphore
        /// of this name already exists on the machine, including one opened by another process, the
        /// constructor opens it and ignores the counts given.
        /// </summary>
        public static Semaphore ErrAttn15001Semaphore = new Semaphore(0, 10, "ErrAttn15001Semaphore");
        /// <summary>
        /// Left null by this class; calling WaitOne on it before a semaphore is assigned throws
        /// NullReferenceException.
        /// </summary>
        public static Semaphore ErrAttn15000_0801Semaphore = null;
        public static bool      ErrAttn15001SemaphoreDispFlg = false;
        public static uint      State_3C04 = 1;

        /// <summary>
        /// Parts of an image path under the full-scan folder split at the separator:
        /// drive\EZController_Orders\Tmp\order ID\piece ID\file.
        /// </summary>
        public enum SplitName
        {
            driveKind = 2,
            /// <summary>
            /// With the path split at '\', index 4 is the piece ID folder. For example,
            /// "D:\EZController_Orders\Tmp\ord\12\a.jpg" gives "12".
            /// </summary>
            pieceID = 4,
        }

        /// <summary>Auto-correction kind (ScnAdjKind, DigitalAutoCorrection) that uses V8.</summary>
        public enum eFuncFlg : uint
        {
            useV8 = 1,
        }

        /// <summary>Media kinds of the image parameters (MediaInf/MedKind): 1 digital.</summary>
        public enum MEDIA_KIND_NUM
        {
            MEDIA_KIND_DIGITAL_CAMERA_USB = 1,
        }

        /// <summary>Frame_Info IsBlankImage: 0 an image, 1 a blank.</summary>
        public enum IS_BLANK_IMAGE : uint
        {
            ISNOT_BLANK = 0,
        }

        /// <summary>
        /// 上位装置エラーコード変換処理  20151018 SalesForce対応
        /// </summary>
        public static Semaphore[] ErrAttn15010Semaphore = new Semaphore[14];
        /// <summary>
        /// 上位装置エラーコード変換処理  20151018 SalesForce対応
        /// </summary>
        public static Semaphore[] ErrAttn15011Semaphore = new Semaphore[3];
        /// <summary>
        /// 上位装置エラーコード変換処理  20151018 SalesForce対応
        /// </summary>
        public static Semaphore[] ErrAttn15012Semaphore = new Semaphore[5];

        /// <summary>
        /// The array of 22 slots exists from type initialization, but each element is null until a
        /// semaphore is stored in it. The same holds for the three arrays above, of 14, 3 and 5
        /// slots.
        /// </summary>
        public static Semaphore[] ErrAttn15000Semaphore = new Semaphore[22];

        /// <summary>
        /// change_printerを送信した時刻
        /// </summary>
        public static DateTime sendEVENT_CHANGE_PRINTER_Time = DateTime.MinValue;

        /// <summary>
        /// No initializer, so it is null, and the flag below starts false.
        /// </summary>
        public static Semaphore ErrAttn10000Semaphore;
        public static bool ErrAttn10000SemaphoreDispFlg;

        /// <summary>
        /// These initializers run in the static constructor. If one throws, for instance
        /// WaitHandleCannotBeOpenedException when the name belongs to a different kind of kernel
        /// object, every later access to commonGlobal throws TypeInitializationException.
        /// </summary>
        public static Semaphore ErrAttn15003Semaphore = new Semaphore(0, 10, "ErrAttn15003Semaphore");
        /// <summary>
        /// The system name carries a _10 suffix that the field name lacks, and processes share the
        /// semaphore by the system name, not the field.
        /// </summary>
        public static Semaphore ErrAttn10001Semaphore = new Semaphore(0, 10, "ErrAttn10001Semaphore_10");
        public static Semaphore ErrAttn6831Semaphore = new Semaphore(0, 10, "ErrAttn6831Semaphore");
        public static bool ErrAttn10001SemaphoreDispFlg = false;
        public static bool ErrAttn10001SemaphoreResult;
        public static Semaphore ErrAttn15002Semaphore = new Semaphore(0, 10, "ErrAttn15002Semaphore");
        public static bool ErrAttn15002SemaphoreResult;
        public static Semaphore ErrAttn10002Semaphore = new Semaphore(0, 10, "ErrAttn10002Semaphore");
        public static Semaphore ErrAttn10003Semaphore = new Semaphore(0, 10, "ErrAttn10003Semaphore");

        public static Semaphore ErrAttn1903Semaphore = new Semaphore(0, 10, "ErrAttn1903Semaphore");
        // CIPCAB
        public static Semaphore ErrAttn10007Semaphore = new Semaphore(0, 10, "ErrAttn10007Semaphore");
        public static bool ErrAttn10007SemaphoreResult = false;

        //検索リトライ
        public static Semaphore ErrAttn10052Semaphore = new Semaphore(0, 10, "ErrAttn10052Semaphore");
        public static bool ErrAttn10052SemaphoreResult = false;

        // CIPDIG
        public static Semaphore ErrAttn10008Semaphore = new Semaphore(0, 10, "ErrAttn10008Semaphore");
        public static bool ErrAttn10008SemaphoreResult = false;

        // CIP3
        public static Semaphore ErrAttn10010Semaphore = new Semaphore(0, 10, "ErrAttn10010Semaphore");
        public static bool ErrAttn10010SemaphoreResult = false;

        // CIP3 Start
        public static Semaphore ErrAttn10011Semaphore = new Semaphore(0, 10, "ErrAttn10011Semaphore");
        public static bool ErrAttn10011SemaphoreResult = false;
        // CIP3 End

        // DateGet  NIKON
        public static Semaphore ErrAttn10012Semaphore = new Semaphore(0, 10, "ErrAttn10012Semaphore");

        //隠し急ぎ用
        public static Semaphore ErrAttn10013Semaphore = new Semaphore(0, 10, "ErrAttn10013Semaphore");

        //オーダー画面
        public static Semaphore ErrAttn10022Semaphore = new Semaphore(0, 10, "ErrAttn10022Semaphore");

        // LOT データ登録有無判定
        public static List<ERRATTN10037RESULT> ErrAttn10037SemaphoreResult = new List<ERRATTN10037RESULT>();
        public static bool ErrAttn10037SemaphoeDispFlg = false;
        /// <summary>
        /// Null rather than empty at start, unlike ErrAttn10042XMLFile, so checks on it must test
        /// for null.
        /// </summary>
        public static string ErrAttn10037XMLFile = null;

        // lot_runおよびlot_useで共有するログ出力用のオブジェクト
        public static Object ErrAttn10037LockObject = new Object();

        // 注文情報の保存チェック
        public static Semaphore ErrAttnBuckupDataSemaphoe = new Semaphore(0, 10, "ErrAttnBackupDataSemaphoe");
        /// <summary>
        /// The semaphore above is registered as "ErrAttnBackupDataSemaphoe", spelled differently
        /// from its field, and other processes must use that system name to share it.
        /// </summary>
        public static bool ErrAttnBuckupDataSemaphoeDispFlg = false;
        public static bool g_IsEndCheckDataWrittingDisp = false;

        //装置IDとIPが違う
        public static Semaphore ErrAttn1993Semaphore = new Semaphore(0, 10, "ErrAttn1993Semaphore");
        public static bool ErrAttn1993SemaphoreDispFlg = false;

        /// <summary>
        /// Left null, like ErrAttn15000_0801Semaphore.
        /// </summary>
        public static Semaphore ResultWaitSemaphore = null;

        // 幅広対応
        public static Semaphore ErrAttn1850Semaphore = new Semaphore(0, 10, "ErrAttn1850Semaphore");
        public static bool ErrAttn1850SemaphoreDispFlg = false;
        public static bool ErrAttn1850SemaphoreResult;

        // 幅広対応
        public static Semaphore ErrAttn1851Semaphore = new Semaphore(0, 10, "ErrAttn1851Semaphore");
        public static bool ErrAttn1851SemaphoreDispFlg = false;
        public static bool ErrAttn1851SemaphoreResult;
        // 幅広対応
        public static Semaphore ErrAttn1852Semaphore = new Semaphore(0, 10, "ErrAttn1852Semaphore");
        public static bool ErrAttn1852SemaphoreDispFlg = false;
        // 幅広対応
        public static Semaphore ErrAttn1853Semaphore = new Semaphore(0, 10, "ErrAttn1853Semaphore");
        public static bool ErrAttn1853SemaphoreDispFlg = false;

        //QSS ERR_ATTN_1973 Case7000 印画紙の送光学的先端未検知時。
        public static Semaphore ErrAttn1973Semaphore = new Semaphore(0, 10, "ErrAttn1973Semaphore");
        public static bool ErrAttn1973SemaphoreDispFlg = false;
        //QSS対応 ERR_ATTN_1967 Case7000 上位装置から受信したオーダーの画像枚数が印画紙容量を上回っている場合。
        public static Semaphore ErrAttn1967Semaphore = new Semaphore(0, 10, "ErrAttn1967Semaphore");
        public static bool ErrAttn1967SemaphoreDispFlg = false;
        //QSS対応 ERR_ATTN_1974 Case7000 印画紙の先端マーク検知時
        public static Semaphore ErrAttn1974Semaphore = new Semaphore(0, 10, "ErrAttn1974Semaphore");
        public static bool ErrAttn1974SemaphoreDispFlg = false;
        //QSS対応 ERR_ATTN_1975 Case7000 CSPシュート表裏判定でスリーブ不整合検知時
        public static Semaphore ErrAttn1975Semaphore = new Semaphore(0, 10, "ErrAttn1975Semaphore");
        public static bool ErrAttn1975SemaphoreDispFlg = false;

        public static Semaphore ErrAttn1976Semaphore = new Semaphore(0, 10, "ErrAttn1976Semaphore");
        public static bool ErrAttn1976SemaphoreDispFlg = false;

        public static Semaphore ErrAttn10014Semaphore = new Semaphore(0, 10, "ErrAttn10014Semaphore");
        // reorderを与える
        public static Semaphore ErrAttn10015Semaphore = new Semaphore(0, 10, "ErrAttn10015Semaphore");
        public static bool ErrAttn10015SemaphoreResult = false;

        // Input temp
        public static Semaphore ErrAttn15005Semaphore = new Semaphore(0, 10, "ErrAttn15005Semaphore");

        public static Semaphore ErrAttn10027Semaphore = new Semaphore(0, 10, "ErrAttn10027Semaphore");
        public static bool ErrAttn10027SemaphoreResult = false;


        /// <summary>
        /// Lock objects here are readonly, so the monitor target cannot be swapped while a thread
        /// holds it.
        /// </summary>
        public static readonly object EZLabLockObject = new object();

        public static readonly object ErrAttn15010_0007 = new object();
        /// <summary>
        /// Plain int beside the lock object ErrAttn15010_0007; the field has no synchronization of
        /// its own.
        /// </summary>
        public static int ErrAttn15010_0007Count = 0;

        public static Semaphore IPC3805Semaphore = new Semaphore(0, 10, "IPC3805Semaphore");
        public static Semaphore IPC3806Semaphore = new Semaphore(0, 10, "IPC3806Semaphore");
        public static bool IPC3805Result = false;

        /// <summary>
        /// インプットテンプレート作成用同時保存数制限セマフォ
        /// </summary>
        public static Semaphore InpTmpCreateSemaphore1 = new Semaphore(0, 100, "InpTmpCreateSemaphore1");
        /// <summary>
        /// These two allow up to 100 pending releases instead of 10, but still start at 0, so no
        /// slot exists until something calls Release.
        /// </summary>
        public static Semaphore InpTmpCreateSemaphore2 = new Semaphore(0, 100, "InpTmpCreateSemaphore2");

        // 20120918 装置IDの取得タイムアウト
        public static bool ErrAttnHDCheckSemaphoreDispFlg = false;

        /// <summary>
        /// メインプロセスの終了イベント<br />
        /// IPC IIと併用したい場合は、<br />
        /// 使い方を変更したり、再作成要る。
        /// </summary>
        public static System.Threading.ManualResetEvent m_systemStoppedEvent = new ManualResetEvent(false);

        // FUCHSIA対応 09/25
        public static bool StartingComplete = false;
        public static bool IsDispChangePrinterWaitDialog = false;
        // End

        public static string ErrAttn10042XMLFile = string.Empty;

        public static bool ErrAttnSubFolderNotExistDispFlg = false;

        #region ORDART_OPTION オプションコード確認

        public static bool IsOption_PaperLengthLimit12 = false;

        #endregion
    }
}
