/*
 * Defines data classes that XmlSerializer maps to and from XML. They carry image-quality item
 * tables, function revision and parameter records, model parameters, trimming points and per-frame
 * correction settings. Every member is a public List field tagged with XmlElementAttribute, so
 * each entry is written as its own repeated child element, in field declaration order and with no
 * wrapping element; reading adds one entry per matching element. The classes nest by holding lists
 * of one another: ImgQlInf gathers the item classes and IQGrpInf, the item classes hold FncFlg,
 * ImgFncInf holds FncRev and FncInf, FramPara gathers SysCom, CorInf, CorType, CorPrm and FaceRev,
 * and FaceRev holds FaceInf. Each constructor gives every list an empty instance, and nothing here
 * checks counts, ranges or how one list relates to another.
 */
namespace ZENROTIX.Controller.Common.XMLACC {
    using System.Xml.Serialization;
    
    /// <summary>
    /// Container for the quality-item tables. When serialized as the top object it becomes an
    /// &lt;ImgQlInf&gt; element, because no XmlRoot attribute renames it. Its nine lists appear as
    /// sibling child elements in the order the fields are declared below, and each element also
    /// carries the xml:space attribute from Space.
    /// </summary>
    public class ImgQlInf {
        
        /// <summary>
        /// Each NegaNrmQltInf entry becomes one &lt;NegaNrmQltInf&gt; child directly under this
        /// element: two entries give two consecutive siblings, and an empty list writes nothing.
        /// The string in the attribute sets the XML name, so renaming the field leaves the file
        /// format unchanged. Changing that string stops existing files from filling this list.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("NegaNrmQltInf")]
        public System.Collections.Generic.List<NegaNrmQltInf> m_VNegaNrmQltInf;
        
        [System.Xml.Serialization.XmlElementAttribute("PosiNrmQltInf")]
        public System.Collections.Generic.List<PosiNrmQltInf> m_VPosiNrmQltInf;
        
        /// <summary>
        /// Media entries are written after all Nega and Posi entries. Elements of one kind are
        /// never interleaved with another kind on output, even if a caller fills the lists in a
        /// mixed order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("MediaNrmQltInf")]
        public System.Collections.Generic.List<MediaNrmQltInf> m_VMediaNrmQltInf;
        
        [System.Xml.Serialization.XmlElementAttribute("DRawNrmQltInf")]
        public System.Collections.Generic.List<DRawNrmQltInf> m_VDRawNrmQltInf;
        
        /// <summary>
        /// The four Spc lists follow the four Nrm lists because XmlSerializer writes fields in
        /// declaration order. Moving a field declaration moves its elements in every file written
        /// afterwards.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("NegaSpcQltInf")]
        public System.Collections.Generic.List<NegaSpcQltInf> m_VNegaSpcQltInf;
        
        [System.Xml.Serialization.XmlElementAttribute("PosiSpcQltInf")]
        public System.Collections.Generic.List<PosiSpcQltInf> m_VPosiSpcQltInf;
        
        [System.Xml.Serialization.XmlElementAttribute("MediaSpcQltInf")]
        public System.Collections.Generic.List<MediaSpcQltInf> m_VMediaSpcQltInf;
        
        [System.Xml.Serialization.XmlElementAttribute("DRawSpcQltInf")]
        public System.Collections.Generic.List<DRawSpcQltInf> m_VDRawSpcQltInf;
        
        /// <summary>
        /// IQGrpInf entries come last in the element and hold only group numbers. Nothing in these
        /// classes links a group number to the quality-item entries above.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("IQGrpInf")]
        public System.Collections.Generic.List<IQGrpInf> m_VIQGrpInf;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor. Creating every list here lets
        /// callers use Add without null checks. On reading, the serializer fills these existing
        /// lists, so an element absent from the input leaves its list empty rather than null.
        /// </summary>
        public ImgQlInf() {
            this.m_VNegaNrmQltInf = new System.Collections.Generic.List<NegaNrmQltInf>();
            this.m_VPosiNrmQltInf = new System.Collections.Generic.List<PosiNrmQltInf>();
            this.m_VMediaNrmQltInf = new System.Collections.Generic.List<MediaNrmQltInf>();
            this.m_VDRawNrmQltInf = new System.Collections.Generic.List<DRawNrmQltInf>();
            this.m_VNegaSpcQltInf = new System.Collections.Generic.List<NegaSpcQltInf>();
            this.m_VPosiSpcQltInf = new System.Collections.Generic.List<PosiSpcQltInf>();
            this.m_VMediaSpcQltInf = new System.Collections.Generic.List<MediaSpcQltInf>();
            this.m_VDRawSpcQltInf = new System.Collections.Generic.List<DRawSpcQltInf>();
            this.m_VIQGrpInf = new System.Collections.Generic.List<IQGrpInf>();
        }
    }
    
    /// <summary>
    /// Entry for one item of the Nega Nrm table: MNo and TNo number lists, a name key and the
    /// related FncFlg records. Every field is a list, so any of them may hold zero or several
    /// values. Code that reads a single number must check Count before indexing [0].
    /// </summary>
    public class NegaNrmQltInf {
        
        // 大項目No
        [System.Xml.Serialization.XmlElementAttribute("MNo")]
        public System.Collections.Generic.List<uint> m_VMNo;
        
        // 中項目No
        [System.Xml.Serialization.XmlElementAttribute("TNo")]
        public System.Collections.Generic.List<uint> m_VTNo;
        
        // 名称Key
        [System.Xml.Serialization.XmlElementAttribute("Key")]
        public System.Collections.Generic.List<string> m_VKey;
        
