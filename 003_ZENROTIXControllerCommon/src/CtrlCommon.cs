/*
 * Maps controller, printer, scanner and film-order status codes to message IDs, and raises or
 * clears error-attention displays by writing an XML message file and sending its path over IPC.
 * The ID mappers are switch lookups that return the fallback ID 10282 for unmapped input, except
 * the start-up mapper, which falls back to the online ID. Every DispErrorAttention overload takes
 * one static lock. Four of them let ErrorAttentionDispSoft build the file, while the List overload
 * builds it here from ErrorTable.ini and the language message INI; then IPC 0x1001 is sent.
 * ClearErrorAttention sends IPC 0x1002 through a retrying sender, and the 10037 helpers read and
 * prune a shared result list held in commonGlobal.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;

using ZENROTIX.IPC;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.WIN32API;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// Every member is static, so all work goes through the class name. The mapping methods only
    /// compute a return value. The error-attention methods read configuration and INI files, write
    /// a file under ..\tmp and talk to other modules over IPC.
    /// </summary>
    public class CtrlCommon
    {
        /// <summary>
        /// Because it is static, one lock is shared by every DispErrorAttention overload in the
        /// process. Building a message file and sending its IPC therefore run as one unit per call
        /// and never interleave with another thread's display. ClearErrorAttention and
        /// sendIpcMessage do not take it.
        /// </summary>
        private static readonly object m_ErrAttnIpcLockObject = new object();

        /// <summary>
        /// Does nothing; there is no instance state, so an instance is never needed to call the
        /// methods.
        /// </summary>
        public CtrlCommon()
        {
        }

        #region GetReserveStatusMessageID
        /// <summary>
        /// 予約状態を表す IDからメッセージIDに変換する
        /// </summary>
        /// <param name="iState">予約状態を表す ID</param>
        /// <param name="bFlag">プリントモード</param>
        /// <returns>入力された IDの状態を表すメッセージID</returns>
        public static int GetReserveStatusMessageID(int iState, bool bFlag)
        {
            // 10282 is the result for any state the switch does not list. Casting an int to an
            // enum never throws, so integers that match no eNKRSVOrderStatus member also end up
            // here.
            int res_MsgID = 10282;
            eNKRSVOrderStatus status = (eNKRSVOrderStatus)iState;
            
            switch (status)
            {
                case eNKRSVOrderStatus.NKRSV_OrderStatus_WaitInsert:
                    res_MsgID = 5280;
                    break;
                case eNKRSVOrderStatus.NKRSV_OrderStatus_WaitDevelop:
                    res_MsgID = 5281;
                    break;
                case eNKRSVOrderStatus.NKRSV_OrderStatus_Loading:
                    res_MsgID = 5282;
                    break;
                // Development and CheckAutoScan share 5317, so a caller cannot tell these two
                // states apart from the returned ID.
                case eNKRSVOrderStatus.NKRSV_OrderStatus_Development:
                case eNKRSVOrderStatus.NKRSV_OrderStatus_CheckAutoScan:
                    res_MsgID = 5317;
                    break;
                case eNKRSVOrderStatus.NKRSV_OrderStatus_Inserting:
                    res_MsgID = 5371;
                    break;
                case eNKRSVOrderStatus.NKRSV_OrderStatus_Exhausting:
                    res_MsgID = 5412;
                    break;
                case eNKRSVOrderStatus.NKRSV_OrderStatus_WaitSelect:
                    res_MsgID = 5395;
                    break;
                case eNKRSVOrderStatus.NKRSV_OrderStatus_Scaning:
                    // Both branches set 6690, so bFlag has no effect on the result for Scaning or
                    // for any other state.
                    if (bFlag)
                    {   //ﾌﾟﾘﾝﾄﾓｰﾄﾞ
                        res_MsgID = 6690;
                    }
                    else
                    {   //レビュー&プリントﾓｰﾄﾞ
                        res_MsgID = 6690;
                    }
                    break;
                case eNKRSVOrderStatus.NKRSV_OrderStatus_CheckManualScan:
                    res_MsgID = 5432;
                    break;
                case eNKRSVOrderStatus.NKRSV_OrderStatus_WaitDevEnd:
                    res_MsgID = 5352;
                    break;
                case eNKRSVOrderStatus.NKRSV_OrderStatus_Ready:
                    res_MsgID = 6249;
                    break;
                // Done, Aborting, Deleted and Error all collapse to the single ID 2624.
                case eNKRSVOrderStatus.NKRSV_OrderStatus_Done:
                case eNKRSVOrderStatus.NKRSV_OrderStatus_Aborting:
                case eNKRSVOrderStatus.NKRSV_OrderStatus_Deleted:
                case eNKRSVOrderStatus.NKRSV_OrderStatus_Error:
                    res_MsgID = 2624;
                    break;

            }
            
            return (res_MsgID);
        }
        #endregion


        #region GetReserveEjectReasonMessageID
        /// <summary>
        /// ﾕｯｶ取り出し理由を表す IDからメッセージIDに変換する
        /// </summary>
        /// <param name="iReason">ﾕｯｶ取り出し理由を表す ID</param>
        /// <returns>入力された IDの状態を表すメッセージID</returns>
        public static int GetReserveEjectReasonMessageID(int iReason)
        {
           // Starts at 10282 and only the listed reasons change it. NKRSV_Reason_None shares the
           // default branch, so "no reason" and unknown values both return 10282.
           int res_MsgID = 10282;
           eNKRSVReason reason = ( eNKRSVReason )iReason;

           switch (reason)
           {
               case eNKRSVReason.NKRSV_Reason_Unit_Remove:        //コントローラが立ち上がる前に取り出してしまった
                   res_MsgID = 5711;
                   break;

               case eNKRSVReason.NKRSV_Reason_Film_Not_135F:      //フィルムが135じゃない
                   res_MsgID = 5679;
                   break;

               case eNKRSVReason.NKRSV_Reason_Size_Not_135F:      //サイズチェック
                   res_MsgID = 2680;
                   break;

               // 5352 is also the ID GetReserveStatusMessageID returns for the WaitDevEnd order
               // status.
               case eNKRSVReason.NKRSV_Reason_Dev_Only:           //DEVONLY（DEV・SCAN用のオーダ、PRINTへ投入された）
                   res_MsgID = 5352;
                   break;

               case eNKRSVReason.NKRSV_Reason_Psize_Large:
                   res_MsgID = 5689;
                   break;

               case eNKRSVReason.NKRSV_Reason_Bad_Film_Length:
                   res_MsgID = 5690;
                   break;

               case eNKRSVReason.NKRSV_Reason_Not_ResMode:
                   res_MsgID = 5691;
                   break;

               case eNKRSVReason.NKRSV_Reason_Err_Occur:
                   res_MsgID = 5692;
                   break;

               case eNKRSVReason.NKRSV_Reason_Scn_Not_Ready:
                   res_MsgID = 5693;
                   break;

               case eNKRSVReason.NKRSV_Reason_Over_Oder_Cnt:
                   res_MsgID = 5696;
                   break;

               case eNKRSVReason.NKRSV_Reason_Mode_Chg_Wait:
                   res_MsgID = 5697;
                   break;

               case eNKRSVReason.NKRSV_Reason_Scn_Proc_Wait:
                   res_MsgID = 5698;
                   break;

               case eNKRSVReason.NKRSV_Reason_Oprate_Stop:
                   res_MsgID = 5699;
                   break;

               case eNKRSVReason.NKRSV_Reason_Koma_Stop_Judge:
                   res_MsgID = 5700;
                   break;

               case eNKRSVReason.NKRSV_Reason_Inv_PrintMenuNo:
                   res_MsgID = 5950;
                   break;

               case eNKRSVReason.NKRSV_Reason_None:               //何もなし
               default:
                   break;

           }

           return res_MsgID;
        }
        #endregion


        #region GetReserveFilmTypeMessageID
        /// <summary>
        /// フィルムタイプを表すメッセージIDに変換する
        /// </summary>
        /// <param name="iFilmType">フィルムタイプを表す ID</param>
        /// <returns>入力された IDの状態を表すメッセージID</returns>
        public static int GetReserveFilmTypeMessageID(int iFilmType)
        {
            // There is no default case, so film types other than the five listed, including
            // undefined ints, return 10282.
            int res_MsgID = 10282;
            eNKRSVFilmType FilmType = (eNKRSVFilmType)iFilmType;

            switch (FilmType)
            {
                case eNKRSVFilmType.NKRSV_FilmType_135:    //135
                    res_MsgID = 4258;
                    break;

                case eNKRSVFilmType.NKRSV_FilmType_240:
                    res_MsgID = 4283;
                    break;

                case eNKRSVFilmType.NKRSV_FilmType_110:
                    res_MsgID = 4285;
                    break;

                case eNKRSVFilmType.NKRSV_FilmType_Leader:
                    res_MsgID = 5650;
                    break;

                case eNKRSVFilmType.NKRSV_FilmType_Other:
                    res_MsgID = 3019;
                    break;
            }

            return res_MsgID;
        }
        #endregion


        #region ErrAttentionDisp...

        /// <summary>
        /// Resolves the two INI paths and hands off to AnalysisErrTbINI for the List overload of
        /// DispErrorAttention. The language code is the first m_VMsg_Data entry. An empty list
        /// throws ArgumentOutOfRangeException, which the calling DispErrorAttention catches and
        /// logs.
        /// </summary>
        private static string ErrAttentionDisp(
            uint mainNumber,
            uint subNumber,
            List<string> mozi)
        {
            string lang = CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Data[0];
            // Both paths sit under the folder from CRegAcc.getLanguagePath(). The error table name
            // is fixed, while the message file name embeds the language code; for example, code
            // "EN" gives MSG_EN.ini. GetFullPath makes them absolute against the current
            // directory.
            string errTbPath = Path.GetFullPath(
                CRegAcc.getLanguagePath() + @"\Ez_Controller\ErrorTable.ini");

            string messagePath = Path.GetFullPath(
                CRegAcc.getLanguagePath() + @"\Ez_Controller\MSG_" + lang + ".ini");

            // The returned value is the relative path of the XML file just written, which the
            // caller passes straight to sendIpcErrAttn.
            return AnalysisErrTbINI(
                mainNumber, 
                subNumber,
                mozi, 
                messagePath, 
                errTbPath);
        }

        /// <summary>
        /// Fills an ErrorOccur record for one main/sub code pair, writes it as XML to a new file,
        /// and returns that file's path. Every INI lookup uses the main number as its section, so
        /// all sub numbers of one main code share the table entries. subNo appears only in the file
        /// name, the record and the button-text lookups.
        /// </summary>
        private static string AnalysisErrTbINI(
            uint mainNo,
            uint subNo,
            List<string> mozi,
            string mesPath,
            string errPath)
        {

            // The file goes to ..\tmp relative to the process's current directory, named
            // ErrAttn_<main>_<sub>_<GUID>.xml. The GUID keeps repeated reports of the same code
            // from overwriting each other's file.
            ErrorOccur msg = new ErrorOccur();

            // 255 is the default for the button, key, level and log lookups, so a table value of
            // 255 cannot be told apart from a missing key.
            const int NotSetButton = 0xFF;

            // new filepath
            string xmlPath =
                @"..\tmp\ErrAttn_" + mainNo + @"_" + subNo + @"_"
                + Guid.NewGuid().ToString() + ".xml";

            // MainNumber
            msg.m_FMainNumber = mainNo;

            // SubNumber
            msg.m_FSubNumber = subNo;

            // UnitName -> EZ Controller
            msg.m_VUnitName.Add("EZ Controller");

            //get Message......
            string messageSt = string.Empty;
            // Keys Message1 to Message6 are read in order. Each non-empty text is appended with a
            // trailing "\n", so the result ends in a newline unless all six are empty, and empty
            // lines inside the table are skipped rather than kept.
            for (int i = 1; i <= 6; i++)
            {
                string mes = GetMessageString(mainNo, subNo,
                    "Message" + i.ToString(), mesPath, errPath);
                if (mes != string.Empty)
                {
                    messageSt = messageSt + mes + "\n";
                }
            }//for...

            // Message
            for (int i = 0; i < mozi.Count; i++)
            {
                // Each mozi entry fills the first remaining %STRING%, or the first %NUM% if no
                // %STRING% is left, so every %STRING% slot is used before any %NUM%. For example,
                // "Film %STRING% No.%NUM%" with ["A","5"] becomes "Film A No.%NUM%" and then "Film
                // A No.5".
                int pos = messageSt.IndexOf("%STRING%");
                if (pos >= 0)
                {
                    string messageFirstHalf = messageSt.Substring(0, pos);
                    string messageSecondHalf =
                        messageSt.Substring(pos + "%STRING%".Length);

                    messageSt =
                        messageFirstHalf + mozi[i] + messageSecondHalf;
                }
                else
                {
                    pos = messageSt.IndexOf("%NUM%");
                    if (pos < 0)
                    {
                        // Once no placeholder is left the loop stops, so surplus mozi entries are
                        // ignored. With too few entries, the remaining placeholders stay in the
                        // text as written.
                        break;
                    }

                    string messageFirstHalf = messageSt.Substring(0, pos);
                    string messageSecondHalf =
                        messageSt.Substring(pos + "%NUM%".Length);

                    messageSt =
                        messageFirstHalf + mozi[i] + messageSecondHalf;
                }
            }

            // The whole substituted text, newlines included, becomes a single m_VMessage entry.
            msg.m_VMessage.Add(messageSt);

            // ActionNo.
            uint suggestID;
            // The default 65536 lies just above the 16-bit range, so any result below it means the
            // Action key is present. That ID's text from CMessageMan becomes the suggested action;
            // otherwise m_VAction stays empty.
            suggestID = CTalmevexWin32API.PreGetPrivateProfileInt(
                mainNo.ToString(),
                "Action",
                65536,
                errPath);
            if (suggestID < 65536)
            {
                string suggestMessage = CMessageMan.getMessage((int)suggestID);
                msg.m_VAction.Add(suggestMessage);
            }

            // The help file suffix depends only on the system mode: _2.chm for
            // SYSTEM_CUSTOM_RENVERIA and _1.chm for every other mode.
            string helpExtension =
                CRegAcc.System == SYSTEM_MODE.SYSTEM_CUSTOM_RENVERIA ?
                "_2.chm" :
                "_1.chm";
            // A help path is added only when a help language entry exists. It is built from the
            // CRegAcc.getHelpPath() folder plus HELP_CTRL_, the first entry and the suffix, for
            // example HELP_CTRL_EN_1.chm.
            if (CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Help_Data.Count > 0)
            {
                // HelpPath
                msg.m_VHelpPath.Add(
                CRegAcc.getHelpPath() + @"\" +
                "HELP_CTRL_" + CCommonConfigXml.configXml.m_FSystem_Settings.m_VMsg_Help_Data[0] +
                helpExtension);
            }

            // SoundPath
            StringBuilder strW = new StringBuilder(2048);
            // Reads SoundPath into a 2048-character buffer with "notKey" as the default, so
            // getting the sentinel back means no sound is configured.
            CTalmevexWin32API.PreGetPrivateProfileString(
                mainNo.ToString(),
                "SoundPath",
                "notKey",
                strW,
                (uint)strW.Capacity,
                errPath);

            // Any other value, including an empty string, is stored as the sound path.
            if (strW.ToString() != "notKey")//defalt
            {
                msg.m_VSoundPath.Add(strW.ToString());
            }

            // ButtonString1～5
            uint String1 = CTalmevexWin32API.PreGetPrivateProfileInt(
                mainNo.ToString(),
                "ButtonString1",
                NotSetButton,
                errPath);
            uint String2 = CTalmevexWin32API.PreGetPrivateProfileInt(
                mainNo.ToString(),
                "ButtonString2",
                NotSetButton,
                errPath);
            uint String3 = CTalmevexWin32API.PreGetPrivateProfileInt(
                mainNo.ToString(),
                "ButtonString3",
                NotSetButton,
                errPath);
            uint String4 = CTalmevexWin32API.PreGetPrivateProfileInt(
                mainNo.ToString(),
                "ButtonString4",
                NotSetButton,
                errPath);
            uint String5 = CTalmevexWin32API.PreGetPrivateProfileInt(
                mainNo.ToString(),
                "ButtonString5",
                NotSetButton,
                errPath);

            // A button gets a label only when its ButtonStringN is present. The text comes from
            // ErrorAttentionDispSoft.GetMessage with the sub number and that ID and goes into the
            // list for button N, so the lists for absent buttons stay empty.
            if (String1 != NotSetButton)
            {
                string message =
                    ErrorAttentionDispSoft.GetMessage(subNo.ToString(), String1, mesPath, errPath);
                msg.m_VFirstButton.Add(message);
            }

            if (String2 != NotSetButton)
            {
                string message =
                    ErrorAttentionDispSoft.GetMessage(subNo.ToString(), String2, mesPath, errPath);
                msg.m_VSecondButton.Add(message);
            }

            if (String3 != NotSetButton)
            {
                string message =
                    ErrorAttentionDispSoft.GetMessage(subNo.ToString(), String3, mesPath, errPath);
                msg.m_VThirdButton.Add(message);
            }

            if (String4 != NotSetButton)
            {
                string message =
                    ErrorAttentionDispSoft.GetMessage(subNo.ToString(), String4, mesPath, errPath);
                msg.m_VFourthButton.Add(message);
            }

            if (String5 != NotSetButton)
            {
                string message =
                    ErrorAttentionDispSoft.GetMessage(subNo.ToString(), String5, mesPath, errPath);
                msg.m_VFifthButton.Add(message);
            }


            // ButtonKey1～5
            uint Key1 = CTalmevexWin32API.PreGetPrivateProfileInt(
                mainNo.ToString(),
                "ButtonKey1",
                NotSetButton,
                errPath);
            uint Key2 = CTalmevexWin32API.PreGetPrivateProfileInt(
                mainNo.ToString(),
                "ButtonKey2",
                NotSetButton,
                errPath);
            uint Key3 = CTalmevexWin32API.PreGetPrivateProfileInt(
                mainNo.ToString(),
                "ButtonKey3",
                NotSetButton,
                errPath);
            uint Key4 = CTalmevexWin32API.PreGetPrivateProfileInt(
                mainNo.ToString(),
                "ButtonKey4",
                NotSetButton,
                errPath);
            uint Key5 = CTalmevexWin32API.PreGetPrivateProfileInt(
                mainNo.ToString(),
                "ButtonKey5",
                NotSetButton,
                errPath);

            // Each present ButtonKeyN value is stored as an int in the matching m_V…Key list. Keys
            // that are absent leave their list empty, independently of whether the button of the
            // same number has a label.
            if (Key1 != NotSetButton)
            {
                string mes =
                    ErrorAttentionDispSoft.GetMessage(subNo.ToString(), Key1, mesPath, errPath);
                msg.m_VFirstKey.Add((int)Key1);
            }

            if (Key2 != NotSetButton)
            {
                string mes =
                    ErrorAttentionDispSoft.GetMessage(subNo.ToString(), Key2, mesPath, errPath);
                msg.m_VSecondKey.Add((int)Key2);
            }

            if (Key3 != NotSetButton)
            {
                string mes =
                    ErrorAttentionDispSoft.GetMessage(subNo.ToString(), Key3, mesPath, errPath);
                msg.m_VThirdKey.Add((int)Key3);
            }

            if (Key4 != NotSetButton)
            {
                string mes =
                    ErrorAttentionDispSoft.GetMessage(subNo.ToString(), Key4, mesPath, errPath);
                msg.m_VFourthKey.Add((int)Key4);
            }

            if (Key5 != NotSetButton)
            {
                string mes =
                    ErrorAttentionDispSoft.GetMessage(subNo.ToString(), Key5, mesPath, errPath);
                msg.m_VFifthKey.Add((int)Key5);
            }


            // Font
            msg.m_VFont.Add(CMessageMan.getMessage(3000));

            // CharSet
			msg.m_FCharSet = 1;

            // Priority
            uint Level = CTalmevexWin32API.PreGetPrivateProfileInt(
                mainNo.ToString(),
                "Level",
                NotSetButton,
                errPath);
            // Unlike the other optional keys, Level is stored even when it is absent, so a missing
            // key gives priority 255.
            msg.m_FPriority = (int)Level;

            // LogOutput
            uint LogSave = CTalmevexWin32API.PreGetPrivateProfileInt(
                mainNo.ToString(),
                "LogSave",
                NotSetButton,
                errPath);
            // When LogSave is absent, m_FLogOutput is left at whatever value the new ErrorOccur
            // already holds.
            if (LogSave != NotSetButton)
            {
                msg.m_FLogOutput = LogSave;
            }

            // The file is written before its path is returned, so sendIpcErrAttn always refers to
            // a file that has already been written.
            XmlAccess.XMLStruct2File<ErrorOccur>(msg, xmlPath);

            return xmlPath;
        }

        /// <summary>
        /// Reads the message ID stored under key secton in the main number's section of the error
        /// table, using 255 when the key is absent, and returns CMessageMan's text for that ID.
        /// AnalysisErrTbINI treats an empty string as "no line".
        /// </summary>
        public static string GetMessageString(
            uint mainNo,
            uint subNumber,
            string secton,
            string mesPath,
            string errTbPath)
        {
            uint id = CTalmevexWin32API.PreGetPrivateProfileInt(
                mainNo.ToString(),
                secton,
                255,
                errTbPath);

            string message = CMessageMan.getMessage((int)id);

            return message;
        }

        /// <summary>
        /// サブ処理
        /// </summary>
        /// <param name="xmlPath"></param>
        private static void sendIpcErrAttn(string xmlPath)
        {
            // Wraps the absolute form of the file path in an IPC_1001 message with header ID
            // "0x1001" and XML version 1. The receiver thus gets a path that does not depend on
            // this process's current directory.
            IPC_1001 ipc = new IPC_1001();
            ipc.m_FIPC_Header.m_FMessageID = "0x1001";
            ipc.m_FIPC_Body_1001.m_VXMLFilePath.Add(Path.GetFullPath(xmlPath));
            ipc.m_FIPC_Body_1001.m_FTalmevexXMLVersion = 1;

            // Do IPC Communication!
            byte[] data;
            // Serializes the message to bytes. Unlike ClearErrorAttention, no terminating zero
            // byte is appended here.
            XmlAccess.XMLStruct2Mem<IPC_1001>(ipc, out data);

            CTalmevexIpcClient myIpc = new CTalmevexIpcClient();
            // Makes a single attempt to open the ERRATTN channel with arguments false and 21,
            // without the retry loop of sendIpcMessage. If the channel does not open, only a
            // level-0 NG entry is logged and the message file stays on disk.
            if (myIpc.BeginMessageSend(CRegAcc.getIpcName(eRegAcc_MODULE.ERRATTN),
                false, 21) == eTalmevexIpcResult.IPC_OK)
            {
                // Passes the CONTROLLER IPC name as the last argument, where sendIpcMessage passes
                // null. The ushort cast keeps only the low 16 bits of a payload longer than 65535
                // bytes.
                myIpc.SendMessageController(
                    0x1001,
                    (ushort)data.Length,
                    data,
                    CRegAcc.getIpcName(eRegAcc_MODULE.CONTROLLER));
                myIpc.EndMessageSend();
                // "send OK" is logged whenever BeginMessageSend succeeded; the results of
                // SendMessageController and EndMessageSend are not consulted.
                CCommonLog.ctrCommonLog.LogToMemory(
                    2, "Call DispErrorAttention() send OK : " +
                    Path.GetFullPath(xmlPath));
            }
            else
            {
                CCommonLog.ctrCommonLog.LogToMemory(
                    0,
                    "Call DispErrorAttention() send NG : " + Path.GetFullPath(xmlPath));
            }

            return;
        }
        #endregion

        #region PrinterSetp 表示
        /// <summary>
        /// 状態を表示する(プリンター)
        /// </summary>
        /// <param name="PrinterStatus">プリンター状態フラグ</param>
        public static int GetPrinterStatusMessageID(eOpeScreenPrinterStatus PrinterStatus)
        {
            // States the switch does not list keep 10282. IDLING and PRINTING share 40558, and
            // OFF_LINE, ADJUSTING and ERROR use the same IDs as the scanner's POWER_OFF, SCAN_NG
            // and ERROR mappings.
            int nMessage = 10282;
            //プリンター状態フラグ
            switch(PrinterStatus)
            {
                case eOpeScreenPrinterStatus.OFF_LINE:      //プリンター状態・OFF LINE
                    nMessage = 40446;
                    break;
                
                case eOpeScreenPrinterStatus.IDLING:        //プリンター状態・IDLING
                case eOpeScreenPrinterStatus.PRINTING:      //プリンター状態・PRINTING
                    nMessage = 40558;                    
                    break;

                case eOpeScreenPrinterStatus.ADJUSTING:    //プリンター状態・ADJUSTING
                    nMessage = 2967;
                    break;

                case eOpeScreenPrinterStatus.ERROR:        //プリンター状態・ERROR・ATTN
                    nMessage = 9241;
                    break;

                case eOpeScreenPrinterStatus.ATTN:         //プリンター状態・ATTN
                    nMessage = 20103;
                    break;

                case eOpeScreenPrinterStatus.PROGRAM_TIMER:          //PRGﾀｲﾏｰ中 未選択MSGで表示
                    nMessage = 42320;
                    break;
            }

            return nMessage;
        }
        #endregion

        #region プリンターセットアップ状態を表示する
        /// <summary>
        /// 状態を表示する(プリンターセットアップ)
        /// </summary>
        public static int GetPrinterSetupStatusMessageID(int StateFlg)
        {
            // Only flags 0, 1 and 2 are mapped; any other flag returns 10282.
            int nMessage = 10282;
            //0：OFF-LINE状態
            //1：IDLING状態……スタートアップ完了時の表示
            //2：「プリンターセットアップ無し」等のRAM更新の状態
            switch(StateFlg)
            {
                case 0:   //プリンター状態・OFF_LINE
                    nMessage = 6702;
                    break;

                case 1:   //プリンター状態・ON_LINE       //スタートアップ完了時の表示
                    nMessage = 40566;
                    break;

                case 2:   //プリンターの状態・演算 
                    nMessage = 7852;    
                    break;
            }

            return nMessage;
        }
        #endregion
        #region スタートアップ状態を表示する
        /// <summary>
        /// 状態を表示する(スタートアップ)
        /// </summary>
        public static int GetStartUpStatusMessageID(uint StartUp)
        {
            // Unlike the other mappers, unknown values go through default to the online ID 40566
            // instead of 10282. Value 0 shares 6702 with the setup mapping.
            int nMessage = 10282;
            //0：OFF-LINE状態
            //1：IDLING状態……スタートアップ完了時の表示
            //2：機器

            switch (StartUp)
            {
                case 0:   //プリンター状態・OFF_LINE
                    nMessage = 6702;
                    break;

                case 1:   //プリンター状態・ON_LINE
                default:  //デフォルトon_lineにする
                    nMessage = 40566;    
                    break;

                case 2:   //プリンターの状態・演算
                    // Delegates so that start-up state 2 always yields the same ID as
                    // GetPrinterSetupStatusMessageID(2), which is 7852.
                    nMessage = GetPrinterSetupStatusMessageID(2);
                    break;

            }

            return nMessage;
        }
        #endregion

        #region スキャナー状態を表示する
        /// <summary>
        /// 状態を表示する（スキャナー）
        /// </summary>
        /// <param name="ScnStatus">スキャナー状態</param>
        /// <returns>戻り値</returns>
        public static int GetScannerStatusMessageID(eOpeScreenScannerStatus ScnStatus)
        {
            // SCAN and END_SCAN both give 10181, and states reaching default keep 10282.
            int nMessage = 10282;

            //スキャナー状態に対応した状態メッセージを設定する
            switch (ScnStatus)//SCAN IDLE
            {
                case eOpeScreenScannerStatus.SCAN_OK:            //状態_SCAN OK
                    nMessage = 40558;        //印刷中
                    break;

                case eOpeScreenScannerStatus.SCAN_NG:            //状態_SCAN NG
                    nMessage = 2967;                //調整中
                    break;

                case eOpeScreenScannerStatus.PRE_SCAN:           //状態_Now prescaning
                    nMessage = 10179;                       //仮スキャン準備中
                    break;

                case eOpeScreenScannerStatus.DSP_DATA_ANALISYS:  //状態_データ解析中
                    nMessage = 5619;     //スキャン情報処理中
                    break;

                case eOpeScreenScannerStatus.WAITE_INFO:         //状態_情報取込中 
                    nMessage = 2660;                //画像情報取込中
                    break;

                case eOpeScreenScannerStatus.SCAN:               //状態_Scanning
                    nMessage = 10181;                 //スキャンベゼル
                    break;

                case eOpeScreenScannerStatus.END_SCAN:           //状態_Now ending
                    nMessage = 10181;                 //スキャン終了中
                    break;

                case eOpeScreenScannerStatus.ERROR:              //状態_ERROR
                    nMessage = 9241;                    //エラー発生中
                    break;

                case eOpeScreenScannerStatus.POWER_OFF:          //状態_スキャナー NO COMM
                    nMessage = 40446;        //オフライン
                    break;

                default:
                    break;
            }//switch(ScnStatus)//SCAN IDLE

            return(nMessage);
        }
        #endregion

        #region エラーメッセージ
        /// <summary>
        /// エラーメッセージを表示
        /// </summary>
        /// <param name="MainNumber">（MAIN）コード</param>
        /// <param name="SubNumber">（SUB-1）コード</param>
        public static void DispErrorAttention(uint MainNumber, uint SubNumber)
        {
            // The path from ErrAttentionDisp stays local, so this overload gives the caller
            // nothing it could later pass to ClearErrorAttention; the out-path overload below
            // exists for that.
            string path_;
            lock (m_ErrAttnIpcLockObject)
            {
                try
                {
                    string msg = string.Format("Call DispErrorAttention({0},{1})", MainNumber, SubNumber);
                    CCommonLog.ctrCommonLog.LogToMemory(2, msg);
                    // The codes are passed as decimal strings with error code 0 and an empty extra
                    // text. The IPC is sent only when ErrorAttentionDispSoft reports success
                    // through its return value.
                    if (ErrorAttentionDispSoft.ErrAttentionDisp(
                            MainNumber.ToString(),
                            SubNumber.ToString(),
                            out path_,
                            0,
                            string.Empty))
                    {
                        sendIpcErrAttn(path_);
                    }
                }
                catch (Exception e)
                {
                    // Any exception from building or sending is logged with its type and stack
                    // trace and then swallowed, so callers of these overloads never see a failure.
                    CCommonLog.ctrCommonLog.LogToMemory(
                        0,
                        "Call DispErrorAttention(" + MainNumber.ToString() + "," +
                        SubNumber.ToString() + ") Exception : " + e.Message + " : " +
                        e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                }
            }

        }

        /// <summary>
        /// エラーメッセージを表示
        /// </summary>
        /// <param name="MainNumber">（MAIN）コード</param>
        /// <param name="SubNumber">（SUB-1）コード</param>
        /// <param name="path">エラーメッセージファイルパス（ＯＵＴ）</param>
        public static void DispErrorAttention(uint MainNumber, uint SubNumber, out string path)
        {
            // Set before the lock so the caller receives null when ErrAttentionDisp returns false
            // or an exception is caught.
            path = null;

            lock (m_ErrAttnIpcLockObject)
            {

                try
                {
                    string msg = string.Format("Call DispErrorAttention({0},{1})", MainNumber, SubNumber);
                    CCommonLog.ctrCommonLog.LogToMemory(2, msg);
                    string path_;
                    if (ErrorAttentionDispSoft.ErrAttentionDisp(
                        MainNumber.ToString(),
                        SubNumber.ToString(),
                        out path_,
                        0,
                        string.Empty))
                    {
                        sendIpcErrAttn(path_);
                        // Assigned once sendIpcErrAttn returns, even if the channel failed to
                        // open, because that method reports failure only in the log.
                        path = path_;
                    }
                }
                catch (Exception e)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(
                        0,
                        "Call DispErrorAttention(" + MainNumber.ToString() + "," +
                        SubNumber.ToString() + ") Exception : " + e.Message + " : " +
                        e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                }
            }

        }


        /// <summary>
        /// エラーメッセージを表示
        /// </summary>
        /// <param name="MainNumber">（MAIN）コード</param>
        /// <param name="SubNumber">（SUB-1）コード</param>
        /// <param name="ErrCode">(ERROR-CODE)16bit</param>
        public static void DispErrorAttention(
            uint MainNumber,
            uint SubNumber,
            uint ErrCode)
        {
            lock (m_ErrAttnIpcLockObject)
            {

                try
                {
                    string msg = string.Format("Call DispErrorAttention({0},{1})", MainNumber, SubNumber);
                    CCommonLog.ctrCommonLog.LogToMemory(2, msg);
                    string path_;
                    // The flow is the same as the two-argument overload, except that ErrCode is
                    // passed through where the other overloads pass 0.
                    if (ErrorAttentionDispSoft.ErrAttentionDisp(
                        MainNumber.ToString(),
                        SubNumber.ToString(),
                        out path_,
                        ErrCode,
                        string.Empty))
                    {
                        sendIpcErrAttn(path_);
                    }
                }
                catch (Exception e)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(
                        0,
                        "Call DispErrorAttention(" + MainNumber.ToString() +
                         "," + SubNumber.ToString() + ") Exception : " +
                         e.Message + " : " +
                        e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                }
            }

        }

        /// <summary>
        /// エラーメッセージを表示
        /// </summary>
        /// <param name="MainNumber">（MAIN）コード</param>
        /// <param name="SubNumber">（SUB-1）コード</param>
        /// <param name="addMozi">情報（追加文字列）⇒フィルム対応で使用</param>
        public static void DispErrorAttention(
            uint MainNumber,
            uint SubNumber,
            string addMozi)
        {
            lock (m_ErrAttnIpcLockObject)
            {
                try
                {
                    string msg = string.Format("Call DispErrorAttention({0},{1})", MainNumber, SubNumber);
                    CCommonLog.ctrCommonLog.LogToMemory(2, msg);

                    string path_;
                    // addMozi replaces the empty extra string that the other
                    // ErrorAttentionDispSoft-based overloads pass.
                    if (ErrorAttentionDispSoft.ErrAttentionDisp(
                            MainNumber.ToString(),
                            SubNumber.ToString(),
                            out path_,
                            0,
                            addMozi))
                    {
                        sendIpcErrAttn(path_);
                    }
                }
                catch (Exception e)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(
                        0,
                        "Call DispErrorAttention(" + MainNumber.ToString() + 
                        "," + SubNumber.ToString() + 
                        ") Exception : " + e.Message + " : " + 
                        e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                }
            }

        }


        /// <summary>
        /// エラーメッセージを表示
        /// </summary>
        /// <param name="MainNumber">（MAIN）コード</param>
        /// <param name="SubNumber">（SUB-1）コード</param>
        /// <param name="mozi">エラー属性⇒フィルム対応で使用します</param>
        public static void DispErrorAttention(
            uint MainNumber,
            uint SubNumber,
            List<string> mozi)
        {
            lock (m_ErrAttnIpcLockObject)
            {
                try
                {
                    string msg = string.Format("Call DispErrorAttention({0},{1})", MainNumber, SubNumber);
                    CCommonLog.ctrCommonLog.LogToMemory(2, msg);

                    // Bypasses ErrorAttentionDispSoft. ErrAttentionDisp builds the file from the
                    // INI tables with %STRING%/%NUM% substitution, and its path is sent
                    // unconditionally. A null mozi throws inside AnalysisErrTbINI and is caught
                    // below.
                    sendIpcErrAttn(ErrAttentionDisp(
                        MainNumber,
                        SubNumber,
                        mozi));
                }
                catch (Exception e)
                {
                    CCommonLog.ctrCommonLog.LogToMemory(
                        0,
                        "Call DispErrorAttention(" + MainNumber.ToString() + 
                        "," + SubNumber.ToString() + 
                        ") Exception : " + e.Message + " : " + 
                        e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.ctrCommonLog, e.StackTrace);
                }
            }

        }

        #endregion
        #region IsDispError...

        /// <summary>
        /// Decides whether error 10037 should be shown. It returns false once
        /// ErrAttn10037SemaphoeDispFlg is set; otherwise it returns true only for nStatus 1 with
        /// ShowAdjustAttention empty or starting with 1. Example: nStatus 1 with [0] gives false,
        /// and nStatus 2 always gives false.
        /// </summary>
        public static bool IsDispError10037(int nStatus)
        {
            //ERR10037表示済みならエラー表示しない
            if (commonGlobal.ErrAttn10037SemaphoeDispFlg)
            {
                return false;
            }

            //前面にAttention表示が割り込む場合は表示しない
            if (nStatus == 1)
            {
                if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.
                            m_FOperator_Selections.m_FDisplay_Operation.m_VShowAdjustAttention.Count == 0)
                {
                    return true;
                }
                if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.
                            m_FOperator_Selections.m_FDisplay_Operation.m_VShowAdjustAttention[0] == 1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true if the shared result list already holds an entry whose strIP and strOrderID
        /// both equal src's, compared with case-sensitive string Equals. A null src.strIP throws
        /// NullReferenceException as soon as the list is non-empty.
        /// </summary>
        public static bool IsRegisteredErrAttn10037Result(ERRATTN10037RESULT src)
        {
            // Count is read once before the loop, and the loop returns at the first match.
            int iCnt = commonGlobal.ErrAttn10037SemaphoreResult.Count;
            int i;
            for (i = 0; i < iCnt; i++ )
            {
                if (src.strIP.Equals(commonGlobal.ErrAttn10037SemaphoreResult[i].strIP)
                    && src.strOrderID.Equals(commonGlobal.ErrAttn10037SemaphoreResult[i].strOrderID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes every entry with the given order ID, whatever its IP, while holding
        /// ErrAttn10037LockObject.
        /// </summary>
        public static void DeleteErr10037SemaphoeResult(string strOrderID)
        {
            int i;
            lock (commonGlobal.ErrAttn10037LockObject)
            {
                i = 0;
                // i advances only when nothing was removed, because RemoveAt shifts the next entry
                // into slot i. Example: deleting A from [A, A, B] removes at 0 giving [A, B],
                // removes at 0 again giving [B], keeps B, i becomes 1 and the loop ends.
                while (i < commonGlobal.ErrAttn10037SemaphoreResult.Count)
                {
                    // Equals is called on the argument, so a null strOrderID throws
                    // NullReferenceException when the list is non-empty; leaving the lock block
                    // through the exception releases the lock.
                    if (strOrderID.Equals(commonGlobal.ErrAttn10037SemaphoreResult[i].strOrderID))
                    {
                        commonGlobal.ErrAttn10037SemaphoreResult.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }

        #endregion

        #region ClearErrorAttention
        /// <summary>
        /// エラーメッセージをクリアする
        /// </summary>
        /// <param name="errorXmlPath">エラーメッセージファイルパス</param>
        public static void ClearErrorAttention(string errorXmlPath)
        {
            // Sends IPC_1002 with the absolute form of errorXmlPath to the ERRATTN module. A
            // relative path resolves against the current directory, just as in sendIpcErrAttn, so
            // the same relative path names the same file.
            IPC_1002 ipc = new IPC_1002();
            ipc.m_FIPC_Header.m_FMessageID = "0x1002";
            ipc.m_FIPC_Body_1002.m_FTalmevexXMLVersion = 1;
            ipc.m_FIPC_Body_1002.m_VXMLFilePath.Add(Path.GetFullPath(errorXmlPath));

            byte[] data;
            XmlAccess.XMLStruct2Mem<IPC_1002>(ipc, out data);

            // The XML bytes are copied into a buffer one byte longer and 0x00 is appended, so the
            // sent length is data.Length + 1 and the payload ends with a zero byte.
            byte[] sendData = new byte[data.Length + 1];
            Buffer.BlockCopy(data, 0, sendData, 0, data.Length);
            sendData[data.Length] = 0x00;

            // Uses the retrying sender. Failure is only logged; nothing is thrown or returned, and
            // m_ErrAttnIpcLockObject is not taken.
            if (!sendIpcMessage(sendData, 0x1002,
                CRegAcc.getIpcName(eRegAcc_MODULE.ERRATTN)))
            {
                CCommonLog.ctrCommonLog.LogToMemory(0,
                    string.Format("sendIpcMessage error XmlPath : {0}", errorXmlPath));
            }

            return;
        }
        #endregion

        /// <summary>
        /// Sends sendData as messageID to sendIpcName and returns whether the send went through. A
        /// single counter i covers failures of both BeginMessageSend and SendMessageController, and
        /// the method gives up once i exceeds 3.
        /// </summary>
        static public bool sendIpcMessage(byte[] sendData, uint messageID, string sendIpcName)
        {
            eTalmevexIpcResult status;
            CTalmevexIpcClient myIpc = new CTalmevexIpcClient();
            int i = 0;
            // Trace: failures 1 to 3 each sleep 500 ms and retry, and the 4th failure returns
            // false. That allows at most four attempts and about 1.5 s of waiting in total.
            while (true)
            {
                status = myIpc.BeginMessageSend(sendIpcName, false, 30);
                if (status == eTalmevexIpcResult.IPC_OK)
                {
                    // Passes null as the last argument, where sendIpcErrAttn passes the CONTROLLER
                    // name. The ushort cast keeps only the low 16 bits of a payload longer than
                    // 65535 bytes.
                    status = myIpc.SendMessageController(messageID, (ushort)sendData.Length, sendData, null);
                    if (status == eTalmevexIpcResult.IPC_OK)
                    {
                        // EndMessageSend's status is only written to the log; the method returns
                        // true whatever that status is.
                        status = myIpc.EndMessageSend();
                        CCommonLog.ctrCommonLog.LogToMemory(
                            2, "sendIpcMessage() : res = " + status.ToString() +
                            " : sendData.Length=" + sendData.Length.ToString() +
                            " : messageID=0x" + messageID.ToString("X") +
                            " : sendIpcName=" + sendIpcName.ToString());
                        return true;
                    }
                    else
                    {
                        i++;
                        if (i > 3)
                        {
                            CCommonLog.ctrCommonLog.LogToMemory(
                                0, "sendIpcMessage()_1 : res = " + status.ToString() +
                                " : sendData.Length=" + sendData.Length.ToString() +
                                " : messageID=0x" + messageID.ToString("X") +
                                " : sendIpcName=" + sendIpcName.ToString());
                            return false;
                        }
                        else
                        {
                            Thread.Sleep(500);
                        }
                    }
                }
                else
                {
                    i++;
                    if (i > 3)
                    {
                        // The attempt count is included in this message and is 4 whenever this
                        // branch is reached.
                        CCommonLog.ctrCommonLog.LogToMemory(
                            0, "sendIpcMessage(" + i.ToString() + ")_2 : res = " + status.ToString() +
                            " : sendData.Length=" + sendData.Length.ToString() +
                            " : messageID=0x" + messageID.ToString("X") +
                            " : sendIpcName=" + sendIpcName.ToString());
                        return false;
                    }
                    else
                    {
                        Thread.Sleep(500);
                    }
                }
            }
        }
    }

    // NHF Plus Database
    public class ConstDataBase
    {
        public ConstDataBase()
        {
        }

        /// <summary>
        /// Each constant is a fixed string with the tbl_ prefix. Because they are const, the values
        /// are compiled into every assembly that uses them, so changing one requires rebuilding
        /// those assemblies.
        /// </summary>
        public const string APSFILM_MAG_INFO = "tbl_APSFilm_Mag_Info";
        public const string CONFIGXML = "tbl_configxml";
        public const string CUSTOMER_INFO = "tbl_customer_Info";
        public const string DPOF_INFO = "tbl_dpof_info";
        public const string FRAME_INFO = "tbl_frame_info";
        public const string ICS = "tbl_ics";
        public const string ORDER_COUNTER = "tbl_order_counter";
        public const string ORDER_INFO = "tbl_order_info";
        public const string ORDER_INFO_WGPOS = "tbl_order_info_wgpos";
        public const string ORDERDATA = "tbl_orderdata";
        public const string PIECE_INFO = "tbl_piece_info";
        public const string PRICELIST_INFO = "tbl_pricelist_info";
        public const string PRINT_CH_SETTINGS = "tbl_print_ch_settings";
        public const string PRINT_INFO = "tbl_print_info";
        public const string PRINT_OUTIMAGE_INFO = "tbl_print_outimage_info";
        public const string PRINT_OUTIMAGE_LABELINDEX_INFO = "tbl_print_outimage_labelindex_info";
        public const string PRINT_OUTIMAGE_LABELINDEX_INFO_DISP = "tbl_print_outimage_labelindex_info_disp";
        public const string SAVEIMAGE_OUTIMAGE_INFO = "tbl_saveimage_outimage_info";
        public const string SCANNING_INFO = "tbl_scanning_info";
        public const string SYSTEM_INFO = "tbl_system_info";
        public const string PRINT_INFO_FOR_CLICK = "tbl_print_info_for_click";
        public const string START_CLICK = "tbl_start_click";
    }
}
