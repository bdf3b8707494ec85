/*
 * Turns a property table and a per-image order table into an output order: image files are copied
 * into an output folder and a small XML file is written next to them. CreateOrder is the entry
 * point. It calls Init to validate the properties into fields, then CopyImageFiles, then
 * ExportXml, and finally drops any share connection that was opened. The caller must set
 * PropertyList and fill tEdgOrderHeader, with its data array sized through Initialize, before
 * calling CreateOrder. When the output folder cannot be reached, the operator is asked through
 * error attention 1850 and the calling thread blocks on a shared semaphore. If the operator
 * agrees, mOutputFolder is replaced by a local fallback folder, and the copies already under way
 * go there instead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using ZENROTIX.Controller;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.TalmevexException;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;

namespace ZENROTIX.OutDeviceIf
{
  /// <summary>
  /// Base for order generators. Derived classes can override Initialize, Init and ExportXml. The
  /// shared state is mOutputFolder, which Error1850 can change partway through a run, and
  /// tEdgOrderHeader, which holds the input image paths and receives the copied paths.
  /// </summary>
  public class OrderGeneratorBase
  {
    /// <summary>
    /// Key strings for mPropertyList, tEdgOrderHeader.Header and each OrderImageData table. The
    /// shown code reads only kOrderNumber, kOutputXmlFilename, kOutputFolder, kTotalImageFiles and
    /// kImageFile, and writes kImageFileCopy.
    /// </summary>
    public static readonly string kDevice = "Device";
    public static readonly string kOrderNumber = "OrderNumber";
    public static readonly string kIndexSheet = "IndexSheet";
    public static readonly string kPriority = "Priority";
    public static readonly string kCDOutput = "CDOutput";
    public static readonly string kCDIndexSheet = "CDIndexSheet";
    public static readonly string kCDAuthoringDevice = "CDAutheringDevice";
    public static readonly string kMediaOutColorSpace = "MediaOutColorSpace"; //added by V6.5000 on 2009/04/28 for CDSurface using sRGB/AdobeRGB
    public static readonly string kNone = "None";
    public static readonly string kLow = "Low";
    public static readonly string kNormal = "Normal";
    public static readonly string kHigh = "High";
    public static readonly string kUrgent = "Urgent";
    public static readonly string kTotalImageFiles = "TotalImageFiles";
    public static readonly string kOutputFolder = "OutputFolder";
    public static readonly string kBorder = "Border";
    public static readonly string kHeight = "Height";
    public static readonly string kWidth = "Width";
    public static readonly string kMedia = "Media";
    public static readonly string kCopies = "Copies";
    public static readonly string kBackprint1 = "Backprint1";
    public static readonly string kBackprint2 = "Backprint2";
    public static readonly string kFrontprintText = "FrontprintText";
    public static readonly string kFrontprintJustify = "FrontprintJustify";
    public static readonly string kRotate = "Rotate";
    public static readonly string kTilt = "Tilt";
    public static readonly string kIncludeOnCD = "IncludeOnCD";
    public static readonly string kCroppingULX = "CroppingULX";
    public static readonly string kCroppingULY = "CroppingULY";
    public static readonly string kCroppingLRX = "CroppingLRX";
    public static readonly string kCroppingLRY = "CroppingLRY";
    public static readonly string kCDRotate = "CDRotate";
    public static readonly string kColorSpace = "ColorSpace";
    public static readonly string kOutputXmlFilename = "OutputXmlFilename";
    public static readonly string kImageFile = "ImageFile";
    /// <summary>
    /// Key under which CopyImageFiles stores the destination path of each copied image, next to the
    /// source path under kImageFile.
    /// </summary>
    public static readonly string kImageFileCopy = "ImageFileCopy";       //For Cutting Limit Test with EZDI 202102
    public static readonly string kCustomImageData = "CustomImageData";
    public static readonly string kCustomEditData = "CustomEditData";
    public static readonly string kCustomOrderData = "CustomOrderData";
    public static readonly string kFilm135 = "Film135";
    public static readonly string kFilm240 = "Film240";
    /// <summary>
    /// ASCII shift-out (0x0E) and shift-in (0x0F) control characters, exposed as one-character
    /// strings.
    /// </summary>
    public static readonly string kCharCodeSO = "\x000E";
    public static readonly string kCharCodeSI = "\x000F";
    public static readonly string kOn = "On";
    public static readonly string kOff = "Off";
    public static readonly string ksRGB = "sRGB";
    public static readonly string kAdobeRGB = "AdobeRGB";
    public static readonly string ksRGBAdobeRGB = "sRGB/AdobeRGB";
    public static readonly string kTALMEVEX = "TALMEVEX";
    public static readonly string kEDG = "EDG";
    public static readonly string kBicubic = "Bicubic";
    public static readonly string kBilinear = "Bilinear";
    public static readonly string kMediaSrv = "MediaSrv";
    public static readonly string kMediaCnt = "MediaCnt";
    public static readonly string kMediaGrp = "MediaGrp";
    public static readonly string kLabelCnt = "LabelCnt";
    public static readonly string kKomaNum = "komaNum";       //For Cutting Limit Test with EZDI 202102

    protected string mOrderNumber;
    protected string mOutputXmlFilename;
    /// <summary>
    /// Stays "(undefined)" unless a derived class assigns it. It is read through XmlType.
    /// </summary>
    protected string mXmlType = "(undefined)";
    protected string mOutputFolder;
    /// <summary>
    /// Checked by Init to lie in 1..9999. It bounds the copy loop, so tEdgOrderData needs at least
    /// this many filled entries, or the loop fails with an index or null error that surfaces as
    /// talmevexOutImage4EZLabException.
    /// </summary>
    protected int mTotalImage;
    protected Hashtable mPropertyList;
    /// <summary>
    /// Gets one name/width/height entry for each source image that CopyImageFiles copies. Nothing
    /// in this class clears it, so entries from repeated calls on the same instance accumulate.
    /// </summary>
    protected List<ImageInfoType> mOriginalImageList = new List<ImageInfoType>();

    /// -----------------------------------------------------------------
    /// <summary>
    ///     オーダ画像データ配列の初期化 </summary>
    /// <param name="iItemCnt">
    ///     画像データの件数</param>
    /// -----------------------------------------------------------------
    protected virtual void Initialize(int iItemCnt)
    {
      // Allocates iItemCnt default entries. Each entry's OrderImageData starts null, and the
      // caller must assign a Hashtable with kImageFile to every entry used by the copy loop.
      tEdgOrderHeader.tEdgOrderData = new T_EDG_ORDER_DATA[iItemCnt];
    }

    /// <summary>
    /// Write-only. Init reads from this table, so it must be set before CreateOrder runs. A missing
    /// table makes Init throw NullReferenceException.
    /// </summary>
    public Hashtable PropertyList
    {
      set { mPropertyList = value; }
    }

    public string OrderNumber
    {
      get { return mOrderNumber; }
    }

    public string XmlType
    {
      get { return mXmlType; }
    }

    /// -----------------------------------------------------------------
    /// <summary>
    ///     プロパティの確認を行う </summary>
    /// -----------------------------------------------------------------
    protected virtual void Init()
    {
      // Every failure here propagates out of CreateOrder through its general catch as
      // talmevexOutImage4EZLabException. Nothing has been copied or written yet at that point.
      if (mPropertyList == null)
      {
        throw new NullReferenceException();
      }

      // The cast to string throws InvalidCastException if the stored value is not a string. A
      // missing key yields null and fails the next check.
      mOrderNumber = (string)mPropertyList[kOrderNumber];
      if (mOrderNumber == null)
      {
        throw new ArgumentNullException();
      }
      if (mOrderNumber.Length < 1)
      {
        throw new ArgumentOutOfRangeException();
      }

      mOutputXmlFilename = (string)mPropertyList[kOutputXmlFilename];
      if (mOutputXmlFilename == null)
      {
        throw new ArgumentNullException();
      }
      if (mOutputXmlFilename.Length < 1)
      {
        throw new ArgumentOutOfRangeException();
      }

      mOutputFolder = (string)mPropertyList[kOutputFolder];
      if (mOutputFolder == null)
      {
        throw new ArgumentNullException();
      }
      if (mOutputFolder.Length < 1)
      {
        throw new ArgumentOutOfRangeException();
      }

      // This is an unboxing cast, so the stored value must be a boxed int. A boxed long or a
      // string throws InvalidCastException, and a missing key throws NullReferenceException. For
      // example, 0 or 10000 is rejected, while 1 and 9999 pass.
      mTotalImage = (int)mPropertyList[kTotalImageFiles];
      if ((mTotalImage < 1) || (mTotalImage > 9999))
      {
        throw new ArgumentOutOfRangeException();
      }
    }

    //added by V6.5000 on 2009/04/28 for CDSurface using sRGB/AdobeRGB [Start]
    protected virtual void ExportXml()
    {
      // The assembly name and version written below come from the assembly containing this class,
      // not from the caller's.
      Assembly asm = Assembly.GetExecutingAssembly();

      // Creates the XML file in mOutputFolder, or overwrites it if it exists. Because Error1850
      // may have redirected mOutputFolder, the XML lands beside the image copies, wherever they
      // went.
      XmlTextWriter xtw = new XmlTextWriter(mOutputFolder + Path.DirectorySeparatorChar + mOutputXmlFilename,
                                            System.Text.Encoding.UTF8);

      xtw.Formatting = Formatting.Indented;
      // Passing true writes standalone="yes" into the XML declaration.
      xtw.WriteStartDocument(true);
      xtw.WriteStartElement("NKCXML");

      xtw.WriteStartElement("Data");
      xtw.WriteElementString("Name", asm.GetName().Name);
      xtw.WriteElementString("Version", asm.GetName().Version.ToString());
      // Uses the current culture's default date-time format, so the text differs between machines
      // with different regional settings.
      xtw.WriteElementString("DateTime", DateTime.Now.ToString());
      // GetCurrentMethod resolves to this method, so the memo names OrderGeneratorBase even when a
      // derived generator calls it, unless the method is overridden.
      xtw.WriteElementString("Memo", MethodInfo.GetCurrentMethod().DeclaringType.ToString());
      xtw.WriteEndElement();

      xtw.WriteEndElement();
      xtw.WriteEndDocument();

      // Close flushes the indented output and releases the file. Until then the file can be
      // incomplete on disk.
      xtw.Close();
    }
    //added by V6.5000 on 2009/04/28 for CDSurface using sRGB/AdobeRGB [End]

    protected bool CopyImageFiles(string orderID, List<string> deleteOrderIDs, object m_lockObject, ref bool isMakeXML, string orderNo)
    {
      // Return contract: true with isMakeXML still true means every image was copied. True with
      // isMakeXML false means a source file was missing but the order is in deleteOrderIDs, so no
      // XML should be made. False means stop, either because the operator declined the redirect or
      // because a source file was missing for a live order.
      CCommonLog.outimagelog.LogToMemory(3, "[OD4EZLab    ]CopyImageFiles()");

      try
      {
        uint result = 0;
        // Only when this setting is 1 is the configured share connected first. A nonzero result is
        // logged and forces the error branch below, even if the folder itself exists.
        if (CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_FbSaveEZLab == 1)
        {
          //ネットワーク接続しておく
          result = NetworkConnection();
          if (result != 0)
          {
            CCommonLog.outimagelog.LogToMemory(3, string.Format("[OD4EZLab    ]NetworkConnection()  Return Value : {0}", result));
          }
        }

        // ドライブ、出力フォルダの存在チェック
        if ((Directory.Exists(Path.GetFullPath(mOutputFolder)) == false) || (result != 0))
        {
          CCommonLog.outimagelog.LogToMemory(3, "[OD4EZLab    ]Directory.Exists(Path.GetFullPath(mOutputFolder) == false");
          // ネットワーク接続できない場合、1850エラー発生
          bool resultErrorAttn = true;
          // Sub-number 2 is used when no network interface is up. This check comes first, so it
          // wins over the header check.
          if (NetworkInterface.GetIsNetworkAvailable() == false)
          {
            CCommonLog.outimagelog.LogToMemory(0, string.Format("[OD4EZLab    ]********** ERROR : Not Connect NetWork  CopyImageFiles()  [{0}]", orderNo));
            resultErrorAttn = Error1850(orderNo, 2);
          }
          else if (tEdgOrderHeader.Header[kOutputXmlFilename] != null)
          {
            CCommonLog.outimagelog.LogToMemory(0, string.Format("[OD4EZLab    ]Directry is ReadOnly  CopyImageFiles()  [{0}]", orderNo));
            FileAttributes attribute = File.GetAttributes(tEdgOrderHeader.Header[kOutputXmlFilename].ToString());
            bool isReadOnly = (attribute & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
            // Error1850 is called with sub-number 3 only when the ReadOnly attribute is not set on
            // the header path.
            if (isReadOnly != true)
            {
              CCommonLog.outimagelog.LogToMemory(0, string.Format("[OD4EZLab    ]********** ERROR : Directry is ReadOnly  [{0}]", orderNo));
              resultErrorAttn = Error1850(orderNo, 3);
            }
          }
          else
          {
            resultErrorAttn = Error1850(orderNo, 1);
          }

          // On true, the loop runs against whatever mOutputFolder is now, which is possibly the
          // local fallback set by Error1850. The new folder is not checked again here.
          if (resultErrorAttn == false)
          {
            return false;
          }
        }

        // One GUID per call is shared by every image in the order. Repeated runs get new suffixes
        // and never overwrite earlier copies.
        Guid guid = Guid.NewGuid();

        for (int iCnt = 0; iCnt < mTotalImage; iCnt++)
        {
          String strFile = Path.GetFileNameWithoutExtension((string)tEdgOrderHeader.tEdgOrderData[iCnt].OrderImageData[kImageFile]);
          String strExt = Path.GetExtension((string)tEdgOrderHeader.tEdgOrderData[iCnt].OrderImageData[kImageFile]);
          // Builds the destination from the output folder, the source file name, an underscore,
          // the GUID in its hyphenated form, and the original extension. For example, source
          // C:\in\a.jpg with folder D:\out gives D:\out\a_<guid>.jpg.
          tEdgOrderHeader.tEdgOrderData[iCnt].OrderImageData[kImageFileCopy] = mOutputFolder + Path.DirectorySeparatorChar + strFile + "_" + guid.ToString() + strExt;
          String strSrcFullPath = (string)tEdgOrderHeader.tEdgOrderData[iCnt].OrderImageData[kImageFile];
          String strDestFullPath = (string)tEdgOrderHeader.tEdgOrderData[iCnt].OrderImageData[kImageFileCopy];
          if (File.Exists(strSrcFullPath) == true)
          {
            // Overwrite is allowed. In practice a clash can only arise within this call, when two
            // sources share a file name.
            File.Copy(strSrcFullPath, strDestFullPath, true);
            // Loads the source only to read its pixel size. Dispose releases the file handle that
            // Image.FromFile keeps open.
            Bitmap img = (Bitmap)Image.FromFile(strSrcFullPath);
            mOriginalImageList.Add(new ImageInfoType(Path.GetFileName(strSrcFullPath), img.Width, img.Height));
            img.Dispose();
          }
          else
          {
            // Files copied before this one stay in the output folder. The loop stops at the first
            // missing source.
            CCommonLog.outimagelog.LogToMemory(3, string.Format("[OD4EZLab    ]********* {0} is not Exists!!", strSrcFullPath));
            // CheckからDeleteの瞬間に当該Orderがきた。もしくはSAOからEZLab Outputまでの間ROOT EditかCrop Editがきて
            // 画像ファイルがSAOに置いてあるやつになっていない
            // キャッチすべきはCrop画像がSAOに戻っているケースなので、そのときの処理を追加
            lock (m_lockObject)
            {
              for (int i = 0; i < deleteOrderIDs.Count; i++)
              {
                if (deleteOrderIDs[i] == orderID)
                {
                  CCommonLog.outimagelog.LogToMemory(3, string.Format("[OD4EZLab    ]********* {0} is Delete Order!!", orderID));
                  // このまま処理を継続すると1ファイルもないXMLを作ることになるが、
                  // Queueから削除されていたらそのXMLはPPとしては意味がないので作らないようにする。
                  // OutProcessはFalseになるけどQueueから削除されてるので関係ないや
                  isMakeXML = false;
                  // Returning true makes CreateOrder report success and still disconnect the
                  // share, while isMakeXML false stops ExportXml.
                  return true;
                }
              }
            }
            // Reached when the source is missing and the order is not in the delete list.
            // CreateOrder then returns false without writing XML.
            return false;
          }
        }

        return true;
      }
      catch (DirectoryNotFoundException)
      {
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]DirectoryNotFoundException : CopyImageFiles()");
        throw new talmevexDirectoryNotFoundException();
      }
      catch (IOException e)
      {
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]IOException : CopyImageFiles()");
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
        throw new talmevexDirectoryAccessException();
      }
      catch (Exception e)
      {
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]Exception : CopyImageFiles()");
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
        throw new talmevexOutImage4EZLabException();
      }
    }

    ///-----------------------------------------------------------------
    /// <summary>
    ///     ネットワーク接続 </summary>
    /// <returns>
    ///     結果</returns>
    ///-----------------------------------------------------------------
    public UInt32 NetworkConnection()
    {
      try
      {
        CCommonLog.outimagelog.LogToMemory(3, string.Format("[OD4EZLab    ]CALL NetworkConnection()"));

        // WNetAddConnection2()の引数作成
        NETRESOURCE netRes = new NETRESOURCE();
        // Describes a disk share on the global network. With lpLocalName null, the share is
        // connected without assigning a local drive letter.
        netRes.dwScope = eResourceScope.RESOURCE_GLOBALNET;
        netRes.dwType = eResourceType.RESOURCETYPE_DISK;
        netRes.dwDisplayType = eResourceDisplayType.RESOURCEDISPLAYTYPE_GENERIC;
        netRes.dwUsage = eResourceUsage.RESOURCEUSAGE_CONNECTABLE;
        netRes.lpLocalName = null;
        // Only the first configured folder path is connected. CreateOrder later cancels the same
        // first entry.
        netRes.lpRemoteName = CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VEZLabFolderPath[0];
        netRes.lpComment = null;
        netRes.lpProvider = null;
        string strPasswd = string.Empty;
        string strUserName = string.Empty;

        // When the list is empty, the password stays an empty string.
        if (CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VEZLabPassName.Count > 0)
        {
          string decryptStringPasswd = CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VEZLabPassName[0];
          // 復号バッファ
          byte[] decDataPasswd = new byte[MAX_PASSWORD_BYTE];
          // 返却用バッファ
          IntPtr returnDataPasswd = Marshal.AllocHGlobal(decDataPasswd.Length);
          // 復号
          talmevexCore2_PasswordRestore(decryptStringPasswd, returnDataPasswd);
          // 返却された返却用バッファから配列データ (復号データ) に転送
          byte[] dataPasswd = new byte[decDataPasswd.Length];
          // Copies all 1025 bytes back. Whatever follows the restored text, typically zero bytes,
          // is removed by DeleteEscapeSequence.
          Marshal.Copy(returnDataPasswd, dataPasswd, 0, decDataPasswd.Length);
          // 戻り値用バッファ廃棄
          Marshal.FreeHGlobal(returnDataPasswd);
          // If decoding fails, strPasswd keeps the empty string that DeleteEscapeSequence assigns
          // first, and the connection is attempted with it.
          DeleteEscapeSequence(dataPasswd, out strPasswd);
          decDataPasswd = null;
        }
        // Same restore sequence as for the password. An empty list leaves the user name empty.
        if (CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VEZLabUserName.Count > 0)
        {
          string decryptStringUserName = CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VEZLabUserName[0];
          // 復号バッファ
          byte[] decDataUserName = new byte[MAX_PASSWORD_BYTE];
          // 返却用バッファ
          IntPtr returnDataUserName = Marshal.AllocHGlobal(decDataUserName.Length);
          // 復号
          talmevexCore2_PasswordRestore(decryptStringUserName, returnDataUserName);
          // 返却された返却用バッファから配列データ (復号データ) に転送
          byte[] dataUserName = new byte[decDataUserName.Length];
          Marshal.Copy(returnDataUserName, dataUserName, 0, decDataUserName.Length);
          // 戻り値用バッファ廃棄
          Marshal.FreeHGlobal(returnDataUserName);
          DeleteEscapeSequence(dataUserName, out strUserName);
          decDataUserName = null;
        }
        // Flags 0 requests no extra options, so the connection is not remembered in the user
        // profile.
        UInt32 dwFlags = 0;
        CCommonLog.outimagelog.LogToMemory(3, string.Format("[OD4EZLab    ]CALL WNetAddConnection2()"));
        // The arguments go in password, user name order, matching the native signature.
        UInt32 result = WNetAddConnection2(netRes, strPasswd, strUserName, dwFlags);
        return result;
      }
      catch (Exception e)
      {
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]Exception : NetworkConnection()");
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
        return 0xFF;
      }
    }

    /// <summary>
    /// NETRESOURCE is a class, so passing it by value marshals a pointer, as the native function
    /// expects. Strings use the default ANSI marshaling.
    /// </summary>
    [DllImport("mpr.DLL")]
    public static extern UInt32 WNetAddConnection2(NETRESOURCE NetResource, string Password, string UserName, uint Flags);

    /// -----------------------------------------------------------------
    /// <summary>
    ///     ワークステーションとネットワーク リソースの接続を解除する </summary>
    /// -----------------------------------------------------------------
    [DllImport("mpr.DLL")]
    public static extern UInt32 WNetCancelConnection2(string FolderPath, Int32 ConnectKind, Boolean DisconnectOpt);

    #region ネットワーク接続関連
    /// <summary>
    /// Drops every zero byte anywhere in the buffer, not only trailing ones, then decodes the rest
    /// as Shift_JIS. For example, bytes 61 62 00 00 ... become "ab". On failure it returns false
    /// and st stays empty.
    /// </summary>
    public bool DeleteEscapeSequence(byte[] bt, out string st)
    {
      st = string.Empty;

      try
      {
        List<byte> listByte = new List<byte>();
        for (int i = 0; i < bt.Length; i++)
        {
          if (bt[i] != 0)
          {
            listByte.Add(bt[i]);
          }
        }
        // Throws if the Shift_JIS code page is not available to the runtime. The catch below
        // handles that.
        st = System.Text.Encoding.GetEncoding("Shift_JIS").GetString(listByte.ToArray());
        return true;
      }
      catch (Exception e)
      {
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]Exception : DeleteEscapeSequence()");
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
        return false;
      }
    }

    /// -----------------------------------------------------------------
    /// <summary>
    ///     エラー処理 </summary>
    /// <param name="orderNo">
    ///     オーダNO</param>
    /// <param name="subNo">
    ///     サブエラーNO</param>
    /// -----------------------------------------------------------------
    public bool Error1850(string orderNo, UInt32 subNo)
    {
      try
      {
        // If another thread is already showing this attention, the block is skipped. The method
        // then returns true without changing mOutputFolder, so the caller goes on with the
        // unchanged folder.
        if (commonGlobal.ErrAttn1850SemaphoreDispFlg == false)
        {
          List<string> OID_List = new List<string>();
          string stHD = string.Empty;
          // The fallback folder is computed before the operator is asked. If it cannot be formed,
          // no dialog is shown and copying stops.
          if (!GetOutPutFolderPath(ref stHD))
          {
            CCommonLog.outimagelog.LogToMemory(1, "[OD4EZLab    ]********** ERROR : GetOutPutFolderPath() == false ローカル出力先フォルダ取得失敗");
            return false;
          }
          OID_List.Add(orderNo);
          // The order number is passed as a one-item list for display with error 1850 and the
          // given sub-number.
          CtrlCommon.DispErrorAttention(1850, subNo, OID_List);
          commonGlobal.ErrAttn1850SemaphoreDispFlg = true;
          commonGlobal.ErrAttn1850Semaphore.WaitOne();
          commonGlobal.ErrAttn1850SemaphoreDispFlg = false;

          // The operator's answer is read from shared state, which other code sets before
          // releasing the semaphore.
          if (commonGlobal.ErrAttn1850SemaphoreResult == true)
          {
            // Redirects all later copies and the XML of this order to the local folder. This
            // replacement persists on the instance.
            mOutputFolder = stHD;
            // Creates the folder and any missing parent folders. False here means creation failed.
            if (IsFolderExists(mOutputFolder) == false)
            {
              CCommonLog.outimagelog.LogToMemory(1, "[OD4EZLab    ]********** ERROR : IsFolderExists() == false");
              return false;
            }
          }
          else
          {
            CCommonLog.outimagelog.LogToMemory(3, "[OD4EZLab    ]ErrAttn1850 Result == false Press [No]");
            return false;
          }
        }
      }
      catch (Exception e)
      {
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]Exception : Error1850()");
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
        return false;
      }

      return true;
    }

    /// -----------------------------------------------------------------
    /// <summary>
    ///     Outputフォルダ取得 </summary>
    /// <param name="stHDFolder">
    ///     HD出力先フォルダ</param>
    /// <returns>
    ///     結果</returns>
    /// -----------------------------------------------------------------
    public bool GetOutPutFolderPath(ref string stHDFolder)
    {
      // Builds root\yyyyMMdd\orderNumber\subfolder. For example, root D:\Image and order 1234 give
      // D:\Image\<yyyyMMdd>\1234\ followed by the fixed subfolder name. On false, stHDFolder may
      // hold a partial value.
      try
      {
        CCommonLog.outimagelog.LogToMemory(3, "[OD4EZLab    ]CALL GetOutPutFolderPath()");
        //出力先参照
        if (!GetFolderPath(ref stHDFolder))
        {
          //デフォルトのディレクトリを取得する
          if (!MakeImageFolderPath(ref stHDFolder))
          {
            CCommonLog.outimagelog.LogToMemory(1, "[OD4EZLab    ]********** ERROR : MakeImageFolderPath() == false");
            return false;
          }
        }
        //Drive存在確認
        else if (!IsDriveExists(stHDFolder))
        {
          CCommonLog.outimagelog.LogToMemory(1, "[OD4EZLab    ]********** ERROR : IsDriveExists() == false   Drive Not Exist");
          return false;
        }

        //EZLabフォルダ
        string tagetFolder = "EZLab";

        DateTime today = DateTime.Now;
        // Uses the local date at the moment of the call, so one order prompted around midnight can
        // land in two different date folders.
        string strToday = today.ToString("yyyyMMdd");
        //年月日フォルダ
        stHDFolder = stHDFolder + System.IO.Path.DirectorySeparatorChar + strToday;

        // Takes the order number from the header table, not from mOrderNumber. A missing key
        // throws NullReferenceException, which is caught here and returns false.
        string strOrderNo = tEdgOrderHeader.Header[OrderGeneratorBase.kOrderNumber].ToString();
        //オーダNoフォルダ
        stHDFolder = stHDFolder + System.IO.Path.DirectorySeparatorChar + strOrderNo;
        //EZLabフォルダ
        stHDFolder = stHDFolder + System.IO.Path.DirectorySeparatorChar + tagetFolder;
      }
      catch (Exception e)
      {
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]Exception : GetOutPutFolderPath()");
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
        return false;
      }
      return true;
    }

    /// -----------------------------------------------------------------
    /// <summary>
    ///     HD存在確認 </summary>
    /// <param name="stHDFolder">
    ///     確認するフォルダ</param>
    /// <returns>
    ///     結果</returns>
    /// -----------------------------------------------------------------
    public bool IsDriveExists(string stHDFolder)
    {
      // Returns false only when the fallback path cannot be formed or an exception occurs.
      bool result;
      try
      {
        CCommonLog.outimagelog.LogToMemory(3, "[OD4EZLab    ]CALL IsDriveExists()");
        bool bDrive = false;
        //ドライブレターの抽出
        string[] arrayS_Path = stHDFolder.Split(':');
        String strDriveName = arrayS_Path[0] + ":\\";
        // Plain string equality is used, so the match is case-sensitive against the roots that
        // GetLogicalDrives returns, such as C:\.
        foreach (string driveName in System.IO.Directory.GetLogicalDrives())
        {
          if (driveName == strDriveName)
          {
            bDrive = true;
            break;
          }
        }
        if (bDrive == false)//ドライブが見つからないならデフォルトのイメージファルダ作成
        {
          if (!MakeImageFolderPath(ref stHDFolder))
          {
            CCommonLog.outimagelog.LogToMemory(1, "[OD4EZLab    ]********** ERROR : MakeImageFolderPath() == false");
            return false;
          }
        }
        result = true;
      }
      catch (Exception e)
      {
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]Exception : IsDriveExists()");
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
        result = false;
      }
      return result;
    }

    /// -----------------------------------------------------------------
    /// <summary>
    ///     Image出力フォルダの決定 </summary>
    /// <param name="stHDFolder">
    ///     出力先</param>
    /// <returns>
    ///     結果</returns>
    /// -----------------------------------------------------------------
    public bool MakeImageFolderPath(ref string stHDFolder)
    {
      // Always yields <drive>:\Image. For example, a startup path of C:\Program Files\App gives
      // C:\Image.
      bool result;
      try
      {
        //デフォルトの場所取得
        string strFolderPath = Application.StartupPath;

        //ドライブレターの抽出
        string[] arrayS_Path = strFolderPath.Split(':');
        stHDFolder = arrayS_Path[0] + @":\Image";

        result = true;
      }
      catch (Exception e)
      {
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ] Exception : MakeImageFolderPath()");
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
        result = false;
      }
      return result;
    }

    /// -----------------------------------------------------------------
    /// <summary>
    ///     出力可能フォルダを取得 </summary>
    /// <param name="stHDFolder">
    ///     出力先</param>
    /// <returns>
    ///     結果</returns>
    /// -----------------------------------------------------------------
    public bool GetFolderPath(ref string stHDFolder)
    {
      // Returns true only when the media-out settings name an existing file that parses and
      // contains a service of type "HD". stHDFolder is changed only in that case.
      try
      {
        CCommonLog.outimagelog.LogToMemory(3, "[OD4EZLab    ]CALL GetFolderPath()");
        bool bInfo = false;
        CONFIGXML cf = CCommonConfigXml.configXml;
        MediaOutConfig mediaOutConfig = new MediaOutConfig();

        // Both lists are checked for entries before index 0 is read, so empty settings simply mean
        // no configured folder.
        if ((cf.m_VEZLab_Settings.Count > 0) && (cf.m_VEZLab_Settings[0].m_FEZLab_MediaOut_Setting.m_VOutImgInfoPath.Count > 0))
        {
          string EzLabfilepath = cf.m_VEZLab_Settings[0].m_FEZLab_MediaOut_Setting.m_VOutImgInfoPath[0];
          // File.Exists short-circuits, so a missing file is never parsed. The out parameter
          // replaces the MediaOutConfig created above.
          if (File.Exists(EzLabfilepath) && XmlAccess.XMLFile2Struct(EzLabfilepath, out mediaOutConfig))
          {
            bInfo = true;
          }
        }

        if (bInfo)
        {
          //出力可能なメディアのフォルダを取得する
          for (int index = 0; index < mediaOutConfig.m_VMediaOutService.Count; index++)
          {
            //デバイスを選択
            if (mediaOutConfig.m_VMediaOutService[index].m_FType == "HD")
            {
              //出力フォルダを決定
              stHDFolder = mediaOutConfig.m_VMediaOutService[index].m_FHDFolder;
              return true;
            }
          }
        }
      }
      catch (Exception e)
      {
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]Exception : GetFolderPath()");
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
      }
      return false;
    }

    /// -----------------------------------------------------------------
    /// <summary>
    ///     フォルダ存在確認 </summary>
    /// <param name="stFolderPath">
    ///     フォルダのパス</param>
    /// <returns>
    ///     結果</returns>
    /// -----------------------------------------------------------------
    public bool IsFolderExists(string stFolderPath)
    {
      try
      {
        // CreateDirectory also creates missing parent folders, so a full date/order path is built
        // in one call.
        if (!System.IO.Directory.Exists(stFolderPath))
          System.IO.Directory.CreateDirectory(stFolderPath);
      }
      catch (Exception e)
      {
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]Exception : IsFolderExists()");
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
        return false;
      }

      return true;
    }
    #endregion

    /// <summary>
    /// Filled by the caller. Header must carry the kOrderNumber key for the fallback path, and it
    /// is checked for kOutputXmlFilename on error. tEdgOrderData is allocated by Initialize.
    /// </summary>
    public struct T_EDG_ORDER_HEADER
    {
      public Hashtable Header;
      public Int32 iImageCnt;
      public T_EDG_ORDER_DATA[] tEdgOrderData;
    }

    /// <summary>
    /// Holds one image's values. kImageFile is the source path read by the copy loop, and
    /// kImageFileCopy is the destination written back.
    /// </summary>
    public struct T_EDG_ORDER_DATA
    {
      public Hashtable OrderImageData;
    }

    /// <summary>
    /// A field of struct type, so member assignments such as the one in Initialize change it in
    /// place. Turning it into a property would break those assignments.
    /// </summary>
    public T_EDG_ORDER_HEADER tEdgOrderHeader = new T_EDG_ORDER_HEADER();


    // <この構造体を、WNetAddConnection2で呼び出し>
    [StructLayout(LayoutKind.Sequential)]
    public class NETRESOURCE
    {
      public eResourceScope dwScope;    //リソースのスコープ
      public eResourceType dwType;      //リソースの種類
      public eResourceDisplayType dwDisplayType;    //リソースの表示型
      public eResourceUsage dwUsage;    //リソースの使用法
      public String lpLocalName;        //ローカル デバイスの名前を保持する文字列へのポインタ
      public String lpRemoteName;       //ネットワーク上のリソースの名前を保持する文字列へのポインタ
      public String lpComment;          //ネットワークからのコメントを保持する文字列へのポインタ
      public String lpProvider;         //リソースのプロバイダ名を保持する文字列へのポインタ
    }
    // <リソースのスコープ>
    public enum eResourceScope
    {
      RESOURCE_CONNECTED = 0x00000001,     //接続されているリソース                                   
      RESOURCE_GLOBALNET = 0x00000002,     //グローバルネットワークを通してアクセスできるリソース      
      RESOURCE_REMEMBERED = 0x00000003,    //現在のプロファイル用に接続した永続的な接続にある全てのリソース
      RESOURCE_RECENT = 0x00000004,        //最近使われたリソース                                     
      RESOURCE_CONTEXT = 0x00000005        //直前の列挙呼び出しと同じネットワークにあるリソース                 
    };
    // <リソースの種類>
    public enum eResourceType
    {
      RESOURCETYPE_ANY = 0x00000000,    //ディスク リソースとプリント リソースの両方
      RESOURCETYPE_DISK = 0x00000001,    //ディスク リソース
      RESOURCETYPE_PRINT = 0x00000002,    //プリント リソース                 
      RESOURCETYPE_RESERVED = 0x00000003     //リモート名のみ設定されており、リソースの提示にはそれを使用している他の場所と同じアイコンが使用されることを示します                     
    };
    // <リソースの表示型>
    public enum eResourceDisplayType
    {
      RESOURCEDISPLAYTYPE_GENERIC = 0x00000000, //汎用。ネットワークの種類、表示型の違いを無視することを示す     
      RESOURCEDISPLAYTYPE_DOMAIN = 0x00000001,  //ドメイン                                             
      RESOURCEDISPLAYTYPE_SERVER = 0x00000002,  //ドメイン内のサーバー                                       
      RESOURCEDISPLAYTYPE_SHARE = 0x00000003,  //サーバーが共有している共有リソース                                          
      RESOURCEDISPLAYTYPE_FILE = 0x00000004,  //アプリケーションが開いているファイル                                          
      RESOURCEDISPLAYTYPE_GROUP = 0x00000005,  //アプリケーションのグループ化
      RESOURCEDISPLAYTYPE_NETWORK = 0x00000006,  //ネットワークの上位階層                                                     
      RESOURCEDISPLAYTYPE_ROOT = 0x00000007,  //ネットワークのリソース構造の階層内で最上位の階層                                                    
      RESOURCEDISPLAYTYPE_SHAREADMIN = 0x00000008,  //プログラムの管理に使われる管理型共有リソース                                          
      RESOURCEDISPLAYTYPE_DIRECTORY = 0x00000009,  //アプリケーションがアクセスできるディレクトリ                                                                          
      RESOURCEDISPLAYTYPE_TREE = 0x0000000A,  //複数の階層をもつ構造。この型は、次の下位階層ディレクトリを参照する階層ディレクトリエントリーのコンテキストにおいてのみ有効                                         
      RESOURCEDISPLAYTYPE_NDSCONTAINER = 0x0000000B,  //NDSシステムの抽象エンティティ                  
    };
    // <リソースの使用法>
    //  (上部でビット指定。「RESOURCE_XXXXXX+RESOURCE_XXXXXX」みたいなことができる)   
    public enum eResourceUsage
    {
      RESOURCEUSAGE_CONNECTABLE = 0x00000001,   //WNetAddConnection2 か WNetAddConnection3 が使える
      RESOURCEUSAGE_CONTAINER = 0x00000002,   //グループ化すべき
      RESOURCEUSAGE_NOLOCALDEVICE = 0x00000004,   //不明。docには記載が無い                                                   
      RESOURCEUSAGE_SIBLING = 0x00000008,   //不明。docには記載が無い                                                   
      RESOURCEUSAGE_ATTACHED = 0x00000010,   //リソースに接続する必要があることを示す                                                   
      /// <summary>
      /// Combines 0x1, 0x2 and 0x10 into 0x13.
      /// </summary>
      RESOURCEUSAGE_ALL = (RESOURCEUSAGE_CONNECTABLE | RESOURCEUSAGE_CONTAINER | RESOURCEUSAGE_ATTACHED)
    };
    // <呼び出し後の戻り値>
    public enum eReturnValue
    {
      NO_ERROR = 0x00000000,   //ネットワークの使用が可能                        
      ERROR_ACCESS_DENIED = 0x00000005,   //ローカル デバイスは、既に他のネットワーク リソースに割り当てられています
      ERROR_BAD_DEV_TYPE = 0x00000042,   //指定されたローカル デバイスの種類が、ネットワーク リソースの種類と一致しません
      ERROR_BAD_NET_NAME = 0x00000043,   //lpRemoteName メンバーに含まれているネットワーク名はアクセスできません
      ERROR_ALREADY_ASSIGNED = 0x00000055,   //ローカル デバイスは既に接続されています
      ERROR_INVALID_PASSWORD = 0x00000056,   //指定されたパスワードが無効です
      ERROR_BUSY = 0x000000AA,   //ルーター プロセスまたはプロバイダー ネットワークが、別の要求の処理を行っているため、ネットワークへの接続を確立できません                              
      ERROR_INVALID_ADDRESS = 0x000001E7,   //指定したアドレスへのアクセスに関連するエラー                             
      ERROR_BAD_DEVICE = 0x000004B0,   //指定されたデバイス名が無効です
      ERROR_DEVICE_ALREADY_REMEMBERED = 0x000004B2,   //指定されたデバイスは、現在のプロファイル用として記憶されています
      ERROR_NO_NET_OR_BAD_PATH = 0x000004B3,   //WNetAddConnection2 関数は、柔軟性のある始動名を処理できないプロバイダー経由でリソースに接続しようとしました                                   
      ERROR_BAD_PROVIDER = 0x000004B4,   //指定された名前が、いずれのネットワーク プロバイダーでも認識されないか、またはネットワーク プロバイダーが実行中ではありません
      ERROR_CANNOT_OPEN_PROFILE = 0x000004B5,   //ユーザーの接続情報が見つからず、連結デバイスを復元できませんでした
      ERROR_BAD_PROFILE = 0x000004B6,   //ユーザー プロファイルが不正な形式であるため、CreateProfile は失敗しました                                 
      ERROR_EXTENDED_ERROR = 0x000004B8,   //ネットワーク固有のエラーが発生しました                                 
      ERROR_NO_NETWORK = 0x000004CE,   //ネットワークがアクセス不可能です
      ERROR_CANCELLED = 0x000004CF    //ユーザーが操作をキャンセルしました
    };

    // <エンコードされたpasswd.datから復号するため必要な定数>
    private static readonly int MAX_PASSWORD_BYTE = 1025;     //パスワード文字列配列のサイズ

    // <エンコードされたpasswd.datから内容を取得する(復号する)>
    [DllImport("talmevexCore280.dll", EntryPoint = "talmevexCore2_PasswordRestore", CharSet = CharSet.Ansi)]
    private static extern void talmevexCore2_PasswordRestore(
        string stHex,       // 入力バッファ (暗号化された passwd.dat)
        IntPtr decPassWord       // 戻り値用バッファ (復号データの)
       );

    /// <summary>
    /// Returns true after a full copy, or when a deleted order is skipped, and false when the
    /// operator declines, a source is missing, or a folder error was shown. Unexpected failures are
    /// rethrown as talmevexOutImage4EZLabException.
    /// </summary>
    public bool CreateOrder(string orderID, List<string> deleteOrderIDs, object m_lockObject, string orderNo, ManageQueueBuffer m_QueueBuffer)
    {
      try
      {
        CCommonLog.outimagelog.LogToMemory(3, "[OD4EZLab    ]CreateOrder()");
        // Must run first. It loads mOutputFolder and mTotalImage, which CopyImageFiles depends on.
        Init();

        bool isMakeXML = true;
        if (CopyImageFiles(orderID, deleteOrderIDs, m_lockObject, ref isMakeXML, orderNo) == true)
        {
          if (isMakeXML == true)
          {
            ExportXml();
          }

          // 　ネットワークフォルダ接続解除
          if (CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_FbSaveEZLab == 1)
          {
            uint result = WNetCancelConnection2(CCommonConfigXml.configXml.m_VEZLab_Settings[0].m_FEZLab_Output_Setting.m_VEZLabFolderPath[0], 0, false);
            CCommonLog.outimagelog.LogToMemory(3, string.Format("[OD4EZLab    ]WNetCancelConnection2()  result : {0}", result));
          }

          return true;
        }
        else
        {
          return false;
        }
      }
      catch (talmevexDirectoryNotFoundException)
      {
        CCommonLog.outimagelog.LogToMemory(0, string.Format("[OD4EZLab    ]talmevexDirectoryNotFoundException  [{0}]", orderNo));
        var OID_List = new List<string> { orderNo };
        // Shows error attention 1852 sub-number 1, then blocks until the shared 1852 semaphore is
        // released.
        CtrlCommon.DispErrorAttention(1852, 1, OID_List);
        commonGlobal.ErrAttn1852SemaphoreDispFlg = true;
        commonGlobal.ErrAttn1852Semaphore.WaitOne();
        commonGlobal.ErrAttn1852SemaphoreDispFlg = false;
        // An empty orderID skips the event. Otherwise a deny-export event for the order is queued.
        if (orderID != string.Empty)
        {
          EventMessageOrderID eventMessageOrderID = new EventMessageOrderID();
          eventMessageOrderID.MessageID = EvtMsg.ORDER_DENY_EXPORT_COMP_SIG_ACQ;
          eventMessageOrderID.Order_ID = orderID;
          m_QueueBuffer.EnqueueEvent(eventMessageOrderID);
        }
        return false;
      }
      catch (talmevexDirectoryAccessException)
      {
        var OID_List = new List<string> { orderNo };
        UInt32 subNo = 0;
        // Sub-number 2 when no network interface is up. The header check below can override it
        // with 3, and if neither applies, no attention is shown and no event is queued.
        if (NetworkInterface.GetIsNetworkAvailable() == false)
        {
          CCommonLog.outimagelog.LogToMemory(0, string.Format("[OD4EZLab    ]Not Connect NetWork  [{0}]", orderNo));
          subNo = 2;
        }
        if (tEdgOrderHeader.Header[kOutputXmlFilename] != null)
        {
          CCommonLog.outimagelog.LogToMemory(0, string.Format("[OD4EZLab    ]Directry is ReadOnly  [{0}]", orderNo));
          // This runs inside the catch, so a missing header path makes GetAttributes throw out of
          // CreateOrder as its own exception type.
          FileAttributes attribute = File.GetAttributes(tEdgOrderHeader.Header[kOutputXmlFilename].ToString());
          bool isReadOnly = (attribute & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
          if (isReadOnly != true)
          {
            subNo = 3;
          }
        }

        if (subNo != 0)
        {
          CtrlCommon.DispErrorAttention(1852, subNo, OID_List);
          commonGlobal.ErrAttn1852SemaphoreDispFlg = true;
          commonGlobal.ErrAttn1852Semaphore.WaitOne();
          commonGlobal.ErrAttn1852SemaphoreDispFlg = false;
          if (orderID != string.Empty)
          {
            EventMessageOrderID eventMessageOrderID = new EventMessageOrderID();
            eventMessageOrderID.MessageID = EvtMsg.ORDER_DENY_EXPORT_COMP_SIG_ACQ;
            eventMessageOrderID.Order_ID = orderID;
            m_QueueBuffer.EnqueueEvent(eventMessageOrderID);
          }
        }
        return false;
      }
      catch (Exception e)
      {
        // Also reached for Init's argument exceptions and for ExportXml errors. These are logged
        // and rethrown without the order number.
        CCommonLog.outimagelog.LogToMemory(0, "[OD4EZLab    ]" + e.Message + " : " + e.GetType().ToString());
        CCommonLog.putLogStackTrace(CCommonLog.outimagelog, e.StackTrace);
        throw new talmevexOutImage4EZLabException();
      }
    }
  }
}