        // 関連機能一覧： 関連機能群
        [System.Xml.Serialization.XmlElementAttribute("FncFlg")]
        public System.Collections.Generic.List<FncFlg> m_VFncFlg;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        /// <summary>
        /// The Space field initializer runs before this body, so a new entry already writes
        /// xml:space="preserve" even when every list stays empty.
        /// </summary>
        public NegaNrmQltInf() {
            // MNo and TNo are read as uint. A negative or non-numeric value such as -1 in the XML
            // makes the whole Deserialize call throw an InvalidOperationException, not just skip
            // this entry.
            this.m_VMNo = new System.Collections.Generic.List<uint>();
            this.m_VTNo = new System.Collections.Generic.List<uint>();
            // Key text is kept exactly as stored. The xml:space="preserve" attribute on the
            // enclosing element marks its whitespace as significant to XML consumers.
            this.m_VKey = new System.Collections.Generic.List<string>();
            // FncFlg entries nest as full <FncFlg> elements, each with its own FNo and Flg lists
            // and its own xml:space attribute.
            this.m_VFncFlg = new System.Collections.Generic.List<FncFlg>();
        }
    }
    
    /// <summary>
    /// Same fields, element names and order as NegaNrmQltInf. Only the element it is written under
    /// differs, so the Nrm classes keep matching file layouts only while each change is made to all
    /// four.
    /// </summary>
    public class PosiNrmQltInf {
        
        // 大項目No
        [System.Xml.Serialization.XmlElementAttribute("MNo")]
        public System.Collections.Generic.List<uint> m_VMNo;
        
        // 中項目No
        [System.Xml.Serialization.XmlElementAttribute("TNo")]
        public System.Collections.Generic.List<uint> m_VTNo;
        
        // 名称Key
        [System.Xml.Serialization.XmlElementAttribute("Key")]
        public System.Collections.Generic.List<string> m_VKey;
        
        // 関連機能一覧： 関連機能群
        [System.Xml.Serialization.XmlElementAttribute("FncFlg")]
        public System.Collections.Generic.List<FncFlg> m_VFncFlg;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        /// <summary>
        /// Written in the same shape as the Nega constructor: an element missing from the input
        /// leaves its list empty.
        /// </summary>
        public PosiNrmQltInf() {
            this.m_VMNo = new System.Collections.Generic.List<uint>();
            this.m_VTNo = new System.Collections.Generic.List<uint>();
            this.m_VKey = new System.Collections.Generic.List<string>();
            this.m_VFncFlg = new System.Collections.Generic.List<FncFlg>();
        }
    }
    
    /// <summary>
    /// Same layout as NegaNrmQltInf, written under &lt;MediaNrmQltInf&gt;.
    /// </summary>
    public class MediaNrmQltInf {
        
        // 大項目No
        [System.Xml.Serialization.XmlElementAttribute("MNo")]
        public System.Collections.Generic.List<uint> m_VMNo;
        
        // 中項目No
        [System.Xml.Serialization.XmlElementAttribute("TNo")]
        public System.Collections.Generic.List<uint> m_VTNo;
        
        // 名称Key
        [System.Xml.Serialization.XmlElementAttribute("Key")]
        public System.Collections.Generic.List<string> m_VKey;
        
        // 関連機能一覧： 関連機能群
        [System.Xml.Serialization.XmlElementAttribute("FncFlg")]
        public System.Collections.Generic.List<FncFlg> m_VFncFlg;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        public MediaNrmQltInf() {
            this.m_VMNo = new System.Collections.Generic.List<uint>();
            this.m_VTNo = new System.Collections.Generic.List<uint>();
            this.m_VKey = new System.Collections.Generic.List<string>();
            this.m_VFncFlg = new System.Collections.Generic.List<FncFlg>();
        }
    }
    
    /// <summary>
    /// Same layout as NegaNrmQltInf, written under &lt;DRawNrmQltInf&gt;.
    /// </summary>
    public class DRawNrmQltInf {
        
        // 大項目No
        [System.Xml.Serialization.XmlElementAttribute("MNo")]
        public System.Collections.Generic.List<uint> m_VMNo;
        
        // 中項目No
        [System.Xml.Serialization.XmlElementAttribute("TNo")]
        public System.Collections.Generic.List<uint> m_VTNo;
        
        // 名称Key
        [System.Xml.Serialization.XmlElementAttribute("Key")]
        public System.Collections.Generic.List<string> m_VKey;
        
        // 関連機能一覧： 関連機能群
        [System.Xml.Serialization.XmlElementAttribute("FncFlg")]
        public System.Collections.Generic.List<FncFlg> m_VFncFlg;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        public DRawNrmQltInf() {
            this.m_VMNo = new System.Collections.Generic.List<uint>();
            this.m_VTNo = new System.Collections.Generic.List<uint>();
            this.m_VKey = new System.Collections.Generic.List<string>();
            this.m_VFncFlg = new System.Collections.Generic.List<FncFlg>();
        }
    }
    
    /// <summary>
    /// Entry for one item of the Nega Spc table. Compared with the Nrm entries it adds an SNo list,
    /// so its children are written in the order MNo, SNo, TNo, Key, FncFlg. An entry with MNo {1},
    /// SNo {2}, TNo {3} writes
    /// &lt;MNo&gt;1&lt;/MNo&gt;&lt;SNo&gt;2&lt;/SNo&gt;&lt;TNo&gt;3&lt;/TNo&gt;.
    /// </summary>
    public class NegaSpcQltInf {
        
        // 大項目No
        [System.Xml.Serialization.XmlElementAttribute("MNo")]
        public System.Collections.Generic.List<uint> m_VMNo;
        
        // 中項目No
        [System.Xml.Serialization.XmlElementAttribute("SNo")]
        public System.Collections.Generic.List<uint> m_VSNo;
        
        // 小項目No
        [System.Xml.Serialization.XmlElementAttribute("TNo")]
        public System.Collections.Generic.List<uint> m_VTNo;
        
        // 名称Key
        [System.Xml.Serialization.XmlElementAttribute("Key")]
        public System.Collections.Generic.List<string> m_VKey;
        
