/*
 * Wraps a native image-correction library behind a managed class whose calls return the library's
 * FWW_ERROR codes rather than throwing. The constructor preloads a fixed list of helper DLLs from
 * a relative directory, and Dispose terminates the native session and frees those DLLs. Callers
 * run Initialize first to obtain the native handle that every later call passes through m_hHandle.
 * They then run GetCorrectRequestRange, GetImage or GetImageOnMemory, each of which copies a
 * managed FWW_REQUEST into the native _FWW_REQUEST layout before the call.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace FWWrapper
{
    public class CFWWrapperCtrl : IDisposable
    {
        /// <summary>
        /// Managed form of a correction request. SamplingSize and OutSize are not set by the
        /// constructor, so they stay at Size.Empty (0 by 0) unless the caller assigns them.
        /// </summary>
        public class FWW_REQUEST
        {
            private FilterType m_filterType; // フィルタリングタイプ
            private InputColorSpace m_inputColorSpace; // 入力画像の色空間
            private APFMode m_ApfMode; // APF（自動画質ファイン化）処理の保護モード
            private int m_iApfModeLevel; // APF（自動画質ファイン化）処理の保護レベル(1弱〜10強)
            private ColorSpace m_mediaColorSpace; // 出力予定媒体の色空間
            private Size m_samplingSize; // 分析時のサンプリングサイズ
            private Size m_outSize; // 出力画像サイズ

            public FilterType filterType
            {
                get { return m_filterType; }
                set { m_filterType = value; }
            }
            public InputColorSpace inputColorSpace
            {
                get { return m_inputColorSpace; }
                set { m_inputColorSpace = value; }
            }
            public APFMode apfMode
            {
                get { return m_ApfMode; }
                set { m_ApfMode = value; }
            }
            public int apfModeLevel
            {
                get { return m_iApfModeLevel; }
                set
                {
                    // The accepted range is 1 to 10 inclusive; for example, 0 or 11 throws, and
                    // the previous level is kept.
                    if (value < 1 || 10 < value) { throw new ArgumentOutOfRangeException(); }
                    m_iApfModeLevel = value;
                }
            }
            public ColorSpace mediaColorSpace
            {
                get { return m_mediaColorSpace; }
                set { m_mediaColorSpace = value; }
            }
            public Size SamplingSize
            {
                get { return m_samplingSize; }
                set { m_samplingSize = value; }
            }
            public Size OutSize
            {
                get { return m_outSize; }
                set { m_outSize = value; }
            }

            /// <summary>
            /// Defaults are APF correction, sRGB input, normal mode, level 5 and an ERGB output
            /// medium.
            /// </summary>
            public FWW_REQUEST()
            {
                filterType = FilterType.FWW_CORRECTION_APF;
                inputColorSpace = InputColorSpace.FWW_INPUT_COLOR_SPACE_sRGB;
                apfMode = APFMode.FWW_APF_MODE_NORMAL;
                apfModeLevel = 5;
                mediaColorSpace = ColorSpace.FWW_COLORSPACE_ERGB;
            }
        }

        public enum ImageFormat : int {
            FWW_IMG_FORMAT_RGB = 0,	/* RGBフォーマット */
            FWW_IMG_FORMAT_YCC = 1,	/* YCCフォーマット */
            FWW_IMG_FORMAT_BGR = 2,
            FWW_IMG_FORMAT_XRGB = 3,   /* xRGBフォーマット */
        }
        /// <summary>
        /// Success is 0, and the other codes are offsets from FWW_RTC_BASE; for example,
        /// FWW_RTC_FILTER_UNNECESSARY is 20000 + 4000 = 24000. The wrapper methods return
        /// FWW_RTC_ERROR_INTERNAL_ANY when a managed exception is caught.
        /// </summary>
        public enum FWW_ERROR
        {
            FWW_RTC_BASE				=	20000,
            FWW_RTC_SUCCESS				=	0,	// • 成功
            FWW_RTC_FILTER_UNNECESSARY	=	(FWW_RTC_BASE + 4000),	// • フィルタ不要
            FWW_RTC_CANCELED			=	(FWW_RTC_BASE + 4001),	// • キャンセル
            FWW_RTC_ERROR_MEMORY_BAD_ALLOC		=	(FWW_RTC_BASE + 5000),	// • メモリ不足
            FWW_RTC_ERROR_INTERNAL_ANY			=	(FWW_RTC_BASE + 5500),	// • 内部エラー
            FWW_RTC_DLL_LOAD_ERROR				=	(FWW_RTC_BASE + 5600),	// 　 ※ DLLが見つからない、または必要なDLLが足りない時
            FWW_RTC_FILE_ACCESS_ERROR			=	(FWW_RTC_BASE + 5601),	// 　 ※ ファイルパスが正しくない等、ファイルアクセス失敗
            FWW_RTC_IMAGE_SIZE_ERROR			=	(FWW_RTC_BASE + 5602),	// • 画像サイズ取得失敗または、サポート対象外の画像サイズ
            FWW_RTC_FUNC_SEQUENCE_ERROR			=	(FWW_RTC_BASE + 5603),	// • 関数の実行手順間違い (auto_color-init(),GetCorrectRequest()をお使いください)
            FWW_RTC_PARAM_ERROR					=	(FWW_RTC_BASE + 5604),	// • 関数の引数のエラー
            FWW_RTC_DRIVER_ERROR				=	(FWW_RTC_BASE + 5605),	// • ドライバから正常な応答がない
            FWW_RTC_LOADLIB_ERROR				=	(FWW_RTC_BASE + 5606),	// • DLLロード時の関数エラー
            FWW_RTC_RES_PARAM_ERROR             =   (FWW_RTC_BASE + 5607),  //•レスポンスファイルパラメータエラー
            FWW_RTC_PET03_ERROR	=	(FWW_RTC_BASE + 5608),	// • ドライバPET03がインストールされてない
            FWW_RTC_GET_NO_LINE_ERROR 				=	(FWW_RTC_BASE + 5609),	/* 補正結果のデータ１ラインでさえ取得できなかった */
            FWW_RTC_FILTER_TYPE_ERROR			=	(FWW_RTC_BASE + 5610),	/* FilterType が不正である　*/
        };

        /// <summary>
        /// Native request layout passed by ref to the library, so the field order must match the
        /// native side. The wrapper methods never set bIsDisableSamplingCache, pfnCallback or
        /// pContext, so these go across as false, null and zero.
        /// </summary>
        struct _FWW_REQUEST
        {
            public FilterType lFilterType;
            public InputColorSpace lInputColorSpace;
            public APFMode lApfMode;
            public int lApfModeLevel;
            public ColorSpace lMediaColorSpace;

            /// <summary>
            /// Set only by GetImage, which points it at an unmanaged copy of the source path for
            /// the duration of the call.
            /// </summary>
            public IntPtr pSourceImagePath;

            public int lSamplingWidth;
            public int lSamplingHeight;

            public int lOutWidth;
            public int lOutHeight;

            public bool bIsDisableSamplingCache;

            public FWW_CALLBACK pfnCallback;
            public IntPtr pContext;
        }

        public enum InputColorSpace
        {
            FWW_INPUT_COLOR_SPACE_DEFAULT = 0,  // • デフォルト( FWW_INPUT_COLOR_SPACE_Adobe と同等 )
            FWW_INPUT_COLOR_SPACE_Adobe = 1,  // • Adobe 色空間
            FWW_INPUT_COLOR_SPACE_sRGB = 2,  // • sRGB 色空間
            FWW_INPUT_COLOR_SPACE_NTSC = 3,  // • NTSC 色空間
            FWW_INPUT_COLOR_SPACE_APPLE = 4,  // • APPLE Wide Gamut 色空間
        };

        public enum APFMode
        {
            FWW_APF_MODE_NORMAL = 0,			/* APF モード：通常	*/
            FWW_APF_MODE_PORTRAIT = 1,			/* APF モード：人物	*/
            FWW_APF_MODE_LANDSCAPE = 2,			/* APF モード：風景	*/
            FWW_APF_MODE_FILMPHOTO = 3,		/* APF モード：フィルム写真 */
            FWW_APF_MODE_NIGHTVIEW = 4,		/* APF モード：夜景	*/
        };

        public enum FilterType
        {
            FWW_CORRECTION_NONE = 0,
            FWW_CORRECTION_APF = 1,	    /* APFのみ */
            FWW_CORRECTION_PIM = 2,	    /* PIMのみ */
            FWW_CORRECTION_EXIF = 3,	/* Exif情報によるもの */
            FWW_CORRECTION_PIM_EXIF = 4,	/* PIM と Exif によるもの */
            FWW_CORRECTION_OPTIONAL = 5,	/* ユーザー保存イメージによるもの */
        };

        public enum ColorSpace
        {
            FWW_COLORSPACE_SRGB = 0,		/* 写真用の色空間	*/
            FWW_COLORSPACE_ERGB = 1,		/* プリンタ用の色空間	*/
            FWW_COLORSPACE_ARGB = 2,		/* プリンタ用の色空間	*/
        };

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct FWW_IMAGEBUFFER
        {
            public IntPtr pImageBuffer;	// 画像データの格納されたバッファへのポインタ
	        public int lWidth;		// 画像の幅
	        public int lHeight;		// 画像の高さ
	        public int lBytePerLine;	// 画像の一行サイズ
	        /// <summary>
	        /// Holds an ImageFormat value as a plain int.
	        /// </summary>
	        public int lFormat;		// 画像のRGB,YCC指定
        }

        /// <summary>
        /// Signature of the progress callback that _FWW_REQUEST can carry. No wrapper method
        /// assigns one.
        /// </summary>
        public delegate int FWW_CALLBACK(IntPtr pContext, int nProcessed, int nLines);

        /// <summary>
        /// Wraps a path in a fixed inline buffer of 520 elements so that the native side receives a
        /// fixed-size block rather than a pointer.
        /// </summary>
        private struct FWW_FILE_PATH
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 520)]
            public string file_path;
        }

        private struct FWW_REQUESTRANGE
        {
            /// <summary>
            /// Filled by the native range query and returned to the caller unchanged as a uint.
            /// </summary>
            public uint lFilterTypeRange;
        }

        #region dll Windows API
        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string lpFileName);
        [DllImport("kernel32.dll")]
        private static extern uint FreeLibrary(IntPtr hModule);
        #endregion

        #region dll Funcs
        /// <summary>
        /// Every native entry point binds to the same relative path built from m_strDllDir, so it
        /// resolves only when the library exists at that location.
        /// </summary>
        [DllImport(m_strDllPath)]
        private static extern FWW_ERROR FWW_Initialize(out IntPtr out_Handle);
        [DllImport(m_strDllPath)]
        private static extern FWW_ERROR FWW_Terminate(IntPtr in_Handle);
        [DllImport(m_strDllPath)]
        private static extern FWW_ERROR FWW_GetCorrectRequestRange(IntPtr in_Handle, ref FWW_FILE_PATH in_SourceImagePath, out FWW_REQUESTRANGE out_RequestRange);
        [DllImport(m_strDllPath)]
        private static extern FWW_ERROR FWW_GetImage(IntPtr in_Handle, ref FWW_FILE_PATH in_SourceImagePath, ref FWW_FILE_PATH in_TargetImagePath, ref _FWW_REQUEST in_Request);
        [DllImport(m_strDllPath)]
        private static extern FWW_ERROR FWW_GetImageOnMemory(IntPtr in_Handle,
                                                                ref FWW_IMAGEBUFFER in_SourceImage,
                                                                ref FWW_IMAGEBUFFER out_TargetImage,
                                                                ref _FWW_REQUEST in_Request);
        #endregion

        private const String m_strDllDir = @"..\..\..\Common\EP_PIM\";
        private const String m_strDllPath = m_strDllDir + @"FWWrap.dll";
        /// <summary>
        /// Helper libraries loaded by the constructor from m_strDllDir before any native function
        /// is called.
        /// </summary>
        private static readonly string[] m_strSubDlls = new string[]
            { 
                "EPWrap08.dll",
                "EPCOLOR2008.DLL",
                "PlugInBMPc.dll",
                "PlugInJpeg.dll",
                "PlugInPNG.dll",
                "PlugInTGA.dll",
                "PlugInTiff.v3.7.0.dll",
                "UtilImage.dll"
            };
        /// <summary>
        /// Holds one handle per entry in m_strSubDlls, in the same order. Dispose passes each of
        /// them to FreeLibrary.
        /// </summary>
        private IntPtr[] m_hSubDllHandles;
        private bool m_bDisposed;
        /// <summary>
        /// Native session handle. It is zero before Initialize and after a successful Terminate.
        /// </summary>
        private IntPtr m_hHandle;

        public CFWWrapperCtrl()
        {
            m_hSubDllHandles = new IntPtr[m_strSubDlls.Length];
            int iIndex = 0;
            foreach (string strSub in m_strSubDlls)
            {
                // Each handle is stored without being checked, and the index follows the array
                // order.
                m_hSubDllHandles[iIndex++] = LoadLibrary(m_strDllDir + strSub);
            }
        }

        ~CFWWrapperCtrl()
        {
            Dispose(false);
        }

        public void  Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both the Dispose and finalizer paths do the same work, since bDisposing is not
        /// consulted. m_bDisposed makes a second call do nothing.
        /// </summary>
        private void Dispose(bool bDisposing)
        {
            if (!m_bDisposed)
            {
                // The session is terminated before the helper DLLs are freed.
                Terminate();

                foreach (IntPtr hSubHandle in m_hSubDllHandles)
                {
                    FreeLibrary(hSubHandle);
                }
            }
            m_bDisposed = true;
        }

        public FWW_ERROR Initialize()
        {
            try
            {
                // A live handle from an earlier Initialize is terminated first. If that fails, its
                // error is returned, and the old handle is kept without a new session being
                // opened.
                if (m_hHandle != IntPtr.Zero)
                {
                    FWW_ERROR lError = Terminate();
                    if (lError != FWW_ERROR.FWW_RTC_SUCCESS)
                    {
                        return lError;
                    }
                }

                // The native call writes the new handle straight into m_hHandle.
                return FWW_Initialize(out m_hHandle);
            }
            catch
            {
                return FWW_ERROR.FWW_RTC_ERROR_INTERNAL_ANY;
            }
        }

        public FWW_ERROR Terminate()
        {
            try
            {
                // The current handle is passed even when it is zero.
                FWW_ERROR lError = FWW_Terminate(m_hHandle);

                if (lError == FWW_ERROR.FWW_RTC_SUCCESS)
                {
                    // The handle is cleared only on success, so a failed termination leaves it in
                    // place for Dispose or a later retry.
                    m_hHandle = IntPtr.Zero;
                }
                return lError;
            }
            catch
            {
                return FWW_ERROR.FWW_RTC_ERROR_INTERNAL_ANY;
            }
        }

        public FWW_ERROR GetCorrectRequestRange(String strSourceImagePath, out uint uiRequestRange)
        {
            // Set before the try so that the out value is defined as 0 when an exception is
            // caught.
            uiRequestRange = 0;
            try
            {
                FWW_FILE_PATH struSourceFilePath = new FWW_FILE_PATH();
                struSourceFilePath.file_path = strSourceImagePath;

                FWW_REQUESTRANGE stuRequestRange = new FWW_REQUESTRANGE();
                FWW_ERROR  lError = FWW_GetCorrectRequestRange(m_hHandle, ref struSourceFilePath, out stuRequestRange);
                // The range is copied out whatever error code comes back.
                uiRequestRange = stuRequestRange.lFilterTypeRange;
                return lError;
            }
            catch
            {
                return FWW_ERROR.FWW_RTC_ERROR_INTERNAL_ANY;
            }
        }

        public FWW_ERROR GetImage(String strSourceImagePath, String strTargetImagePath, FWW_REQUEST in_Request)
        {
            // Stays FWW_RTC_ERROR_INTERNAL_ANY only when the native call is never reached. There
            // is no catch block here, so exceptions propagate to the caller after the finally
            // block runs.
            FWW_ERROR lError = FWW_ERROR.FWW_RTC_ERROR_INTERNAL_ANY;

            _FWW_REQUEST stuInRequest = new _FWW_REQUEST();
            try
            {
                FWW_FILE_PATH struSourceFilePath = new FWW_FILE_PATH();
                struSourceFilePath.file_path = strSourceImagePath;
                FWW_FILE_PATH struTargetFilePath = new FWW_FILE_PATH();
                struTargetFilePath.file_path = strTargetImagePath;

                stuInRequest.lFilterType = in_Request.filterType;
                stuInRequest.lInputColorSpace = in_Request.inputColorSpace;
                stuInRequest.lApfMode = in_Request.apfMode;
                stuInRequest.lApfModeLevel = in_Request.apfModeLevel;
                stuInRequest.lMediaColorSpace = in_Request.mediaColorSpace;
                stuInRequest.lSamplingWidth = in_Request.SamplingSize.Width;
                stuInRequest.lSamplingHeight = in_Request.SamplingSize.Height;
                stuInRequest.lOutWidth = in_Request.OutSize.Width;
                stuInRequest.lOutHeight = in_Request.OutSize.Height;

                // The source path goes to the library twice: as a ref structure argument and as an
                // unmanaged copy referenced from the request.
                stuInRequest.pSourceImagePath = Marshal.AllocHGlobal(Marshal.SizeOf(struSourceFilePath));
                Marshal.StructureToPtr(struSourceFilePath, stuInRequest.pSourceImagePath, true);

                lError = FWW_GetImage(m_hHandle, ref struSourceFilePath, ref struTargetFilePath, ref stuInRequest);

            }
            finally
            {
                // The unmanaged copy lives only for the native call. FreeHGlobal does nothing on
                // IntPtr.Zero, so this is harmless if an exception came before the allocation.
                Marshal.FreeHGlobal(stuInRequest.pSourceImagePath);
                stuInRequest.pSourceImagePath = IntPtr.Zero;
            }
            return lError;
        }

        // 補正、分析処理を行う（画像データバッファ版）
        public FWW_ERROR GetImageOnMemory(ref FWW_IMAGEBUFFER in_SourceImage,
                                            ref FWW_IMAGEBUFFER out_TargetImage,
                                            FWW_REQUEST in_Request)
        {
            // Builds the same native request as GetImage but leaves pSourceImagePath at zero. This
            // method has no try block, so exceptions reach the caller instead of becoming an
            // FWW_ERROR.
            _FWW_REQUEST stuInRequest = new _FWW_REQUEST();
            stuInRequest.lFilterType = in_Request.filterType;
            stuInRequest.lInputColorSpace = in_Request.inputColorSpace;
            stuInRequest.lApfMode = in_Request.apfMode;
            stuInRequest.lApfModeLevel = in_Request.apfModeLevel;
            stuInRequest.lMediaColorSpace = in_Request.mediaColorSpace;
            stuInRequest.lSamplingWidth = in_Request.SamplingSize.Width;
            stuInRequest.lSamplingHeight = in_Request.SamplingSize.Height;
            stuInRequest.lOutWidth = in_Request.OutSize.Width;
            stuInRequest.lOutHeight = in_Request.OutSize.Height;

            // Both buffers are passed by ref, so the native side can update out_TargetImage, and
            // those changes are returned to the caller.
            return FWW_GetImageOnMemory(m_hHandle, ref in_SourceImage, ref out_TargetImage, ref stuInRequest);
        }
    }
}
