using System;
using System.Collections.Generic;
using System.IO;

using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// Image-quality settings of the correction engine (IMAGE_QUALITY_XML), kept in
    /// &lt;BackupPath&gt;\Settings\ImageQuality.xml. One ImageQuality entry per source kind, in the
    /// order of eSrcType: Active_Type is the quality sent with each correction, Latest_Type the
    /// engine's default, Previous_Type the active one that the engine stopped offering.
    /// Group_Settings[0] holds the quality group.
    /// </summary>
    public static class CCommonImageQualityConfig
    {
        /// <summary>
        /// Source kind of a frame; the index of its ImageQuality entry.
        /// </summary>
        public enum eSrcType
        {
            Film,
            Digital,
            Postcard,
            Other,
        }

        /// <summary>
        /// The quality numbers sent to the engine for one source kind.
        /// </summary>
        public class CQltInf
        {
            public uint m_FMNo;
            public List<uint> m_VSNo = new List<uint>();
            public List<string> m_VKey = new List<string>();
        }

        /// <summary>
        /// The engine's quality menu (MdlInf/ImgQlInf of its initialisation answer).
        /// </summary>
        public class CImgQlInf
        {
            public ImgQlInf m_Inf;

            public static explicit operator CImgQlInf(ImgQlInf inf)
            {
                return (inf == null) ? null : new CImgQlInf { m_Inf = inf };
            }
        }

        private static IMAGE_QUALITY_XML m_xml = new IMAGE_QUALITY_XML();

        public static IMAGE_QUALITY_XML Xml
        {
            get { return m_xml; }
        }

        private static string FilePath
        {
            get { return CRegAcc.getBackupPath() + @"\Settings\ImageQuality.xml"; }
        }

        /// <summary>
        /// Reads the settings file; without a readable file the settings in memory stay.
        /// </summary>
        public static void Read()
        {
            IMAGE_QUALITY_XML xml;
            if (XmlAccess.XMLFile2Struct(FilePath, out xml))
            {
                m_xml = xml;
            }
        }

        /// <summary>
        /// Reads the settings and checks them against the engine's menu: per source kind the
        /// menu's first entry becomes Latest_Type, and an Active_Type that the menu does not hold
        /// moves to Previous_Type and is replaced by that default; a group the menu does not hold
        /// is replaced by its first group. Changed settings are written back. Without a menu the
        /// settings are only read.
        /// </summary>
        public static void Judge(CImgQlInf info)
        {
            Read();
            bool changed = false;
            IMAGE_QUALITY_XML xml = m_xml;

            foreach (eSrcType src in Enum.GetValues(typeof(eSrcType)))
            {
                if (xml.m_VImageQuality.Count <= (int)src)
                {
                    xml.m_VImageQuality.Add(new ImageQuality());
                    changed = true;
                }
                List<Active_Type> menu = (info == null) ? new List<Active_Type>() : Menu(info.m_Inf, src);
                if (menu.Count == 0)
                {
                    continue;
                }

                ImageQuality iq = xml.m_VImageQuality[(int)src];
                Latest_Type latest = iq.m_FLatest_Type;
                if (latest.m_FMNo != menu[0].m_FMNo || !Same(latest.m_VSNo, menu[0].m_VSNo))
                {
                    latest.m_FMNo = menu[0].m_FMNo;
                    latest.m_VSNo = new List<uint>(menu[0].m_VSNo);
                    latest.m_VTNo = new List<uint>(menu[0].m_VTNo);
                    latest.m_VKey = new List<string>(menu[0].m_VKey);
                    latest.m_VFncFlg = new List<FncFlg>(menu[0].m_VFncFlg);
                    changed = true;
                }

                Active_Type active = iq.m_FActive_Type;
                if (!menu.Exists(m => m.m_FMNo == active.m_FMNo && Same(m.m_VSNo, active.m_VSNo)))
                {
                    Previous_Type previous = iq.m_FPrevious_Type;
                    previous.m_FMNo = active.m_FMNo;
                    previous.m_VSNo = active.m_VSNo;
                    previous.m_VTNo = active.m_VTNo;
                    previous.m_VKey = active.m_VKey;
                    previous.m_VFncFlg = active.m_VFncFlg;
                    iq.m_FActive_Type = menu[0];
                    changed = true;
                }
            }

            List<uint> groups = new List<uint>();
            if (info != null && info.m_Inf != null)
            {
                info.m_Inf.m_VIQGrpInf.ForEach(g => groups.AddRange(g.m_VGNo));
            }
            if (groups.Count > 0 && (xml.m_VGroup_Settings.Count == 0 || !groups.Contains(xml.m_VGroup_Settings[0].m_FGNo)))
            {
                if (xml.m_VGroup_Settings.Count == 0)
                {
                    xml.m_VGroup_Settings.Add(new Group_Settings());
                }
                xml.m_VGroup_Settings[0].m_FGNo = groups[0];
                changed = true;
            }

            if (changed)
            {
                XmlAccess.XMLStruct2File(xml, FilePath);
            }
        }

        /// <summary>
        /// The active quality of a source kind; empty (MNo 0) when none is set.
        /// </summary>
        public static CQltInf GetActiveType(eSrcType src)
        {
            CQltInf rtn = new CQltInf();
            IMAGE_QUALITY_XML xml = m_xml;
            if (xml.m_VImageQuality.Count > (int)src)
            {
                Active_Type active = xml.m_VImageQuality[(int)src].m_FActive_Type;
                rtn.m_FMNo = active.m_FMNo;
                rtn.m_VSNo.AddRange(active.m_VSNo);
                rtn.m_VKey.AddRange(active.m_VKey);
            }
            return rtn;
        }

        /// <summary>
        /// The menu entries of a source kind, normal qualities before special ones: negative and
        /// positive film for Film, media files and digital RAW for the others. Entries without
        /// MNo are skipped.
        /// </summary>
        private static List<Active_Type> Menu(ImgQlInf inf, eSrcType src)
        {
            List<Active_Type> menu = new List<Active_Type>();
            if (inf == null)
            {
                return menu;
            }
            if (src == eSrcType.Film)
            {
                inf.m_VNegaNrmQltInf.ForEach(q => Add(menu, q.m_VMNo, null, q.m_VTNo, q.m_VKey, q.m_VFncFlg));
                inf.m_VPosiNrmQltInf.ForEach(q => Add(menu, q.m_VMNo, null, q.m_VTNo, q.m_VKey, q.m_VFncFlg));
                inf.m_VNegaSpcQltInf.ForEach(q => Add(menu, q.m_VMNo, q.m_VSNo, q.m_VTNo, q.m_VKey, q.m_VFncFlg));
                inf.m_VPosiSpcQltInf.ForEach(q => Add(menu, q.m_VMNo, q.m_VSNo, q.m_VTNo, q.m_VKey, q.m_VFncFlg));
            }
            else
            {
                inf.m_VMediaNrmQltInf.ForEach(q => Add(menu, q.m_VMNo, null, q.m_VTNo, q.m_VKey, q.m_VFncFlg));
                inf.m_VDRawNrmQltInf.ForEach(q => Add(menu, q.m_VMNo, null, q.m_VTNo, q.m_VKey, q.m_VFncFlg));
                inf.m_VMediaSpcQltInf.ForEach(q => Add(menu, q.m_VMNo, q.m_VSNo, q.m_VTNo, q.m_VKey, q.m_VFncFlg));
                inf.m_VDRawSpcQltInf.ForEach(q => Add(menu, q.m_VMNo, q.m_VSNo, q.m_VTNo, q.m_VKey, q.m_VFncFlg));
            }
            return menu;
        }

        private static void Add(List<Active_Type> menu, List<uint> mno, List<uint> sno, List<uint> tno, List<string> key, List<FncFlg> fnc)
        {
            if (mno.Count == 0)
            {
                return;
            }
            Active_Type entry = new Active_Type();
            entry.m_FMNo = mno[0];
            if (sno != null && sno.Count > 0)
            {
                entry.m_VSNo.Add(sno[0]);
            }
            entry.m_VTNo.AddRange(tno);
            entry.m_VKey.AddRange(key);
            entry.m_VFncFlg.AddRange(fnc);
            menu.Add(entry);
        }

        private static bool Same(List<uint> a, List<uint> b)
        {
            return (a.Count == 0 && b.Count == 0) || (a.Count > 0 && b.Count > 0 && a[0] == b[0]);
        }
    }
}