        // 関連機能一覧： 関連機能群
        [System.Xml.Serialization.XmlElementAttribute("FncFlg")]
        public System.Collections.Generic.List<FncFlg> m_VFncFlg;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        public NegaSpcQltInf() {
            this.m_VMNo = new System.Collections.Generic.List<uint>();
            // The order in which the constructor creates the lists has no effect on the XML. Only
            // the field declaration order places <SNo> between <MNo> and <TNo>.
            this.m_VSNo = new System.Collections.Generic.List<uint>();
            this.m_VTNo = new System.Collections.Generic.List<uint>();
            this.m_VKey = new System.Collections.Generic.List<string>();
            // Each FncFlg entry here has the same shape as those in the Nrm entries.
            this.m_VFncFlg = new System.Collections.Generic.List<FncFlg>();
        }
    }
    
    /// <summary>
    /// Same fields, element names and order as NegaSpcQltInf. The Spc classes keep matching layouts
    /// only while each change is made to all four.
    /// </summary>
    public class PosiSpcQltInf {
        
        // 大項目No
        [System.Xml.Serialization.XmlElementAttribute("MNo")]
        public System.Collections.Generic.List<uint> m_VMNo;
        
        // 中項目No
        [System.Xml.Serialization.XmlElementAttribute("SNo")]
        public System.Collections.Generic.List<uint> m_VSNo;
        
        // 小項目No
        [System.Xml.Serialization.XmlElementAttribute("TNo")]
        public System.Collections.Generic.List<uint> m_VTNo;
        
        // 名称Key
        [System.Xml.Serialization.XmlElementAttribute("Key")]
        public System.Collections.Generic.List<string> m_VKey;
        
        // 関連機能一覧： 関連機能群
        [System.Xml.Serialization.XmlElementAttribute("FncFlg")]
        public System.Collections.Generic.List<FncFlg> m_VFncFlg;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        public PosiSpcQltInf() {
            this.m_VMNo = new System.Collections.Generic.List<uint>();
            this.m_VSNo = new System.Collections.Generic.List<uint>();
            this.m_VTNo = new System.Collections.Generic.List<uint>();
            this.m_VKey = new System.Collections.Generic.List<string>();
            this.m_VFncFlg = new System.Collections.Generic.List<FncFlg>();
        }
    }
    
    /// <summary>
    /// Same layout as NegaSpcQltInf, written under &lt;MediaSpcQltInf&gt;.
    /// </summary>
    public class MediaSpcQltInf {
        
        // 大項目No
        [System.Xml.Serialization.XmlElementAttribute("MNo")]
        public System.Collections.Generic.List<uint> m_VMNo;
        
        // 中項目No
        [System.Xml.Serialization.XmlElementAttribute("SNo")]
        public System.Collections.Generic.List<uint> m_VSNo;
        
        // 小項目No
        [System.Xml.Serialization.XmlElementAttribute("TNo")]
        public System.Collections.Generic.List<uint> m_VTNo;
        
        // 名称Key
        [System.Xml.Serialization.XmlElementAttribute("Key")]
        public System.Collections.Generic.List<string> m_VKey;
        
        // 関連機能一覧： 関連機能群
        [System.Xml.Serialization.XmlElementAttribute("FncFlg")]
        public System.Collections.Generic.List<FncFlg> m_VFncFlg;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        public MediaSpcQltInf() {
            this.m_VMNo = new System.Collections.Generic.List<uint>();
            this.m_VSNo = new System.Collections.Generic.List<uint>();
            this.m_VTNo = new System.Collections.Generic.List<uint>();
            this.m_VKey = new System.Collections.Generic.List<string>();
            this.m_VFncFlg = new System.Collections.Generic.List<FncFlg>();
        }
    }
    
    /// <summary>
    /// Same layout as NegaSpcQltInf, written under &lt;DRawSpcQltInf&gt;.
    /// </summary>
    public class DRawSpcQltInf {
        
        // 大項目No
        [System.Xml.Serialization.XmlElementAttribute("MNo")]
        public System.Collections.Generic.List<uint> m_VMNo;
        
        // 中項目No
        [System.Xml.Serialization.XmlElementAttribute("SNo")]
        public System.Collections.Generic.List<uint> m_VSNo;
        
        // 小項目No
        [System.Xml.Serialization.XmlElementAttribute("TNo")]
        public System.Collections.Generic.List<uint> m_VTNo;
        
        // 名称Key
        [System.Xml.Serialization.XmlElementAttribute("Key")]
        public System.Collections.Generic.List<string> m_VKey;
        
        // 関連機能一覧： 関連機能群
        [System.Xml.Serialization.XmlElementAttribute("FncFlg")]
        public System.Collections.Generic.List<FncFlg> m_VFncFlg;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        public DRawSpcQltInf() {
            this.m_VMNo = new System.Collections.Generic.List<uint>();
            this.m_VSNo = new System.Collections.Generic.List<uint>();
            this.m_VTNo = new System.Collections.Generic.List<uint>();
            this.m_VKey = new System.Collections.Generic.List<string>();
            this.m_VFncFlg = new System.Collections.Generic.List<FncFlg>();
        }
    }
    
    /// <summary>
    /// Holds only GNo values as uint. Several group numbers in one entry are written as repeated
    /// &lt;GNo&gt; siblings in list order.
    /// </summary>
    public class IQGrpInf {
        
        // グループNo
        [System.Xml.Serialization.XmlElementAttribute("GNo")]
        public System.Collections.Generic.List<uint> m_VGNo;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        /// <summary>
        /// An IQGrpInf created without GNo values still writes an element carrying just its
        /// xml:space attribute.
        /// </summary>
        public IQGrpInf() {
            this.m_VGNo = new System.Collections.Generic.List<uint>();
        }
    }

