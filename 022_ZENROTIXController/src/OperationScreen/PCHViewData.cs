/*
 * Holds the display items for one print channel entry. Each item is a pchView1Data tagged with an
 * ePchListNo value, and the print type is chosen at construction. Both constructors call InitData,
 * which gives every item a fresh object: the CH item starts with the unsigned value 0 and the rest
 * with empty strings. Callers either swap whole item objects through the object-typed properties,
 * or read and write only the shown value through the matching ...Val properties. GetEnumerator
 * yields the items in the order of the ePchListNo enumeration, placing each item by the tag it
 * carries rather than by the field that holds it.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.Controller.Common;



namespace ZENROTIX.Controller.OperationScreen
{
    /// <summary>
    /// プリント予約CH表示情報格納クラス
    /// </summary>
    public class PCHViewData
    {
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private ePCH_PrintType m_printType;

        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_PrintChNo  =null;
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_PchName  =null;
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_InMediaType  =null;	
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_EditType  =null;	
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_Template  =null;	
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_PackageName  =null;	
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_PrintSize  =null;	
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_PrintName  =null;	
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_WBHaba  =null;	
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_SizeRate  =null;	
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_RokouPos  =null;	
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_CVP  =null;	
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_FrontPrint  =null;
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_PaperFitting  =null;
		/// <summary>
		/// プリント予約CH表示情報
		/// </summary>
		private pchView1Data m_Priority  =null;
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_PrintingMethod   =null;
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_IndexType  =null;
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_IndexSize  =null;
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_ServiceName  =null;
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_LabelIndex  =null;
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_VirPaperHaba  =null;
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_ScanReso135  =null;
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_ScanReso240  =null;
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_ImgProcessType  =null;
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_EzOrderPrintMenu  =null;
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_PricingSheet  =null;
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_Tone  =null;
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_DuplexPrint  =null;
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_BindingDir  =null;
        /// <summary>
        /// プリント予約CH表示情報
        /// </summary>
        private pchView1Data m_BindingWidth  =null;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PCHViewData()
        {
            // Without an argument the print type defaults to PrintType_Print, so this instance
            // ends up the same as one built by passing that value explicitly.
            m_printType = ePCH_PrintType.PrintType_Print;
            // InitData has to run in every constructor. All item fields start as null, and every
            // accessor and the enumerator dereference them, so skipping this call would make the
            // first access throw.
            InitData();
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_printType">PrintType_Preset=プリント予約 PrintType_Print=プリント実行</param>
        public PCHViewData(ePCH_PrintType _printType)
        {
            // The given print type is stored as passed. No check is made against the two values
            // named in the parameter doc.
            m_printType = _printType;
            // Same initialisation as the parameterless constructor, so both paths leave all items
            // non-null and at their default values.
            InitData();
        }

        /// <summary>
        /// 列挙子
        /// </summary>
        /// <returns></returns>
        public IEnumerator<pchView1Data> GetEnumerator()
        {
            // A public GetEnumerator with this return type lets a foreach loop run directly over
            // an instance, even though the class declares no enumerable interface. Enum.GetValues
            // returns the enumeration values sorted by their underlying numbers, so that numeric
            // order sets the yield order, not the order of the fields here. Exactly one item is
            // yielded per enumeration value. As an iterator, the matching runs lazily as the
            // caller advances, so an item replaced mid-loop is picked up at later steps.
            foreach (ePchListNo eNo in Enum.GetValues(typeof(ePchListNo)))
            {
                // Starts empty for each enumeration value; one branch of the chain below always
                // assigns it, so null is never yielded unless a field itself was set to null.
                pchView1Data ret = null;

                // The fields are tested in this fixed order and the first whose tag equals the
                // current value wins. If the setters leave two items with the same tag, only the
                // earlier field in this chain is ever yielded for it. Each test dereferences its
                // field, so a null stored through a setter throws here, even while looking for a
                // later value.
                if (m_PrintChNo.ePchListNoValue == eNo)
                {
                    ret = m_PrintChNo;
                }
                else if (m_PchName.ePchListNoValue == eNo)
                {
                    ret = m_PchName;
                }
                else if (m_InMediaType.ePchListNoValue == eNo)
                {
                    ret = m_InMediaType;
                }
                else if (m_EditType.ePchListNoValue == eNo)
                {
                    ret = m_EditType;
                }
                else if (m_Template.ePchListNoValue == eNo)
                {
                    ret = m_Template;
                }
                else if (m_PackageName.ePchListNoValue == eNo)
                {
                    ret = m_PackageName;
                }
                else if (m_PrintSize.ePchListNoValue == eNo)
                {
                    ret = m_PrintSize;
                }
                else if (m_PrintName.ePchListNoValue == eNo)
                {
                    ret = m_PrintName;
                }
                else if (m_WBHaba.ePchListNoValue == eNo)
                {
                    ret = m_WBHaba;
                }
                else if (m_SizeRate.ePchListNoValue == eNo)
                {
                    ret = m_SizeRate;
                }
                else if (m_RokouPos.ePchListNoValue == eNo)
                {
                    ret = m_RokouPos;
                }
                else if (m_CVP.ePchListNoValue == eNo)
                {
                    ret = m_CVP;
                }
                else if (m_FrontPrint.ePchListNoValue == eNo)
                {
                    ret = m_FrontPrint;
                }
                else if (m_PaperFitting.ePchListNoValue == eNo)
                {
                    ret = m_PaperFitting;
                }
                else if (m_Priority.ePchListNoValue == eNo)
                {
                    ret = m_Priority;
                }
                else if (m_PrintingMethod.ePchListNoValue == eNo)
                {
                    // PrintingMethod is tested after Priority here but created near the end of
                    // InitData. Creation order has no effect, since placement goes only by tag.
                    ret = m_PrintingMethod;
                }
                else if (m_IndexType.ePchListNoValue == eNo)
                {
                    ret = m_IndexType;
                }
                else if (m_IndexSize.ePchListNoValue == eNo)
                {
                    ret = m_IndexSize;
                }
                else if (m_ServiceName.ePchListNoValue == eNo)
                {
                    ret = m_ServiceName;
                }
                else if (m_LabelIndex.ePchListNoValue == eNo)
                {
                    ret = m_LabelIndex;
                }
                else if (m_VirPaperHaba.ePchListNoValue == eNo)
                {
                    ret = m_VirPaperHaba;
                }
                else if (m_ScanReso135.ePchListNoValue == eNo)
                {
                    ret = m_ScanReso135;
                }
                else if (m_ScanReso240.ePchListNoValue == eNo)
                {
                    ret = m_ScanReso240;
                }
                else if (m_ImgProcessType.ePchListNoValue == eNo)
                {
                    ret = m_ImgProcessType;
                }
                else if (m_EzOrderPrintMenu.ePchListNoValue == eNo)
                {
                    ret = m_EzOrderPrintMenu;
                }
                else if (m_PricingSheet.ePchListNoValue == eNo)
                {
                    ret = m_PricingSheet;
                }
                else if (m_Tone.ePchListNoValue == eNo)
                {
                    ret = m_Tone;
                }
                else if (m_DuplexPrint.ePchListNoValue == eNo)
                {
                    ret = m_DuplexPrint;
                }
                else if (m_BindingDir.ePchListNoValue == eNo)
                {
                    ret = m_BindingDir;
                }
                else if (m_BindingWidth.ePchListNoValue == eNo)
                {
                    ret = m_BindingWidth;
                }
                else
                {
                    // Any enumeration value with no matching tag falls back to the CH item.
                    // Example: if printSize is replaced by an object tagged CH, the PrintSize step
                    // finds no match and yields the CH item. So CH can appear more than once,
                    // while the count always stays equal to the number of enumeration values.
                    ret = m_PrintChNo;     //返却が一致してない時はCH
                }

                // Yields the stored item itself, so a caller changing its value inside the loop
                // changes this instance directly.
                yield return ret;
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void InitData()
        {
            // The CH item alone is created with an unsigned value, matching printChNoVal, which
            // reads uintViewValue. Every other item starts as an empty string read through
            // strViewValue.
            m_PrintChNo =  new pchView1Data( ePchListNo.CH,    (uint)0);
            // Each item gets its own ePchListNo tag here. The enumerator places items by these
            // tags, so a wrong tag moves an item to another slot in the yielded order.
            m_PchName =  new pchView1Data( ePchListNo.PCHName,    "");
            m_InMediaType =  new pchView1Data( ePchListNo.InMediaType,"");	
            m_EditType =  new pchView1Data( ePchListNo.EditType,"");	
            m_Template =  new pchView1Data( ePchListNo.DataTemplate,"");	
            m_PackageName =  new pchView1Data( ePchListNo.Package,"");	
            m_PrintSize =  new pchView1Data( ePchListNo.PrintSize,"");	
            m_PrintName =  new pchView1Data( ePchListNo.PrintName,"");	
            m_WBHaba =  new pchView1Data( ePchListNo.WBHaba,"");	
            m_SizeRate =  new pchView1Data( ePchListNo.SizeRate,"");	
            m_RokouPos =  new pchView1Data( ePchListNo.SizeRokouPos,"");	
            m_CVP =  new pchView1Data( ePchListNo.CVP,"");	
            m_FrontPrint =  new pchView1Data( ePchListNo.FrontPrint,"");
            // The item's tag is the lower-case paperFitting enumeration value, as written; the
            // enumerator compares against whatever this tag is.
            m_PaperFitting =  new pchView1Data( ePchListNo.paperFitting,"");
			m_Priority =  new pchView1Data( ePchListNo.Priority,"");
            m_IndexType =  new pchView1Data( ePchListNo.IndexType,"");
            m_IndexSize =  new pchView1Data( ePchListNo.IndexSize,"");
            m_ServiceName =  new pchView1Data( ePchListNo.ServiceName,"");
            m_LabelIndex =  new pchView1Data( ePchListNo.Label_Index,"");
            m_VirPaperHaba =  new pchView1Data( ePchListNo.VirPaperHaba,"");
            m_ScanReso135 =  new pchView1Data( ePchListNo.ScanReso135,"");
            m_ScanReso240 =  new pchView1Data( ePchListNo.ScanReso240,"");
            m_ImgProcessType =  new pchView1Data( ePchListNo.ImgProcessType,"");
            m_EzOrderPrintMenu =  new pchView1Data( ePchListNo.EzOrderPrintMenu,"");
            m_PricingSheet =  new pchView1Data( ePchListNo.PricingSheet,"");
            // PrintingMethod is created out of step with the enumerator's chain. This is harmless
            // because each field gets its own object and placement goes by tag.
            m_PrintingMethod =  new pchView1Data( ePchListNo.PrintingMethod,"");
            m_Tone =  new pchView1Data( ePchListNo.Tone,"");
            m_DuplexPrint =  new pchView1Data( ePchListNo.DuplexPrint,"");
            m_BindingDir =  new pchView1Data( ePchListNo.BindingDirection,"");
            // Every field now refers to a new object, so a reference to an older item held by a
            // caller would no longer be linked to this instance.
            m_BindingWidth =  new pchView1Data( ePchListNo.BindingWidth,"");
        }
        /// <summary>
        /// プロパティ inCH
        /// </summary>
        public pchView1Data printChNo
        {
            // The object getters hand out the stored reference itself, so edits made through the
            // returned object show up here, in the ...Val properties and in the enumeration.
            get { return m_PrintChNo;  }
            // The object setters replace the item together with its tag. The new object's tag, not
            // the property used, decides where the enumerator yields it, and a null stored here
            // makes later enumeration and the ...Val accessors throw.
            set { m_PrintChNo= value;  }
        }
        /// <summary>
        /// プロパティ inCH
        /// </summary>
        public pchView1Data pchName
        {
            // This item shares the same summary text as printChNo but is a separate item, tagged
            // PCHName, holding a string rather than the CH number.
            get { return m_PchName; }
            set { m_PchName = value; }
        }


        /// <summary>
        /// プロパティ 入力メディア種類
        /// </summary>
        public pchView1Data inMediaType
        {
            get { return m_InMediaType;}
            set { m_InMediaType = value;}
        }		


        /// <summary>
        /// プロパティ 編集種類
        /// </summary>
        public pchView1Data editType
        {
            get { return m_EditType; }
            set { m_EditType = value; }
        }			

		/// <summary>
		/// データテンプレート
		/// </summary>
        public pchView1Data dataTemplate
		{
            // Backed by m_Template, which InitData tags DataTemplate.
            get { return m_Template; }
            set { m_Template = value; }
		}			



        /// <summary>
        /// プロパティ パッケージ名
        /// </summary>
		public pchView1Data packageName
        {
            // Backed by m_PackageName, tagged Package; the property and tag names differ, so
            // searches by either name find only one of them.
            get { return m_PackageName;}
            set { m_PackageName = value;}
        }	

		/// <summary>
		/// プリントサイズ
		/// </summary>
		public pchView1Data printSize
		{
			get { return m_PrintSize;}
			set { m_PrintSize = value;}
		}	

		/// <summary>
		/// プリント名
		/// </summary>
		public pchView1Data printName
		{
			get { return m_PrintName; }
			set { m_PrintName = value; }
		}	

		
		/// <summary>
		/// 和袋幅
		/// </summary>
		public pchView1Data wbHaba
		{
			get { return m_WBHaba; }
			set { m_WBHaba = value; }
		}			

		/// <summary>
		/// サイズ比率
		/// </summary>
		public pchView1Data sizeRate
		{
			get { return m_SizeRate; }
			set { m_SizeRate = value; }
		}			
		
		/// <summary>
		/// サイズ比率ローコス位置
		/// </summary>
		public pchView1Data sizeRokouPos
		{
			// Backed by m_RokouPos, tagged SizeRokouPos; the field name leaves out the Size prefix
			// that the property and tag carry.
			get { return m_RokouPos; }
			set { m_RokouPos = value; }
		}			

		/// <summary>
		/// CVP
		/// </summary>
		public pchView1Data CVP
		{
			get { return m_CVP; }
			set { m_CVP = value; }
		}			


        /// <summary>
        /// プロパティ 表題
        /// </summary>

        public pchView1Data frontPrint
		{
            get { return m_FrontPrint;}
            set { m_FrontPrint = value;}
        }		

        /// <summary>
        /// プロパティ ペーパー
        /// </summary>
        public pchView1Data paperFitting
        {
            // Backed by m_PaperFitting; replacing it with an object tagged otherwise moves the
            // paper item's position in the enumeration.
            get { return m_PaperFitting; }
            set { m_PaperFitting = value; }
        }
		/// <summary>
		/// 優先
		/// </summary>
		public pchView1Data priority
		{
			get { return m_Priority; }
			set { m_Priority = value; }
		}

        /// <summary>
        /// プロパティ プリント方式
        /// </summary>
        public pchView1Data printingMethod
        {
            get { return m_PrintingMethod; }
            set { m_PrintingMethod = value; }
        }
        /// <summary>
        /// プロパティ インデックス種類
        /// </summary>
        public pchView1Data indexType
        {
            get { return m_IndexType; }
            set { m_IndexType = value; }
        }
        /// <summary>
        /// プロパティ インデックスサイズ
        /// </summary>
        public pchView1Data indexSize
        {
            get { return m_IndexSize; }
            set { m_IndexSize = value; }
        }
        /// <summary>
        /// プロパティ サービス名
        /// </summary>
        public pchView1Data serviceName
        {
            get { return m_ServiceName; }
            set { m_ServiceName = value; }
        }
        /// <summary>
        /// プロパティ ラベル：INDEX
        /// </summary>
        public pchView1Data labelIndex
        {
            // Backed by m_LabelIndex, tagged Label_Index with an underscore, unlike the property
            // name.
            get { return m_LabelIndex; }
            set { m_LabelIndex = value; }
        }

        /// <summary>
        /// プロパティ 仮想本幅
        /// </summary>
        public pchView1Data virPaperHaba
        {
            get { return m_VirPaperHaba; }
            set { m_VirPaperHaba = value; }
        }

        /// <summary>
        /// プロパティ 135ｽｷｬﾅｰ解像度
        /// </summary>
        public pchView1Data scanReso135
        {
            get { return m_ScanReso135; }
            set { m_ScanReso135 = value; }
        }
        
        /// <summary>
        /// プロパティ 240ｽｷｬﾅｰ解像度
        /// </summary>
        public pchView1Data scanReso240
        {
            get { return m_ScanReso240; }
            set { m_ScanReso240 = value; }
        }

        /// <summary>
        /// プロパティ 映像補正
        /// </summary>
        public pchView1Data imgProcessType
        {
            get { return m_ImgProcessType; }
            set { m_ImgProcessType = value; }
        }

        /// <summary>
        /// プロパティ ｵｰﾀﾞｶﾞｲﾄﾞ種類
        /// </summary>
        public pchView1Data ezOrderPrintMenu
        {
            get { return m_EzOrderPrintMenu; }
            set { m_EzOrderPrintMenu = value; }
        }
        /// <summary>
        /// プロパティ 値付シート
        /// </summary>
        public pchView1Data pricingSheet
        {
            get { return m_PricingSheet; }
            set { m_PricingSheet = value; }
        }

        /// <summary>
        /// プロパティ 調子
        /// </summary>
        public pchView1Data tone
        {
            get { return m_Tone; }
            set { m_Tone = value; }
        }

        /// <summary>
        /// プロパティ 両面印刷
        /// </summary>
        public pchView1Data duplexPrint
        {
            get { return m_DuplexPrint; }
            set { m_DuplexPrint = value; }
        }
        /// <summary>
        /// プロパティ アルバム綴じ方向
        /// </summary>
        public pchView1Data bindingDir
        {
            // Backed by m_BindingDir, tagged BindingDirection.
            get { return m_BindingDir; }
            set { m_BindingDir = value; }
        }
        /// <summary>
        /// プロパティ アルバム綴じ代
        /// </summary>
        public pchView1Data bindingWidth
        {
            // Last item in both the field list and the enumerator's chain; like the others, its
            // yielded position still comes from its tag and the enumeration's numeric order.
            get { return m_BindingWidth; }
            set { m_BindingWidth = value; }
        }
        /// <summary>
        /// プロパティ プリント/CH
        /// </summary>
        public uint printChNoVal
        {
            // Reads the unsigned value of whichever item printChNo currently holds; right after
            // construction this is 0.
            get { return m_PrintChNo.uintViewValue; }
            // Writes into the current CH item object itself, so a caller that earlier took that
            // object through printChNo sees the new number too.
            set { m_PrintChNo.uintViewValue = value; }
        }

        /// <summary>
        /// プロパティ inCH
        /// </summary>
        public string pchNameVal
        {
            // The string ...Val properties all forward to strViewValue of the item now held in the
            // matching field. After a setter swaps in a new object they act on that object, and
            // they throw if the field was set to null.
            get { return m_PchName.strViewValue; }
            // Writing here changes the existing item rather than creating one, so its tag and
            // place in the enumeration stay the same.
            set { m_PchName.strViewValue = value; }
        }

        /// <summary>
        /// プロパティ 入力メディア種類
        /// </summary>
        public string inMediaTypeVal
        {
            get { return m_InMediaType.strViewValue; }
            set { m_InMediaType.strViewValue = value; }
        }


        /// <summary>
        /// プロパティ 編集種類
        /// </summary>
        public string editTypeVal
        {
            get { return m_EditType.strViewValue; }
            set { m_EditType.strViewValue = value; }
        }

        /// <summary>
        /// データテンプレート
        /// </summary>
        public string dataTemplateVal
        {
            // Goes through m_Template, the same item that dataTemplate returns.
            get { return m_Template.strViewValue; }
            set { m_Template.strViewValue = value; }
        }



        /// <summary>
        /// プロパティ パッケージ名
        /// </summary>
        public string packageNameVal
        {
            get { return m_PackageName.strViewValue; }
            set { m_PackageName.strViewValue = value; }
        }

        /// <summary>
        /// プリントサイズ
        /// </summary>
        public string printSizeVal
        {
            get { return m_PrintSize.strViewValue; }
            set { m_PrintSize.strViewValue = value; }
        }

        /// <summary>
        /// プリント名
        /// </summary>
        public string printNameVal
        {
            get { return m_PrintName.strViewValue; }
            set { m_PrintName.strViewValue = value; }
        }


        /// <summary>
        /// 和袋幅
        /// </summary>
        public string wbHabaVal
        {
            get { return m_WBHaba.strViewValue; }
            set { m_WBHaba.strViewValue = value; }
        }

        /// <summary>
        /// サイズ比率
        /// </summary>
        public string sizeRateVal
        {
            get { return m_SizeRate.strViewValue; }
            set { m_SizeRate.strViewValue = value; }
        }

        /// <summary>
        /// サイズ比率ローコス位置
        /// </summary>
        public string sizeRokouPosVal
        {
            // Goes through m_RokouPos, the same item that sizeRokouPos returns.
            get { return m_RokouPos.strViewValue; }
            set { m_RokouPos.strViewValue = value; }
        }

        /// <summary>
        /// CVP
        /// </summary>
        public string CVPVal
        {
            get { return m_CVP.strViewValue; }
            set { m_CVP.strViewValue = value; }
        }


        /// <summary>
        /// プロパティ 表題
        /// </summary>

        public string frontPrintVal
        {
            get { return m_FrontPrint.strViewValue; }
            set { m_FrontPrint.strViewValue = value; }
        }

        /// <summary>
        /// プロパティ ペーパー
        /// </summary>
        public string paperFittingVal
        {
            get { return m_PaperFitting.strViewValue; }
            set { m_PaperFitting.strViewValue = value; }
        }
       /// <summary>
        /// 優先
        /// </summary>
        public string priorityVal
        { 
            // Goes through m_Priority; the value starts as the empty string set by InitData until
            // a caller assigns one.
            get { return m_Priority.strViewValue;  }
            set { m_Priority.strViewValue = value; }
        }
        /// <summary>
        /// プロパティ プリント方式
        /// </summary>
        public string printingMethodVal
        {
            get { return m_PrintingMethod.strViewValue; }
            set { m_PrintingMethod.strViewValue = value; }
        }
        /// <summary>
        /// プロパティ インデックス種類
        /// </summary>
        public string indexTypeVal
        {
            get { return m_IndexType.strViewValue; }
            set { m_IndexType.strViewValue = value; }
        }
        /// <summary>
        /// プロパティ インデックスサイズ
        /// </summary>
        public string indexSizeVal
        {
            get { return m_IndexSize.strViewValue; }
            set { m_IndexSize.strViewValue = value; }
        }
        /// <summary>
        /// プロパティ サービス名
        /// </summary>
        public string serviceNameVal
        {
            get { return m_ServiceName.strViewValue; }
            set { m_ServiceName.strViewValue = value; }
        }
        /// <summary>
        /// プロパティ ラベル：INDEX
        /// </summary>
        public string labelIndexVal
        {
            // Goes through m_LabelIndex, the item tagged Label_Index.
            get { return m_LabelIndex.strViewValue; }
            set { m_LabelIndex.strViewValue = value; }
        }
 
        /// <summary>
        /// プロパティ 仮想本幅
        /// </summary>
        public string virPaperHabaVal
        {
            get { return m_VirPaperHaba.strViewValue; }
            set { m_VirPaperHaba.strViewValue = value; }
        }

        /// <summary>
        /// プロパティ 135ｽｷｬﾅｰ解像度
        /// </summary>
        public string scanReso135Val
        {
            get { return m_ScanReso135.strViewValue; }
            set { m_ScanReso135.strViewValue = value; }
        }

        /// <summary>
        /// プロパティ 240ｽｷｬﾅｰ解像度
        /// </summary>
        public string scanReso240Val
        {
            // Reads and writes the item held in m_ScanReso240, which is separate from the 135
            // scanner item.
            get { return m_ScanReso240.strViewValue; }
            set { m_ScanReso240.strViewValue = value; }
        }

        /// <summary>
        /// プロパティ 映像補正
        /// </summary>
        public string imgProcessTypeVal
        {
            get { return m_ImgProcessType.strViewValue; }
            set { m_ImgProcessType.strViewValue = value; }
        }

        /// <summary>
        /// プロパティ ｵｰﾀﾞｶﾞｲﾄﾞ種類
        /// </summary>
        public string ezOrderPrintMenuVal
        {
            get { return m_EzOrderPrintMenu.strViewValue; }
            set { m_EzOrderPrintMenu.strViewValue = value; }
        }
        /// <summary>
        /// プロパティ 値付シート
        /// </summary>
        public string pricingSheetVal
        {
            get { return m_PricingSheet.strViewValue; }
            set { m_PricingSheet.strViewValue = value; }
        }

        /// <summary>
        /// プロパティ 調子
        /// </summary>
        public string toneVal
        {
            get { return m_Tone.strViewValue; }
            set { m_Tone.strViewValue = value; }
        }

        /// <summary>
        /// プロパティ 両面印刷
        /// </summary>
        public string duplexPrintVal
        {
            get { return m_DuplexPrint.strViewValue; }
            set { m_DuplexPrint.strViewValue = value; }
        }
        /// <summary>
        /// プロパティ アルバム綴じ方向
        /// </summary>
        public string bindingDirVal
        {
            // Goes through m_BindingDir, the item tagged BindingDirection.
            get { return m_BindingDir.strViewValue; }
            set { m_BindingDir.strViewValue = value; }
        }
        /// <summary>
        /// プロパティ アルバム綴じ代
        /// </summary>
        public string bindingWidthVal
        {
            // Same forwarding as the other string properties; it acts on whatever object
            // bindingWidth currently holds.
            get { return m_BindingWidth.strViewValue; }
            set { m_BindingWidth.strViewValue = value; }
        }
    }
}
