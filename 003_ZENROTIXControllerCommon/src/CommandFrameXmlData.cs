/*
 * Plain data holder for one frame of a command: order and piece identity, judge mode, media and
 * film kind, EZLab in and out flags, output image settings, and the source file path and size.
 */
using System;

namespace ZENROTIX.Controller.Common
{
    public class commandFrameXmlData
    {
        /// <summary>
        /// Input_Media_FilmAttribute values (SrcIDAnalyze: 1 colour negative, 2 colour positive, 3
        /// black-and-white negative); the kinds with no attribute value of their own follow 6.
        /// </summary>
        public enum eMediaType : uint
        {
            OriginalType = 0,
            APSNegativeFilm = 1,
            PositiveFilm = 2,
            BWNegativeFilm = 3,
            DPNegativeFilm = 7,
            BWDPNegativeFilm = 8,
        }

        /// <summary>DigicameRawFile flag (ON as eOnOff.ON).</summary>
        public enum ImageRawData : uint
        {
            RAW = 1,
        }

        /// <summary>
        /// Fields this constructor does not set keep their type defaults: Order_ID, Order_No_Disp,
        /// newFolderPath and commandFrameXmlPath stay null, and numeric fields such as CHSID,
        /// Piece_ID and Frame_No stay 0.
        /// </summary>
        public commandFrameXmlData()
        {
            IsEditImageLoad = 0;
            IsEZLabIn = 0;
            IsEZLabOut = 0;
            ImageFormat = String.Empty;
            ImageQuality = 95;
            EZLabInXMLFilePath = String.Empty;
            // Set explicitly, so a frame whose film kind is never assigned is treated as FILM_135.
            Film134240 = eAcquireItemFilmKind.FILM_135;
            FileSize = 0;
            IsNoneImage = false;
        }
        public string Order_ID;
        public string Order_No_Disp;
        public uint Piece_ID;
        public uint Frame_No;
        public uint Frame_Amount;
        public eAcquireItemJudgeMode JudgeMode;
        public string newFolderPath;
        public eAcquireItemMedia mediaType;
        public eAcquireItemFilmKind Film134240; // フィルム種別
        public uint IsEZLabIn;
        public uint IsEZLabOut;
        public string ImageFormat;
        public uint ImageQuality; // デフォルトで 95%
        public string EZLabInXMLFilePath;

        public uint IsEditImageLoad;

        public uint CHSID;

        public string commandFrameXmlPath;
        public long FileSize;

        public bool IsNoneImage;
    }
}
