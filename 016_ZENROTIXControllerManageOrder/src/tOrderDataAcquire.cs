/*
 * Holds the acquisition records of an order. A tOrderDataAcquire per piece carries its judge mode,
 * media, film kind, frame count, end mark and a list of per-frame tOrderDataAcquire_Item entries.
 * Each item tracks its frame's state and whether its image may be deleted for print, media and
 * index output. tOrderDataJudge_FilmImage names a single frame by order ID, piece ID and frame
 * number. Both parameterized piece constructors start the piece at PROCESSING, and both
 * parameterized item constructors start the frame at CALCULATING.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ZENROTIX.COMMON;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.Controller.ManageOrder
{
    public class tOrderDataAcquire
    {
        public uint Piece_ID;
        public eAcquireItemJudgeMode JudgeMode;
        public eAcquireItemMedia media;
        public eAcquireItemFilmKind filmKind;
        public uint Frame_Amount;
        public eEndMark AcquireEndMark;
        public List<tOrderDataAcquire_Item> item;
        public uint IsEditImageLoad;
        public uint IsEZLabIn;
        public uint IsEZLabOut;

        public string ImageFormat;
        public uint ImageQuality;

        public string EZLabInXMLFilePath;

        public uint CHSID;

        /// <summary>
        /// Sets every field and starts with an empty item list; frame items are added to it
        /// afterwards.
        /// </summary>
        public tOrderDataAcquire(uint pPieceID, eAcquireItemJudgeMode pJudgeMode,
                                 eAcquireItemMedia pMedia, uint pFrameAmount,
                                 uint pIsEditImageLoad, uint pCHSID,
                                 uint pIsEZLabIn, uint pIsEZLabOut,
                                 string pImageFormat, uint pImageQuality,
                                 string pEZLabInXMLFilePath, eAcquireItemFilmKind pFilmKind)
        {
            Piece_ID = pPieceID;
            JudgeMode = pJudgeMode;
            media = pMedia;
            Frame_Amount = pFrameAmount;
            AcquireEndMark = eEndMark.PROCESSING;
            IsEditImageLoad = pIsEditImageLoad;
            CHSID = pCHSID;
            filmKind = pFilmKind;

            item = new List<tOrderDataAcquire_Item>();

            IsEZLabIn = pIsEZLabIn;
            IsEZLabOut = pIsEZLabOut;
            ImageFormat = pImageFormat;
            ImageQuality = pImageQuality;
            EZLabInXMLFilePath = pEZLabInXMLFilePath;
        }

        /// <summary>
        /// Leaves IsEditImageLoad, CHSID, the EZLab flags, ImageQuality and filmKind at their
        /// default values, and ImageFormat and EZLabInXMLFilePath null.
        /// </summary>
        public tOrderDataAcquire(uint pPieceID, eAcquireItemJudgeMode pJudgeMode,
                                 eAcquireItemMedia pMedia, uint pFrameAmount)
        {
            Piece_ID = pPieceID;
            JudgeMode = pJudgeMode;
            media = pMedia;
            Frame_Amount = pFrameAmount;
            AcquireEndMark = eEndMark.PROCESSING;
            item = new List<tOrderDataAcquire_Item>();
        }

        /// <summary>
        /// Leaves every field at its default, including a null item list, so code using this form
        /// must assign item before adding frames.
        /// </summary>
        public tOrderDataAcquire()
        {
        }
    }

    public class tOrderDataAcquire_Item
    {
        public uint Frame_No;
        public eAcquireItemState state;
        public eAcquireFilmImageStatus filmImageStatus;
        public eOrderDataJudge_OrderType orderType;
        public string judgeReqCommandPath;
        public bool PrintImageDeletePossibleFlg;
        public bool MediaImageDeletePossibleFlg;
        public bool IndexImageDeletePossibleFlg;

        public bool AlredyImageDeleteFlg;

        public bool IsNoneImage;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public tOrderDataAcquire_Item()
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public tOrderDataAcquire_Item(uint pFrameNo, eOrderDataJudge_OrderType pOrderType)
        {
            Frame_No = pFrameNo;
            state = eAcquireItemState.CALCULATING;
            filmImageStatus = eAcquireFilmImageStatus.NONE;
            orderType = pOrderType;
            PrintImageDeletePossibleFlg = false;
            MediaImageDeletePossibleFlg = false;
            AlredyImageDeleteFlg = false;
            IsNoneImage = false;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public tOrderDataAcquire_Item(uint pFrameNo, eOrderDataJudge_OrderType pOrderType, tOrderData_OrderData orderData)
        {
            Frame_No = pFrameNo;
            state = eAcquireItemState.CALCULATING;
            filmImageStatus = eAcquireFilmImageStatus.NONE;
            orderType = pOrderType;
            // A delete-possible flag is false only when that output switch is ON, because the
            // image is still needed for that output; e.g. OutPrintSw ON and OutMediaSw off give
            // false for print and true for media.
            PrintImageDeletePossibleFlg = (eOnOff.ON == orderData.OutPrintSw) ? false : true;
            MediaImageDeletePossibleFlg = (eOnOff.ON == orderData.OutMediaSw) ? false : true;
            IndexImageDeletePossibleFlg = (eOnOff.ON == orderData.OutIndexSw) ? false : true;
            AlredyImageDeleteFlg = false;

            bool isMonitorChgExist = false;
            // Index images are kept only when the first HighQualitySW entry is 1; an empty list or
            // any other value makes the index image deletable even when OutIndexSw is ON.
            if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VHighQualitySW.Count != 0)
            {
                isMonitorChgExist 
                    = CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VHighQualitySW[0] == 1;
            }
            if (!isMonitorChgExist)
            {
                IndexImageDeletePossibleFlg = true;
            }

            IsNoneImage = false;
        }
    }

    public class tOrderDataJudge_FilmImage
    {
        public string Order_ID;
        public uint Piece_ID;
        public uint Frame_No;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public tOrderDataJudge_FilmImage()
        {
        }

        /// <summary>
        /// Stores the three keys as given, with no validation.
        /// </summary>
        public tOrderDataJudge_FilmImage(string pOrderID, uint pPieceID, uint pFrameNo)
        {
            Order_ID = pOrderID;
            Piece_ID = pPieceID;
            Frame_No = pFrameNo;
        }
    }
}
