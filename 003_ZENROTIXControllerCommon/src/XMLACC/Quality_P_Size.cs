using System.Collections.Generic;

using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// ﾌﾟﾘﾝﾄ情報(画質)原稿種・仕上がりサイズクラスです。
    /// </summary>
    public class Quality_P_Size
    {
        /// <summary>
        /// 四ツ切ネガサイズ
        ///  (フィルム挿入口が横)
        /// </summary>
        [XmlElement("Nega_AcAll")]
        public int m_FNega_AcAll = new int();

        /// <summary>
        /// 四ツ切ネガサイズ
        ///  (フィルム挿入口が縦)
        /// </summary>
        [XmlElement("Nega_AcShadow")]
        public int m_FNega_AcShadow = new int();

        /// <summary>
        /// 四ツ切ネガサイズ
        ///  (三本のマークがフィルム挿入方向と平行)
        /// </summary>
        [XmlElement("Nega_AcHilight")]
        public int m_FNega_AcHilight = new int();

        /// <summary>
        /// 四ツ切ネガサイズ
        ///  (三本のマークがフィルム挿入方向と直交)
        /// </summary>
        [XmlElement("Nega_As")]
        public int m_FNega_As = new int();

        /// <summary>
        /// 四ツ切ネガサイズ
        ///  (三本のマークがフィルム挿入方向と平行：アドバンストフォトシステム)
        /// </summary>
        [XmlElement("Nega_Sat")]
        public int m_FNega_Sat = new int();

        /// <summary>
        /// 四ツ切ネガサイズ
        ///  (三本のマークがフィルム挿入方向と直交：アドバンストフォトシステム)
        /// </summary>
        [XmlElement("Nega_GraCtrl")]
        public int m_FNega_GraCtrl = new int();

        /// <summary>
        /// 四ツ切ネガサイズ
        ///  (オートドッジネガキャリア)
        /// </summary>
        [XmlElement("Nega_AutoDodge")]
        public int m_FNega_AutoDodge = new int();

        /// <summary>
        /// 四ツ切ネガサイズ
        /// </summary>
        [XmlElement("Nega_SlopeR")]
        public List<int> m_VNega_SlopeR;

        /// <summary>
        /// 四ツ切ネガサイズ
        /// </summary>
        [XmlElement("Nega_SlopeB")]
        public List<int> m_VNega_SlopeB;

        /// <summary>
        /// 四ツ切ポジサイズ
        ///  (フィルム挿入口が横)
        /// </summary>
        [XmlElement("Posi_AcAll")]
        public int m_FPosi_AcAll = new int();

        /// <summary>
        /// 四ツ切ポジサイズ
        ///  (フィルム挿入口が縦)
        /// </summary>
        [XmlElement("Posi_AcShadow")]
        public int m_FPosi_AcShadow = new int();

        /// <summary>
        /// 四ツ切ポジサイズ
        ///  (三本のマークがフィルム挿入方向と平行)
        /// </summary>
        [XmlElement("Posi_AcHilight")]
        public int m_FPosi_AcHilight = new int();

        /// <summary>
        /// 四ツ切ポジサイズ
        ///  (三本のマークがフィルム挿入方向と直交)
        /// </summary>
        [XmlElement("Posi_As")]
        public int m_FPosi_As = new int();

        /// <summary>
        /// 四ツ切ポジサイズ
        ///  (三本のマークがフィルム挿入方向と平行：アドバンストフォトシステム)
        /// </summary>
        [XmlElement("Posi_Sat")]
        public int m_FPosi_Sat = new int();

        /// <summary>
        /// 四ツ切ポジサイズ
        ///  (三本のマークがフィルム挿入方向と直交：アドバンストフォトシステム)
        /// </summary>
        [XmlElement("Posi_GraCtrl")]
        public int m_FPosi_GraCtrl = new int();

        /// <summary>
        /// 四ツ切ポジサイズ
        ///  (オートドッジポジキャリア)
        /// </summary>
        [XmlElement("Posi_AutoDodge")]
        public int m_FPosi_AutoDodge = new int();

        /// <summary>
        /// 四ツ切ポジサイズ
        /// </summary>
        [XmlElement("Posi_SlopeR")]
        public List<int> m_VPosi_SlopeR;

        /// <summary>
        /// 四ツ切ポジサイズ
        /// </summary>
        [XmlElement("Posi_SlopeB")]
        public List<int> m_VPosi_SlopeB;

        /// <summary>
        /// 四ツ切ﾒﾃﾞｨｱの用紙サイズ
        ///  (ﾒﾃﾞｨｱ)
        /// </summary>
        [XmlElement("Media_AcAll")]
        public int m_FMedia_AcAll = new int();

        /// <summary>
        /// 四ツ切ﾒﾃﾞｨｱの用紙サイズ
        ///  (ﾒﾃﾞｨｱ(Shadow))
        /// </summary>
        [XmlElement("Media_AcShadow")]
        public int m_FMedia_AcShadow = new int();

        /// <summary>
        /// 四ツ切ﾒﾃﾞｨｱの用紙サイズ
        ///  (ﾒﾃﾞｨｱ(Hilight))
        /// </summary>
        [XmlElement("Media_AcHilight")]
        public int m_FMedia_AcHilight = new int();

        /// <summary>
        /// 四ツ切ﾒﾃﾞｨｱの用紙サイズ
        ///  (ｺﾝｼｭｰﾏｰ五ツ切-TEX401MC)
        /// </summary>
        [XmlElement("Media_As")]
        public int m_FMedia_As = new int();

        /// <summary>
        /// 四ツ切ﾒﾃﾞｨｱの用紙サイズ
        ///  (ｺﾝｼｭｰﾏｰ五ツ切-QSS 0515Super RGB)
        /// </summary>
        [XmlElement("Media_Sat")]
        public int m_FMedia_Sat = new int();

        /// <summary>
        /// 四ツ切ﾒﾃﾞｨｱの用紙サイズ
        ///  (ｺﾝｼｭｰﾏｰ五ツ切-QP Universal)
        /// </summary>
        [XmlElement("Media_GraCtrl")]
        public int m_FMedia_GraCtrl = new int();

        /// <summary>
        /// 四ツ切ﾒﾃﾞｨｱの用紙サイズ
        ///  (ｺﾝｼｭｰﾏｰ五ツ切-QSS 4300/9300 RGB)
        /// </summary>
        [XmlElement("Media_AutoDodge")]
        public int m_FMedia_AutoDodge = new int();

        /// <summary>
        /// FBの用紙サイズ
        /// 四ツ切
        ///  (フィルム挿入口が横)
        /// </summary>
        [XmlElement("Fb_AcAll")]
        public int m_FFb_AcAll = new int();

        /// <summary>
        /// FBの用紙サイズ
        /// 四ツ切
        ///  (フィルム挿入口が縦)
        /// </summary>
        [XmlElement("Fb_AcShadow")]
        public int m_FFb_AcShadow = new int();

        /// <summary>
        /// FBの用紙サイズ
        /// 四ツ切
        ///  (三本のマークがフィルム挿入方向と平行)
        /// </summary>
        [XmlElement("Fb_AcHilight")]
        public int m_FFb_AcHilight = new int();

        /// <summary>
        /// FBの用紙サイズ
        /// 四ツ切
        ///  (三本のマークがフィルム挿入方向と直交)
        /// </summary>
        [XmlElement("Fb_As")]
        public int m_FFb_As = new int();

        /// <summary>
        /// FBの用紙サイズ
        /// 四ツ切
        ///  (三本のマークがフィルム挿入方向と平行：アドバンストフォトシステム)
        /// </summary>
        [XmlElement("Fb_Sat")]
        public int m_FFb_Sat = new int();

        /// <summary>
        /// FBの用紙サイズ
        /// 四ツ切
        ///  (三本のマークがフィルム挿入方向と直交：アドバンストフォトシステム)
        /// </summary>
        [XmlElement("Fb_GraCtrl")]
        public int m_FFb_GraCtrl = new int();

        /// <summary>
        /// FBの用紙サイズ
        /// 四ツ切
        ///  (オートドッジ)
        /// </summary>
        [XmlElement("Fb_AutoDodge")]
        public int m_FFb_AutoDodge = new int();

        /// <summary>
        /// RawﾒﾃﾞｨｱのA(cid)各用紙サイズ
        /// 四ツ切原稿
        /// </summary>
        [XmlElement("RawMedia_AcAll")]
        public List<int> m_VRawMedia_AcAll;

        /// <summary>
        /// RawﾒﾃﾞｨｱのA(cid)各用紙サイズ
        /// 四ツ切原稿
        /// </summary>
        [XmlElement("RawMedia_AcShadow")]
        public List<int> m_VRawMedia_AcShadow;

        /// <summary>
        /// RawﾒﾃﾞｨｱのA(cid)各用紙サイズ
        /// 四ツ切原稿
        /// </summary>
        [XmlElement("RawMedia_AcHilight")]
        public List<int> m_VRawMedia_AcHilight;

        /// <summary>
        /// RawﾒﾃﾞｨｱのA(cid)各用紙サイズ
        /// 四ツ切原稿
        /// </summary>
        [XmlElement("RawMedia_As")]
        public List<int> m_VRawMedia_As;

        /// <summary>
        /// RawﾒﾃﾞｨｱのA(cid)各用紙サイズ
        /// 四ツ切原稿
        /// </summary>
        [XmlElement("RawMedia_Sat")]
        public List<int> m_VRawMedia_Sat;

        /// <summary>
        /// RawﾒﾃﾞｨｱのA(cid)各用紙サイズ
        /// 四ツ切原稿
        /// </summary>
        [XmlElement("RawMedia_GraCtrl")]
        public List<int> m_VRawMedia_GraCtrl;

        /// <summary>
        /// RawﾒﾃﾞｨｱのA(cid)各用紙サイズ
        /// 四ツ切原稿
        /// </summary>
        [XmlElement("RawMedia_AutoDodge")]
        public List<int> m_VRawMedia_AutoDodge;

        /// <summary>
        /// 四ツ切原稿
        /// プリントファイルの用紙サイズ設定(Y)
        /// </summary>
        [XmlElement("Pchb_Y")]
        public int m_FPchb_Y = new int();

        /// <summary>
        /// 四ツ切原稿
        /// プリントファイルの用紙サイズ設定(M)
        /// </summary>
        [XmlElement("Pchb_M")]
        public int m_FPchb_M = new int();

        /// <summary>
        /// 四ツ切原稿
        /// プリントファイルの用紙サイズ設定(C)
        /// </summary>
        [XmlElement("Pchb_C")]
        public int m_FPchb_C = new int();

        /// <summary>
        /// 空白を空白として扱う(PreserveSpace)
        /// </summary>
        [XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        /// <summary>
        /// ﾌﾟﾘﾝﾄ情報(画質)原稿種・仕上がりｻｲｽﾞｸﾗｽのｺﾝｽﾄﾗｸﾀです。
        /// </summary>
        public Quality_P_Size()
        {
            //	動的配列値初期化      
            this.m_VNega_SlopeR = new List<int>();
            // This class has the same fields and element names as Quality_C_Size, so one XML
            // layout fits both. Any change to an element name must be made in all three size
            // classes, or files shared between them stop lining up. Every list is created here so
            // it is never null. Its items are written as repeated sibling elements with no
            // wrapper, and an empty list writes nothing.
            this.m_VNega_SlopeB = new List<int>();
            this.m_VPosi_SlopeR = new List<int>();
            // The slope lists have no fixed length in the code. Their size is the number of
            // matching elements in the file, so index access must check Count first. A file that
            // leaves them out gives empty lists, not null.
            this.m_VPosi_SlopeB = new List<int>();
            // The RawMedia lists use the same suffix order as the single-value fields above. When
            // the file is read, XmlSerializer adds items to these lists that already exist, in the
            // order they appear in the file.
            this.m_VRawMedia_AcAll = new List<int>();
            this.m_VRawMedia_AcShadow = new List<int>();
            this.m_VRawMedia_AcHilight = new List<int>();
            this.m_VRawMedia_As = new List<int>();
            this.m_VRawMedia_Sat = new List<int>();
            this.m_VRawMedia_GraCtrl = new List<int>();
            // A list field added to this class and not created here would be null until a file
            // containing it is read. This constructor must stay public and take no parameters,
            // because XmlSerializer needs that to create the object.
            this.m_VRawMedia_AutoDodge = new List<int>();
        }              
    }
}