    /// <summary>
    /// Pairs function numbers with flags through two parallel lists that nothing ties together. FNo
    /// {3,7} with Flg {1,1} is written as
    /// &lt;FNo&gt;3&lt;/FNo&gt;&lt;FNo&gt;7&lt;/FNo&gt;&lt;Flg&gt;1&lt;/Flg&gt;&lt;Flg&gt;1&lt;/Flg&gt;,
    /// all FNo first and then all Flg. Matching a flag to a function by position therefore works
    /// only while both lists keep the same length and order.
    /// </summary>
    public class FncFlg {
                
        // 機能No
        [System.Xml.Serialization.XmlElementAttribute("FNo")]
        public System.Collections.Generic.List<uint> m_VFNo;
        
        // 機能操作フラグ：ON/OFF（0/1）→常に１（IMGNRMUTはデフォルト0としておくフラグを後に引継ぐため）
        [System.Xml.Serialization.XmlElementAttribute("Flg")]
        public System.Collections.Generic.List<uint> m_VFlg;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        /// <summary>
        /// Both lists start empty, so a reader that indexes m_VFlg for an FNo entry must first
        /// check that the matching position exists.
        /// </summary>
        public FncFlg() {
            this.m_VFNo = new System.Collections.Generic.List<uint>();
            this.m_VFlg = new System.Collections.Generic.List<uint>();
        }
    }
    
    /// <summary>
    /// Function record. It ties function numbers to an effect-changed value, FncRev revision
    /// parameters, SetNode strings, an InfMax count and FncInf parameter entries. InfMax is stored
    /// as its own value and is not derived from m_VFncInf.Count, so code that adds or removes
    /// FncInf entries must update both itself.
    /// </summary>
    public class ImgFncInf {
        
        // 機能番号
        [System.Xml.Serialization.XmlElementAttribute("FNo")]
        public System.Collections.Generic.List<uint> m_VFNo;

        // 画像影響し：画像修正済みフラグ
        [System.Xml.Serialization.XmlElementAttribute("EffChg")]
        public System.Collections.Generic.List<uint> m_VEffChg;
        
        // 機能リビジョン
        [System.Xml.Serialization.XmlElementAttribute("FncRev")]
        public System.Collections.Generic.List<FncRev> m_VFncRev;
        
        // 機能情報内容設定ノード設定値
        [System.Xml.Serialization.XmlElementAttribute("SetNode")]
        public System.Collections.Generic.List<string> m_VSetNode;
        
        // 機能情報パラメータ数
        [System.Xml.Serialization.XmlElementAttribute("InfMax")]
        public System.Collections.Generic.List<uint> m_VInfMax;
        
        // 機能情報
        [System.Xml.Serialization.XmlElementAttribute("FncInf")]
        public System.Collections.Generic.List<FncInf> m_VFncInf;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        /// <summary>
        /// Every list starts empty, so a new ImgFncInf writes only its element and xml:space
        /// attribute until the lists are filled.
        /// </summary>
        public ImgFncInf() {
            this.m_VFNo = new System.Collections.Generic.List<uint>();
            // EffChg is a uint list, so it holds any non-negative number. Nothing here limits it
            // to 0 or 1.
            this.m_VEffChg = new System.Collections.Generic.List<uint>();
            this.m_VFncRev = new System.Collections.Generic.List<FncRev>();
            // SetNode values are plain strings. Nothing here parses or checks them.
            this.m_VSetNode = new System.Collections.Generic.List<string>();
            // InfMax gets a list like the others, so a file may give none or several counts, and a
            // reader has to handle both cases.
            this.m_VInfMax = new System.Collections.Generic.List<uint>();
            this.m_VFncInf = new System.Collections.Generic.List<FncInf>();
        }
    }
    
    /// <summary>
    /// Revision parameter entry. It has the same field names, types and order as FncInf except for
    /// the first list, which is written as &lt;RevPrmNo&gt; instead of &lt;InfPrmNo&gt;. Def, Min
    /// and Max are separate lists, and nothing checks that Min &lt;= Def &lt;= Max or that the
    /// lists have equal lengths.
    /// </summary>
    public class FncRev {
        
        // リビジョンパラメータ番号
        [System.Xml.Serialization.XmlElementAttribute("RevPrmNo")]
        public System.Collections.Generic.List<uint> m_VRevPrmNo;
        
        // 機能操作ノード名
        [System.Xml.Serialization.XmlElementAttribute("SetLeaf")]
        public System.Collections.Generic.List<string> m_VSetLeaf;
        
        // 機能操作しるし
        [System.Xml.Serialization.XmlElementAttribute("Kind")]
        public System.Collections.Generic.List<uint> m_VKind;
        
        // 機能操作配列数
        [System.Xml.Serialization.XmlElementAttribute("Num")]
        public System.Collections.Generic.List<uint> m_VNum;
        
        // 内容タイプ(デフォルト，値，必須文言)
        [System.Xml.Serialization.XmlElementAttribute("Type")]
        public System.Collections.Generic.List<uint> m_VType;
        
        // デフォルト値
        [System.Xml.Serialization.XmlElementAttribute("Def")]
        public System.Collections.Generic.List<double> m_VDef;
        
        // 値下限値
        [System.Xml.Serialization.XmlElementAttribute("Min")]
        public System.Collections.Generic.List<double> m_VMin;
        
        // 値上限値
        [System.Xml.Serialization.XmlElementAttribute("Max")]
        public System.Collections.Generic.List<double> m_VMax;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        /// <summary>
        /// XmlSerializer builds each &lt;FncRev&gt; element through this constructor and then
        /// appends the child values to these lists.
        /// </summary>
        public FncRev() {
            this.m_VRevPrmNo = new System.Collections.Generic.List<uint>();
            this.m_VSetLeaf = new System.Collections.Generic.List<string>();
            // Kind, Num and Type are uint lists, so as with the number lists elsewhere, a negative
            // value in the file makes deserialization fail.
            this.m_VKind = new System.Collections.Generic.List<uint>();
            this.m_VNum = new System.Collections.Generic.List<uint>();
            this.m_VType = new System.Collections.Generic.List<uint>();
            // Def, Min and Max are doubles written in the culture-independent XML number format.
            // 0.5 is written 0.5 on any locale, and a value such as 0,5 in the file fails to
            // parse.
            this.m_VDef = new System.Collections.Generic.List<double>();
            this.m_VMin = new System.Collections.Generic.List<double>();
            this.m_VMax = new System.Collections.Generic.List<double>();
        }
    }
    
