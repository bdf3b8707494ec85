/*
 * Loads one settings XML, picked by the print type, when the object is built and turns each
 * channel entry into a display record of ready-made strings. Callers then look channels up by
 * number, either as display records or as raw settings. The constructor must create the empty list
 * and filter before the XML is read, because building the records adds to that list. The stored
 * filter is shared state: SetFilter replaces it, and GetPchData runs it through IsViewDataFilter,
 * which passes a record only when every active filter entry matches. For the Normal and SPC types,
 * most display strings join three parts as "C / P / H". For the other types, only the C part is
 * kept.
 */
using System;
using System.Collections.Generic;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;


namespace ZENROTIX.Controller.OperationScreen
{
    /// <summary>
    /// Nothing in this class reloads the XML after the constructor, so a changed settings file is
    /// only picked up by a new instance.
    /// </summary>
    public class PCHViewDataList
    {
        /// <summary>
        /// Holds the filter record, which is enumerated as pchView1Data entries; only entries with
        /// bFilter set take part in filtering. It starts as an empty record so that the filter
        /// checks have something to enumerate before SetFilter is called.
        /// </summary>
        private PCHViewData m_pchFilterData;
        /// <summary>
        /// Holds one display record per PrintCH_Settings entry, in XML order, filled by
        /// CreatePCHViewData.
        /// </summary>
        private List<PCHViewData> m_pchViewDataList;
        /// <summary>
        /// Holds the whole parsed settings XML. GetPchDataXML, GetCountEnable and the template
        /// check in IsTemplatePchAll search it directly.
        /// </summary>
        private PCHXML m_PchXMLAll;

        /// <summary>
        /// Picks the XML file name, the channel capacity and whether display strings use three
        /// parts or only the C part; the parameterless constructor keeps Normal.
        /// </summary>
        private ePCH_PrintType m_printType = ePCH_PrintType.ePCH_Normal;


        /// <summary>
        /// Builds an instance for the Normal print type, using the same initialisation order as the
        /// typed constructor.
        /// </summary>
        public PCHViewDataList()
        {
            // Must run first, because CreatePCHViewData, reached from InitPCHViewData, adds
            // records to the list created here.
            InitPCHViewDataList();
            InitPCHViewData();
        }

        public PCHViewDataList(ePCH_PrintType _PrintType)
        {
            // Set before InitPCHViewData, because the type chooses which XML file is read and how
            // every display string is formatted.
            m_printType = _PrintType;
            InitPCHViewDataList();
            InitPCHViewData();
        }


