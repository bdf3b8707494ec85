/*
 * Builds the CVP line data for one print and records where its binary data goes in the Print_Info,
 * through SetBinaryFilePath. On a standard machine (m_isImettoPrinter) it only derives an image
 * name, sets that as the binary data, renames the back-print file and stops. Otherwise a run of
 * checks can end the call early: an empty operator CVP setting list, template kind 4 (handed to
 * GetIndexCVP), or the print kind, edit mode and CVP switch. It then loads the CVP table into
 * this.strCVPTbl and the other data, and builds the line bytes. Film pieces with a matching film
 * code and magnetic data may merge APS output from IxCreateCvp with GetBinaryData output; all
 * other pieces use GetBinaryData alone.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    ///********************************************************<br></br>
    ///プロシージャ名 :OrderStateMachineクラス<br></br>
    ///</summary>
    public partial class OrderStateMachine
    {
        /// <summary>
        ///********************************************************<br></br>
        ///プロシージャ名：setCVP<br></br>
        ///フロー　：　なし<br></br>
        ///機能　　：　CVPバイナリファイルを作成し、Print_InfoにCVP
        ///           バイナリファイルのパスを設定する。<br></br>
        ///           オーダ印刷でPrint_Kindが2,3の時はCallbackIndex
        ///           を設定する。<br></br>
        ///引数
        /// [in]Order_No_Disp   : オーダ番号、プレビュー画像ファイル名で使用
        /// [in,out]printInfo   : プリント情報を更新
        /// [in]printChSettings : チャンネル設定情報
        /// [in]configXml       : 設定情報
        /// [in]pieceXml        : ピース情報
        /// [in]PrintMenuNo     : プリントメニュー情報
        /// [in]m_VSrc_Host_Name: ホスト名情報
        /// [in]enableApsCvp    :   APSCVP有効・無効
        /// [in]orderType       :   オーダーType
        /// [in]referenceNo     :   リファレンスNo
        /// [in]orderData       :   
        ///********************************************************<br></br>
        /// </summary>
        public void setCVP(string Order_No_Disp, ref ZENROTIX.Controller.Common.XMLACC.Print_Info printInfo,
              ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings printChSettings, ZENROTIX.Controller.Common.XMLACC.CONFIGXML configXml,
              ZENROTIX.Controller.Common.XMLACC.Piece_Info pieceXml, List<int> PrintMenuNo, List<string> m_VSrc_Host_Name,
              bool enableApsCvp, uint orderType, string referenceNo, ref ZENROTIX.Controller.ManageOrder.tOrderData orderData, int printOutImageTblPos, int itemPos)
        {
            // 標準機
            if (m_isImettoPrinter == true)
            {
                // テンプレート使いません
                Frame_Info fromePrintInfo = new Frame_Info();
                // When the first created image has template info, the frame comes from its nested
                // first created image; otherwise it comes from the image itself. Either way, index
                // 0 must exist at each level.
                if (printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count != 0)
                {
                    fromePrintInfo = printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];
                }
                else
                {
                    fromePrintInfo = printInfo.m_VCreated_Image[0].m_VFrame_Info[0];
                }

                long printFrameNo = 0;
                for (int i = 0; i < pieceXml.m_FPiece_ID - 1; i++)
                {
                    printFrameNo += orderData.acquireTbl[i].item.Count;
                }
                printFrameNo += fromePrintInfo.m_FFrame_No;

                // 標準機用のプリント向け画像を先に生成しておき、パスをバイナリデータパスに代入して終わり。
                string msgSmoothingParam = string.Format("{0}_{1:D4}_{2}", Order_No_Disp, fromePrintInfo.m_FFrame_No, fromePrintInfo.m_FOriginal_Image_Source.m_FFile_Name);
                // This strips the source file's extension, so the example becomes "A12_0007_img".
                // It also drops any part before a directory separator, should the order number
                // hold one.
                msgSmoothingParam = Path.GetFileNameWithoutExtension(msgSmoothingParam);

                // Encoding.Unicode is UTF-16 little-endian, so each character of the name takes
                // two bytes here.
                byte[] imageNameData = Encoding.Unicode.GetBytes(msgSmoothingParam);
                // The standard machine has no second line, so null goes in as the second data
                // array.
                byte[] imageNameData2 = null;

                // バイナリデータファイルパスを設定
                string binaryFilePath = CCommonCtrlConfig.contConfig.CVP.BinaryFileDirectory;
                // The configured directory is passed as written here, without the Path.GetFullPath
                // step used on the CVP path further down.
                SetBinaryFilePath(binaryFilePath, imageNameData, imageNameData2, ref printInfo);

                // Only the first back-print entry's first string is renamed, and only when both
                // lists are non-empty.
                if (printInfo.m_VBack_Print_Info.Count > 0 && printInfo.m_VBack_Print_Info[0].m_VString.Count > 0)
                {
                    string backPrintPath = printInfo.m_VBack_Print_Info[0].m_VString[0];
                    string tmpPath = Path.ChangeExtension(backPrintPath, ".uni");
                    // File.Move throws if the source is missing or the .uni target already exists.
                    // The stored path is updated only after the move succeeds, so it always names
                    // the file that is actually on disk.
                    File.Move(backPrintPath, tmpPath);
                    printInfo.m_VBack_Print_Info[0].m_VString[0] = tmpPath;
                }
                // The standard machine ends here, so none of the operator-setting, template or
                // print-kind checks below apply to it.
                return;
            }

            //メニュー選択画面で「特別機能」→「Print Speed Change」でCVPを「No Change」に変更した場合処理しない
            if (configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting.Count == 0)
                return;

            // プリベイクテンプレート：Type2 用CVP生成処理
            //    ライン数でないことへ変更
            if (printInfo.m_VCreated_Image.Count != 0 &&
                printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count > 0)
            {
                // Kind 4 is checked first on the created image's own template and then on its
                // nested created image's template. Either match hands the work to GetIndexCVP and
                // skips all CVP byte building below.
                if (printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind.Count != 0 &&
                    printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == 4)
                {
                    // テンプレートにリージョン情報有、プリベイクType2が当てはまったので、後段のCVP処理で、処理しないように流れるところへ。
                    GetIndexCVP(ref printInfo, orderData);
                    return;
                }
                else if (printInfo.m_VCreated_Image[0].m_VCreated_Image.Count != 0 &&
                    printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VTemplete_Info.Count > 0 &&
                    printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind.Count != 0 &&
                    printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == 4)
                {
                    // テンプレートにリージョン情報有、プリベイクType2が当てはまったので、後段のCVP処理で、処理しないように流れるところへ。
                    GetIndexCVP(ref printInfo, orderData);
                    return;
                }
            }
            // *************************************************************

            //リフォトオーダ and オーダリプリント

            Frame_Info fFrameInfo = new Frame_Info();
            // The frame is chosen the same way as on the standard-machine path, since later checks
            // read the frame's GUI info.
            if (printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count != 0)
            {
                fFrameInfo = printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];
            }
            else
            {
                fFrameInfo = printInfo.m_VCreated_Image[0].m_VFrame_Info[0];
            }

            bool editModeCVP = false;
            //リプリントでもCVPは出す　but　リフォト
            if (printInfo.m_FPrint_Kind == 3 && printChSettings.m_FEditModeNo == 3 && fFrameInfo.m_VGui_Info[0].m_VEditCVPSw.Count != 0)
            {
                if (fFrameInfo.m_VGui_Info[0].m_VEditCVPSw[0] == 1)
                {
                    editModeCVP = true;
                }
                else
                {
                    return;
                }
            }
            //通常プリント
            else if (printChSettings.m_FPrint_Setting.m_FCvpSw == 1)
            {
                //正常処理フロー
            }
            //セットアップフィルム
            else if (printInfo.m_FPrint_Kind == 1)
            {
                //正常処理フロー
            }
            else
            {
                //cvpをバイナリ生成しない
                return;
            }

            // These stay at 0 and null unless set inside the try. For print kind 1 the CVP table
            // and other data are not loaded, so position 0 and a default CVPOtherData are passed
            // on.
            int m_iCvpPos = 0;
            string binaryFilePath1 = null;
            CVPOtherData cvpOtherData = new CVPOtherData();

            // Any exception while loading the table or resolving the path is logged with its
            // message, type and stack trace. The log is flushed to file and the method returns
            // with no binary path set.
            try
            {
                if (printInfo.m_FPrint_Kind != 1)
                {
                    //DPロジックの整理のために、OrderStateMachine構造体で値を受け渡しするように変更した
                    //メンバ変数をやめた
                    SetCVPTbl(out this.strCVPTbl);
                    SetCVPOtherData(out cvpOtherData, m_VSrc_Host_Name, PrintMenuNo, orderType, referenceNo);
                    // CvpNo is one-based and m_iCvpPos is a zero-based index, so CvpNo 3 selects
                    // position 2.
                    m_iCvpPos = (int)printChSettings.m_FPrint_Setting.m_FCvpNo - 1;
                }
                // Path.GetFullPath resolves a relative configured directory against the process's
                // current directory.
                binaryFilePath1 = Path.GetFullPath(CCommonCtrlConfig.contConfig.CVP.BinaryFileDirectory);
            }
            catch (Exception excep)
            {
                m_OrderLog.LogToMemory(LOGOUTTYPE.Error, excep.Message + " : " + excep.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, excep.StackTrace);
                m_OrderLog.FileOut();
                return;
            }

            //APSCVP
            T_IXCREATECVP_ARG ixCvp = new T_IXCREATECVP_ARG();
            CharCount charCount = new CharCount();
            charCount.lpCntLine1 = 0;
            charCount.lpCntLine2 = 0;
            // Each APS line gets a 120-byte buffer. Any count copied from them below must not
            // exceed this length, or indexing throws.
            ixCvp.bCvpLine1 = new byte[120];
            ixCvp.bCvpLine2 = new byte[120];
            byte[] msgData = null;
            byte[] msgData2 = null;
            // This stays false except on the film-code branch, and GetBinaryData receives it on
            // every path.
            bool bIs240FilmCode = false;

            //フィルムのみ
            if (IsFilm(pieceXml) == true)
            {
                // A film piece with no scanning info has no film code to analyse, so it goes
                // straight to GetBinaryData. A false result ends the call without setting a path.
                if (pieceXml.m_VScanning_Info.Count == 0)
                {
                    m_OrderLog.LogToMemory(LOGOUTTYPE.Information, "CVP  pieceXml.m_VScanning_Info.Count == 0");
                    if (!GetBinaryData(configXml, printInfo, printChSettings, pieceXml, m_iCvpPos, Order_No_Disp, out msgData, out msgData2, bIs240FilmCode, cvpOtherData, printOutImageTblPos, itemPos))
                    {
                        return;
                    }
                }
                //フィルムコードが240ではない。SetupMachineCode「603」以外は、APSCVPでは読まないので、通常のCVP処理へ。
                else if (CheckFilmCode.FilmCodeAnalysis(pieceXml.m_VScanning_Info[0].m_FFilm_Code) == FilmeType.FilmCode)
                {
                    bIs240FilmCode = true;

                    // Type2データが存在する場合かつ、プリント種類はオーダープリントとスキャンプリントの時はType2は作らないので、通常のCVP処理へ。
                    bool isCreateType2 = true;
                    // Type2 is suppressed for print kind 0 when the first template's first kind is
                    // 2, and always for print kind 3. With print kind 0, a template entry that
                    // exists but has an empty kind list throws here.
                    if (printInfo.m_FPrint_Kind == 0)
                    {
                        if (printInfo.m_VCreated_Image[0].m_VTemplete_Info.Count > 0 &&
                            printInfo.m_VCreated_Image[0].m_VTemplete_Info[0].m_VTemplete_Kind[0] == 2)
                        {
                            isCreateType2 = false;
                        }
                    }
                    else if (printInfo.m_FPrint_Kind == 3)
                    {
                        isCreateType2 = false;
                    }


                    //APSCVP処理
                    if (IsMag(pieceXml) == true && enableApsCvp == true && isCreateType2 == true)
                    {
                        // SetAPSStructData fills ixCvp, and IxCreateCvp returns the byte counts
                        // for both lines. ConvertCvpString then returns the counts that the copies
                        // below use.
                        SetAPSStructData(out ixCvp, printInfo, printChSettings, configXml, pieceXml);
                        charCount = IxCreateCvp(ref ixCvp);
                        charCount = ConvertCvpString(ref ixCvp, charCount);

                        //APSCVPで0らしいです
                        if (charCount.lpCntLine1 == 0)
                        {
                            m_OrderLog.LogToMemory(LOGOUTTYPE.Error, string.Format("CVP  setCVP() lpCntLine1 = {0}, lpCntLine2 = {1}, btyp2 = {2} (true : Type2,  false : Type1)", charCount.lpCntLine1, charCount.lpCntLine2, ixCvp.btyp2));
                            if (ixCvp.szIxMagDatPath == null)
                            {
                                m_OrderLog.LogToMemory(LOGOUTTYPE.Error, "CVP  setCVP() szIxMagDatPath == null");
                            }
                            else if (File.Exists(ixCvp.szIxMagDatPath))
                            {
                                m_OrderLog.LogToMemory(LOGOUTTYPE.Error, string.Format("CVP  setCVP() szIxMagDatPath Exist !!  szIxMagDatPath = {0}", ixCvp.szIxMagDatPath));
                            }
                            else
                            {
                                m_OrderLog.LogToMemory(LOGOUTTYPE.Error, string.Format("CVP  setCVP() szIxMagDatPath Not Exist !!  szIxMagDatPath = {0}", ixCvp.szIxMagDatPath));
                            }
                        }

                        m_OrderLog.LogToMemory(LOGOUTTYPE.Information, string.Format("CVP  btyp2 == {0}, APS FirstLine == {1}, APS SecondLine == {2}", ixCvp.btyp2, charCount.lpCntLine1, charCount.lpCntLine2));
                        //Type2でない場合
                        if (ixCvp.btyp2 == false)
                        {
                            //APSCVPの情報と会社で設定するCVP情報を合わせて240Byteにする処理
                            //Type1 のCVP処理
                            byte[] msgCVPData;
                            byte[] msgCVPData2;
                            // Here a false result does not end the call. Any null line is replaced
                            // with an empty array, so the merge and copy steps below always have
                            // an array to work on.
                            GetBinaryData(configXml, printInfo, printChSettings, pieceXml, m_iCvpPos, Order_No_Disp, out msgCVPData, out msgCVPData2, bIs240FilmCode, cvpOtherData, printOutImageTblPos, itemPos);

                            if (msgCVPData == null)
                            {
                                msgCVPData = new byte[0];
                            }
                            if (msgCVPData2 == null)
                            {
                                msgCVPData2 = new byte[0];
                            }
                            // With a first-line count of 20, the first 20 bytes of bCvpLine1 are
                            // copied. Get240BinaryData then merges them with the CVP line.
                            if (charCount.lpCntLine1 != 0)
                            {
                                //APSCVPのライン１
                                byte[] apsFirstLine = new byte[charCount.lpCntLine1];
                                for (int i = 0; i < charCount.lpCntLine1; i++)
                                {
                                    apsFirstLine[i] = ixCvp.bCvpLine1[i];
                                }


                                //CVPのライン１目のデータの先頭にApsCpvHeaderを追加して240byteにする
                                msgData = Get240BinaryData(apsFirstLine, msgCVPData);
                            }
                            else
                            {
                                // Without APS bytes, the CVP line is copied as is into a new
                                // array.
                                msgData = new byte[msgCVPData.Length];
                                for (int i = 0; i < msgCVPData.Length; i++)
                                {
                                    msgData[i] = msgCVPData[i];
                                }
                            }
                            // The second line follows the same rule as the first, using lpCntLine2
                            // and bCvpLine2.
                            if (charCount.lpCntLine2 != 0)
                            {
                                byte[] apsSecondLine = new byte[charCount.lpCntLine2];
                                for (int i = 0; i < charCount.lpCntLine2; i++)
                                {
                                    apsSecondLine[i] = ixCvp.bCvpLine2[i];
                                }

                                msgData2 = Get240BinaryData(apsSecondLine, msgCVPData2);
                            }
                            else
                            {
                                msgData2 = new byte[msgCVPData2.Length];
                                for (int i = 0; i < msgCVPData2.Length; i++)
                                {
                                    msgData2[i] = msgCVPData2[i];
                                }
                            }
                        }
                        else
                        {
                            //Type2 CVPAPSしかいりません
                            if (charCount.lpCntLine1 != 0)
                            {
                                msgData = new byte[charCount.lpCntLine1];
                                for (int i = 0; i < charCount.lpCntLine1; i++)
                                {
                                    msgData[i] = ixCvp.bCvpLine1[i];
                                }
                            }
                            if (charCount.lpCntLine2 != 0)
                            {
                                msgData2 = new byte[charCount.lpCntLine2];
                                for (int i = 0; i < charCount.lpCntLine2; i++)
                                {
                                    msgData2[i] = ixCvp.bCvpLine2[i];
                                }
                            }
                        }
                    }

                    else  //従来通りＣＶＰの磁気情報なしの２４０フィルムの処理
                    {
                        // This branch is taken when the piece has no magnetic data, APS is
                        // disabled, or Type2 is suppressed. bIs240FilmCode is already true here.
                        m_OrderLog.LogToMemory(LOGOUTTYPE.Information, string.Format("CVP  磁気情報なし  enableApsCvp = {0}, btyp2 == {1}", enableApsCvp, ixCvp.btyp2));
                        //Type1の場合 CVP処理
                        if (!GetBinaryData(configXml, printInfo, printChSettings, pieceXml, m_iCvpPos, Order_No_Disp, out msgData, out msgData2, bIs240FilmCode, cvpOtherData, printOutImageTblPos, itemPos))
                        {
                            return;
                        }

                    }
                }
                else //従来通りＣＶＰの磁気情報なしの２４０フィルムの処理
                {
                    // The film code did not match, so bIs240FilmCode stays false when passed to
                    // GetBinaryData.
                    m_OrderLog.LogToMemory(LOGOUTTYPE.Information, "CVP  240以外のフィルム入力");
                    //Type1の場合
                    if (!GetBinaryData(configXml, printInfo, printChSettings, pieceXml, m_iCvpPos, Order_No_Disp, out msgData, out msgData2, bIs240FilmCode, cvpOtherData, printOutImageTblPos, itemPos))
                    {
                        return;
                    }
                }
            }
            else //従来通りＣＶＰの磁気情報なしの２４０フィルムの処理
            {
                //Type1の場合
                if (!GetBinaryData(configXml, printInfo, printChSettings, pieceXml, m_iCvpPos, Order_No_Disp, out msgData, out msgData2, bIs240FilmCode, cvpOtherData, printOutImageTblPos, itemPos))
                {
                    return;
                }
            }

            // バイナリデータファイルパスを設定
            SetBinaryFilePath(binaryFilePath1, msgData, msgData2, ref printInfo);
        }


		//WPFレプリケート用 SetCVPに処理を持ってくるのに引数が<none>なのは使用できないため
        public void SetCVPOtherData(out CVPOtherData cvpData, List<string> hostName, List<int> menuNo, uint orderType, String referenceNo) 
        {
            // Each field is set only when its input is usable: non-empty lists and a non-null
            // reference number. Anything else keeps the default from new CVPOtherData. The lists
            // are stored by reference, so the caller's list objects are shared, not copied.
            cvpData = new CVPOtherData();

            if (hostName.Count != 0)
                cvpData.SrcHostName = hostName;

            if (menuNo.Count != 0)
                cvpData.PrintMenuNo = menuNo;

            cvpData.OrderType = orderType;

            if(referenceNo != null)
                cvpData.referenceNo = referenceNo;
        }

    }
}
