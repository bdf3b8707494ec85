using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.TalmevexException;

namespace ZENROTIX.OutDeviceIf
{
    class XIFOrderGenerator : OrderGeneratorBase
    {
        private uint m_uiJobID;
		/// <summary>コンストラクタ</summary>
		public XIFOrderGenerator(int iItemCnt)
		{
			base.Initialize(iItemCnt);
		}

        /// <summary>初期設定</summary>
        protected override void Init()
        {
            base.Init();

            mXmlType = "XIF";
        }
		/// <summary>デフォルト設定値を作成する</summary>
        /// <returns>デフォルト設定</returns>
        private EdgOrder CreateDefaultOrderData()
        {
            string cdAuthoringDevice = (string)mPropertyList[kCDAuthoringDevice];
            if (string.IsNullOrEmpty(cdAuthoringDevice))
            {
                cdAuthoringDevice = null;
            }

            string priority = (string)mPropertyList[kPriority];
            if (string.IsNullOrEmpty(priority) ||
                (priority != kNone &&
                 priority != kHigh &&
                 priority != kNormal &&
                 priority != kLow &&
                 priority != kUrgent))
            {
                priority = kNone;
            }

            // Order
            EdgOrderOrderHeader orderHeader = new EdgOrderOrderHeader();
            orderHeader.Device = mPropertyList[kDevice].ToString();
            orderHeader.ReferenceID = mOrderNumber;
            orderHeader.IndexSheet = mPropertyList[kIndexSheet].ToString();
            orderHeader.DeleteImage = "Yes";
            orderHeader.Priority = priority;
            orderHeader.PaperFittingFlag = "Crop";
            orderHeader.PaperCut = "Off";
            orderHeader.OrderPunch = "Off";
            orderHeader.CDOutput = mPropertyList[kCDOutput].ToString();
            orderHeader.CDIndexSheet = mPropertyList[kCDIndexSheet].ToString();
            orderHeader.CDAuthoringDevice = cdAuthoringDevice;
            orderHeader.CmsFlag = "On";
            orderHeader.MediaOutColorSpace = mPropertyList[kMediaOutColorSpace].ToString();
            orderHeader.ResizeAlgorithmSwitch = kBicubic;
            orderHeader.ChangeOrderSwitch = kTALMEVEX;

            EdgOrderOrderHeader[] orderHeaders = new EdgOrderOrderHeader[] { orderHeader };
            EdgOrderOrderArrangementListOrderArrangement[] orderArrangements = new EdgOrderOrderArrangementListOrderArrangement[0];

            EdgOrder data = new EdgOrder();
            data.OrderHeader = orderHeaders;
            data.OrderArrangementList = orderArrangements;

            return data;
        }