    /// <summary>
    /// Parameter entry of a function, written as &lt;FncInf&gt; under ImgFncInf. Its shape matches
    /// FncRev, so code that copies one into the other maps RevPrmNo to InfPrmNo and keeps the
    /// remaining seven lists in the same order.
    /// </summary>
    public class FncInf {
        
        // 機能操作パラメータ番号
        [System.Xml.Serialization.XmlElementAttribute("InfPrmNo")]
        public System.Collections.Generic.List<uint> m_VInfPrmNo;
        
        // 機能操作ノード名
        [System.Xml.Serialization.XmlElementAttribute("SetLeaf")]
        public System.Collections.Generic.List<string> m_VSetLeaf;
        
        // 機能操作しるし
        [System.Xml.Serialization.XmlElementAttribute("Kind")]
        public System.Collections.Generic.List<uint> m_VKind;
        
        // 機能操作配列数
        [System.Xml.Serialization.XmlElementAttribute("Num")]
        public System.Collections.Generic.List<uint> m_VNum;
        
        // 内容タイプ(デフォルト，値，必須文言)
        [System.Xml.Serialization.XmlElementAttribute("Type")]
        public System.Collections.Generic.List<uint> m_VType;
        
        // デフォルト値
        [System.Xml.Serialization.XmlElementAttribute("Def")]
        public System.Collections.Generic.List<double> m_VDef;
        
        // 値下限値
        [System.Xml.Serialization.XmlElementAttribute("Min")]
        public System.Collections.Generic.List<double> m_VMin;
        
        // 値上限値
        [System.Xml.Serialization.XmlElementAttribute("Max")]
        public System.Collections.Generic.List<double> m_VMax;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        /// <summary>
        /// As in FncRev, all eight lists start empty. An entry read from a file holds only the
        /// elements that appeared in it.
        /// </summary>
        public FncInf() {
            // InfPrmNo is a uint list, so duplicate parameter numbers are kept in file order, not
            // merged.
            this.m_VInfPrmNo = new System.Collections.Generic.List<uint>();
            this.m_VSetLeaf = new System.Collections.Generic.List<string>();
            this.m_VKind = new System.Collections.Generic.List<uint>();
            this.m_VNum = new System.Collections.Generic.List<uint>();
            this.m_VType = new System.Collections.Generic.List<uint>();
            this.m_VDef = new System.Collections.Generic.List<double>();
            this.m_VMin = new System.Collections.Generic.List<double>();
            this.m_VMax = new System.Collections.Generic.List<double>();
        }
    }
    
    /// <summary>
    /// Model parameter entry: EnvDir strings, GNo, MNo and SNo numbers, and Key strings, written in
    /// that order. No list is tied to another by length, so repeated values in one entry are paired
    /// only by their position, if at all.
    /// </summary>
    public class MdlPrm {
        // 固有環境ディレクトリ名
        [System.Xml.Serialization.XmlElementAttribute("EnvDir")]
        public System.Collections.Generic.List<string> m_VEnvDir;
        
        // グループ番号
        [System.Xml.Serialization.XmlElementAttribute("GNo")]
        public System.Collections.Generic.List<uint> m_VGNo;
        
        // 大項目番号
        [System.Xml.Serialization.XmlElementAttribute("MNo")]
        public System.Collections.Generic.List<uint> m_VMNo;
        
        // 中項目番号
        [System.Xml.Serialization.XmlElementAttribute("SNo")]
        public System.Collections.Generic.List<uint> m_VSNo;
        
        // 名称Key
        [System.Xml.Serialization.XmlElementAttribute("Key")]
        public System.Collections.Generic.List<string> m_VKey;

        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        /// <summary>
        /// All five lists start empty, so a model entry with no elements in the file still
        /// deserializes without error.
        /// </summary>
        public MdlPrm() {
            // EnvDir values are stored as given. This class neither checks nor combines them as
            // paths.
            this.m_VEnvDir = new System.Collections.Generic.List<string>();
            this.m_VGNo = new System.Collections.Generic.List<uint>();
            this.m_VMNo = new System.Collections.Generic.List<uint>();
            this.m_VSNo = new System.Collections.Generic.List<uint>();
            this.m_VKey = new System.Collections.Generic.List<string>();
        }
    }
    
    /// <summary>
    /// Trimming data: PieceNum as int and TrzCorInf as strings. PieceNum is not derived from the
    /// number of TrzCorInf entries, and the point strings are not parsed here, so their format and
    /// their agreement with PieceNum are left to the code that uses them.
    /// </summary>
    public class TrzParam {
        // トリミングポイント数
        [System.Xml.Serialization.XmlElementAttribute("PieceNum")]
        public System.Collections.Generic.List<int> m_VPieceNum;
        
        // トリミングポイント情報
        [System.Xml.Serialization.XmlElementAttribute("TrzCorInf")]
        public System.Collections.Generic.List<string> m_VTrzCorInf;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        /// <summary>
        /// PieceNum is a signed int list, so unlike the uint lists a negative value in the file
        /// parses without error.
        /// </summary>
        public TrzParam() {
            this.m_VPieceNum = new System.Collections.Generic.List<int>();
            this.m_VTrzCorInf = new System.Collections.Generic.List<string>();
        }
    }

    /// <summary>
    /// Per-frame settings container. It holds the CFName strings and one list for each kind of
    /// correction record, written in the declaration order below. Every list may be empty or
    /// repeated, so a frame element can carry several records of one kind or none.
    /// </summary>
    public class FramPara {
                
