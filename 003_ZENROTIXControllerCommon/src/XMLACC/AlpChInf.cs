/*
 * Defines plain data classes that XmlSerializer maps to and from XML. Each public field becomes a
 * child element named by its XmlElement attribute, and each class carries an xml:space attribute.
 * Most fields are lists of ints, doubles, strings or nested objects: ScnCorInf nests DxMagDat
 * items, and TrzCorFile nests ScnCorInf and DigCorInf items. The classes do no work beyond their
 * constructors, which fill every list with an empty instance so callers can read or append without
 * null checks. Reading and writing happen wherever calling code builds a serializer over these
 * types.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller.Common.XMLACC {
    /// <summary>
    /// Each List field with an XmlElement attribute is written as repeated sibling elements with no
    /// wrapper. For example, m_VEgVol holding 3 and 5 becomes
    /// &lt;EgVol&gt;3&lt;/EgVol&gt;&lt;EgVol&gt;5&lt;/EgVol&gt; directly inside this element, and
    /// reading appends one item per matching element. The TrzCorFile elements here carry text only
    /// and are not parsed into the TrzCorFile type declared below.
    /// </summary>
    public class AlpChInf {
        [System.Xml.Serialization.XmlElementAttribute("ElgType")]
        public System.Collections.Generic.List<int> m_VElgType;

        [System.Xml.Serialization.XmlElementAttribute("TrnType")]
        public System.Collections.Generic.List<int> m_VTrnType;

        [System.Xml.Serialization.XmlElementAttribute("EgVol")]
        public System.Collections.Generic.List<int> m_VEgVol;

        [System.Xml.Serialization.XmlElementAttribute("EgSiz")]
        public System.Collections.Generic.List<int> m_VEgSiz;

        [System.Xml.Serialization.XmlElementAttribute("TrzCorFile")]
        public System.Collections.Generic.List<string> m_VTrzCorFile;

        /// <summary>
        /// Written as the xml:space attribute in the reserved XML namespace. Under the XML
        /// standard, the default "preserve" marks the element's whitespace as significant, and a
        /// value read from the input replaces this default.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances while
        /// reading. Because the lists already exist, an element missing from the input leaves its
        /// list empty rather than null.
        /// </summary>
        public AlpChInf() {
            this.m_VElgType = new System.Collections.Generic.List<int>();
            this.m_VTrnType = new System.Collections.Generic.List<int>();
            this.m_VEgVol = new System.Collections.Generic.List<int>();
            this.m_VEgSiz = new System.Collections.Generic.List<int>();
            this.m_VTrzCorFile = new System.Collections.Generic.List<string>();
        }
    }
    /// <summary>
    /// Holds two independent lists. ScnCorInf and DigCorInf elements may each appear any number of
    /// times, including zero, and nothing here ties their counts together.
    /// </summary>
    public class TrzCorFile {

        [System.Xml.Serialization.XmlElementAttribute("ScnCorInf")]
        public System.Collections.Generic.List<ScnCorInf> m_VScnCorInf;

        [System.Xml.Serialization.XmlElementAttribute("DigCorInf")]
        public System.Collections.Generic.List<DigCorInf> m_VDigCorInf;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public TrzCorFile() {
            this.m_VScnCorInf = new System.Collections.Generic.List<ScnCorInf>();
            this.m_VDigCorInf = new System.Collections.Generic.List<DigCorInf>();
        }
    }

    /// <summary>
    /// Numeric lists parse element text through XmlConvert, so text such as "1.5" in SOInf reads
    /// the same whatever the machine's culture. Non-numeric text makes the whole deserialization
    /// fail with an InvalidOperationException.
    /// </summary>
    public class ScnCorInf {

        [System.Xml.Serialization.XmlElementAttribute("CFName")]
        public System.Collections.Generic.List<string> m_VCFName;

        [System.Xml.Serialization.XmlElementAttribute("ScnCrg")]
        public System.Collections.Generic.List<int> m_VScnCrg;

        [System.Xml.Serialization.XmlElementAttribute("SOInf")]
        public System.Collections.Generic.List<double> m_VSOInf;

        [System.Xml.Serialization.XmlElementAttribute("ImgSizV")]
        public System.Collections.Generic.List<int> m_VImgSizV;

        [System.Xml.Serialization.XmlElementAttribute("ImgSizH")]
        public System.Collections.Generic.List<int> m_VImgSizH;

        [System.Xml.Serialization.XmlElementAttribute("CoImRct")]
        public System.Collections.Generic.List<int> m_VCoImRct;

        [System.Xml.Serialization.XmlElementAttribute("UsImRct")]
        public System.Collections.Generic.List<int> m_VUsImRct;

        [System.Xml.Serialization.XmlElementAttribute("ThmImg")]
        public System.Collections.Generic.List<string> m_VThmImg;

        /// <summary>
        /// Each DxMagDat element becomes its own object with its own set of lists, so the nesting
        /// repeats per item.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DxMagDat")]
        public System.Collections.Generic.List<DxMagDat> m_VDxMagDat;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public ScnCorInf() {
            this.m_VCFName = new System.Collections.Generic.List<string>();
            this.m_VScnCrg = new System.Collections.Generic.List<int>();
            this.m_VSOInf = new System.Collections.Generic.List<double>();
            this.m_VImgSizV = new System.Collections.Generic.List<int>();
            this.m_VImgSizH = new System.Collections.Generic.List<int>();
            this.m_VCoImRct = new System.Collections.Generic.List<int>();
            this.m_VUsImRct = new System.Collections.Generic.List<int>();
            this.m_VThmImg = new System.Collections.Generic.List<string>();
            this.m_VDxMagDat = new System.Collections.Generic.List<DxMagDat>();
        }
    }

    /// <summary>
    /// Holds sixteen int lists, each mapped to an element spelled exactly as in its attribute. An
    /// element whose text lies outside the Int32 range fails the whole read rather than being
    /// skipped.
    /// </summary>
    public class DxMagDat {

        [System.Xml.Serialization.XmlElementAttribute("DXCode")]
        public System.Collections.Generic.List<int> m_VDXCode;

        [System.Xml.Serialization.XmlElementAttribute("ScnDatIX")]
        public System.Collections.Generic.List<int> m_VScnDatIX;

        [System.Xml.Serialization.XmlElementAttribute("FrmErr2")]
        public System.Collections.Generic.List<int> m_VFrmErr2;

        [System.Xml.Serialization.XmlElementAttribute("FrmErr3")]
        public System.Collections.Generic.List<int> m_VFrmErr3;

        [System.Xml.Serialization.XmlElementAttribute("CamFrmDB1")]
        public System.Collections.Generic.List<int> m_VCamFrmDB1;

        [System.Xml.Serialization.XmlElementAttribute("Chol")]
        public System.Collections.Generic.List<int> m_VChol;

        [System.Xml.Serialization.XmlElementAttribute("FlsFir")]
        public System.Collections.Generic.List<int> m_VFlsFir;

        [System.Xml.Serialization.XmlElementAttribute("SneBri")]
        public System.Collections.Generic.List<int> m_VSneBri;

        [System.Xml.Serialization.XmlElementAttribute("ArtIll")]
        public System.Collections.Generic.List<int> m_VArtIll;

        [System.Xml.Serialization.XmlElementAttribute("FlsRet")]
        public System.Collections.Generic.List<int> m_VFlsRet;

        [System.Xml.Serialization.XmlElementAttribute("CamOri")]
        public System.Collections.Generic.List<int> m_VCamOri;

        [System.Xml.Serialization.XmlElementAttribute("ReaLit")]
        public System.Collections.Generic.List<int> m_VReaLit;

        [System.Xml.Serialization.XmlElementAttribute("SriSne")]
        public System.Collections.Generic.List<int> m_VSriSne;

        [System.Xml.Serialization.XmlElementAttribute("IllDayL")]
        public System.Collections.Generic.List<int> m_VIllDayL;

        [System.Xml.Serialization.XmlElementAttribute("SubDist")]
        public System.Collections.Generic.List<int> m_VSubDist;

        [System.Xml.Serialization.XmlElementAttribute("SubLoca")]
        public System.Collections.Generic.List<int> m_VSubLoca;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public DxMagDat() {
            this.m_VDXCode = new System.Collections.Generic.List<int>();
            this.m_VScnDatIX = new System.Collections.Generic.List<int>();
            this.m_VFrmErr2 = new System.Collections.Generic.List<int>();
            this.m_VFrmErr3 = new System.Collections.Generic.List<int>();
            this.m_VCamFrmDB1 = new System.Collections.Generic.List<int>();
            this.m_VChol = new System.Collections.Generic.List<int>();
            this.m_VFlsFir = new System.Collections.Generic.List<int>();
            this.m_VSneBri = new System.Collections.Generic.List<int>();
            this.m_VArtIll = new System.Collections.Generic.List<int>();
            this.m_VFlsRet = new System.Collections.Generic.List<int>();
            this.m_VCamOri = new System.Collections.Generic.List<int>();
            this.m_VReaLit = new System.Collections.Generic.List<int>();
            this.m_VSriSne = new System.Collections.Generic.List<int>();
            this.m_VIllDayL = new System.Collections.Generic.List<int>();
            this.m_VSubDist = new System.Collections.Generic.List<int>();
            this.m_VSubLoca = new System.Collections.Generic.List<int>();
        }
    }
    /// <summary>
    /// Shares the CFName and ThmImg element names with ScnCorInf, but the two are separate types,
    /// and values read into one are not visible through the other.
    /// </summary>
    public class DigCorInf {

        [System.Xml.Serialization.XmlElementAttribute("CFName")]
        public System.Collections.Generic.List<string> m_VCFName;

        [System.Xml.Serialization.XmlElementAttribute("OrgImg")]
        public System.Collections.Generic.List<string> m_VOrgImg;

        [System.Xml.Serialization.XmlElementAttribute("ThmImg")]
        public System.Collections.Generic.List<string> m_VThmImg;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public DigCorInf() {
            this.m_VCFName = new System.Collections.Generic.List<string>();
            this.m_VOrgImg = new System.Collections.Generic.List<string>();
            this.m_VThmImg = new System.Collections.Generic.List<string>();
        }
    }

    /// <summary>
    /// All seven fields are lists, so even items such as DivNum or Pay are stored and read as
    /// lists. A reader wanting one value must handle zero or several elements.
    /// </summary>
    public class FAD_Order_Info {

        [System.Xml.Serialization.XmlElementAttribute("CID")]
        public System.Collections.Generic.List<string> m_VCID;

        [System.Xml.Serialization.XmlElementAttribute("DivNum")]
        public System.Collections.Generic.List<int> m_VDivNum;

        [System.Xml.Serialization.XmlElementAttribute("DivAll")]
        public System.Collections.Generic.List<int> m_VDivAll;

        [System.Xml.Serialization.XmlElementAttribute("Usr")]
        public System.Collections.Generic.List<string> m_VUsr;

        [System.Xml.Serialization.XmlElementAttribute("Tel")]
        public System.Collections.Generic.List<string> m_VTel;

        [System.Xml.Serialization.XmlElementAttribute("Adr")]
        public System.Collections.Generic.List<string> m_VAdr;

        [System.Xml.Serialization.XmlElementAttribute("Pay")]
        public System.Collections.Generic.List<int> m_VPay;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public FAD_Order_Info() {
            this.m_VCID = new System.Collections.Generic.List<string>();
            this.m_VDivNum = new System.Collections.Generic.List<int>();
            this.m_VDivAll = new System.Collections.Generic.List<int>();
            this.m_VUsr = new System.Collections.Generic.List<string>();
            this.m_VTel = new System.Collections.Generic.List<string>();
            this.m_VAdr = new System.Collections.Generic.List<string>();
            this.m_VPay = new System.Collections.Generic.List<int>();
        }
    }

    /// <summary>
    /// Both fields are string lists. Nothing here checks that folder entries and INI path entries
    /// match in count.
    /// </summary>
    public class CT_Order_Info {

        [System.Xml.Serialization.XmlElementAttribute("CT_Order_Folder")]
        public System.Collections.Generic.List<string> m_VCT_Order_Folder;

        [System.Xml.Serialization.XmlElementAttribute("CT_Order_Info_INI_Path")]
        public System.Collections.Generic.List<string> m_VCT_Order_Info_INI_Path;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        public CT_Order_Info() {
            this.m_VCT_Order_Folder = new System.Collections.Generic.List<string>();
            this.m_VCT_Order_Info_INI_Path = new System.Collections.Generic.List<string>();
        }
    }

    /// <summary>
    /// Unlike the other types here, this holds a single string rather than a list.
    /// </summary>
    public class WG_None_Image_Info {

        /// <summary>
        /// Left null by the constructor. XmlSerializer writes no element for a null string, and if
        /// the element is absent on read, the field stays null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("WG_None_Image_Path")]
        public string m_FWG_None_Image_Path;

        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// The body is empty because the only field needing a default is Space, which its
        /// initializer sets.
        /// </summary>
        public WG_None_Image_Info() {
        }
    }
}