        /// <summary>画像データを作成する</summary>
        /// <returns>画像データ</returns>
        private EdgOrderOrderArrangementListOrderArrangement[] CreateImageData()
        {
            EdgOrderOrderArrangementListOrderArrangement[] orderArrangements = new EdgOrderOrderArrangementListOrderArrangement[this.mTotalImage];

            for (Int32 i = 0; i < this.mTotalImage; i++)
            {
                int rotate = (int)tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kRotate];
                switch (rotate)
                {
                    case 0:
                    case 90:
                    case 180:
                    case 270:
                        break;
                    default:
                        rotate = 0;
                        break;
                }
                string frontprintText = (string)tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kFrontprintText];
                if (frontprintText == null)
                {
                    frontprintText = string.Empty;
                }
                string mediaID = (string)tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kMedia];
                if (mediaID == null)
                {
                    mediaID = string.Empty;
                }
                string backprint1 = (string)tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kBackprint1];
                if (backprint1 == null)
                {
                    backprint1 = string.Empty;
                }
                string backprint2 = (string)tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kBackprint2];
                if (backprint2 == null)
                {
                    backprint2 = string.Empty;
                }
                double borderWidth = (double)tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kBorder];
                if ((borderWidth < 0.0) || (borderWidth > 9.9))
                {
                    borderWidth = 0.0;
                }

                // Image
                EdgOrderOrderArrangementListOrderArrangementImage orderArrangementImage = new EdgOrderOrderArrangementListOrderArrangementImage();
                orderArrangementImage.ImageFile = (string)tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kImageFileCopy];
                if (frontprintText.Length > 0)
                {
                    orderArrangementImage.Frontprint = frontprintText;
                }
                if (tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kFrontprintJustify] != null)
                {
                    orderArrangementImage.FrontprintJustify = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kFrontprintJustify].ToString();
                }
                orderArrangementImage.CustomImageData = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kCustomImageData].ToString();
                orderArrangementImage.CustomEditData = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kCustomEditData].ToString();
                orderArrangementImage.CustomOrderData = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kCustomOrderData].ToString();

                orderArrangementImage.Rotate = rotate.ToString();
                orderArrangementImage.Tilt = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kTilt].ToString();
                orderArrangementImage.IncludeOnCD = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kIncludeOnCD].ToString();
                orderArrangementImage.CroppingULX = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kCroppingULX].ToString();
                orderArrangementImage.CroppingULY = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kCroppingULY].ToString();
                orderArrangementImage.CroppingLRX = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kCroppingLRX].ToString();
                orderArrangementImage.CroppingLRY = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kCroppingLRY].ToString();
                orderArrangementImage.CDRotate = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kCDRotate].ToString();
                orderArrangementImage.ColorSpace = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kColorSpace].ToString();
                orderArrangementImage.NIPSwitchOfDigitalCamera = kOff;
                orderArrangementImage.NIPSwitchOfOthers = kOff;
                orderArrangementImage.EmbeddedProfileSwitch = kOff;

                EdgOrderOrderArrangementListOrderArrangementImage[] orderArrangementImages = new EdgOrderOrderArrangementListOrderArrangementImage[] { orderArrangementImage };

                EdgOrderOrderArrangementListOrderArrangement orderArrangement = new EdgOrderOrderArrangementListOrderArrangement();
                orderArrangement.TrackingID = Path.GetFileName(orderArrangementImage.ImageFile);
                orderArrangement.BorderWidth = borderWidth.ToString("F1");
                orderArrangement.Height = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kHeight].ToString();
                orderArrangement.Width = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kWidth].ToString();
                if (mediaID.Length > 0)
                {
                    orderArrangement.Media = mediaID;
                }
                orderArrangement.Copies = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kCopies].ToString();
                if (backprint1.Length > 0)
                {
                    orderArrangement.Backprint1 = backprint1;
                }
                if (backprint2.Length > 0)
                {
                    orderArrangement.Backprint2 = backprint2;
                }
                orderArrangement.Image = orderArrangementImages;

                orderArrangements[i] = orderArrangement;
            }

            return orderArrangements;
        }

        /// <summary>
        /// CADRS連携 データの設定 Set
        /// </summary> 
        public uint JobID
        {
            get { return m_uiJobID; }
            set { m_uiJobID = value; }
        }

        /// <summary>XMLファイルを出力する</summary>
        protected override void ExportXml()
        {
            string xmlPath = string.Empty;
            try
            {
                CCommonLog.outimagelog.LogToMemory((int)CCommonLog.LOGLEVEL.TRACE, "[OD4EZLab    ]CALL ExportXml() for XIF");
                EdgOrder order = this.CreateDefaultOrderData();
                order.OrderHeader[0].ReferenceID = mOrderNumber;
                order.OrderArrangementList = CreateImageData();

                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add(string.Empty, string.Empty);

                XmlSerializer serializer = new XmlSerializer(typeof(EdgOrder));
                xmlPath = mOutputFolder + Path.DirectorySeparatorChar + mOutputXmlFilename;
                if (File.Exists(Path.ChangeExtension(xmlPath, ".xml")))
                {
                    xmlPath = Path.Combine(Path.GetDirectoryName(xmlPath), m_uiJobID.ToString("0000_") + Path.GetFileName(xmlPath));
                }

                TextWriter textWriter;
                int tryCount_xml = 0;
                while (true)
                {
                    try
                    {
                        textWriter = new StreamWriter(xmlPath); break;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        if (tryCount_xml > 10) { throw new talmevexOutImage4EZLabException(); }
                        int result = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                        CCommonLog.outimagelog.LogToMemory((int)CCommonLog.LOGLEVEL.ERROR, String.Format("ExportXml exception : {0}", result));
                        tryCount_xml++;
                        System.Threading.Thread.Sleep(500);
                    }
                }

                serializer.Serialize(textWriter, order, ns);

                textWriter.Close();

                bool bRet = OutDevice4EZLab.CreateXMLFile(xmlPath);
                if (bRet)
                {
                    if (File.Exists(xmlPath) == true)
                    {
                        string xmlFilePath = string.Empty;
                        string strDirPath = Path.GetDirectoryName(xmlPath);
                        string strFileName = Path.GetFileNameWithoutExtension(xmlPath);
                        string strFullPath_xml_before = strDirPath + Path.DirectorySeparatorChar + strFileName + ".xml";
                        if (File.Exists(strFullPath_xml_before))
                        {
                            if (commonGlobal.ErrAttn1851SemaphoreDispFlg == false)
                            {
                                List<string> item = new List<string>();
                                string Out_dir = string.Empty;
                                if (GetOutPutFolderPath(ref Out_dir) == false)
                                {
                                    CCommonLog.outimagelog.LogToMemory((int)CCommonLog.LOGLEVEL.WARNING, "[OD4EZLab    ]********** ERROR : GetOutPutFolderPath() == false ローカル出力先フォルダ取得失敗");
                                    return;
                                }
                                //订单号
                                item.Add(mOrderNumber);
                                CtrlCommon.DispErrorAttention(1851, 0, item);
                                commonGlobal.ErrAttn1851SemaphoreDispFlg = true;
                                commonGlobal.ErrAttn1851Semaphore.WaitOne();
                                commonGlobal.ErrAttn1851SemaphoreDispFlg = false;
                                if (commonGlobal.ErrAttn1851SemaphoreResult == true)
                                {
                                    mOutputFolder = Out_dir;
                                    if (IsFolderExists(mOutputFolder) == false)
                                    {
                                        CCommonLog.outimagelog.LogToMemory((int)CCommonLog.LOGLEVEL.WARNING, "[OD4EZLab    ]********** ERROR : IsFolderExists() == false");
                                        return;
                                    }
                                    xmlFilePath = mOutputFolder + Path.DirectorySeparatorChar + strFileName + ".xml";
                                    xmlPath = Path.ChangeExtension(Path.GetFullPath(xmlPath), ".xml");
                                }
                                else
                                {
                                    CCommonLog.outimagelog.LogToMemory((int)CCommonLog.LOGLEVEL.TRACE, "[OD4EZLab    ]ErrAttn1851 Result == false Press [No]");
                                    return;
                                }
                            }
                        }
                        else
                        {
                            xmlFilePath = Path.ChangeExtension(Path.GetFullPath(xmlPath), ".xml");
                        }

                        CCommonLog.outimagelog.LogToMemory((int)CCommonLog.LOGLEVEL.TRACE, "[OD4EZLab    ]Create XIF.xml : " + xmlFilePath);
                        if (System.IO.File.Exists(xmlFilePath) != false)
                        {
                            System.IO.File.Delete(xmlFilePath);
                        }
                        System.IO.File.Move(xmlPath, xmlFilePath);
                    }
                    else
                    {
                        string strDirPath = Path.GetDirectoryName(xmlPath);
                        if (Directory.Exists(strDirPath) == false)
                        {
                            throw new DirectoryNotFoundException();
                        }
                    }
                }
    
            }
            catch (DirectoryNotFoundException)
            {
                CCommonLog.outimagelog.LogToMemory((int)CCommonLog.LOGLEVEL.ERROR, String.Format("[OD4EZLab    ]DirectoryNotFoundException : ExportXml() for XIF  [{0}]", xmlPath));
                throw new talmevexDirectoryNotFoundException();
            }
            catch (IOException ex)
            {
                CCommonLog.outimagelog.LogToMemory((int)CCommonLog.LOGLEVEL.ERROR, String.Format("[OD4EZLab    ]IOException : ExportXml() for XIF 2  [{0}]", xmlPath));
                CCommonLog.outimagelog.LogToMemory((int)CCommonLog.LOGLEVEL.ERROR, "[OD4EZLab    ]" + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
                throw new talmevexDirectoryAccessException();
            }
            catch (Exception ex)
            {
                CCommonLog.outimagelog.LogToMemory((int)CCommonLog.LOGLEVEL.ERROR, "[OD4EZLab    ]" + ex.Message + " : " + ex.GetType().ToString());
                CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
                throw new talmevexOutImage4EZLabException();
            }
        }
    }
    #region Edg

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public partial class EdgOrder
    {

        private EdgOrderOrderHeader[] orderHeaderField;

        private EdgOrderOrderArrangementListOrderArrangement[] orderArrangementListField;

        private string creatorField;

        private string versionField;

        private string dateTimeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("OrderHeader", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EdgOrderOrderHeader[] OrderHeader
        {
            get
            {
                return this.orderHeaderField;
            }
            set
            {
                this.orderHeaderField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("OrderArrangement", typeof(EdgOrderOrderArrangementListOrderArrangement), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public EdgOrderOrderArrangementListOrderArrangement[] OrderArrangementList
        {
            get
            {
                return this.orderArrangementListField;
            }
            set
            {
                this.orderArrangementListField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Creator
        {
            get
            {
                return this.creatorField;
            }
            set
            {
                this.creatorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DateTime
        {
            get
            {
                return this.dateTimeField;
            }
            set
            {
                this.dateTimeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class EdgOrderOrderHeader
    {

        private string deviceField;

        private string referenceIDField;

        private string indexSheetField;

        private string deleteImageField;

        private string priorityField;

        private string paperFittingFlagField;

        private string paperCutField;

        private string orderPunchField;

        private string cDOutputField;

        private string cDIndexSheetField;

        private string cDAuthoringDeviceField;

        private string cmsFlagField;

        private string mediaOutColorSpaceField;

        private string resizeAlgorithmSwitchField;

        private string changeOrderSwitchField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Device
        {
            get
            {
                return this.deviceField;
            }
            set
            {
                this.deviceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ReferenceID
        {
            get
            {
                return this.referenceIDField;
            }
            set
            {
                this.referenceIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IndexSheet
        {
            get
            {
                return this.indexSheetField;
            }
            set
            {
                this.indexSheetField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DeleteImage
        {
            get
            {
                return this.deleteImageField;
            }
            set
            {
                this.deleteImageField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Priority
        {
            get
            {
                return this.priorityField;
            }
            set
            {
                this.priorityField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PaperFittingFlag
        {
            get
            {
                return this.paperFittingFlagField;
            }
            set
            {
                this.paperFittingFlagField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PaperCut
        {
            get
            {
                return this.paperCutField;
            }
            set
            {
                this.paperCutField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OrderPunch
        {
            get
            {
                return this.orderPunchField;
            }
            set
            {
                this.orderPunchField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CDOutput
        {
            get
            {
                return this.cDOutputField;
            }
            set
            {
                this.cDOutputField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CDIndexSheet
        {
            get
            {
                return this.cDIndexSheetField;
            }
            set
            {
                this.cDIndexSheetField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CDAuthoringDevice
        {
            get
            {
                return this.cDAuthoringDeviceField;
            }
            set
            {
                this.cDAuthoringDeviceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CmsFlag
        {
            get
            {
                return this.cmsFlagField;
            }
            set
            {
                this.cmsFlagField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MediaOutColorSpace
        {
            get
            {
                return this.mediaOutColorSpaceField;
            }
            set
            {
                this.mediaOutColorSpaceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ResizeAlgorithmSwitch
        {
            get
            {
                return this.resizeAlgorithmSwitchField;
            }
            set
            {
                this.resizeAlgorithmSwitchField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ChangeOrderSwitch
        {
            get
            {
                return this.changeOrderSwitchField;
            }
            set
            {
                this.changeOrderSwitchField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class EdgOrderOrderArrangementListOrderArrangement
    {

        private string trackingIDField;

        private string borderWidthField;

        private string heightField;

        private string widthField;

        private string mediaField;

        private string copiesField;

        private string backprint1Field;

        private string backprint2Field;

        private EdgOrderOrderArrangementListOrderArrangementImage[] imageField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TrackingID
        {
            get
            {
                return this.trackingIDField;
            }
            set
            {
                this.trackingIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BorderWidth
        {
            get
            {
                return this.borderWidthField;
            }
            set
            {
                this.borderWidthField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Height
        {
            get
            {
                return this.heightField;
            }
            set
            {
                this.heightField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Width
        {
            get
            {
                return this.widthField;
            }
            set
            {
                this.widthField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Media
        {
            get
            {
                return this.mediaField;
            }
            set
            {
                this.mediaField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Copies
        {
            get
            {
                return this.copiesField;
            }
            set
            {
                this.copiesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Backprint1
        {
            get
            {
                return this.backprint1Field;
            }
            set
            {
                this.backprint1Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Backprint2
        {
            get
            {
                return this.backprint2Field;
            }
            set
            {
                this.backprint2Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Image", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EdgOrderOrderArrangementListOrderArrangementImage[] Image
        {
            get
            {
                return this.imageField;
            }
            set
            {
                this.imageField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class EdgOrderOrderArrangementListOrderArrangementImage
    {

        private string imageFileField;

        private string frontprintField;

        private string frontprintJustifyField;

        private string customImageDataField;

        private string customEditDataField;

        private string customOrderDataField;

        private string rotateField;

        private string tiltField;

        private string croppingULXField;

        private string croppingULYField;

        private string croppingLRXField;

        private string croppingLRYField;

        private string includeOnCDField;

        private string cDRotateField;

        private string colorSpaceField;

        private string nIPSwitchOfDigitalCameraField;

        private string nIPSwitchOfOthersField;

        private string embeddedProfileSwitchField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ImageFile
        {
            get
            {
                return this.imageFileField;
            }
            set
            {
                this.imageFileField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Frontprint
        {
            get
            {
                return this.frontprintField;
            }
            set
            {
                this.frontprintField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FrontprintJustify
        {
            get
            {
                return this.frontprintJustifyField;
            }
            set
            {
                this.frontprintJustifyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CustomImageData
        {
            get
            {
                return this.customImageDataField;
            }
            set
            {
                this.customImageDataField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CustomEditData
        {
            get
            {
                return this.customEditDataField;
            }
            set
            {
                this.customEditDataField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CustomOrderData
        {
            get
            {
                return this.customOrderDataField;
            }
            set
            {
                this.customOrderDataField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Rotate
        {
            get
            {
                return this.rotateField;
            }
            set
            {
                this.rotateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Tilt
        {
            get
            {
                return this.tiltField;
            }
            set
            {
                this.tiltField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CroppingULX
        {
            get
            {
                return this.croppingULXField;
            }
            set
            {
                this.croppingULXField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CroppingULY
        {
            get
            {
                return this.croppingULYField;
            }
            set
            {
                this.croppingULYField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CroppingLRX
        {
            get
            {
                return this.croppingLRXField;
            }
            set
            {
                this.croppingLRXField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CroppingLRY
        {
            get
            {
                return this.croppingLRYField;
            }
            set
            {
                this.croppingLRYField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IncludeOnCD
        {
            get
            {
                return this.includeOnCDField;
            }
            set
            {
                this.includeOnCDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CDRotate
        {
            get
            {
                return this.cDRotateField;
            }
            set
            {
                this.cDRotateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ColorSpace
        {
            get
            {
                return this.colorSpaceField;
            }
            set
            {
                this.colorSpaceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NIPSwitchOfDigitalCamera
        {
            get
            {
                return this.nIPSwitchOfDigitalCameraField;
            }
            set
            {
                this.nIPSwitchOfDigitalCameraField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NIPSwitchOfOthers
        {
            get
            {
                return this.nIPSwitchOfOthersField;
            }
            set
            {
                this.nIPSwitchOfOthersField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EmbeddedProfileSwitch
        {
            get
            {
                return this.embeddedProfileSwitchField;
            }
            set
            {
                this.embeddedProfileSwitchField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public partial class NewDataSetXIF
    {

        private EdgOrder[] itemsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("EdgOrder")]
        public EdgOrder[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }
    }
    #endregion

}