        // 現行有効テーブルファイル名
        [System.Xml.Serialization.XmlElementAttribute("CFName")]
        public System.Collections.Generic.List<string> m_VCFName;

        // システムの補正許可レベル
        [System.Xml.Serialization.XmlElementAttribute("SysCom")]
        public System.Collections.Generic.List<SysCom> m_VSysCom;
        
        // 補正基本情報
        [System.Xml.Serialization.XmlElementAttribute("CorInf")]
        public System.Collections.Generic.List<CorInf> m_VCorInf;
        
        // 補正タイプ
        [System.Xml.Serialization.XmlElementAttribute("CorType")]
        public System.Collections.Generic.List<CorType> m_VCorType;
        
        // 補正パラメータ
        [System.Xml.Serialization.XmlElementAttribute("CorPrm")]
        public System.Collections.Generic.List<CorPrm> m_VCorPrm;
        
        // 顔認証・リビジョン
        [System.Xml.Serialization.XmlElementAttribute("FaceRev")]
        public System.Collections.Generic.List<FaceRev> m_VFaceRev;
        
        // 各種補正状態
        [System.Xml.Serialization.XmlElementAttribute("FrameInf")]
        public System.Collections.Generic.List<FrameInf> m_VFrameInf;
        
        // CMS情報
        [System.Xml.Serialization.XmlElementAttribute("CmsInf")]
        public System.Collections.Generic.List<CmsInf> m_VCmsInf;
        
        // NxN情報
        [System.Xml.Serialization.XmlElementAttribute("NxNInf")]
        public System.Collections.Generic.List<NxNInf> m_VNxNInf;
        
        // メディア情報
        [System.Xml.Serialization.XmlElementAttribute("MediaInf")]
        public System.Collections.Generic.List<MediaInf> m_VMediaInf;
        
        // 画像情報
        [System.Xml.Serialization.XmlElementAttribute("ImgInf")]
        public System.Collections.Generic.List<ImgInf> m_VImgInf;
        
        // 画像フィルタ・のぞき・フレア情報
        [System.Xml.Serialization.XmlElementAttribute("ImgFltInf")]
        public System.Collections.Generic.List<ImgFltInf> m_VImgFltInf;
        
        // トーンカーブ
        [System.Xml.Serialization.XmlElementAttribute("ToneCrv")]
        public System.Collections.Generic.List<ToneCrv> m_VToneCrv;
        
        // スポット補正内容
        [System.Xml.Serialization.XmlElementAttribute("SpotRev")]
        public System.Collections.Generic.List<SpotRev> m_VSpotRev;
        
        // ソフト補正パラメータ
        [System.Xml.Serialization.XmlElementAttribute("SoftRev")]
        public System.Collections.Generic.List<SoftRev> m_VSoftRev;
        
        // クロス補正パラメータ
        [System.Xml.Serialization.XmlElementAttribute("CrsRev")]
        public System.Collections.Generic.List<CrsRev> m_VCrsRev;
        
        // 赤目補正パラメータ
        [System.Xml.Serialization.XmlElementAttribute("REyeRev")]
        public System.Collections.Generic.List<REyeRev> m_VREyeRev;
        
        // MARQINPリビジョンNo
        [System.Xml.Serialization.XmlElementAttribute("MrgRev")]
        public System.Collections.Generic.List<MrgRev> m_VMrgRev;
        
        // ABOUTRIビジョンNo
        [System.Xml.Serialization.XmlElementAttribute("AbrRev")]
        public System.Collections.Generic.List<AbrRev> m_VAbrRev;
        
        // DISTITリビジョンNo
        [System.Xml.Serialization.XmlElementAttribute("DstRev")]
        public System.Collections.Generic.List<DstRev> m_VDstRev;
        
        // TRIMPTリビジョンNo
        [System.Xml.Serialization.XmlElementAttribute("TpzRev")]
        public System.Collections.Generic.List<TpzRev> m_VTpzRev;
        
        // 自動補正モードリビジョンNo
        [System.Xml.Serialization.XmlElementAttribute("AutoCrs")]
        public System.Collections.Generic.List<AutoCrs> m_VAutoCrs;
        
        // Alpha合成情報
        [System.Xml.Serialization.XmlElementAttribute("AlpChInf")]
        public System.Collections.Generic.List<AlpChInf> m_VAlpChInf;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Every one of the 23 lists is created here. A FramPara read from a file with only some
        /// record kinds present still has an empty list for every other kind.
        /// </summary>
        public FramPara() {
            // CFName strings are written first in the element, ahead of every record list.
            this.m_VCFName = new System.Collections.Generic.List<string>();
            this.m_VSysCom = new System.Collections.Generic.List<SysCom>();
            this.m_VCorInf = new System.Collections.Generic.List<CorInf>();
            this.m_VCorType = new System.Collections.Generic.List<CorType>();
            // CorPrm entries each hold a ScnCor list of doubles. See CorPrm below.
            this.m_VCorPrm = new System.Collections.Generic.List<CorPrm>();
            // FaceRev entries in turn hold FaceInf entries, so face data sits two levels below the
            // frame element.
            this.m_VFaceRev = new System.Collections.Generic.List<FaceRev>();
            this.m_VFrameInf = new System.Collections.Generic.List<FrameInf>();
            this.m_VCmsInf = new System.Collections.Generic.List<CmsInf>();
            this.m_VNxNInf = new System.Collections.Generic.List<NxNInf>();
            this.m_VMediaInf = new System.Collections.Generic.List<MediaInf>();
            this.m_VImgInf = new System.Collections.Generic.List<ImgInf>();
            this.m_VImgFltInf = new System.Collections.Generic.List<ImgFltInf>();
            this.m_VToneCrv = new System.Collections.Generic.List<ToneCrv>();
            this.m_VSpotRev = new System.Collections.Generic.List<SpotRev>();
            this.m_VSoftRev = new System.Collections.Generic.List<SoftRev>();
            this.m_VCrsRev = new System.Collections.Generic.List<CrsRev>();
            this.m_VREyeRev = new System.Collections.Generic.List<REyeRev>();
            this.m_VMrgRev = new System.Collections.Generic.List<MrgRev>();
            this.m_VAbrRev = new System.Collections.Generic.List<AbrRev>();
            this.m_VDstRev = new System.Collections.Generic.List<DstRev>();
            this.m_VTpzRev = new System.Collections.Generic.List<TpzRev>();
            this.m_VAutoCrs = new System.Collections.Generic.List<AutoCrs>();
            // AlpChInf is declared last, so its elements come last in each frame element.
            this.m_VAlpChInf = new System.Collections.Generic.List<AlpChInf>();
        }
    }

