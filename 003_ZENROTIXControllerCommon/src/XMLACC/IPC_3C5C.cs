/*
 * Maps the 3C5C counter message to XML through XmlSerializer: a root with a header, and a body
 * holding the start and end of a counting period as date and time strings, a running time, media
 * output counters, film totals by type and frame count, and two result codes. The dates and times
 * are string lists and so are left out when empty, while every counter is a uint that is written
 * even when zero. The constructors create the header, the body and the four period lists.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC {
    public class IPC_3C5C {
        [XmlElement("IPC_Header")]
        public IPC_Header               m_FIPC_Header;
        [XmlElement("IPC_Body_3C5C")]
        public IPC_Body_3C5C            m_FIPC_Body_3C5C;
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string                   Space = "preserve";

        public IPC_3C5C() {
            m_FIPC_Header           = new IPC_Header();
            m_FIPC_Body_3C5C        = new IPC_Body_3C5C();
        }
    }


    public class IPC_Body_3C5C {
        [XmlElement("TalmevexXMLVersion")]
        public uint               m_FTalmevexXMLVersion;                         // 임시 XML Version
        /// <summary>
        /// Start and end dates and times are four separate string lists, not DateTime values. No
        /// format is enforced here, and a reader must pair Start_Count_Date with Start_Count_Time
        /// itself.
        /// </summary>
        [XmlElement("Start_Count_Date")]                                    
        public List<string>       m_VStart_Count_Date;                      // 2004/09/15 仕様追加IPCTotal Count開始年月日
        [XmlElement("Start_Count_Time")]                                    
        public List<string>       m_VStart_Count_Time;                      // 2004/09/15 仕様追加IPCTotal Count開始時刻
        [XmlElement("End_Count_Date")]
        public List<string>       m_VEnd_Count_Date;                        // 2004/09/15 仕様追加IPCTotal Count終了年月日
        [XmlElement("End_Count_Time")]
        public List<string>       m_VEnd_Count_Time;                        // 2004/09/15 仕様追加IPCTotal Count終了時刻

        /// <summary>
        /// The counters are uint, so an XML value that is negative or above 4294967295 makes
        /// deserialization fail rather than wrap around.
        /// </summary>
        [XmlElement("Running_Time")]                                        
        public uint m_FRunning_Time;                                        // Fuji-AcceleratorRunning Time
        [XmlElement("Standard_CD_Counts")]      
        public uint m_FStandard_CD_Counts;                                  // Standard CD産出Counter 

        [XmlElement("Picture_CD_Counts")]          
        public uint m_FPicture_CD_Counts;                                   // Picture CD産出Counter 

        [XmlElement("Result")]
        public uint               m_FResult;

        /// <summary>
        /// There is one uint field per film format and frame count. Adding a format means adding a
        /// new field and a new element name that the peer must also know.
        /// </summary>
        [XmlElement("TotalFilm_135_12Koma")]    
        public uint m_FTotalFilm_135_12Koma;                                // 臨時 Counter
        [XmlElement("TotalFilm_135_18Koma")]    
        public uint m_FTotalFilm_135_18Koma;                                // 臨時 Counter
        [XmlElement("TotalFilm_135_24Koma")]    
        public uint m_FTotalFilm_135_24Koma;                                // 臨時 Counter
        [XmlElement("TotalFilm_135_36Koma")]    
        public uint m_FTotalFilm_135_36Koma;                                // 臨時 Counter

        [XmlElement("TotalFilm_240_15Koma")]    
        public uint m_FTotalFilm_240_15Koma;                                // 臨時 Counter
        [XmlElement("TotalFilm_240_25Koma")]    
        public uint m_FTotalFilm_240_25Koma;                                // 臨時 Counter
        [XmlElement("TotalFilm_240_40Koma")]    
        public uint m_FTotalFilm_240_40Koma;                                // 臨時 Counter

        [XmlElement("TotalFilm_110_12Koma")]    
        public uint m_FTotalFilm_110_12Koma;                                // 2004/09/15 臨時 Counter
        [XmlElement("TotalFilm_110_24Koma")]    
        public uint m_FTotalFilm_110_24Koma;                                // 2004/09/15 臨時 Counter

        /// <summary>
        /// Result_T15 is an element separate from Result, and each keeps its own value.
        /// </summary>
        [XmlElement("Result_T15")]                                          
        public uint               m_FResult_T15;                            // Partition Processing結果
        [XmlElement("DVD_Video_Counts")]        
        public uint m_FDVD_Video_Counts;                                    // DVD Video Media産出Counter 
        [XmlElement("DVD_Counts")]              
        public uint m_FDVD_Counts;                                          // DVD-R Media産出Counter 
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string                   Space = "preserve";

        /// <summary>
        /// Creates the four period lists. Every counter stays 0 until it is set.
        /// </summary>
        public IPC_Body_3C5C() {
            m_VStart_Count_Date     = new List<string>();
            m_VStart_Count_Time     = new List<string>();
            m_VEnd_Count_Date       = new List<string>();
            m_VEnd_Count_Time       = new List<string>();
        }
    }
}
