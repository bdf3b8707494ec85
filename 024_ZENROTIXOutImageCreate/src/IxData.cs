using System.Runtime.InteropServices;

namespace ZENROTIX.OutImageCreate
{
    /// <summary>
    /// APS磁気データ(IX)の読み出し (GFunction.dll)
    /// </summary>
    public static class IxData
    {
        [DllImport("GFunction.dll", EntryPoint = "GetIxDataInfo")]
        private static extern bool GetIxDataInfo(string MagDataPath, int KomaNo, ref T_IXDATAINFO ixInfo);

        /// <summary>
        /// 磁気ファイル fid のコマ KomaNo の情報を取得する
        /// </summary>
        public static bool GetIxDataInfoIf(string fid, int KomaNo, ref T_IXDATAINFO ixInfo)
        {
            return GetIxDataInfo(fid, KomaNo, ref ixInfo);
        }
    }
}
