/*
 * Holds controller state saved as XML. MAINC_SETTING is the MAINCXML root and wraps one
 * MAINC_BKDATA, which holds the dialog position, pick-out options and, for each print type, a
 * PCH_LIST_ROW_DATA list of ROW_DATA column layouts.
 */
using System; 
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
	[XmlRootAttribute("MAINCXML")]
	public class MAINC_SETTING
	{
		public MAINC_BKDATA MainCBkData;

		public MAINC_SETTING()
		{
            MainCBkData = new MAINC_BKDATA();
        }

        public static string GetXmlFilePath()
        {
            // Path.GetFullPath resolves this against the process's current directory, three
            // folders up, so the returned path changes whenever the working directory does.
            return Path.GetFullPath(@"..\..\..\common\bkdata\EZ_talmevexCtrl.xml");
        }
	}

    [XmlRootAttribute("MainCBkData")]
    public class MAINC_BKDATA : Object
    {
        // ダイアログ表示位置
        public int DlgPosLeft;
        public int DlgPosTop;
        
        public int m_pickOutFormat = 1;
        public string m_strPickOutDstDir = string.Empty;
        public int m_pickOutNameFomrat;
        public bool m_DeleteTemplateBKFolderFlg;

        public List<PCH_LIST_ROW_DATA> PchListRowData = new List<PCH_LIST_ROW_DATA>();

        // コンストラクタ
        public MAINC_BKDATA()
        {
            DlgPosLeft = -1;
            DlgPosTop = -1;

            m_DeleteTemplateBKFolderFlg = false;
        }
    }

    [XmlRootAttribute("PchListRowData")]
    public class PCH_LIST_ROW_DATA : Object
    {
        public ePCH_PrintType PrintType;
        /// <summary>
        /// No constructor creates this list, so a new PCH_LIST_ROW_DATA holds null here until the
        /// list is assigned or filled by deserialization.
        /// </summary>
        public List<ROW_DATA> RowData;
    }
    [XmlRootAttribute("RowData")]
    public class ROW_DATA : Object
    {
        public ePchListNo ListRowNo;
        public int DisplayIndex;
        public int Width;
        public bool Show;
    }    
}
