using System;
using System.Drawing;
using System.Runtime.InteropServices;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate
{
    /// <summary>
    /// SP補正式(部分補正の座標)を、PJP座標系の大きさから元画像の大きさ・回転へ写す (MapSpCorrParam.dll)
    /// </summary>
    public class MapSpCorrParam
    {
        [DllImport("MapSpCorrParam.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr StartMapSPCorrParam(int LogOut, string LogPath);
        [DllImport("MapSpCorrParam.dll")]
        private static extern EMapResult MapSPCorrParam(IntPtr hdl, ref tagT_MAPSPCORR_ARG MapSpcorrArg);
        [DllImport("MapSpCorrParam.dll")]
        private static extern void EndMapSPCorrParam(IntPtr hdl);

        /// <summary>
        /// iccs の補正座標を写し替える
        /// </summary>
        /// <param name="iccs">ICCS(結果で置き換える)</param>
        /// <param name="Angle">スキャン画像からの出力回転角度</param>
        /// <param name="OrgSize">補正座標の基準(PJP座標)の大きさ</param>
        /// <param name="RealSize">元画像(フルスキャン)の大きさ</param>
        /// <returns>成功したか</returns>
        public bool MapSPCorrExe(ref ICCS iccs, int Angle, Size OrgSize, Size RealSize)
        {
            IntPtr hdl = StartMapSPCorrParam(0, string.Empty);
            if (hdl == IntPtr.Zero)
            {
                CCommonLog.outimageCreateLog.LogToMemory(0, "MapSPCorrExe() StartMapSPCorrParam failed");
                return false;
            }
            try
            {
                byte[] xml;
                XmlAccess.XMLStruct2Mem<ICCS>(iccs, out xml);
                tagT_MAPSPCORR_ARG arg = new tagT_MAPSPCORR_ARG();
                arg.IcsXml = XmlAccess.XMLMem2String(xml);
                arg.mapInfo.OrgW = OrgSize.Width;
                arg.mapInfo.OrgH = OrgSize.Height;
                arg.mapInfo.RealW = RealSize.Width;
                arg.mapInfo.RealH = RealSize.Height;
                arg.mapInfo.Angle = Angle;
                string sent = arg.IcsXml;

                EMapResult res = MapSPCorrParam(hdl, ref arg);
                if (res != EMapResult.eSuccess)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(0, string.Format("MapSPCorrExe() MapSPCorrParam result : {0}", res));
                    return false;
                }
                // 写し替えたICCSが返ってきた場合はそれを使う
                if (!string.IsNullOrEmpty(arg.IcsXml) && arg.IcsXml != sent)
                {
                    ICCS mapped;
                    if (XmlAccess.XMLMem2Struct<ICCS>(XmlAccess.XMLString2Mem(arg.IcsXml), out mapped))
                    {
                        iccs = mapped;
                    }
                }
                return true;
            }
            finally
            {
                EndMapSPCorrParam(hdl);
            }
        }
    }
}