        /// <summary>
        /// Chで保持しているデータ(表示用)を返す
        /// </summary>
        /// <param name="_chNo"></param>
        /// <param name="_viewData"></param>
        public void GetPchData(uint _chNo, out PCHViewData _viewData)
        {
            // Blank record handed back both when no channel matches and when the matching channel
            // is filtered out, so callers cannot tell these cases apart by the result.
            PCHViewData viewData = new PCHViewData();
            _viewData = viewData;
            // Linear search; if several records share a channel number, only the first is
            // considered.
            foreach (PCHViewData pchData in m_pchViewDataList)
            {
                if (pchData.printChNoVal == _chNo)
                {
                    // Without an active filter, IsViewDataFilter returns true, so every matching
                    // channel is returned unchanged.
                    if (IsViewDataFilter(pchData))
                    {
                        _viewData = pchData;
                    }
                    else
                    {
                        _viewData = viewData;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Chで保持しているデータ(XML用)を返す
        /// </summary>
        /// <param name="_chNo"></param>
        /// <param name="_xmlData"></param>
        public void GetPchDataXML(uint _chNo, out PrintCH_Settings _xmlData)
        {
            // A new default settings object is returned when the channel number is absent, so
            // IsPrintDisable(uint, out uint) always has an object to pass on.
            _xmlData = new PrintCH_Settings();
            int count = m_PchXMLAll.m_VPrintCH_Settings.Count;
            // Searches the raw XML entries rather than the display list, so the filter does not
            // affect this lookup; the first entry with the number wins.
            foreach (PrintCH_Settings xmlData in m_PchXMLAll.m_VPrintCH_Settings)
            {
                if (xmlData.m_FPrintChNo == _chNo)
                {
                    _xmlData = xmlData;
                    break;
                }
            }
        }


        /// <summary>
        /// Returns the fixed capacity for the print type, not the number of channels loaded; for
        /// example, Album gives 100 even if the XML holds 12 entries.
        /// </summary>
        public uint GetCountAll()
        {
            uint ret = GetPchMaxCount(m_printType);
            return ret;
        }

        /// <summary>
        /// Counts the channel entries actually present in the loaded XML, which is also the length
        /// of the display list.
        /// </summary>
        public int GetCountEnable()
        {
            int ret = m_PchXMLAll.m_VPrintCH_Settings.Count;
            return ret;
        }

        /// <summary>
        /// 保持する表示データ用のフィルタ情報を設定する
        /// </summary>
        /// <param name="_filter"></param>
        public bool SetFilter(ref PCHViewData _filter)
        {
            // The result is false on both paths; a null argument leaves the previous filter in
            // place.
            bool ret = false;
            if (_filter == null)
            {
                return ret;
            }
            m_pchFilterData = _filter;

            return ret;
        }

        /// <summary>
        /// 保持する表示データ用のフィルタ情報を取得する
        /// </summary>
        /// <param name="_filter"></param>
        public void GetFilter(out PCHViewData _filter)
        {
            // Hands back the filter object currently held, without copying it.
            if (m_pchFilterData == null)
            {
                _filter = null;
                return;
            }

            _filter = m_pchFilterData;
        }

        /// <summary>
        /// Reports whether at least one filter entry is active; IsViewDataFilter uses this to let
        /// every record through when nothing is set.
        /// </summary>
        public bool IsSetFilter()
        {
            bool ret = false;
            foreach (pchView1Data viewData in m_pchFilterData)
            {
                if (viewData.bFilter == true)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Counts the active filter entries. IsViewDataFilter compares its match count with this
        /// number, so a record must satisfy all of them; for example, two active entries need two
        /// matches.
        /// </summary>
        public uint GetFilterCount()
        {
            uint ret = 0;
            foreach (pchView1Data viewData in m_pchFilterData)
            {
                if (viewData.bFilter == true)
                {
                    ret++;
                }
            }
            return ret;
        }


        /// <summary>
        /// Looks up the channel's raw settings by number and delegates to the overload below;
        /// detailInfo receives the first print-disable value, or 0.
        /// </summary>
        public bool IsPrintDisable(uint _pchNo, out uint detailInfo)
        {
            bool ret = true;
            detailInfo = 0;
            PrintCH_Settings xmlData;
            GetPchDataXML(_pchNo, out xmlData);
            ret = IsPrintDisable(ref xmlData, ref detailInfo);
            return ret;
        }

        /// <summary>
        /// Returns true only when the first m_VIsPrintDisable value is non-zero, and passes that
        /// value out. For example, [5] gives true with detailInfo 5, while [0], an empty list or
        /// null settings give false with 0.
        /// </summary>
        public bool IsPrintDisable(ref PrintCH_Settings _pchData, ref uint detailInfo)
        {
            bool ret = true;
            detailInfo = 0;
            if ((_pchData != null))
            {
                if (_pchData.m_VIsPrintDisable.Count > 0)
                {
                    detailInfo = _pchData.m_VIsPrintDisable[0];
                }
            }
            if (detailInfo == 0)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// True when RunningMode's duplex check on the settings agrees with _chkDuplex, whichever
        /// way the expected value points.
        /// </summary>
        public bool IsSameDuplexPrintSw(ref PrintCH_Settings _pchData, bool _chkDuplex)
        {
            bool ret = false;
            if (RunningMode.IsDuplexPrinting(ref _pchData) == _chkDuplex)
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Compares against the adjusted ID from GetInputMediaCHSID, so an NkTwain input without
        /// scan conditions compares as 16 rather than its stored CHSID.
        /// </summary>
        public bool IsSameCHSID(ref PrintCH_Settings _pchData, uint _chkCHSID)
        {
            bool ret = false;
            if (GetInputMediaCHSID(ref _pchData) == _chkCHSID)
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Creates an empty display list and an empty filter record; the filter starts with no
        /// active entries.
        /// </summary>
        private void InitPCHViewDataList()
        {
            m_pchViewDataList = new List<PCHViewData>();
            m_pchFilterData = new PCHViewData();
        }

        /// <summary>
        /// Reads the XML for m_printType into m_PchXMLAll, then builds the display list from it, in
        /// that order, since the list is derived from the parsed data.
        /// </summary>
        private bool InitPCHViewData()
        {
            bool ret = true;
            GetPchXMLData(m_printType, out m_PchXMLAll);
            ret = CreatePCHViewData();
            return ret;
        }

        /// <summary>
        /// 保持する表示データ用のリストを作成する
        /// </summary>
        /// <returns></returns>
        private bool CreatePCHViewData()
        {
            // One display record is added per XML entry, keeping XML order, so list positions line
            // up with m_VPrintCH_Settings.
            PCHViewData viewData;
            foreach (PrintCH_Settings xmlData in m_PchXMLAll.m_VPrintCH_Settings)
            {
                PCHXMLData2ViewData(xmlData, out viewData);
                m_pchViewDataList.Add(viewData);
            }
            return true;
        }

        /// <summary>
        /// Fills every display field of a new record from its own formatter. These field values are
        /// what IsViewDataFilter later compares with filter entries through Get1ViewDataEnum.
        /// </summary>
        private void PCHXMLData2ViewData(PrintCH_Settings _pchData, out PCHViewData _pchViewData)
        {
            _pchViewData = new PCHViewData();
            _pchViewData.printChNoVal = GetPchNo(ref _pchData);
            _pchViewData.pchNameVal = GetPchMeishouStr(ref _pchData);
            _pchViewData.inMediaTypeVal = GetPchInMediaTypeStr(ref _pchData);
            _pchViewData.editTypeVal = GetPchEditTypeStr(ref _pchData);
            _pchViewData.dataTemplateVal = GetPChTemplateStr(ref _pchData);
            _pchViewData.packageNameVal = GetPChPackageStr(ref _pchData);
            _pchViewData.printSizeVal = GetPChPrintSizeStr(ref _pchData);
            _pchViewData.printNameVal = GetPChPrintNameStr(ref _pchData);
            _pchViewData.wbHabaVal = GetPChWBHabaStr(ref _pchData);
            _pchViewData.sizeRateVal = GetPChSizeRateStr(ref _pchData);
            _pchViewData.sizeRokouPosVal = GetPChRokouPosStr(ref _pchData);
            _pchViewData.CVPVal = GetPChCVPStr(ref _pchData);
            _pchViewData.frontPrintVal = GetPChFrontPrintStr(ref _pchData);
            _pchViewData.paperFittingVal = GetPChPaperFittingStr(ref _pchData);
            _pchViewData.priorityVal = GetPChPriorityStr(ref _pchData);
            _pchViewData.printingMethodVal = GetPChPrintingMethodStr(ref _pchData);
            _pchViewData.indexTypeVal = GetPChIndexTypeStr(ref _pchData);
            _pchViewData.indexSizeVal = GetPChIndexSizeStr(ref _pchData);
            _pchViewData.serviceNameVal = GetPChServiceStr(ref _pchData);
            _pchViewData.labelIndexVal = GetPChLabelIndexStr(ref _pchData);
            _pchViewData.virPaperHabaVal = GetPChVirPaperHabaStr(ref _pchData);
            _pchViewData.scanReso135Val = GetPChScanReso135Str(ref _pchData);
            _pchViewData.scanReso240Val = GetPChScanReso240Str(ref _pchData);
            _pchViewData.imgProcessTypeVal = GetPChImgProcessTypeStr(ref _pchData);
            _pchViewData.ezOrderPrintMenuVal = GetPChEzOrderPrintMenuStr(ref _pchData);
            _pchViewData.pricingSheetVal = GetPChPricingSheetStr(ref _pchData);
            _pchViewData.toneVal = GetPChToneStr(ref _pchData);
            _pchViewData.duplexPrintVal = GetPChDuplexPrintStr(ref _pchData);
            _pchViewData.bindingDirVal = GetPChBindingDirStr(ref _pchData);
            _pchViewData.bindingWidthVal = GetPChBindingWidthStr(ref _pchData);
        }

        /// <summary>
        /// PCH.XMLからデータを取得する
        /// </summary>
        /// <param name="_PrintType"></param>
        /// <param name="_pchXml"></param>
        private bool GetPchXMLData(ePCH_PrintType _PrintType, out PCHXML _pchXml)
        {
            // The path is the directory from CRegAcc.GetPCHFilePath() followed by a file name that
            // begins with a backslash, for example directory plus "\\Album_PCH.xml".
            string xmlFullName = "";
            string xmlName = GetPchXmlFileName(_PrintType);
            xmlFullName = CRegAcc.GetPCHFilePath() + xmlName;

            PCHXML data;
            XmlAccess.XMLFile2Struct<PCHXML>(xmlFullName, out data);
            _pchXml = data;

            return true;
        }

        /// <summary>
        /// An empty path returns false with a null result without touching the disk; otherwise the
        /// result of XMLFile2Struct is passed through.
        /// </summary>
        private bool GetScanConditionXMLData(string _xmlPath, out Scan_Condition _scanXml)
        {
            bool ret = false;
            _scanXml = null;

            if (_xmlPath == "")
            {
                return ret;
            }
            ret = XmlAccess.XMLFile2Struct<Scan_Condition>(_xmlPath, out _scanXml);

            return ret;
        }

        private string GetPchXmlFileName(ePCH_PrintType _PrintType)
        {
            // PCH印刷種別毎XMLを持つため
            string xmlName = "";
            // Each file name carries a leading backslash because it is appended directly to a
            // directory path with no separator added; unknown enum values fall back to the Normal
            // file.
            switch (_PrintType)
            {
                case ePCH_PrintType.ePCH_SPC:        // SPC
                    xmlName = "\\SPC_PCH.xml";
                    break;
                case ePCH_PrintType.ePCH_Album:      // アルバム
                    xmlName = "\\Album_PCH.xml";
                    break;
                case ePCH_PrintType.ePCH_Edit:       // 編集
                    xmlName = "\\Edit_PCH.xml";
                    break;
                case ePCH_PrintType.ePCH_Package:    // パッケージ
                    xmlName = "\\Package_PCH.xml";
                    break;
                case ePCH_PrintType.ePCH_Normal:     // 通常
                default:                             // 不正値
                    xmlName = "\\Normal_PCH.xml";
                    break;
            }
            return xmlName;
        }

        private uint GetPchMaxCount(ePCH_PrintType _PrintType)
        {
            uint pchMaxCount = 0;
            // Capacities are 200 for SPC, 100 for Album, Edit and Package, and 300 for Normal or
            // any unknown value.
            switch (_PrintType)
            {
                case ePCH_PrintType.ePCH_SPC:            // SPC
                    pchMaxCount = 200;
                    break;
                case ePCH_PrintType.ePCH_Album:          // アルバム
                    pchMaxCount = 100;
                    break;
                case ePCH_PrintType.ePCH_Edit:           // 編集
                    pchMaxCount = 100;
                    break;
                case ePCH_PrintType.ePCH_Package:        // パッケージ
                    pchMaxCount = 100;
                    break;
                case ePCH_PrintType.ePCH_Normal:         // 通常
                default:                                 // 不正値
                    pchMaxCount = 300;
                    break;
            }
            return pchMaxCount;
        }

        /// <summary>
        /// Joins three parts as "C / P / H", showing an empty part as "-"; for example, ("A", "",
        /// "B") gives "A / - / B". No duplex rule applies here.
        /// </summary>
        private string CreateViewFormatPCH_1(string _strC, string _strP, string _strH)
        {
            string strRet;
            string strViewC = (_strC.Length == 0) ? "-" : _strC;
            string strViewP = (_strP.Length == 0) ? "-" : _strP;
            string strViewH = (_strH.Length == 0) ? "-" : _strH;
            strRet = string.Format("{0} / {1} / {2}", strViewC, strViewP, strViewH);
            return strRet;

        }
        /// <summary>
        /// Works like CreateViewFormatPCH_1, except that when the first option setting has duplex
        /// on, the P and H parts are forced to "-"; for example, ("C", "P", "H") with duplex on
        /// gives "C / - / -". It reads _pchData, so the argument must not be null.
        /// </summary>
        private string CreateViewFormatPCH_2(string _strC, string _strP, string _strH, PrintCH_Settings _pchData)
        {
            string strRet;
            string strViewC = (_strC.Length == 0) ? "-" : _strC;
            string strViewP = (_strP.Length == 0) ? "-" : _strP;
            string strViewH = (_strH.Length == 0) ? "-" : _strH;
            
            if (_pchData.m_VOption_Setting.Count > 0)
            {
                if (_pchData.m_VOption_Setting[0].m_FDuplex_Printing == (uint)ePCH_DUPLEX_SW.ePCH_DUPLEX_ON)
                {
                    strViewP = "-";
                    strViewH = "-";
                }
            }

            strRet = string.Format("{0} / {1} / {2}", strViewC, strViewP, strViewH);
            return strRet;
        }
        /// <summary>
        /// Works like CreateViewFormatPCH_2 but leaves empty or duplex-suppressed parts blank
        /// instead of "-"; for example, ("Name", "", "") gives "Name /  / ". It also needs a
        /// non-null _pchData.
        /// </summary>
        private string CreateViewFormatPCH_3(string _strC, string _strP, string _strH, PrintCH_Settings _pchData)
        {
            string strRet;
            string strViewC = (_strC.Length == 0) ? "" : _strC;
            string strViewP = (_strP.Length == 0) ? "" : _strP;
            string strViewH = (_strH.Length == 0) ? "" : _strH;

            if (_pchData.m_VOption_Setting.Count > 0)
            {
                if (_pchData.m_VOption_Setting[0].m_FDuplex_Printing == (uint)ePCH_DUPLEX_SW.ePCH_DUPLEX_ON)
                {
                    strViewP = "";
                    strViewH = "";
                }
            }

            strRet = string.Format("{0} / {1} / {2}", strViewC, strViewP, strViewH);
            return strRet;
        }

        private string GetPaperTypeName(Paper_Setting _paperData, uint _paperNo)
        {
            // "###" is returned for null paper settings, for a paper number with no matching
            // entry, and for a match that has no names; otherwise the first name of the first
            // match is used.
            string strPaperName = "###";
            if (_paperData == null)
            {
                return strPaperName;
            }
            foreach (Paper_Type paperType in _paperData.m_VPaper_Type)
            {
                if (paperType.m_FPaper_Type_No == _paperNo)
                {
                    if (paperType.m_VPaperName.Count <= 0)
                    {
                        break;
                    }
                    strPaperName = paperType.m_VPaperName[0];
                    break;
                }
            }
            return strPaperName;            
        }

        /// <summary>
        /// A negative _paperNo selects the largest m_FSetTone across all paper entries of the first
        /// quality setting. Any other value selects the entry at that index. For example, tones
        /// [24, 36, 30] give 36 for -1, 36 for 1, and 0 for 5, since an out-of-range index or
        /// missing data leaves 0.
        /// </summary>
        private uint GetToneVal(Image_Quality_Setting _qualityData, int _paperNo)
        {
            uint selTone = 0;
            if (_qualityData == null)
            {
                return 0;
            }
        
            if (_qualityData.m_VPrint_Quality_Setting.Count > 0)
            {
                int paperCount = _qualityData.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ.Count;
                if (paperCount > 0)
                {
                    if (_paperNo < 0)
                    {
                        uint wk1, newTone;
                        wk1 = 0;
                        newTone = 0;
                        for (int paperIndex = 0; paperIndex < paperCount ; paperIndex++)
                        {
                            wk1 = _qualityData.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[paperIndex].m_FSetTone;
                            newTone = Math.Max(newTone, wk1);
                        }
                        selTone = newTone;
                    }
                    else
                    {
                        // Visits each index and keeps the tone only where it equals _paperNo,
                        // which amounts to a bounds-checked direct index.
                        for (int paperIndex = 0; paperIndex < paperCount; paperIndex++)
                        {
                            if (_paperNo == paperIndex)
                            {
                                selTone = _qualityData.m_VPrint_Quality_Setting[0].m_VPaper_Type_PQ[paperIndex].m_FSetTone;
                            }
                        }     
                    }
                }
            }
            return selTone;
        }

        private bool IsViewDataFilter(PCHViewData _viewData)
        {
            bool isFilter = false;
            uint filterEqCount = 0;
            // With no active filter entries, every record passes.
            if (IsSetFilter() == false)
            {
                return true;
            }
            foreach (pchView1Data filterData in m_pchFilterData)
            {
                if (filterData.bFilter)
                {
                    // Finds the record's own entry of the same kind. It can be null, so every
                    // comparison below except the template one checks for null first.
                    pchView1Data viewData = Get1ViewDataEnum(filterData.ePchListNoValue, ref _viewData);
                    // A template-pattern filter is not compared as text. The selected value is
                    // matched against the localised "All" or "Normal" message, and the channel's
                    // frame template is then checked through IsTemplatePchAll; any other selected
                    // value adds no match, so the record fails.
                    if (filterData.ePchListNoValue == ePchListNo.eTemplatePattern)
                    {
                        string strTemplateAll = CMessageMan.getMessage((int)ePCH_TemplatePattern.eTemplatePattern_All);
                        string strTemplateNomal = CMessageMan.getMessage((int)ePCH_TemplatePattern.eTemplatePattern_Normal);
                        if (filterData.strViewValue == strTemplateAll)
                        {
                            if (IsTemplatePchAll(_viewData.printChNoVal))
                            {
                                filterEqCount++;
                            }
                        }
                        if (filterData.strViewValue == strTemplateNomal)
                        {
                            if (!IsTemplatePchAll(_viewData.printChNoVal))
                            {
                                filterEqCount++;
                            }
                        }
                    }
                    else
                    {
                        // Entries typed as uint compare their numeric values exactly.
                        if (filterData.valueType == typeof(uint))
                        {
                            if (viewData != null)
                            {
                                if (filterData.uintViewValue == viewData.uintViewValue)
                                {
                                    filterEqCount++;
                                }
                            }
                        }
                        else
                        {
                            // The kinds listed first need the whole string to be equal. The rest,
                            // including any unlisted kind, pass when the filter text appears
                            // anywhere in the record's text; for example, "10" matches both "10.0
                            // / - / -" and "110.0".
                            switch (filterData.ePchListNoValue)
                            {
                                case ePchListNo.ePchName:
                                case ePchListNo.ePrintSize:
                                case ePchListNo.ePrintName:
                                case ePchListNo.eRokouWidth:
                                case ePchListNo.eSizeRate:
                                case ePchListNo.eIndexType:
                                case ePchListNo.eIndexSize:
                                case ePchListNo.eRokouPos:
                                case ePchListNo.ePricingSheet:
                                case ePchListNo.eBindingWidth:
                                    if ((viewData != null) && (viewData.strViewValue.CompareTo(filterData.strViewValue) == 0))
                                    {
                                        filterEqCount++;
                                    }
                                    break;
                                case ePchListNo.eDataInfoType:
                                case ePchListNo.eDataInfoSize:
                                case ePchListNo.eDataInfoReso:
                                case ePchListNo.eVirHaba:
                                default:
                                    if ((viewData != null) && (viewData.strViewValue.Contains(filterData.strViewValue)))
                                    {
                                        filterEqCount++;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            // The record passes only when the number of matches equals the number of active
            // entries, which makes the filter a logical AND.
            if (GetFilterCount() == filterEqCount)
            {
                isFilter = true;
            }
            else
            {
                isFilter = false;
            } 
            
            return isFilter;
        }

        /// <summary>
        /// Returns the first entry of the record whose list number equals _no, or null when the
        /// record is null or has no such entry.
        /// </summary>
        private pchView1Data Get1ViewDataEnum(ePchListNo _no, ref PCHViewData _data)
        {
            pchView1Data ret = null;
            if (_data == null)
            {
                return ret;
            }

            foreach (pchView1Data viewData in _data)
            {
                if (viewData.ePchListNoValue == _no)
                {
                    ret = viewData;
                    break;
                }            
            }
            return ret;
        }

        /// <summary>
        /// Returns the stored input-media CHSID, or 0 for null settings. For an NkTwain input whose
        /// scan-condition file is missing or unreadable, it substitutes the fixed value below.
        /// </summary>
        private uint GetInputMediaCHSID(ref PrintCH_Settings _pchData)
        {
            uint ret = 0;
            if (_pchData == null)
            {
                return ret;
            }
            ret = _pchData.m_FInput_Media_Type.m_FInput_Media_CHSID;
            if ((RunningMode.IsNkTwainInput(ret)) && (!IsScanConditionInfo(ref _pchData)))
            {
                ret = 16;   // SCN条件が無い場合は、表示で汎用スキャンを無効項目として出力する
            }
            return ret;
        }

        /// <summary>
        /// Chooses the message number that names the input media. An NkTwain input with readable
        /// scan conditions gets MSG_INIT_PC_IMG; otherwise the first stored name ID is used, and 0
        /// is returned when neither applies. The NkTwain condition is the opposite of the one in
        /// GetInputMediaCHSID.
        /// </summary>
        private uint GetInputMediaCHSIDNameID(ref PrintCH_Settings _pchData)
        {
            uint ret = 0;
            if (_pchData == null)
            {
                return ret;
            }
            uint inCHSID = _pchData.m_FInput_Media_Type.m_FInput_Media_CHSID;

            if ((RunningMode.IsNkTwainInput(inCHSID)) && (IsScanConditionInfo(ref _pchData)))  
            {
                ret = (uint)CMessageMan.MessageNo.MSG_INIT_PC_IMG;
            }
            else if (_pchData.m_FInput_Media_Type.m_VInput_Media_CHSID_Name.Count > 0)
            {
                ret = _pchData.m_FInput_Media_Type.m_VInput_Media_CHSID_Name[0];
            }
            return ret;
        }

        /// <summary>
        /// Searches the raw XML by channel number. For an entry whose first frame-setting path is
        /// non-empty, it builds templateInfoV2 with that path and asks IsMasterData. The loop does
        /// not stop at a match, so with duplicate numbers any qualifying entry makes the result
        /// true.
        /// </summary>
        private bool IsTemplatePchAll(uint _chNo)
        {
            bool isAllTemplate = false;
            string frameTempletXmlPath;
            templateInfoV2 tempInfo;
            foreach (PrintCH_Settings pch1 in m_PchXMLAll.m_VPrintCH_Settings)
            {
                if (pch1.m_FPrintChNo == _chNo)
                {
                    if (pch1.m_FPrint_Setting.m_VFrameSettingFilePath.Count > 0)
                    {
                        frameTempletXmlPath = pch1.m_FPrint_Setting.m_VFrameSettingFilePath[0];
                        if (frameTempletXmlPath.Length > 0)
                        {
                            tempInfo = new templateInfoV2(frameTempletXmlPath, true);
                            if (tempInfo.IsMasterData())
                            {
                                isAllTemplate = true;
                            }
                        }
                    }
                }
            }

            return isAllTemplate;
        }

        /// <summary>
        /// Null settings give false; otherwise it calls the overload with zero placeholders, and
        /// only the boolean result is used.
        /// </summary>
        private bool IsScanConditionInfo(ref PrintCH_Settings _pchData)
        {
            bool ret = false;
            uint filmName_code = 0;
            uint resolution135 = 0;
            uint resolution240 = 0;

            if (_pchData == null)
            {
                return ret;
            }
            ret = IsScanConditionInfo(filmName_code, resolution135, resolution240, ref _pchData);
            return ret;
        }

        //SCN条件を持っているか
        private bool IsScanConditionInfo(uint _code, uint _reso135, uint _reso240, ref PrintCH_Settings _pchData)
        {
            // Three conditions must hold: the first scanning setting lists a condition path, the
            // file exists under the install directory, and it parses. For example, install
            // "D:\App" and relative "Scan\a.xml" give "D:\App\Scan\a.xml".
            bool ret = false;

            if (!IsScanXMLFile(ref _pchData))
            {
                return ret;
            }
            string strPath = String.Format(@"{0}\{1}", CRegAcc.getInstallPath(), _pchData.m_VScaning_Setting[0].m_VScan_ConditionXml_Path[0]);
            if (!System.IO.File.Exists(strPath)) // SCN条件が無い場合は、表示で汎用スキャンを無効項目として出力する
            {
                return ret;
            }

            uint OutMediaType = 0;
            if (GetScanConditionInfo(strPath, out OutMediaType, out _code, out _reso135, out _reso240))
            {
                ret = true;
            }
            return ret;
        }

        //ScanConditionFile取得
        private bool GetScanConditionInfo(string _xmlPath, out uint _kind, out uint _code, out uint _reso135, out uint _reso240)
        {
            // On a successful parse, it copies film colour kind, film code and both full-scan
            // resolutions from the XML; on failure, all four outputs are zero and the result is
            // false.
            bool ret = false;
            if (_xmlPath == "")
            {
                ret = false;
            }

            Scan_Condition scanXml;
            if (GetScanConditionXMLData(_xmlPath, out scanXml))
            {
                ret = true;
                _kind = scanXml.m_FFilm_Color_Kind;
                _code = scanXml.m_FFilm_Code;
                _reso135 = scanXml.m_FFullScan_Resolution_135;
                _reso240 = scanXml.m_FFullScan_Resolution_240;
            }
            else
            {
                ret = false;
                _kind = _code = _reso135 = _reso240 = 0;
            }

            return ret;
        }

        private bool IsScanXMLFile(ref PrintCH_Settings _pchData)
        {
            // True when the first scanning setting holds at least one condition path. The caller
            // relies on this before indexing [0] of both lists.
            bool ret = false;

            if (_pchData == null)
            {
                ret = false;
            }

            if ((_pchData.m_VScaning_Setting.Count > 0) && (_pchData.m_VScaning_Setting[0].m_VScan_ConditionXml_Path.Count > 0))
            {
                ret = true;
            }

            return ret;
        }

       
        private uint GetPchNo(ref PrintCH_Settings _pchData)
        {
            // Channel number, or 0 for null settings.
            uint retPchNo = 0;
            if (_pchData != null)
            {
                retPchNo = _pchData.m_FPrintChNo;
            }
            return retPchNo;
        }

        private string GetPchMeishouStr(ref PrintCH_Settings _pchData)
        {
            // Uses the first m_VMeishou element converted with ToString, and an empty string when
            // the list is empty or the settings are null.
            string retPchName = "";
            if (_pchData == null)
            {
                return retPchName;
            }
            if (_pchData.m_VMeishou.Count > 0)
            {
                retPchName = _pchData.m_VMeishou[0].ToString();
            }
            else
            {
                retPchName = "";
            }
            return retPchName;
        }

        private string GetPchInMediaTypeStr(ref PrintCH_Settings _pchData)
        {
            string retINType = "";
            int msgId = 0;
            if (_pchData == null)
            {
                return retINType;
            }       
            // The message number comes from GetInputMediaCHSIDNameID and can be 0 when no name ID
            // exists; that 0 is still passed to getMessage.
            msgId = (int)GetInputMediaCHSIDNameID(ref _pchData);
            retINType = CMessageMan.getMessage(msgId);

            return retINType;
        }
        private string GetPchEditTypeStr(ref PrintCH_Settings _pchData)
        {
            string retINType = "";
            int msgId = 0;
            if (_pchData == null)
            {
                return retINType;
            }
            
            // The stored mode number is cast to the enum; any value without a case shows the same
            // text as ePCH_ET_NONE.
            switch ((ePCH_EditType)_pchData.m_FEditModeNo)
            {
                case ePCH_EditType.ePCH_ET_Manual:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_EDIT_MANUAL;
                    break;
                case ePCH_EditType.ePCH_ET_PrintByPrint:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_EDIT_PBP;
                    break;
                case ePCH_EditType.ePCH_ET_SomhirolabMask1:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_EDIT_SLBMASK;
                    break;
                case ePCH_EditType.ePCH_ET_Closeup:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_EDIT_CLOSEUP;
                    break;
                case ePCH_EditType.ePCH_ET_Mask:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_EDIT_MASK;
                    break;
                case ePCH_EditType.ePCH_ET_NONE:
                default:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_EDIT_OFF;
                    break;
            }

            retINType = CMessageMan.getMessage(msgId);

            return retINType;
        }
        /// <summary>
        /// Builds the template label from the frame template's master-data flags, giving a letter
        /// for each of C, P and H. When none is set but IsMasterDataA holds, all three letters are
        /// used. Normal and SPC join the parts through CreateViewFormatPCH_2; for example, C and H
        /// only give "C / - / H", or "C / - / -" with duplex. Other types show just the C part, "C"
        /// or "".
        /// </summary>
        private string GetPChTemplateStr(ref PrintCH_Settings _pchData)
        {
            string strC = "";
            string strP = "";
            string strH = "";
            string strView = "";
            if ((m_printType == ePCH_PrintType.ePCH_Normal) || (m_printType == ePCH_PrintType.ePCH_SPC))
            {
                strView = CreateViewFormatPCH_2(strC, strP, strH, _pchData);
            }
            if (_pchData == null)
            {
                return strView;
            }
            if (_pchData.m_FPrint_Setting.m_VFrameSettingFilePath.Count > 0)
            {
                string frameTempletXmlPath = _pchData.m_FPrint_Setting.m_VFrameSettingFilePath[0];
                if (frameTempletXmlPath.Length > 0)
                {
                    templateInfoV2 tempInfo = new templateInfoV2(frameTempletXmlPath, true);
                    if (tempInfo.IsMasterDataC())
                    {
                        strC = "C";
                    }
                    if (tempInfo.IsMasterDataP())
                    {
                        strP = "P";
                    }
                    if (tempInfo.IsMasterDataH())
                    {
                        strH = "H";
                    }
                    if (tempInfo.IsMasterDataA())
                    {
                        if ((strC == "") && (strP == "") && (strH == ""))
                        {
                            strC = "C";
                            strP = "P";
                            strH = "H";
                        }
                    }
                }
            }

            if ((m_printType == ePCH_PrintType.ePCH_Normal) || (m_printType == ePCH_PrintType.ePCH_SPC))
            {
                strView = CreateViewFormatPCH_2(strC, strP, strH, _pchData);
            }
            else
            {
                strView = strC;
            }

            return strView;
        }
        private string GetPChPackageStr(ref PrintCH_Settings _pchData)
        {
            string retTemplate = "";
            if (_pchData == null)
            {
                return retTemplate;
            }
            // Converts the package number to a display name through packageInfo.GetDataAreaName.
            UInt32 pacKageNo = _pchData.m_FPrint_Setting.m_FPackage;
            packageInfo viewInfo = new packageInfo();
            retTemplate = viewInfo.GetDataAreaName(pacKageNo);
            return retTemplate;
        } 

        /// <summary>
        /// Each part reads "&lt;paper name&gt;x&lt;feed/10&gt;" with a literal ".0" appended; for
        /// example, a paper name "89" and feed 1270 give 127, so the part is "89x127.0". All three
        /// parts are filled, so "-" appears only for P and H when duplex blanks them.
        /// </summary>
        private string GetPChPrintSizeStr(ref PrintCH_Settings _pchData)
        {
            string strC = "";
            string strP = "";
            string strH = "";
            string strView = "";
            if ((m_printType == ePCH_PrintType.ePCH_Normal) || (m_printType == ePCH_PrintType.ePCH_SPC))
            {
                strView = CreateViewFormatPCH_2(strC, strP, strH, _pchData);
            }
            if (_pchData == null)
            {
                return strView;
            }
            uint paperTypeNo = 0;
            string paperTypeName;
            double createSize;
            
            paperTypeNo = _pchData.m_FPrint_Setting.m_FPrint_C_Size.m_FPaper_Type_No;
            paperTypeName = GetPaperTypeName(_pchData.m_FPaper_Setting, paperTypeNo);
            createSize = _pchData.m_FPrint_Setting.m_FPrint_C_Size.m_FFeed / 10.0;
            strC = string.Format("{0}x{1}.0", paperTypeName, createSize);

            paperTypeNo = _pchData.m_FPrint_Setting.m_FPrint_P_Size.m_FPaper_Type_No;
            paperTypeName = GetPaperTypeName(_pchData.m_FPaper_Setting, paperTypeNo);
            createSize = _pchData.m_FPrint_Setting.m_FPrint_P_Size.m_FFeed / 10.0;
            strP = string.Format("{0}x{1}.0", paperTypeName, createSize);

            paperTypeNo = _pchData.m_FPrint_Setting.m_FPrint_H_Size.m_FPaper_Type_No;
            paperTypeName = GetPaperTypeName(_pchData.m_FPaper_Setting, paperTypeNo);
            createSize = _pchData.m_FPrint_Setting.m_FPrint_H_Size.m_FFeed / 10.0;
            strH = string.Format("{0}x{1}.0", paperTypeName, createSize);

            if ((m_printType == ePCH_PrintType.ePCH_Normal) || (m_printType == ePCH_PrintType.ePCH_SPC))
            {
                strView = CreateViewFormatPCH_2(strC, strP, strH, _pchData);
            }
            else
            {
                strView = strC;
            }

            return strView;
        }

        /// <summary>
        /// Takes the first print name of each part and joins them through CreateViewFormatPCH_3, so
        /// missing names and duplex-suppressed parts stay blank rather than "-"; other types keep
        /// only the C name.
        /// </summary>
        private string GetPChPrintNameStr(ref PrintCH_Settings _pchData)
        {
            string strC = "";
            string strP = "";
            string strH = "";
            string strView = "";
            if ((m_printType == ePCH_PrintType.ePCH_Normal) || (m_printType == ePCH_PrintType.ePCH_SPC))
            {
                strView = CreateViewFormatPCH_3(strC, strP, strH, _pchData);
            }
            if (_pchData == null)
            {
                return strView;
            }

            if (_pchData.m_FPrint_Setting.m_FPrint_C_Size.m_VPrint_Name.Count > 0)
            {
                strC = _pchData.m_FPrint_Setting.m_FPrint_C_Size.m_VPrint_Name[0];
            }
            if (_pchData.m_FPrint_Setting.m_FPrint_P_Size.m_VPrint_Name.Count > 0)
            {
                strP = _pchData.m_FPrint_Setting.m_FPrint_P_Size.m_VPrint_Name[0];
            }
            if (_pchData.m_FPrint_Setting.m_FPrint_H_Size.m_VPrint_Name.Count > 0)
            {
                strH = _pchData.m_FPrint_Setting.m_FPrint_H_Size.m_VPrint_Name[0];
            }

            if ((m_printType == ePCH_PrintType.ePCH_Normal) || (m_printType == ePCH_PrintType.ePCH_SPC))
            {
                strView = CreateViewFormatPCH_3(strC, strP, strH, _pchData);
            }
            else
            {
                strView = strC;
            }

            return strView;
        }

        /// <summary>
        /// Stored values are in tenths and shown with one decimal place; for example, 25 becomes
        /// "2.5". The duplex rule of CreateViewFormatPCH_2 applies for Normal and SPC.
        /// </summary>
        private string GetPChWBHabaStr(ref PrintCH_Settings _pchData)
        {
            string strC = "";
            string strP = "";
            string strH = "";
            string strView = "";
            if ((m_printType == ePCH_PrintType.ePCH_Normal) || (m_printType == ePCH_PrintType.ePCH_SPC))
            {
                strView = CreateViewFormatPCH_2(strC, strP, strH, _pchData);
            }
            if (_pchData == null)
            {
                return strView;
            }
            double feed = _pchData.m_FPrint_Setting.m_FPrint_C_Size.m_FWbHaba / 10.0;
            strC = string.Format("{0:f1}", feed);
            feed = _pchData.m_FPrint_Setting.m_FPrint_P_Size.m_FWbHaba / 10.0;
            strP = string.Format("{0:f1}", feed);
            feed = _pchData.m_FPrint_Setting.m_FPrint_H_Size.m_FWbHaba / 10.0;
            strH = string.Format("{0:f1}", feed);

            if ((m_printType == ePCH_PrintType.ePCH_Normal) || (m_printType == ePCH_PrintType.ePCH_SPC))
            {
                strView = CreateViewFormatPCH_2(strC, strP, strH, _pchData);
            }
            else
            {
                strView = strC;
            }

            return strView;
        }
        
        /// <summary>
        /// Same tenths-to-one-decimal formatting as the WB width; for example, a stored 1000 shows
        /// as "100.0".
        /// </summary>
        private string GetPChSizeRateStr(ref PrintCH_Settings _pchData)
        {
            string strC = "";
            string strP = "";
            string strH = "";
            string strView = "";
            if ((m_printType == ePCH_PrintType.ePCH_Normal) || (m_printType == ePCH_PrintType.ePCH_SPC))
            {
                strView = CreateViewFormatPCH_2(strC, strP, strH, _pchData);
            }
            if (_pchData == null)
            {
                return strView;
            }

            double feed = _pchData.m_FPrint_Setting.m_FPrint_C_Size.m_FSizeRate / 10.0;
            strC = string.Format("{0:f1}", feed);
            feed = _pchData.m_FPrint_Setting.m_FPrint_P_Size.m_FSizeRate / 10.0;
            strP = string.Format("{0:f1}", feed);
            feed = _pchData.m_FPrint_Setting.m_FPrint_H_Size.m_FSizeRate / 10.0;
            strH = string.Format("{0:f1}", feed);

            if ((m_printType == ePCH_PrintType.ePCH_Normal) || (m_printType == ePCH_PrintType.ePCH_SPC))
            {
                strView = CreateViewFormatPCH_2(strC, strP, strH, _pchData);
            }
            else
            {
                strView = strC;
            }
            return strView;
        }
        
        /// <summary>
        /// Same tenths-to-one-decimal formatting, applied to the three Rokou position corrections;
        /// a stored -15 shows as "-1.5".
        /// </summary>
        private string GetPChRokouPosStr(ref PrintCH_Settings _pchData)
        {
            string strC = "";
            string strP = "";
            string strH = "";
            string strView = "";
            if ((m_printType == ePCH_PrintType.ePCH_Normal) || (m_printType == ePCH_PrintType.ePCH_SPC))
            {
                strView = CreateViewFormatPCH_2(strC, strP, strH, _pchData);
            }
            if (_pchData == null)
            {
                return strView;
            }

            double feed = _pchData.m_FPrint_Setting.m_FPrint_C_Size.m_FRokouichHosei / 10.0;
            strC = string.Format("{0:f1}", feed);
            feed = _pchData.m_FPrint_Setting.m_FPrint_P_Size.m_FRokouichHosei / 10.0;
            strP = string.Format("{0:f1}", feed);
            feed = _pchData.m_FPrint_Setting.m_FPrint_H_Size.m_FRokouichHosei / 10.0;
            strH = string.Format("{0:f1}", feed);

            if ((m_printType == ePCH_PrintType.ePCH_Normal) || (m_printType == ePCH_PrintType.ePCH_SPC))
            {
                strView = CreateViewFormatPCH_2(strC, strP, strH, _pchData);
            }
            else
            {
                strView = strC;
            }

            return strView;
        }
        
        /// <summary>
        /// Only the ON value shows the "on" text; every other value shows "off".
        /// </summary>
        private string GetPChCVPStr(ref PrintCH_Settings _pchData)
        {
            string retCVP = "";
            int msgId = 0;
            if (_pchData.m_FPrint_Setting.m_FCvpSw == (uint)ePCH_CVP_SW.ePCH_CVP_ON)
            {
                msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_CVP_ON;
            }
            else
            {
                msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_CVP_OFF;
            }
            retCVP = CMessageMan.getMessage(msgId);
            return retCVP;
        }
        private string GetPChFrontPrintStr(ref PrintCH_Settings _pchData)
        {
            string retFrontPrint = "";
            int msgId = 0;

            // The Invalid case reuses the CVP "off" text, while unknown values use the edit "off"
            // text.
            switch (_pchData.m_FPrint_Setting.m_FFPSw)
            {
                case (int)ePCH_FrontPrintSw.ePCH_FP_Invalid:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_CVP_OFF;
                break;
                case (int)ePCH_FrontPrintSw.ePCH_FP_Code:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_FORNT_PRINT_CODE;
                break;
                case (int)ePCH_FrontPrintSw.ePCH_FP_Speed:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_FORNT_PRINT_SPEED;
                break;
                case (int)ePCH_FrontPrintSw.ePCH_FP_PriorityDefault:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_FORNT_PRINT_PRI_DEFAULT;
                break;
                default:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_EDIT_OFF;
                break;             
            }

            retFrontPrint = CMessageMan.getMessage(msgId);
            return retFrontPrint;
        }
        
        private string GetPChPaperFittingStr(ref PrintCH_Settings _pchData)
        {
            string retPaperFitting = "";
            int msgId = 0;
          
            // Any value outside the four fitting modes shows the fitting "off" text.
            switch (_pchData.m_FPrint_Setting.m_FPaperFitting)
            {
                case (int)ePCH_main.PAPER_FITTING_SW_M_CUT:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_FITTING_M_CUT;
                break;
                case (int)ePCH_main.PAPER_FITTING_SW_NOMAL_BIG:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_FITTING_NORMAL_BIG;
                break;
                case (int)ePCH_main.PAPER_FITTING_SW_LONG_BIG:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_FITTING_LONG_BIG;
                break;
                case (int)ePCH_main.PAPER_FITTING_SW_PAPER_WIDTH_CUT:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_FITTING_WIDTH_CUT;
                break;
                default:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_FITTING_OFF;
                break;
            }
            retPaperFitting = CMessageMan.getMessage(msgId);
            return retPaperFitting;
        }
        private string GetPChPriorityStr(ref PrintCH_Settings _pchData)
        {
            string retPriority = "";
            int msgId = 0;

            // Unknown values show the same text as ePOC_NA.
            switch (_pchData.m_FPrint_Setting.m_FOcPriorityType)
            {
                case (int)POCPrintType.ePOC_NA:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_POC_PRIORITY_OFF;
                break;
                case (int)POCPrintType.ePOC_CODE:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_POC_PRIORITY_CODE;
                break;
                case (int)POCPrintType.ePOC_SPEED:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_POC_PRIORITY_QUALITY;
                break;
                case (int)POCPrintType.ePOC_SPEED_SPECIAL:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_POC_PRIORITY_SPEED_SP;
                break;
                case (int)POCPrintType.ePOC_QUALITY_SPECIAL:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_POC_PRIORITY_QUALITY_SP;
                break;
                default:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_POC_PRIORITY_OFF;
                break;
            }
            retPriority = CMessageMan.getMessage(msgId);
            return retPriority;
        }

        private string GetPChPrintingMethodStr(ref PrintCH_Settings _pchData)
        {
            string retPrintingMethod = "";
            int msgId = 0;

            // Only the first element is read. An empty list shows the edit "off" text, and an
            // unknown value falls into the same branch as COPY.
            if (_pchData.m_FPrint_Setting.m_VPrintingMethod.Count > 0)
            {
                UInt32 optVisibility = _pchData.m_FPrint_Setting.m_VPrintingMethod[0];
                switch (optVisibility)
                {
                    case (uint)ePCH_PrintingMethod.ePCH_PRT_MTD_DISABLE:
                        msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_EDIT_OFF;
                    break;
                    case (uint)ePCH_PrintingMethod.ePCH_PRT_MTD_COPY:
                    default:
                        msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_COPY;
                    break;
                    case (uint)ePCH_PrintingMethod.ePCH_PRT_MTD_ZOOM:
                        msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_ZOOM;
                    break;
                }
            }
            else
            {
                msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_EDIT_OFF;
            }

            retPrintingMethod = CMessageMan.getMessage(msgId);
            return retPrintingMethod;
        }
        
        /// <summary>
        /// Always uses the three-part "-" format, whatever the print type. The 135, 240 and media
        /// index names fill the first, second and third positions, and a missing name shows as "-".
        /// </summary>
        private string GetPChIndexTypeStr(ref PrintCH_Settings _pchData)
        {
            string strC = "";
            string strP = "";
            string strH = "";
            string strView = CreateViewFormatPCH_1(strC, strP, strH);
            if (_pchData == null)
            {
                return strView;
            }

            if (_pchData.m_FIndex_Print_Setting.m_FIndex_135.m_VIndex_Name.Count > 0)
            {
                strC = _pchData.m_FIndex_Print_Setting.m_FIndex_135.m_VIndex_Name[0];
            }
            if (_pchData.m_FIndex_Print_Setting.m_FIndex_240.m_VIndex_Name.Count > 0)
            {
                strP = _pchData.m_FIndex_Print_Setting.m_FIndex_240.m_VIndex_Name[0];
            }
            if (_pchData.m_FIndex_Print_Setting.m_FIndex_Media.m_VIndex_Name.Count > 0)
            {
                strH = _pchData.m_FIndex_Print_Setting.m_FIndex_Media.m_VIndex_Name[0];
            }
            strView = CreateViewFormatPCH_1(strC, strP, strH);
            return strView;
        }
        
        /// <summary>
        /// Turns each index paper number into a name through GetPaperTypeName, so an unknown number
        /// shows as "###" rather than "-".
        /// </summary>
        private string GetPChIndexSizeStr(ref PrintCH_Settings _pchData)
        {
            string strC = "";
            string strP = "";
            string strH = "";
            string strView = CreateViewFormatPCH_1(strC, strP, strH);
            uint paperTypeNo = 0;
            if (_pchData == null)
            {
                return strView;
            }
            paperTypeNo = _pchData.m_FIndex_Print_Setting.m_FIndex_135.m_FPaper_Type_No;
            strC = GetPaperTypeName(_pchData.m_FPaper_Setting, paperTypeNo);
            paperTypeNo = _pchData.m_FIndex_Print_Setting.m_FIndex_240.m_FPaper_Type_No;
            strP = GetPaperTypeName(_pchData.m_FPaper_Setting, paperTypeNo);
            paperTypeNo = _pchData.m_FIndex_Print_Setting.m_FIndex_Media.m_FPaper_Type_No;
            strH = GetPaperTypeName(_pchData.m_FPaper_Setting, paperTypeNo);
            strView = CreateViewFormatPCH_1(strC, strP, strH);
            return strView;
        }
        private string GetPChServiceStr(ref PrintCH_Settings _pchData)
        {
            // Returns "-" whatever the settings hold.
            string retService = "-";
            if (_pchData == null)
            {
                return retService;
            }

            return retService;
        }

        private string GetPChLabelIndexStr(ref PrintCH_Settings _pchData)
        {
            // Returns "-" whatever the settings hold.
            string retLabelIndex = "-";
            if (_pchData == null)
            {
                return retLabelIndex;
            }

            return retLabelIndex;
        }
        /// <summary>
        /// A stored zero shows the "off" message; any other value shows tenths with one decimal
        /// place. For example, C=0, P=127 and H=0 give "&lt;off&gt; / 12.7 / &lt;off&gt;".
        /// CreateViewFormatPCH_1 is used, so duplex does not blank P and H here.
        /// </summary>
        private string GetPChVirPaperHabaStr(ref PrintCH_Settings _pchData)
        {
            string strC = "";
            string strP = "";
            string strH = "";
            string strView = "";
            if ((m_printType == ePCH_PrintType.ePCH_Normal) || (m_printType == ePCH_PrintType.ePCH_SPC))
            {
                strView = CreateViewFormatPCH_1(strC, strP, strH);
            }
            if (_pchData == null)
            {
                return strView;
            }

            double feed = _pchData.m_FPrint_Setting.m_FPrint_C_Size.m_FVirHaba / 10.0;
            if (0.0 != feed)
            {
                strC = string.Format("{0:f1}", feed);
            }
            else
            {
                strC = CMessageMan.getMessage((int)CMessageMan.MessageNo.MSG_PC_VIR_PAPER_HABA_OFF);
            }
            feed = _pchData.m_FPrint_Setting.m_FPrint_P_Size.m_FVirHaba / 10.0;
            if (0.0 != feed)
            {
                strP = string.Format("{0:f1}", feed);
            }
            else
            {
                strP = CMessageMan.getMessage((int)CMessageMan.MessageNo.MSG_PC_VIR_PAPER_HABA_OFF);
            }
            feed = _pchData.m_FPrint_Setting.m_FPrint_H_Size.m_FVirHaba / 10.0;
            if (0.0 != feed)
            {
                strH = string.Format("{0:f1}", feed);
            }
            else
            {
                strH = CMessageMan.getMessage((int)CMessageMan.MessageNo.MSG_PC_VIR_PAPER_HABA_OFF);
            }

            if ((m_printType == ePCH_PrintType.ePCH_Normal) || (m_printType == ePCH_PrintType.ePCH_SPC))
            {
                strView = CreateViewFormatPCH_1(strC, strP, strH);
            }
            else
            {
                strView = strC;
            }

            return strView;
        }
        
        private string GetPChScanReso135Str(ref PrintCH_Settings _pchData)
        {
            // Returns "-" whatever the settings hold.
            string retReso = "-";
            if (_pchData == null)
            {
                return retReso;
            }

            return retReso;
        }
        private string GetPChScanReso240Str(ref PrintCH_Settings _pchData)
        {
            // Returns "-" whatever the settings hold.
            string retReso = "-";
            if (_pchData == null)
            {
                return retReso;
            }

            return retReso;
        }
                
        private string GetPChImgProcessTypeStr(ref PrintCH_Settings _pchData)
        {
            string retImgProc = "-";
            int msgId = 0;
            if (_pchData == null)
            {
                return retImgProc;
            }
            // ePCH_IMG_PROC_NOT and any unknown value both show the COPY text.
            switch (_pchData.m_FImageProcessType)
            {
                case (int)ePCH_ImageProcessType.ePCH_IMG_PROC_NOT:
                default:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_COPY;
                break;
                case (int)ePCH_ImageProcessType.ePCH_IMG_PROC_EP:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_IMG_EP;
                break;
                case (int)ePCH_ImageProcessType.ePCH_IMG_PROC_SLH:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_IMG_SLH;
                break;
                case (int)ePCH_ImageProcessType.ePCH_IMG_PROC_SRG:
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_IMG_SRG;
                break;
            }
            retImgProc = CMessageMan.getMessage(msgId);
            return retImgProc;
        }
        private string GetPChEzOrderPrintMenuStr(ref PrintCH_Settings _pchData)
        {
            // Returns "-" whatever the settings hold.
            string retEzOrderPrint = "-";
            if (_pchData == null)
            {
                return retEzOrderPrint;
            }

            return retEzOrderPrint;
        }
        private string GetPChPricingSheetStr(ref PrintCH_Settings _pchData)
        {
            string retprcSheet = "";
            if (_pchData == null)
            {
                return retprcSheet;
            }
            // A sheet name appears only when the first pricing-sheet setting has its output switch
            // ON; otherwise the result is an empty string, not "-".
            if (_pchData.m_VPricingSheetPrintSetting.Count > 0)
            {
                if (_pchData.m_VPricingSheetPrintSetting[0].m_FOutPricingSheetSw == (uint)ON_OFF.ON)
                {
                    uint prcSheetNum = _pchData.m_VPricingSheetPrintSetting[0].m_FPricingSheet;
                    priceInfo viewInfo = new priceInfo();
                    retprcSheet = viewInfo.GetDataAreaName(prcSheetNum);
                }
            }
            return retprcSheet;
        }

        private string GetPChToneStr(ref PrintCH_Settings _pchData)
        {
            string retTone = "-";
            int msgId = 0;
            if (_pchData == null)
            {
                return retTone;
            }

            uint disTone;
            // Passing -1 makes GetToneVal return the highest tone across all paper entries.
            disTone = GetToneVal(_pchData.m_FImage_Quality_Setting, -1);

            // At 36 or above, the result is "<message>(<n>bpp)", for example 48 gives
            // "...(48bpp)"; below 36, including the 0 returned for missing data, it stays "-".
            if (disTone >= 36)
            {
                msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_MACHINE_SPEC_TONE;
                retTone = string.Format("{0}({1}bpp)", CMessageMan.getMessage(msgId), disTone);
            }
            return retTone;
        }

        private string GetPChDuplexPrintStr(ref PrintCH_Settings _pchData)
        {
            string retDuplex = "-";
            int msgId = 0;
            if (_pchData == null)
            {
                return retDuplex;
            }

            // Reuses the CVP on/off texts; duplex counts as on only when the first option setting
            // says so, and a missing option list shows "off".
            if (_pchData.m_VOption_Setting.Count > 0)
            {
                if (_pchData.m_VOption_Setting[0].m_FDuplex_Printing == (uint)ePCH_DUPLEX_SW.ePCH_DUPLEX_ON)
                {
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_CVP_ON;
                }
                else
                {
                    msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_CVP_OFF;
                }
            }
            else
            {
                msgId = (int)CMessageMan.MessageNo.MSG_INIT_PC_CVP_OFF;
            }

            retDuplex = CMessageMan.getMessage(msgId);

            return retDuplex;
        }
        private string GetPChBindingDirStr(ref PrintCH_Settings _pchData)
        {
            string retBindDir = "-";
            string strView = "";
            string strWrDir = "";
            int msgId = 0;
            int msgId2 = 0;
            if (_pchData == null)
            {
                return retBindDir;
            }
         
            // Only a duplex channel with a binding standard gives text; all other channels show
            // "-".
            if ((_pchData.m_VOption_Setting.Count > 0) && (_pchData.m_VOption_Setting[0].m_FDuplex_Printing == (uint)ePCH_DUPLEX_SW.ePCH_DUPLEX_ON))
            {
                if (_pchData.m_VOption_Setting[0].m_VBinding_Standard.Count > 0)
                {
                    uint binidngStandard = _pchData.m_VOption_Setting[0].m_VBinding_Standard[0];

                    // The standard is compared with POCPrintType values. ePOC_NA selects the JP
                    // label with direction names taken as stored. Every other value selects the EU
                    // label and maps Right to Lower, Left to Upper, Upper to Right and Lower to
                    // Left.
                    switch (binidngStandard)
                    {
                        case (uint)POCPrintType.ePOC_NA:
                            {
                                msgId = (int)CMessageMan.MessageNo.MSG_PRINT_BINDING_JP;
                                uint bindDir = _pchData.m_VOption_Setting[0].m_FBinding_Direction;

                                switch (bindDir)
                                {
                                    case (uint)ePCH_BindingDirection.ePCH_BindingDir_Right:
                                        msgId2 = (int)CMessageMan.MessageNo.MSG_PRINT_BINDING_RIGHT;
                                        break;
                                    case (uint)ePCH_BindingDirection.ePCH_BindingDir_Left:
                                        msgId2 = (int)CMessageMan.MessageNo.MSG_PRINT_BINDING_LEFT;
                                        break;
                                    case (uint)ePCH_BindingDirection.ePCH_BindingDir_Upper:
                                        msgId2 = (int)CMessageMan.MessageNo.MSG_PRINT_BINDING_UPPER;
                                        break;
                                    case (uint)ePCH_BindingDirection.ePCH_BindingDir_Lower:
                                        msgId2 = (int)CMessageMan.MessageNo.MSG_PRINT_BINDING_LOWER;
                                        break;
                                    // An unknown direction shows as Right under the JP label.
                                    default:
                                        msgId2 = (int)CMessageMan.MessageNo.MSG_PRINT_BINDING_RIGHT;
                                        break;
                                }
                            }
                            break;
                        case (uint)POCPrintType.ePOC_CODE:
                        default:
                            {
                                msgId = (int)CMessageMan.MessageNo.MSG_PRINT_BINDING_EU;
                                
                                uint bindDir = _pchData.m_VOption_Setting[0].m_FBinding_Direction;

                                switch (bindDir)
                                {
                                    case (uint)ePCH_BindingDirection.ePCH_BindingDir_Right:
                                        msgId2 = (int)CMessageMan.MessageNo.MSG_PRINT_BINDING_LOWER;
                                        break;
                                    case (uint)ePCH_BindingDirection.ePCH_BindingDir_Left:
                                        msgId2 = (int)CMessageMan.MessageNo.MSG_PRINT_BINDING_UPPER;
                                        break;
                                    case (uint)ePCH_BindingDirection.ePCH_BindingDir_Upper:
                                        msgId2 = (int)CMessageMan.MessageNo.MSG_PRINT_BINDING_RIGHT;
                                        break;
                                    case (uint)ePCH_BindingDirection.ePCH_BindingDir_Lower:
                                        msgId2 = (int)CMessageMan.MessageNo.MSG_PRINT_BINDING_LEFT;
                                        break;
                                    // An unknown direction shows as Lower under the EU label,
                                    // matching the mapping for Right.
                                    default:
                                        msgId2 = (int)CMessageMan.MessageNo.MSG_PRINT_BINDING_LOWER;
                                        break;
                                }
                            }

                            break;

                    }
                    strView = CMessageMan.getMessage(msgId);
                    strWrDir = CMessageMan.getMessage(msgId2);
                    // Standard and direction are joined with "/" and no spaces, unlike the " / "
                    // used by the three-part formats.
                    retBindDir = string.Format("{0}/{1}", strView, strWrDir);
                }
            }

            return retBindDir;
        }
        
        private string GetPChBindingWidthStr(ref PrintCH_Settings _pchData)
        {
            string retBindWidth = "-";
            if (_pchData == null)
            {
                return retBindWidth;
            }

            double widthMM = 0;
            // A width is shown only for duplex channels, in tenths with one decimal place; for
            // example, 150 gives "15.0". Otherwise the result is "-".
            if ((_pchData.m_VOption_Setting.Count > 0) && (_pchData.m_VOption_Setting[0].m_FDuplex_Printing == (uint)ePCH_DUPLEX_SW.ePCH_DUPLEX_ON))
            {
                widthMM = _pchData.m_VOption_Setting[0].m_FBinding_Width / 10.0;
                retBindWidth = string.Format("{0:f1}", widthMM);
            }
            return retBindWidth;
        }

    }
}