    /// <summary>
    /// Holds PasLevel values as signed ints. Several levels in one SysCom are written as repeated
    /// &lt;PasLevel&gt; siblings, and nothing limits their range.
    /// </summary>
    public class SysCom {
                
        // 補正許可レベル
        [System.Xml.Serialization.XmlElementAttribute("PasLevel")]
        public System.Collections.Generic.List<int> m_VPasLevel;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public SysCom() {
            // The only list in SysCom, so a SysCom read with no <PasLevel> child is an empty
            // record.
            this.m_VPasLevel = new System.Collections.Generic.List<int>();
        }
    }
    
    /// <summary>
    /// Correction base settings. Each of the 18 switches, limits, ratios and levels is a separate
    /// int list, written in declaration order from FixColSw to AtRedEyeBK. Nothing limits a list to
    /// one value or checks ranges, and a switch value is kept as any int rather than only 0 or 1.
    /// </summary>
    public class CorInf {
                
        // 修正色補正回路使用SW
        [System.Xml.Serialization.XmlElementAttribute("FixColSw")]
        public System.Collections.Generic.List<int> m_VFixColSw;
        
        // 顔位置算出
        [System.Xml.Serialization.XmlElementAttribute("FaceFind")]
        public System.Collections.Generic.List<int> m_VFaceFind;
        
        // 赤目補正
        [System.Xml.Serialization.XmlElementAttribute("AtRedEye")]
        public System.Collections.Generic.List<int> m_VAtRedEye;
        
        // 修正マスタ濃度位置制限
        [System.Xml.Serialization.XmlElementAttribute("MLimPos")]
        public System.Collections.Generic.List<int> m_VMLimPos;
        
        // 修正プリント濃度位置制限
        [System.Xml.Serialization.XmlElementAttribute("PLimPos")]
        public System.Collections.Generic.List<int> m_VPLimPos;
        
        // 修正マスタ濃度倍率制限
        [System.Xml.Serialization.XmlElementAttribute("MLimRto")]
        public System.Collections.Generic.List<int> m_VMLimRto;
        
        // 修正プリント濃度倍率制限
        [System.Xml.Serialization.XmlElementAttribute("PLimRto")]
        public System.Collections.Generic.List<int> m_VPLimRto;
        
        // 修正マスタ濃度倍率
        [System.Xml.Serialization.XmlElementAttribute("MRto")]
        public System.Collections.Generic.List<int> m_VMRto;
        
        // 修正プリント濃度倍率
        [System.Xml.Serialization.XmlElementAttribute("PRto")]
        public System.Collections.Generic.List<int> m_VPRto;
        
        // 標準修正濃度補正シーケンス使用SW
        [System.Xml.Serialization.XmlElementAttribute("StdDnsSw")]
        public System.Collections.Generic.List<int> m_VStdDnsSw;
        
        // 標準修正色補正シーケンス使用SW
        [System.Xml.Serialization.XmlElementAttribute("StdColSw")]
        public System.Collections.Generic.List<int> m_VStdColSw;
        
        // 修正濃度補正シーケンス使用SW
        [System.Xml.Serialization.XmlElementAttribute("ScnDnsSw")]
        public System.Collections.Generic.List<int> m_VScnDnsSw;
        
        // 修正色補正シーケンス使用SW
        [System.Xml.Serialization.XmlElementAttribute("ScnColSw")]
        public System.Collections.Generic.List<int> m_VScnColSw;
        
        // シーン
        [System.Xml.Serialization.XmlElementAttribute("Scn")]
        public System.Collections.Generic.List<int> m_VScn;
        
        // 赤目補正倍率
        [System.Xml.Serialization.XmlElementAttribute("REyeRto")]
        public System.Collections.Generic.List<int> m_VREyeRto;
        
        // 修正濃度補正度数
        [System.Xml.Serialization.XmlElementAttribute("TngLev")]
        public System.Collections.Generic.List<int> m_VTngLev;
        
        // カラーフェィドリファレンス
        [System.Xml.Serialization.XmlElementAttribute("CF")]
        public System.Collections.Generic.List<int> m_VCF;
        
        // 逆光赤目補正
        [System.Xml.Serialization.XmlElementAttribute("AtRedEyeBK")]
        public System.Collections.Generic.List<int> m_VAtRedEyeBK;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        /// <summary>
        /// Every list starts empty, so a CorInf deserialized from an element that lacks some
        /// children keeps those settings as empty lists, not zeros.
        /// </summary>
        public CorInf() {
            this.m_VFixColSw = new System.Collections.Generic.List<int>();
            this.m_VFaceFind = new System.Collections.Generic.List<int>();
            this.m_VAtRedEye = new System.Collections.Generic.List<int>();
            this.m_VMLimPos = new System.Collections.Generic.List<int>();
            this.m_VPLimPos = new System.Collections.Generic.List<int>();
            this.m_VMLimRto = new System.Collections.Generic.List<int>();
            this.m_VPLimRto = new System.Collections.Generic.List<int>();
            // MRto and PRto, like the other ratio and limit fields, are ints. Any fractional value
            // in the file makes deserialization fail.
            this.m_VMRto = new System.Collections.Generic.List<int>();
            this.m_VPRto = new System.Collections.Generic.List<int>();
            this.m_VStdDnsSw = new System.Collections.Generic.List<int>();
            this.m_VStdColSw = new System.Collections.Generic.List<int>();
            this.m_VScnDnsSw = new System.Collections.Generic.List<int>();
            this.m_VScnColSw = new System.Collections.Generic.List<int>();
            this.m_VScn = new System.Collections.Generic.List<int>();
            this.m_VREyeRto = new System.Collections.Generic.List<int>();
            this.m_VTngLev = new System.Collections.Generic.List<int>();
            // CF is an ordinary int list like the others. Its element name is just <CF>.
            this.m_VCF = new System.Collections.Generic.List<int>();
            // AtRedEyeBK is declared last, so its elements come last in each CorInf element.
            this.m_VAtRedEyeBK = new System.Collections.Generic.List<int>();
        }
    }
    
