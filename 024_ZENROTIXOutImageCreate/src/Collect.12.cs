/*
 * Declares plain value structs inside the partial class Collect for image sizing, trimming,
 * rotation, paper output and test printing, with no behaviour of their own. Many carry MarshalAs
 * attributes, so their field order and attributes fix the layout whenever they are marshalled.
 * Each fixed-size array field is null in a default-constructed struct, so callers must assign a
 * four-element array before marshalling. Nested structs are laid out inline, so the same rule
 * reaches into their members.
 */
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace ZENROTIX.OutImageCreate
{
    public static partial class Collect
    {
        public struct T_SIZE
        {
            public int	Width;
            public int	Height;
        }

        public struct tagT_MAP_INFO
        {
            public int OrgW;
            public int OrgH;
            public int RealW;
            public int RealH;
            public int Angle;
        }

        public struct tagT_MAPSPCORR_ARG
        {
            public string IcsXml;	// ICS-BODYのXML文字列 Maximumサイズが決まってないので　IcsBodyAは使用不可
            public tagT_MAP_INFO mapInfo;		// メーカーやレーベル等の情報
        }

        public struct tagT_IMGFLTINF
        {
            public int		SrcSizeWid;
            public int		SrcSizeHei;
            /// <summary>
            /// ByValArray with SizeConst 4 makes the marshaller lay out four ints inline instead of
            /// a reference, so assign new int[4] here and in the other rectangle fields before
            /// passing the struct.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] TrmRect;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] TrmRect2;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] TrmRect3;

            public int		OutWid;
            public int		OutHei;
            /// <summary>
            /// Deg is a double, unlike the int angle fields in the other structs, so fractional
            /// degrees can be carried here.
            /// </summary>
            public double		Deg;
            public int		LRTurn;
            public int		UDTurn;
        }

        public struct T_PACK_AREAINFO
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] Position;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] Offset;
            public int	Angle;
        }

        public struct T_SP_ADJUEST
        {
            public int	Degree;
            public int	ZoomSize;
            public int	RedEyeCnt;
            public int	AutoRedEyeCnt;    //LimitデータサイズのAutoRedEyeCnt
            /// <summary>
            /// Under default struct marshalling, each bool here becomes a four-byte Win32 BOOL, not
            /// a single byte, which the receiving layout has to match.
            /// </summary>
            public bool		SsuMrg;
            public bool		SsuAbr;
            public bool		SsuDst;
            public bool		SsuTpz;
            public int	Resol;
        }

        public struct T_PAPOUTINFO
        {
            public int		Paper_W;
            public int		Virtual_W;
            public int		Paper_H;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] SpillOver;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] WBHaba;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] WBHabaHosei;
            public int		Resolution;
        }

        public struct T_TEST_PRINT_INF
        {
            public int	PatternNum;
            public int	Feed;
            public int	Offset;
        }
        /// <summary>
        /// Sequential layout keeps the bytes in blue, green, red, reserve order, the same order as
        /// the Windows RGBQUAD palette entry.
        /// </summary>
        public struct T_RGBQUAD
        {
            public byte	    blue;
            public byte	    green;
            public byte	    red;
            public byte		reserve;
        }

        public struct T_OUTFITTING_INFO
        {
            public int	InW;
            public int	InH;
            public int	OutW;
            public int	OutH;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] SpilOverPix;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] WBHanbaPix;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] WBHanbaHoseiPix;
            public int	SizeRate;
            public int	RotAngle;
            public int	PaperFit;
            public int	LRTriming;
            public int	UDTriming;
            /// <summary>
            /// LPStr marshals this string as a pointer to a null-terminated ANSI string, so only
            /// the pointer sits inside the struct layout.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string SpAdjFileName;
            public int	ValidSizeW;
            public int	ValidSizeH;
            public double	TrimOffsetW;
            public double	TrimOffsetH;
            public int  InputRotAngle;
            public int  OutputResolution;   // 引数で渡されてくる可能性もある
            public int  LimitFeedFlg;   // RA変更ロール用Flg
        }

        // for Rounder -->
        /// <summary>
        /// Nesting embeds both structs inline, so each of their fixed arrays must also be filled
        /// before marshalling.
        /// </summary>
        public struct T_ROUNDLIMIT_ARG
        {
            /// <summary>
            /// Field order fixes the inline layout: all of the paper output info, including its
            /// three four-int arrays, comes before the limit info.
            /// </summary>
            public T_PAPOUTINFO        PaperOutInfo;
            public T_LIMITSIZE_INFO    LimitInfo;
        }
        // <-- for Rounder
    }  // end of class Collect
}  // end of namespace ZENROTIX.OutImageCreate
