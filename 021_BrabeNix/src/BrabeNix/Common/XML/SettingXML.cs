/*
 * Holds the application settings laid out for XmlSerializer: the DPOF selection mode, the folders
 * for order exchange, exclusion and image export, per-print-ID output targets, and network
 * connection info. XmlSerializer builds each class through its public parameterless constructor
 * and then overwrites the fields found in the XML, so constructor values act as defaults for
 * missing elements. Each entry in mTargetDPOF is written as a repeated TargetDPOF element with no
 * wrapper, while the PCH-specific target is a single TargetDPOFSelectPCH element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrabeNix.Common.XML
{
    public class SettingXML
    {
        /// <summary>
        /// 自動変換対象のDpofタイプ
        /// </summary>
        public eTargetDPOFType mTargetDPOFType;
        /// <summary>
        /// プリントアクセプタンス連携フォルダ
        /// </summary>
        public string OrderFolderForPrintAcceptance;
        /// <summary>
        /// ドロップ対象外DPOFファイル
        /// </summary>
        public string ExcludedDPOFFile;
        /// <summary>
        /// ドロップ対象外DPOFファイルの接続情報
        /// </summary>
        public IdPassInfo idpass_ExcludedDPOFFile;
        /// <summary>
        /// 画像ファイル抽出先のルートフォルダ
        /// </summary>
        public string ImageFileExportRootFolder;
        /// <summary>
        /// (PCH未指定の)出力DPOFフォルダ
        /// </summary>
        [XmlElement("TargetDPOF")]
        public List<TargetDPOF> mTargetDPOF;
        /// <summary>
        /// (特定PCH指定の)出力DPOFフォルダ
        /// </summary>
        [XmlElement("TargetDPOFSelectPCH")]
        public TargetDPOF mTargetDPOFSelectPCH;


        public SettingXML()
        {
            // By default only DPOF files without a specified PCH are targeted.
            mTargetDPOFType = eTargetDPOFType.NotExistsPCH;
            this.OrderFolderForPrintAcceptance = @"C:\QSS\Order";
            this.ExcludedDPOFFile = "";
            ImageFileExportRootFolder = "";
            // Non-null defaults here and below let code that reads a fresh instance skip null
            // checks.
            mTargetDPOF = new List<TargetDPOF>();
            mTargetDPOFSelectPCH = new TargetDPOF();
            idpass_ExcludedDPOFFile = new IdPassInfo();
        }
    }

    /// <summary>
    /// プリントID単位に出力するDPOFパスに関する設定を保有
    /// </summary>
    public class TargetDPOF
    {
        /// <summary>
        /// 使用するかどうか
        /// </summary>
        [XmlElement("IsUse")]
        public eIsUse IsUse;
        /// <summary>
        /// (出力DPOF格納フォルダ)[1～2]
        /// </summary>
        [XmlElement("number")]
        public int number;
        /// <summary>
        /// (出力DPOF格納フォルダ)プリントID名
        /// </summary>
        [XmlElement("name")]
        public string name;
        /// <summary>
        /// (出力DPOF格納フォルダ)PCH番号
        /// </summary>
        [XmlElement("PCHNumber")]
        public int PCHNumber;
        /// <summary>
        /// (出力DPOF格納フォルダ)Path
        /// </summary>
        [XmlElement("OutputFolder")]
        public string OutputFolder;
        /// <summary>
        /// (出力DPOF格納フォルダ)Path(ネットワーク接続情報有り)
        /// </summary>
        [XmlElement("idpass_OutputFolder")]
        public IdPassInfo idpass_OutputFolder;
        /// <summary>
        /// ：ソートするかどうか
        /// </summary>
        [XmlElement("IsSort")]
        public eIsSort IsSort;
        /// <summary>
        /// リネームするか
        /// </summary>
        [XmlElement("IsRenama")]
        public eIsRename IsRenama;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TargetDPOF()
        {
            // This constructor sets only IsUse. number and PCHNumber stay 0, the strings and
            // idpass_OutputFolder stay null, and IsSort and IsRenama stay NotSet, which is their
            // zero value.
            this.IsUse = eIsUse.DoNotUse;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TargetDPOF(int pNumber)
        {
            this.IsUse = eIsUse.DoNotUse;
            this.number = pNumber;
            this.name = "";
            // New numbered targets default to PCH 1, no sorting and no renaming.
            this.PCHNumber = 1;
            this.OutputFolder = "";
            this.IsSort = eIsSort.DoNotSort;
            this.IsRenama = eIsRename.DoNotRename;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TargetDPOF(int pNumber, string pName)
        {
            this.IsUse = eIsUse.DoNotUse;
            this.number = pNumber;
            this.name = pName;
            this.PCHNumber = 1;

            this.OutputFolder = "";
            this.IsSort = eIsSort.DoNotSort;
            this.IsRenama = eIsRename.DoNotRename;
            // Unlike the single-argument constructor, this one also creates empty network
            // connection info.
            this.idpass_OutputFolder = new IdPassInfo();
        }
    }

    /// <summary>
    /// ネットワーク接続情報
    /// </summary>
    public class IdPassInfo
    {
        /// <summary>
        /// 接続パスワードデータ保存領域
        /// </summary>
        public uint Name_Password_Memory;
        /// <summary>
        /// ネットワーク接続時のユーザー名
        /// </summary>
        public string Network_Name;
        /// <summary>
        /// ネットワーク接続時のパスワード
        /// </summary>
        public string Network_Password;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IdPassInfo()
        {
            // An empty instance has a zero storage value and an empty name and password, so
            // serialization writes empty elements instead of omitting them.
            Name_Password_Memory = 0;
            this.Network_Name = "";
            this.Network_Password = "";
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pName_Password_Memory">接続パスワードデータ保存領域</param>
        /// <param name="pNetwork_Name">ネットワーク接続時のユーザー名</param>
        /// <param name="pNetwork_Password">ネットワーク接続時のパスワード</param>
        public IdPassInfo(uint pName_Password_Memory,
                    string pNetwork_Name,
                    string pNetwork_Password)
        {
            // Stores the three values as passed, without checking them.
            Name_Password_Memory = pName_Password_Memory;
            this.Network_Name = pNetwork_Name;
            this.Network_Password = pNetwork_Password;
        }
    }
}
