/*
 * Describe one media output order as XML. MediaOutOrder holds order-level values plus lists for
 * images, copy, price, label and totals; each MediaOutImage_Info holds per-image paths, sizes,
 * dates and options. The order builders fill these objects, and CopyReq2Pub serializes the root to
 * the command file that renveRex_Copy reads. XmlElement on a list writes each item as a repeated
 * element without a wrapper, and constructors create most lists empty so builders can call Add
 * directly. CPickingOutMediaOutOrder adds the destination settings used when frames are moved to a
 * folder instead of being written by the DLL.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutDeviceIf
{
    public partial class OutDeviceRenveRex : OutDeviceIf
    {
        #region メディア出力情報XML

        // メディア出力オーダー情報
        [XmlRoot("MediaOutInfo")]
        public class MediaOutOrder
        {
            /// <summary>
            /// Eight-digit display number set by EndJobFunc, for example "00001234". RetrieveImages
            /// uses it in generated file names.
            /// </summary>
            public string OrderNo;
            /// <summary>
            /// MarshalAs affects only interop marshalling and has no effect on the XML written for
            /// this field. The order id, or "-" when none was given, also prefixes the command file
            /// name.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string strOrderNo;
            /// <summary>
            /// Holds the reference id when the end request carries a non-empty one.
            /// </summary>
            [XmlElement("RefID")]
            public List<string> RefID;
            /// <summary>
            /// Either "-" or three digits, " - " and three digits, as built by OutImageFunc.
            /// </summary>
            public string CID;
            public int Quality;
            public int Copies;
            /// <summary>
            /// Values set in the shown code include "ONCE" (the default), "FORCE", "INFO",
            /// "INFO_NO_IMAGE" and "DVDISO". CopyReq2Pub rewrites a saved "INFO" to "ONCE".
            /// </summary>
            public string Action;
            /// <summary>
            /// Normally the number of image entries; "DVDISO" sets it to 1.
            /// </summary>
            public int ImageNum;
            public uint DeleteImage;
            [XmlElement("MediaOutImageInfo")]
            public List<MediaOutImage_Info> MediaOutImageInfo;
            [XmlElement("MediaOutCopyInfo")]
            public List<MediaOutCopy_Info> MediaOutCopyInfo;
            /// <summary>
            /// Not created in the constructor, so it stays null and XmlSerializer writes no element
            /// for it.
            /// </summary>
            [XmlElement("MediaOutPriceInfo")]
            public List<MediaOutPrice_Info> MediaOutPriceInfo;
            [XmlElement("MediaOutLabelPrintInfo")]
            public List<MediaOutLabelPrint_Info> MediaOutLabelPrintInfo;
            [XmlElement("MediaOutOrderTotalInfo")]
            public List<MediaOutOrderTotal_Info> MediaOutOrderTotalInfo;
            [XmlElement("MediaOutImageDataSalesInfo")]
            public List<MediaOutImageDataSalesInfo> m_VMediaOutImageDataSalesInfo;

            /// <summary>
            /// The lists created here start empty; MediaOutPriceInfo is the only list left null.
            /// </summary>
            public MediaOutOrder()
            {
                MediaOutImageInfo = new List<MediaOutImage_Info>();
                MediaOutCopyInfo = new List<MediaOutCopy_Info>();
                RefID = new List<string>();
                MediaOutLabelPrintInfo = new List<MediaOutLabelPrint_Info>();
                MediaOutOrderTotalInfo = new List<MediaOutOrderTotal_Info>();
                m_VMediaOutImageDataSalesInfo = new List<MediaOutImageDataSalesInfo>();
            }
        }

        // 画像情報
        [XmlRoot("MediaOutImageInfo")]
        public class MediaOutImage_Info
        {
            public string ImagePath;
            public int ImageWidth;
            public int ImageHeight;
            public string Source;
            public string SourceName;
            /// <summary>
            /// Number text from the Rotation enum, such as "2"; null when the frame has no rotation
            /// info.
            /// </summary>
            public string Rotation;
            public string SizeType;
            public string Date;
            /// <summary>
            /// For film this is the frame code as decimal text; for media it is the original file
            /// name. EndJobFunc matches composite images against it.
            /// </summary>
            public string FrameNo;
            /// <summary>
            /// Without XmlElement, this list is written inside a NoneImage wrapper element. It
            /// holds at most one value, 1, meaning blank-background handling is needed.
            /// </summary>
            public List<int> NoneImage;
            [XmlElement("OrgImageInfo")]
            public List<OrgImage_Info> OrgImageInfo;
            [XmlElement("ThmImageInfo")]
            public List<ThmImage_Info> ThmImageInfo;
            [XmlElement("PrnImageInfo")]
            public List<PrnImage_Info> PrnImageInfo;
            [XmlElement("CustomData")]
            public List<Custom_Data> CustomData;
            [XmlElement("CVP1Info")]
            public List<CVP1_Info> CVP1Info;
            [XmlElement("CVP2Info")]
            public List<CVP2_Info> CVP2Info;
            [XmlElement("FrontPrintInfo")]
            public List<FrontPrint_Info> FrontPrintInfo;
            /// <summary>
            /// Not created in the constructor and not filled anywhere here, so it stays null and is
            /// not written.
            /// </summary>
            [XmlElement("DiskNoInfo")]
            public List<DiskNo_Info> DiskNoInfo;
            [XmlElement("DPOFInfo")]
            public List<Media_DPOF_Info> DPOFInfo;
            [XmlElement("FilmNoInfo")]
            public List<OutDeviceRenveRex.FilmNoInfo> FilmNoInfo;
            [XmlElement("CompositeImageInfo")]
            public List<CompositeImage_Info> m_VCompositeImageInfo;

            public MediaOutImage_Info()
            {
                OrgImageInfo = new List<OrgImage_Info>();
                ThmImageInfo = new List<ThmImage_Info>();
                PrnImageInfo = new List<PrnImage_Info>();
                CustomData = new List<Custom_Data>();
                CVP1Info = new List<CVP1_Info>();
                CVP2Info = new List<CVP2_Info>();
                FrontPrintInfo = new List<FrontPrint_Info>();
                DPOFInfo = new List<Media_DPOF_Info>();
                this.FilmNoInfo = new List<OutDeviceRenveRex.FilmNoInfo>();
                NoneImage = new List<int>();
                m_VCompositeImageInfo = new List<CompositeImage_Info>();
            }
        }

        // 元画像情報
        [XmlRoot("OrgImageInfo")]
        public class OrgImage_Info
        {
            public string OrgImageFileName;

            /// <summary>
            /// XmlSerializer needs a public parameterless constructor to rebuild these objects when
            /// an order file is read back.
            /// </summary>
            public OrgImage_Info()
            {
            }
        }

        // サムネイル画像情報
        [XmlRoot("ThmImageInfo")]
        public class ThmImage_Info
        {
            public string ThmImagePath;

            public ThmImage_Info()
            {
            }
        }

        // プリント画像情報
        [XmlRoot("PrnImageInfo")]
        public class PrnImage_Info
        {
            public string PrnImagePath;
            public int PrnImageWidth;
            public int PrnImageHeight;
            /// <summary>
            /// Filled from the second thumbnail path of the created print image, when it has one.
            /// </summary>
            [XmlElement("PrnThmImagePath")]
            public List<string> PrnThmImagePath;

            public PrnImage_Info()
            {
                PrnThmImagePath = new List<string>();
            }
        }

        // 合成画像情報
        [XmlRoot("CompositeImageInfo")]
        public class CompositeImage_Info
        {
            public string CompositeImagePath;
            public int CompositeImageWidth;
            /// <summary>
            /// EndJobFunc copies width and height from the image entry this composite is attached
            /// to.
            /// </summary>
            public int CompositeImageHeight;
            [XmlElement("CompositeThmImagePath")]
            public List<string> CompositeThmImagePath;

            public CompositeImage_Info()
            {
                CompositeThmImagePath = new List<string>();
            }
        }

        // カスタムデータ
        [XmlRoot("CustomData")]
        public class Custom_Data
        {
            public string CustomImageData;
            public string CustomEditData;

            public Custom_Data()
            {
            }
        }

        [XmlRoot("CVP1Info")]
        public class CVP1_Info
        {
            public string CVP1;

            public CVP1_Info()
            {
            }
        }

        [XmlRoot("CVP2Info")]
        public class CVP2_Info
        {
            public string CVP2;

            public CVP2_Info()
            {
            }
        }

        // フロントプリント情報
        [XmlRoot("FrontPrintInfo")]
        public class FrontPrint_Info
        {
            public string Front;
            public string FrontPos;

            public FrontPrint_Info()
            {
            }
        }

        // ディスク番号情報
        public class DiskNo_Info
        {
            /// <summary>
            /// Has no XmlRoot; as a list item it is written under the DiskNoInfo element name of
            /// its owner.
            /// </summary>
            public int DiskNo;

            public DiskNo_Info()
            {
            }
        }

        // DPOF情報
        [XmlRoot("DPOFInfo")]
        public class Media_DPOF_Info
        {
            /// <summary>
            /// SetDPOFInfo adds at most one string to each list; film input fills only the date
            /// list.
            /// </summary>
            [XmlElement("DPOFInfo_DTM")]
            public List<string> DPOFInfo_DTM;
            [XmlElement("DPOFInfo_FID")]
            public List<string> DPOFInfo_FID;
            [XmlElement("DPOFInfo_CMT")]
            public List<string> DPOFInfo_CMT;

            public Media_DPOF_Info()
            {
                DPOFInfo_DTM = new List<string>();
                DPOFInfo_FID = new List<string>();
                DPOFInfo_CMT = new List<string>();
            }
        }

        // フィルム番号情報
        [XmlRoot("FilmNoInfo")]
        public class FilmNoInfo
        {
            /// <summary>
            /// Set from the input piece id for every image entry.
            /// </summary>
            [XmlElement("FilmNo")]
            public uint FilmNo;

            public FilmNoInfo()
            {
            }
        }

        // コピー情報
        [XmlRoot("MediaOutCopyInfo")]
        public class MediaOutCopy_Info
        {
            public string InputFolder;
            public string ContainFolder;

            public MediaOutCopy_Info()
            {
            }
        }

        // 価格情報
        [XmlRoot("MediaOutPriceInfo")]
        public class MediaOutPrice_Info
        {
            /// <summary>
            /// Price-related counts and lists. The constructor creates none of the lists, so any
            /// left null are not written.
            /// </summary>
            public string Name;
            public string Media;
            public string MediaType;
            public int DivDiskNum;
            public int OutDiskNum;
            public int TotalImageNum;
            [XmlElement("BasePrice")]
            public List<Base_Price> BasePrice;
            [XmlElement("MediaPrice")]
            public List<Media_Price> MediaPrice;
            [XmlElement("ImagePrice")]
            public List<Image_Price> ImagePrice;
            [XmlElement("PcPrice")]
            public List<Pc_Price> PcPrice;
            [XmlElement("VideoPrice")]
            public List<Video_Price> VideoPrice;
            [XmlElement("VideoPlayTime")]
            public List<VideoPlay_Time> VideoPlayTime;

            public MediaOutPrice_Info()
            {
            }
        }

        [XmlRoot("BasePrice")]
        public class Base_Price
        {
            public int Price1;
            public int Price2;

            public Base_Price()
            {
            }
        }

        [XmlRoot("MediaPrice")]
        public class Media_Price
        {
            public int Price1;
            public int Price2;

            public Media_Price()
            {
            }
        }

        [XmlRoot("ImagePrice")]
        public class Image_Price
        {
            public int Price1;
            public int Price2;

            public Image_Price()
            {
            }
        }

        [XmlRoot("PcPrice")]
        public class Pc_Price
        {
            public int Price1;
            public int Price2;

            public Pc_Price()
            {
            }
        }

        [XmlRoot("VideoPrice")]
        public class Video_Price
        {
            public int Price1;
            public int Price2;

            public Video_Price()
            {
            }
        }

        [XmlRoot("VideoPlayTime")]
        public class VideoPlay_Time
        {
            public int PlayTime1Count;
            public int PlayTime2Count;

            public VideoPlay_Time()
            {
            }
        }

        // ラベルプリント情報
        [XmlRoot("MediaOutLabelPrintInfo")]
        public class MediaOutLabelPrint_Info
        {
            [XmlElement("MediaOutLabelPrintLineInfo")]
            public List<MediaOutLabelPrintLine_Info> MediaOutLabelPrintLineInfo;

            public MediaOutLabelPrint_Info()
            {
                MediaOutLabelPrintLineInfo = new List<MediaOutLabelPrintLine_Info>();
            }
        }

        // ラベルプリント行情報
        [XmlRoot("MediaOutLabelPrintLineInfo")]
        public class MediaOutLabelPrintLine_Info
        {
            /// <summary>
            /// Line numbers start at 1. In GetLabelPrintInfo4WG, type 1 lines carry text and the
            /// type 2 line carries none.
            /// </summary>
            [XmlElement("LineNo")]
            public int LineNo;
            [XmlElement("PrintType")]
            public int PrintType;
            /// <summary>
            /// Empty when the line text is empty, in which case no PrintText element is written.
            /// </summary>
            [XmlElement("PrintText")]
            public List<string> PrintText;

            public MediaOutLabelPrintLine_Info()
            {
                PrintText = new List<string>();
            }
        }

        // オーダー集計情報
        [XmlRoot("MediaOutOrderTotalInfo")]
        public class MediaOutOrderTotal_Info
        {
            /// <summary>
            /// Used only for "INFO_NO_IMAGE" orders: the disk counts are 1 for CT_ORDER and 0
            /// otherwise, and TotalImageNum is the number of image entries.
            /// </summary>
            public int DivDiskNum;
            public int OutDiskNum;
            public int TotalImageNum;
            public int PCVideoDiskNum;
            public int VideoDiskNum;
            public int PlayTime1Num;
            public int PlayTime2Num;

            public MediaOutOrderTotal_Info()
            {
                DivDiskNum = 0;
                OutDiskNum = 0;
                TotalImageNum = 0;
                PCVideoDiskNum = 0;
                VideoDiskNum = 0;
                PlayTime1Num = 0;
                PlayTime2Num = 0;
            }
        }

        // DPOF作成用
        public class MediaDPOFStruct
        {
            /// <summary>
            /// Intermediate result of the DPOF builders. A null field means the item is absent, and
            /// SetDPOFInfo also treats an empty date as absent.
            /// </summary>
            public string stDate;
            public string stFID;
            public string stComment;

            public MediaDPOFStruct()
            {
            }
        }

        // フレーム抜取り用オーダー情報
        protected class CPickingOutMediaOutOrder : MediaOutOrder
        {
            /// <summary>
            /// XmlSerializer writes neither protected fields nor read-only properties, so these
            /// settings never appear in the command file; only RetrieveImages uses them.
            /// </summary>
            protected bool m_bChangeFileName;
            protected List<string> m_strFileNames;
            protected string m_strDstDir = string.Empty;

            public string DstDir
            {
                get { return m_strDstDir; }
            }

            public bool ChangeFileName
            {
                get { return m_bChangeFileName; }
            }

            public List<string> StrFileNames
            {
                get { return m_strFileNames; }
            }

            /// <summary>
            /// Keeps the file-name list reference as given, without copying it.
            /// </summary>
            public CPickingOutMediaOutOrder(string strDstDir, bool bChangeFileName, List<string> strFileNames)
            {
                m_strDstDir = strDstDir;
                m_bChangeFileName = bChangeFileName;
                m_strFileNames = strFileNames;
            }
        }

        #endregion
    }
}
