/*
 * Loads the eight custom shortcut button slots from XML and maps each slot to a shortcut screen
 * entry by ID. The static constructor sets the file path before any read, and Read lets the base
 * class load the data and then pads the ID array to eight entries.
 */
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace ZENROTIX.Controller.ShortCut
{
    public class CCustomShortCutCtrl : CXmlCtrlBase<CCustomShortCut>
    {
         static CCustomShortCutCtrl ()
        {
            // The static field belongs to the closed type CXmlCtrlBase<CCustomShortCut>, so this
            // path is kept apart from the paths of other controllers built on the same base.
            CXmlCtrlBase<CCustomShortCut>.m_strPath = @"..\..\..\common\BkData\CustomShortCut.xml";
        }

        public override bool Read()
        {
            bool bRet =  base.Read();
            // 読み込んだファイルが8個に満たなかったときは
            // 残りを0で埋める。
            base.Xml.FixArray();
            return bRet;
        }
    }

    [XmlRoot("CustomShortCut")]
    public class CCustomShortCut
    {
        public const int m_nCustomButtons = 8; // カスタムショートカットキーボタンの数
        uint[] m_shortCutIDs = new uint[m_nCustomButtons];
        /// <summary>
        /// ショートカットキー情報Index番号(CShortCutSettings.xml)
        /// </summary>
        public uint[] ShortCutIDs
        {
            get { return m_shortCutIDs; }
            set { m_shortCutIDs = value; }
        }

        /// <summary>
        /// ShortCutIDと結びついた
        /// CShortCutScreenInfoを取得する
        /// </summary>
        public CShortCutScreenInfo GetScreenInfo(int buttonIndex, List<CShortCutScreenInfo> screenList)
        {
            // An index outside the array yields a fresh default entry instead of throwing. An ID
            // with no matching screen gets the same result.
            if (buttonIndex < 0 || buttonIndex >= m_shortCutIDs.Length)
            {
                return new CShortCutScreenInfo();
            }
            foreach (var info in screenList)
            {
                // The first match wins. A padded slot holds 0, so it matches a screen whose ID is
                // 0 if the list has one.
                if (info.ID == m_shortCutIDs[buttonIndex])
                {
                    return info;
                }
            }
            return new CShortCutScreenInfo();
        }

        /// <summary>
        /// 配列要素が足りないときは
        /// 0で埋める
        /// </summary>
        public void FixArray()
        {
            try
            {
                // Only shorter arrays are replaced. Five read IDs become an eight-element array
                // whose last three are 0, and longer arrays stay as read.
                if (m_shortCutIDs.Length < m_nCustomButtons)
                {
                    uint[] tempShortIds = new uint[m_nCustomButtons];
                    m_shortCutIDs.CopyTo(tempShortIds, 0);
                    m_shortCutIDs = tempShortIds;
                }
            }
            catch (Exception e)
            {
                CCommonLog.opeLog.LogToMemory(ZENROTIX.COMMON.LOG.CTalmevexLogCommon2.eLogLevel.ERROR, string.Format("Exception : {0} : {1}", e.Message, e.GetType().ToString()));
                CCommonLog.putLogStackTrace(CCommonLog.opeLog, e.StackTrace);
            }
        }
    }
}
