/*
 * Passes an image-edit request to the external ImgEditProc.exe. It writes the input path, output
 * path, string-info path and X/Y sizes into a temporary INI file under the Request section. It
 * then starts the program from the application's startup folder with that INI path as its argument
 * and waits for it to end. An exit code of 0 means success; any other code, or any exception,
 * gives a false result and a log entry.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ZENROTIX.WIN32API;
using ZENROTIX.COMMON;
using ZENROTIX.Controller.Common;
using System.Diagnostics;

namespace ZENROTIX.OutImageCreate
{
    public class ImgEditProcIf
    {
        // EXE名
        private const string m_IMGEDITPROC_NAME = "ImgEditProc.exe";

        // セクション名
        private const string m_SEC_REQUEST = "Request";

        // キー名
        private const string m_KEY_INBMPPATH = "InBmpPath";
        private const string m_KEY_OUTBMPPATH = "OutBmpPath";
        private const string m_KEY_STRINFPATH = "StrFilePath";
        private const string m_KEY_IN_X_SIZE = "InXSize";
        private const string m_KEY_IN_Y_SIZE = "InYSize";

        // エラーコード
        private enum E_IMGADDSTR
        {
            ERR_SUCCESS = 0,	//正常終了
            ERR_DLL_LOAD_NG,			//ライブラリのロード失敗
            ERR_API_ENT_NG,			//関数が見つからない
            ERR_FILE_OPEN_NG,			//ファイルオープンNG
            ERR_MEM_ALLOC_NG,			//メモリ確保失敗
            ERR_EDIT_DLL_NG,			//文字列作成失敗
            ERR_BAD_PARAM				//パラメータ不正
        }

        public ImgEditProcIf()
        {
        }

        public bool AddStringDataBMP(string InBmpPath, string OutBmpPath, string StrInfPath, Int32 InXSize, Int32 InYSize)
        {
            bool ret = true;
            // iniPath を取得
            string iniPath = Collect.CreateTmpFilePath(".ini");
            string request = m_SEC_REQUEST;

            try
            {
                // ファイル情報を書き込み
                CTalmevexWin32API.WritePrivateProfileString(request, m_KEY_INBMPPATH, InBmpPath, iniPath);
                CTalmevexWin32API.WritePrivateProfileString(request, m_KEY_OUTBMPPATH, OutBmpPath, iniPath);
                CTalmevexWin32API.WritePrivateProfileString(request, m_KEY_STRINFPATH, StrInfPath, iniPath);

                // サイズ情報を書き込み
                CTalmevexWin32API.WritePrivateProfileString(request, m_KEY_IN_X_SIZE, InXSize.ToString(), iniPath);
                CTalmevexWin32API.WritePrivateProfileString(request, m_KEY_IN_Y_SIZE, InYSize.ToString(), iniPath);

                // ImgEditProcを起動
                string cmd = Application.StartupPath + "\\" + m_IMGEDITPROC_NAME;
                Process p = new Process();
                p.StartInfo.FileName = cmd;
                p.StartInfo.Arguments = iniPath;
                // WaitForExit then blocks this thread with no timeout; the INI is deleted and
                // ExitCode read only after the child has ended, which ExitCode requires.
                p.Start();

                // 処理終了まで待つ
                p.WaitForExit();

                // iniファイル削除
                File.Delete(iniPath);

                // 処理結果
                if (p.ExitCode != (int)E_IMGADDSTR.ERR_SUCCESS)
                {
                    // On a nonzero exit code, the code is logged together with the paths and sizes
                    // of the request.
                    ret = false;
                    CCommonLog.outimageCreateLog.LogToMemory((int)LOG_LEVEL.LOG_INFO,
                        string.Format("ImageEditProcess Failured - AddStringData ErrorCode={0}, InBmpPath={1}, OutBmpPath={2}, StrInfPath={3}, InXSize={4}, InYSize{5}",
                            p.ExitCode, InBmpPath, OutBmpPath, StrInfPath, InXSize, InYSize));
                }
            }
            catch (Exception ex)
            {
                // Exceptions, for example when the executable cannot be started, are logged and
                // turned into false instead of reaching the caller.
                ret = false;
                CCommonLog.outimageCreateLog.LogToMemory((int)LOG_LEVEL.LOG_INFO,
                    string.Format("AddStringDataBMP Exception! ErrorMes:{0} : {1}", ex.Message, ex.GetType().ToString()));
            }

            return ret;
        }
    }
}
