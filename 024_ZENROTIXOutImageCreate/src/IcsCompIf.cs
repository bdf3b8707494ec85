/*
 * Builds an ICS composition description and hands it, as XML text, to the TALMEVEXImgIFCs library
 * to render an image. Callers first queue text, frame and image elements with the Add methods.
 * These stay in three instance lists until a Composite overload runs. Each overload creates a
 * fresh ICS and fills its target part: either a blank canvas size and background colour, or a base
 * image path. It then calls CompositeAll, which moves every queued element into one Proc, empties
 * the lists, serialises the ICS and submits it. A failed render is logged, reported through
 * CtrlCommon.DispErrorAttention, and then blocks on a shared semaphore.
 */
using System;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.TALMEVEXImgIFCs;
using System.Collections.Generic;

namespace ZENROTIX.OutImageCreate
{
    public class IcsCompIf
    {
        /// <summary>
        /// 白背景画像作成でイメージを作る場合の情報
        /// </summary>
        public struct T_COMPINFO_BASE_NOTEXIST
        {
            /// <summary>
            /// 出力画像パス（作成後画像）
            /// </summary>
            public String CreatedImagePath;

            /// <summary>
            /// イメージの横サイズ
            /// </summary>
            public uint BaseSizeW;

            /// <summary>
            /// イメージの縦サイズ
            /// </summary>
            public uint BaseSizeH;

            /// <summary>
            /// 背景色(Red)
            /// </summary>
            public uint BackColorR;

            /// <summary>
            /// 背景色(Green)
            /// </summary>
            public uint BackColorG;

            /// <summary>
            /// 背景色(Blue)
            /// </summary>
            public uint BackColorB;
        };

        /// <summary>
        /// 既にイメージが存在する場合の合成情報
        /// </summary>
        public struct T_COMPINFO_BASE_EXIST
        {
            /// <summary>
            /// 出力画像パス（作成後画像）
            /// </summary>
            public String CreatedImagePath;

            /// <summary>
            /// 基準画像となる画像のパス
            /// </summary>
            public String BasePath;
        };

        // 標準価格表用　画像合成
        public bool Composite(T_COMPINFO_BASE_NOTEXIST CompInfo)
        {
            bool Ret = true;
            ICS Target = new ICS();

            // The output path goes into m_FBaseFilePath, while the canvas size and colour go into
            // the Initialize entry added next.
            Target.m_FTarget.m_FBaseFilePath = CompInfo.CreatedImagePath;
            Target.m_FTarget.m_VInitialize.Add(new Initialize());
            // The fields are written to element 0x00. The uint-to-int size casts are unchecked by
            // default, so a size above int.MaxValue would become negative.
            Target.m_FTarget.m_VInitialize[0x00].m_FBaseSize.m_FWidth = (int)CompInfo.BaseSizeW;
            Target.m_FTarget.m_VInitialize[0x00].m_FBaseSize.m_FHeight = (int)CompInfo.BaseSizeH;
            Target.m_FTarget.m_VInitialize[0x00].m_FBGColor.m_FRGBColor.m_FR = CompInfo.BackColorR;
            Target.m_FTarget.m_VInitialize[0x00].m_FBGColor.m_FRGBColor.m_FG = CompInfo.BackColorG;
            Target.m_FTarget.m_VInitialize[0x00].m_FBGColor.m_FRGBColor.m_FB = CompInfo.BackColorB;

            // The queued text, frame and image lists are consumed by this call, so every Add call
            // must come before it.
            CompositeAll(Target);

            return Ret;
        }

        // 標準価格表用　画像合成
        public bool Composite(T_COMPINFO_BASE_EXIST CompInfo)
        {
            bool Ret = true;
            ICS Target = new ICS();

            // Only the base path is set here and no Initialize entry is added; CreatedImagePath is
            // not read by this overload.
            Target.m_FTarget.m_FBaseFilePath = CompInfo.BasePath;

            CompositeAll(Target);

            return Ret;
        }

        /// <summary>
        /// 文字データの合成情報追加
        /// </summary>
        /// <param name="DrawTexInf">追加する合成文字の情報</param>
        public void AddDrawText(DrawText DrawTexInf)
        {
            m_DrawTextList.Add(DrawTexInf);
            return;
        }