    /// <summary>
    /// Correction type record. Its first list uses the element name CorType, the same as the
    /// element FramPara writes for this class. A record with type 2 is therefore written as
    /// &lt;CorType xml:space="preserve"&gt;&lt;CorType&gt;2&lt;/CorType&gt;...&lt;/CorType&gt;,
    /// with the inner element holding the number.
    /// </summary>
    public class CorType {
                
        // 補正タイプ番号
        [System.Xml.Serialization.XmlElementAttribute("CorType")]
        public System.Collections.Generic.List<int> m_VCorType;
        
        // 濃度補正本数
        [System.Xml.Serialization.XmlElementAttribute("ConCorInt")]
        public System.Collections.Generic.List<int> m_VConCorInt;
        
        // 色補正本数
        [System.Xml.Serialization.XmlElementAttribute("ColCorInt")]
        public System.Collections.Generic.List<int> m_VColCorInt;
        
        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// ConCorInt and ColCorInt start as empty int lists. They are not derived from any other
        /// list here.
        /// </summary>
        public CorType() {
            this.m_VCorType = new System.Collections.Generic.List<int>();
            this.m_VConCorInt = new System.Collections.Generic.List<int>();
            this.m_VColCorInt = new System.Collections.Generic.List<int>();
        }
    }
    
    /// <summary>
    /// Holds ScnCor as doubles. The same list can carry both kinds of amount named in its comment,
    /// and nothing here marks which entry is which, so meaning follows only from position.
    /// </summary>
    public class CorPrm {
        // シーン補正量（濃度:度数、色:シーケンス番号）
        [System.Xml.Serialization.XmlElementAttribute("ScnCor")]
        public System.Collections.Generic.List<double> m_VScnCor;
        

        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        public CorPrm() {
            // ScnCor is the only list, so an empty CorPrm writes just its element and xml:space
            // attribute.
            this.m_VScnCor = new System.Collections.Generic.List<double>();
        }
    }

    /// <summary>
    /// Face record. FaceInfN is kept as its own int list and is not computed from m_VFaceInf.Count,
    /// so code that adds or removes FaceInf entries must update the count itself if readers rely on
    /// it.
    /// </summary>
    public class FaceRev {
                
        // 顔情報数
        [System.Xml.Serialization.XmlElementAttribute("FaceInfN")]
        public System.Collections.Generic.List<int> m_VFaceInfN;
        
        // 顔情報
        [System.Xml.Serialization.XmlElementAttribute("FaceInf")]
        public System.Collections.Generic.List<FaceInf> m_VFaceInf;

        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";
        
        /// <summary>
        /// Both lists start empty. A FaceRev read with &lt;FaceInfN&gt;0&lt;/FaceInfN&gt; and no
        /// FaceInf children ends with one count value and an empty face list.
        /// </summary>
        public FaceRev() {
            this.m_VFaceInfN = new System.Collections.Generic.List<int>();
            this.m_VFaceInf = new System.Collections.Generic.List<FaceInf>();
        }
    }
    
    /// <summary>
    /// One face entry: a confidence value and four corner lists of doubles. Each corner is a list,
    /// so its numbers are written as repeated elements, for example
    /// &lt;FaceLU&gt;10&lt;/FaceLU&gt;&lt;FaceLU&gt;20&lt;/FaceLU&gt;. This class does not fix how
    /// many numbers form one corner or what order they come in.
    /// </summary>
    public class FaceInf {
        
        // 信頼度
        [System.Xml.Serialization.XmlElementAttribute("Conf")]
        public System.Collections.Generic.List<double> m_VConf;
        
        // 顔左上位置座標
        [System.Xml.Serialization.XmlElementAttribute("FaceLU")]
        public System.Collections.Generic.List<double> m_VFaceLU;
        
        // 顔右上位置座標
        [System.Xml.Serialization.XmlElementAttribute("FaceRU")]
        public System.Collections.Generic.List<double> m_VFaceRU;
        
        // 顔左下位置座標
        [System.Xml.Serialization.XmlElementAttribute("FaceLD")]
        public System.Collections.Generic.List<double> m_VFaceLD;
        
        // 顔右下位置座標
        [System.Xml.Serialization.XmlElementAttribute("FaceRD")]
        public System.Collections.Generic.List<double> m_VFaceRD;
        

        // 予備項目
        [System.Xml.Serialization.XmlAttributeAttribute("space", Namespace="http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// Every list starts empty. Conf and the four corner lists are independent, so a face entry
        /// may carry a confidence with no coordinates, or the reverse.
        /// </summary>
        public FaceInf() {
            this.m_VConf = new System.Collections.Generic.List<double>();
            this.m_VFaceLU = new System.Collections.Generic.List<double>();
            this.m_VFaceRU = new System.Collections.Generic.List<double>();
            this.m_VFaceLD = new System.Collections.Generic.List<double>();
            // FaceRD is declared last, so its values are written after all FaceLD values in each
            // <FaceInf> element.
            this.m_VFaceRD = new System.Collections.Generic.List<double>();
        }
    }
}