        /// <summary>
        /// 枠データの合成情報追加
        /// </summary>
        /// <param name="DrawFrameInf">追加する合成枠の情報</param>
        public void AddDrawFrame(DrawFrame DrawFrameInf)
        {
            m_DrawFrameList.Add(DrawFrameInf);
            return;
        }

        /// <summary>
        /// 画像合成の合成情報追加
        /// </summary>
        /// <param name="CompImageInf">追加する合成画像の情報</param>
        public void AddCompImage(ZENROTIX.Controller.Common.XMLACC.CompositeImage CompImageInf)
        {
            m_CompImageList.Add(CompImageInf);
            return;
        }

        /// <summary>
        /// These queues are shared by every Composite call on this instance until CompositeAll
        /// clears them.
        /// </summary>
        protected List<DrawText> m_DrawTextList = new List<DrawText>();
        protected List<DrawFrame> m_DrawFrameList = new List<DrawFrame>();
        protected List<ZENROTIX.Controller.Common.XMLACC.CompositeImage> m_CompImageList = new List<ZENROTIX.Controller.Common.XMLACC.CompositeImage>();

        /// <summary>
        /// 画像の合成処理
        /// </summary>
        /// <param name="ics">合成情報XML構造体</param>
        /// <returns>処理結果(true:成功、false:失敗)</returns>
        protected bool CompositeAll(ICS ics)
        {
            bool Ret = true;
            int Xcnt = 0;

            // With nothing queued, the ICS is left untouched and the library is never called.
            if ((m_DrawTextList.Count == 0) && (m_DrawFrameList.Count == 0) && (m_CompImageList.Count == 0))
            {
                #region 合成処理したいものが存在しない場合はエラーとして返却する

                CCommonLog.outimageCreateLog.LogToMemory(
                    3,
                    string.Format("IcsCompIf::CompositeAll() ICS合成するものがないため、何もしない"));

                return false;

                #endregion
            }

            // One Proc at index 0x00 receives all elements: texts first, then frames, then images,
            // each kept in the order it was queued.
            ics.m_FTarget.m_VProc.Add(new Proc());

            for (Xcnt = 0; Xcnt < m_DrawTextList.Count; Xcnt++)
            {
                ics.m_FTarget.m_VProc[0x00].m_VDrawText.Add(m_DrawTextList[Xcnt]);
            }
            // Clearing right after copying means each queued element is submitted once, and the
            // next Composite starts from empty lists.
            m_DrawTextList.Clear();

            for (Xcnt = 0; Xcnt < m_DrawFrameList.Count; Xcnt++)
            {
                ics.m_FTarget.m_VProc[0x00].m_VDrawFrame.Add(m_DrawFrameList[Xcnt]);
            }
            m_DrawFrameList.Clear();

            for (Xcnt = 0; Xcnt < m_CompImageList.Count; Xcnt++)
            {
                ics.m_FTarget.m_VProc[0x00].m_VCompositeImage.Add(m_CompImageList[Xcnt]);
            }
            m_CompImageList.Clear();

            byte[] TmpByte;
            // The ICS structure is serialised to bytes and then turned into the string form that
            // CompositeImg takes.
            XmlAccess.XMLStruct2Mem(ics, out TmpByte);

            string XmlText = XmlAccess.XMLMem2String(TmpByte);

            TALMEVEXImgIFCs TalmevexIF = new TALMEVEXImgIFCs();

            Ret = TalmevexIF.CompositeImg(XmlText);

            if (Ret == false)
            {
                // GetLastError is read straight after the failed call, before any other call on
                // the same interface object.
                int ErrCode = TalmevexIF.GetLastError();

                CCommonLog.outimageCreateLog.LogToMemory(
                    3,
                    string.Format("IcsCompIf::CompositeAll() ICS合成失敗 ErrorCode: {0}", ErrCode));

                // The library error code is passed as the third argument, together with the fixed
                // attention number 6831U.
                CtrlCommon.DispErrorAttention(6831U, 0U, (uint)ErrCode);

                // WaitOne blocks this thread until other code releases ErrAttn6831Semaphore, so a
                // failure returns false only after that release.
                commonGlobal.ErrAttn6831Semaphore.WaitOne();
            }

            return Ret;
        }
    }
}
