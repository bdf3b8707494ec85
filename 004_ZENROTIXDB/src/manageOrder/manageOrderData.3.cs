/*
 * Loads the piece description for one acquired frame from an NHF_Plus XML file and turns it into
 * database rows and an on-disk image layout for that order and piece. saveCommandFrame reads the
 * XML, copies the command file to a tmp folder, and builds a Piece_Info from the loaded data. On
 * frame 1 it also writes piece-level rows and template data. It then plans destination paths under
 * the image folders and hands the moves to commandFrameImageCopy. Finally it rewrites the frame
 * struct to point at the new files, serializes it into tbl_frame_info and, for most media, writes
 * an ICCS row and a Trz list line. Results go back to the caller through the ref frameXmlData
 * (ids, flags, accumulated FileSize) and the two ref EZQA strings.
 */
namespace ZENROTIX.DB.manageOrder {
    public partial class manageOrderData {
        /// <summary>
        /// Each call handles exactly one frame: m_VFrame_Info[0] is indexed throughout without a
        /// count check, so the XML must hold at least one frame entry. Piece-level work happens
        /// only when that frame's number is 1. The mediaType parameter can be narrowed to
        /// ShootLessReload_None partway through, and later branches see that narrowed value.
        /// EZQA_orderGUID and EZQA_BlkPath are written only when the EZQA option is installed and a
        /// DPOF file exists; otherwise they keep the caller's values.
        /// </summary>
        public void saveCommandFrame(
            string pathName,
            ZENROTIX.Controller.Common.eAcquireItemMedia mediaType,
            ref ZENROTIX.Controller.Common.commandFrameXmlData frameXmlData,
            ZENROTIX.Controller.Common.XMLACC.PrintCH_Settings pPrintCHData,
            ZENROTIX.Controller.Common.XMLACC.CONFIGXML pConfigData,
            ref string EZQA_orderGUID,
            ref string EZQA_BlkPath) {
            // Filled by one of the two XMLFile2Struct calls below. Every later step reads from or
            // rewrites this struct.
            ZENROTIX.Controller.Common.XMLACC.NHF_Plus_Piece_Info nHF_Plus_Piece_Info;
            ZENROTIX.Controller.Common.XMLACC.Piece_Info piece_Info = new ZENROTIX.Controller.Common.XMLACC.Piece_Info();
            byte[] pieceInfoBytes;
            byte[] scanningInfoBytes;
            byte[] magInfoBytes;
            byte[] frameInfoBytes;
            // If the given path is missing, a sibling path is tried. The folder three segments
            // from the end has its last character replaced by "c". For "D:\in\orderA\001\cmd.xml"
            // the parts are [D:, in, orderA, 001, cmd.xml], so index 2 becomes "orderc" and the
            // file read is "D:\in\orderc\001\cmd.xml".
            if (System.IO.File.Exists(pathName))
            {
                ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLFile2Struct<ZENROTIX.Controller.Common.XMLACC.NHF_Plus_Piece_Info>(pathName, out nHF_Plus_Piece_Info);
            } else
            {
                string[] pathParts = pathName.Substring(0).Split(new char[] {
                    System.IO.Path.DirectorySeparatorChar
                });
                // This needs at least three path segments and a non-empty folder name at that
                // position. With fewer segments the index is negative, and with an empty name
                // Remove gets -1; either case throws out of the method.
                string parentFolderName = pathParts[pathParts.Length - 3];
                System.Text.StringBuilder altPathBuilder = new System.Text.StringBuilder();
                string replacedFolderName = parentFolderName.Remove(parentFolderName.Length - 1) + "c";
                pathParts[pathParts.Length - 3] = replacedFolderName;
                for (int i = 0; i < pathParts.Length; i++)
                {
                    altPathBuilder.Append(pathParts[i]);
                    // Segments are rejoined with a backslash and no trailing separator, so the
                    // rebuilt path has the same shape as the split one.
                    if (i < pathParts.Length - 1)
                    {
                        altPathBuilder.Append("\\");
                    }
                }
                ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLFile2Struct<ZENROTIX.Controller.Common.XMLACC.NHF_Plus_Piece_Info>(altPathBuilder.ToString(), out nHF_Plus_Piece_Info);
            }
            // The relative "..\tmp" is resolved by GetFullPath against the process's current
            // directory, not against pathName. The folder is therefore tmp\<Order_ID>\NHF_Plus
            // next to the working directory.
            string nhfPlusFolder = System.IO.Path.GetFullPath("..\\tmp\\" + nHF_Plus_Piece_Info.m_FOrder_ID + "\\NHF_Plus");
            // The copy name combines piece and frame numbers, e.g. piece 2, frame 5 gives
            // command_frame_2_5.xml. Because the copy at 43 overwrites, saving the same frame
            // again replaces the earlier copy.
            string commandFrameCopyPath = nhfPlusFolder + "\\command_frame_" + nHF_Plus_Piece_Info.m_FPiece_ID.ToString() + "_" + nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FFrame_No.ToString() + ".xml";
            System.IO.Directory.CreateDirectory(nhfPlusFolder);
            System.IO.File.Copy(pathName, commandFrameCopyPath, true);
            // The caller receives the tmp copy's location, not the original pathName.
            frameXmlData.commandFrameXmlPath = commandFrameCopyPath;
            // Only the first APSFilm mag entry is serialized for tbl_APSFilm_Mag_Info. When there
            // is none, the empty array still gets inserted on frame 1.
            if (nHF_Plus_Piece_Info.m_VAPSFilm_Mag_Info.Count > 0)
            {
                // On frame 1 only, the first mag file is moved into the piece's image folder
                // (<image>\<Order_ID>\<Piece_ID>). Its path in the struct is then rewritten, so
                // the serialized mag info at 66 points at the new copy.
                if (nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FFrame_No == 1u && nHF_Plus_Piece_Info.m_VAPSFilm_Mag_Info.Count > 0 && nHF_Plus_Piece_Info.m_VAPSFilm_Mag_Info[0].m_VMag_File_Path.Count > 0)
                {
                    string magFolder = ZENROTIX.Controller.Common.CCommonConfigXml.getImageFolderPath() + System.IO.Path.DirectorySeparatorChar + nHF_Plus_Piece_Info.m_FOrder_ID.ToString() + System.IO.Path.DirectorySeparatorChar + nHF_Plus_Piece_Info.m_FPiece_ID.ToString();
                    System.IO.Directory.CreateDirectory(magFolder);
                    string fileName = System.IO.Path.GetFileName(nHF_Plus_Piece_Info.m_VAPSFilm_Mag_Info[0].m_VMag_File_Path[0]);

                    // A missing source is only logged. The copy below still runs, and it throws if
                    // the source is absent or the target name already exists, since File.Copy is
                    // called without overwrite.
                    if (!System.IO.File.Exists(nHF_Plus_Piece_Info.m_VAPSFilm_Mag_Info[0].m_VMag_File_Path[0]))
                    ZENROTIX.Controller.Common.CCommonLog.dbLog.LogToMemory(
                        ZENROTIX.COMMON.LOG.CTalmevexLogCommon2.enumType.定番,
                        string.Format("■■■ [{0}]  saveCommandFrame() Mag_File Not Exist!!  Mag_File_Path = {1}", nHF_Plus_Piece_Info.m_FOrder_No_Disp, nHF_Plus_Piece_Info.m_VAPSFilm_Mag_Info[0].m_VMag_File_Path[0])
                    );

                    System.IO.File.Copy(nHF_Plus_Piece_Info.m_VAPSFilm_Mag_Info[0].m_VMag_File_Path[0], magFolder + System.IO.Path.DirectorySeparatorChar + fileName);
                    nHF_Plus_Piece_Info.m_VAPSFilm_Mag_Info[0].m_VMag_File_Path[0] = magFolder + System.IO.Path.DirectorySeparatorChar + fileName;
                    ZENROTIX.Controller.Common.CCommonLog.dbLog.LogToMemory(
                        ZENROTIX.COMMON.LOG.CTalmevexLogCommon2.enumType.操作,
                        string.Format("■■■ [{0}]  saveCommandFrame() Mag_File_Path = {1}", nHF_Plus_Piece_Info.m_FOrder_No_Disp, nHF_Plus_Piece_Info.m_VAPSFilm_Mag_Info[0].m_VMag_File_Path[0])
                    );
                }
                ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.APSFilm_Mag_Info>(nHF_Plus_Piece_Info.m_VAPSFilm_Mag_Info[0], out magInfoBytes);
            } else
            {
                magInfoBytes = new byte[0];
            }
            // The scanning block is serialized from the first entry, and an empty array is used
            // when there is none. The Film135_240 test reads frameXmlData.mediaType, not the
            // mediaType parameter.
            if (nHF_Plus_Piece_Info.m_VScanning_Info.Count > 0)
            {
                ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.Scanning_Info>(nHF_Plus_Piece_Info.m_VScanning_Info[0], out scanningInfoBytes);
                if (frameXmlData.mediaType == ZENROTIX.Controller.Common.eAcquireItemMedia.Film135_240)
                {
                    frameXmlData.Film134240 = this.getFilm135_240(nHF_Plus_Piece_Info.m_VScanning_Info[0]);
                }
            } else
            {
                scanningInfoBytes = new byte[0];
            }
            // Piece_Info is assembled field by field from the loaded struct. The list members are
            // assigned, not rebuilt, so piece_Info and nHF_Plus_Piece_Info share those list
            // objects.
            piece_Info.m_FPiece_ID = nHF_Plus_Piece_Info.m_FPiece_ID;
            piece_Info.m_FInput_Src_ID = nHF_Plus_Piece_Info.m_FInput_Src_ID;
            piece_Info.m_FFrame_Amount = nHF_Plus_Piece_Info.m_FFrame_Amount;
            piece_Info.m_FJudgeMode = nHF_Plus_Piece_Info.m_FJudgeMode;
            piece_Info.m_VInput_Media_Type = nHF_Plus_Piece_Info.m_VInput_Media_Type;
            piece_Info.m_VIndex_Info = nHF_Plus_Piece_Info.m_VIndex_Info;
            piece_Info.m_VDPOF_Info = nHF_Plus_Piece_Info.m_VDPOF_Info;
            piece_Info.m_VScanning_Info = nHF_Plus_Piece_Info.m_VScanning_Info;
            piece_Info.m_VEZLab_InOut_Info = nHF_Plus_Piece_Info.m_VEZLab_InOut_Info;
            piece_Info.m_VLong_Short_Type = nHF_Plus_Piece_Info.m_VLong_Short_Type;
            piece_Info.m_VIsEditImageLoad = nHF_Plus_Piece_Info.m_VIsEditImageLoad;
            // With EZQA installed, two values are read from the [HDR] section of the first DPOF
            // file using the Win32 INI reader. The buffer holds up to 260 characters.
            if (ZENROTIX.Controller.Common.RunningMode.CheckOptionInstalled_EZQA())
            {
                piece_Info.m_VDPOF_Info = nHF_Plus_Piece_Info.m_VDPOF_Info;
                if (piece_Info.m_VDPOF_Info.Count > 0 && System.IO.File.Exists(piece_Info.m_VDPOF_Info[0].m_FFile_Path))
                {
                    System.Text.StringBuilder profileValue = new System.Text.StringBuilder(260);
                    ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileString("HDR", "GEN GUID", "-1", profileValue, (uint)profileValue.Capacity, piece_Info.m_VDPOF_Info[0].m_FFile_Path);
                    // The fallback "-1" has length 2, so it fails this test and EZQA_orderGUID
                    // keeps the caller's value. Only a read of three or more characters replaces
                    // it.
                    if (profileValue.Length > 2)
                    {
                        EZQA_orderGUID = profileValue.ToString();
                    }
                    ZENROTIX.Controller.Common.CCommonLog.dbLog.LogToMemory(ZENROTIX.COMMON.LOG.CTalmevexLogCommon2.enumType.制御, string.Format("EZQA orderGUIDセット  : {0}", EZQA_orderGUID));
                    // The same StringBuilder is reused. GetPrivateProfileString overwrites its
                    // contents, and the empty default lets a missing "GEN BLP" key be detected by
                    // the zero-length check below.
                    ZENROTIX.WIN32API.CTalmevexWin32API.GetPrivateProfileString("HDR", "GEN BLP", "", profileValue, (uint)profileValue.Capacity, piece_Info.m_VDPOF_Info[0].m_FFile_Path);
                    if (profileValue.Length > 0)
                    {
                        EZQA_BlkPath = profileValue.ToString();
                        ZENROTIX.Controller.Common.CCommonLog.dbLog.LogToMemory(ZENROTIX.COMMON.LOG.CTalmevexLogCommon2.enumType.制御, string.Format("EZQA 一括アップロード情報セット  : {0}", EZQA_BlkPath));
                    } else
                    {
                        // A missing key clears the caller's EZQA_BlkPath rather than leaving any
                        // earlier value.
                        EZQA_BlkPath = "";
                        ZENROTIX.Controller.Common.CCommonLog.dbLog.LogToMemory(ZENROTIX.COMMON.LOG.CTalmevexLogCommon2.enumType.制御, "EZQA 一括アップロード情報セット  : GEN BLPキーが存在しない");
                    } 
                }
            }
            // IsEditImageLoad and CHSID come from first entries only and are left untouched when
            // the lists are empty.
            if (nHF_Plus_Piece_Info.m_VIsEditImageLoad.Count > 0)
            {
                frameXmlData.IsEditImageLoad = nHF_Plus_Piece_Info.m_VIsEditImageLoad[0];
            }
            if (nHF_Plus_Piece_Info.m_VInput_Media_Type.Count > 0)
            {
                frameXmlData.CHSID = nHF_Plus_Piece_Info.m_VInput_Media_Type[0].m_FInput_Media_CHSID;
            }
            // EZLab in/out flags and image format or quality come from the first EZLab entry. The
            // EZLab-in XML path is set only when that entry lists one.
            if (piece_Info.m_VEZLab_InOut_Info.Count > 0)
            {
                frameXmlData.IsEZLabIn = piece_Info.m_VEZLab_InOut_Info[0].m_FIsEZLabIn;
                frameXmlData.IsEZLabOut = piece_Info.m_VEZLab_InOut_Info[0].m_FIsEZLabOut;
                frameXmlData.ImageFormat = piece_Info.m_VEZLab_InOut_Info[0].m_FImageFormat;
                frameXmlData.ImageQuality = piece_Info.m_VEZLab_InOut_Info[0].m_FImageQuality;
                if (piece_Info.m_VEZLab_InOut_Info[0].m_VEZLabInXMLFilePath.Count > 0)
                {
                    frameXmlData.EZLabInXMLFilePath = piece_Info.m_VEZLab_InOut_Info[0].m_VEZLabInXMLFilePath[0];
                }
                // For an EZLab-in film on frame 1, data from the original order and piece is
                // carried over into this order via CopyEZController_OrdersData. This expects the
                // frame to carry at least one EZLabIn frame entry.
                if (frameXmlData.IsEZLabIn == 1u && mediaType == ZENROTIX.Controller.Common.eAcquireItemMedia.Film135_240 && nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FFrame_No == 1u)
                {
                    string fOriginal_Order_ID = nHF_Plus_Piece_Info.m_VFrame_Info[0].m_VEZLabIn_Frame_Info[0].m_FOriginal_Order_ID;
                    uint fOriginal_Piece_ID = nHF_Plus_Piece_Info.m_VFrame_Info[0].m_VEZLabIn_Frame_Info[0].m_FOriginal_Piece_ID;
                    string fOrder_ID = nHF_Plus_Piece_Info.m_FOrder_ID;
                    uint fPiece_ID = nHF_Plus_Piece_Info.m_FPiece_ID;
                    this.CopyEZController_OrdersData(fOriginal_Order_ID, nHF_Plus_Piece_Info.m_FOrder_No_Disp, fOriginal_Piece_ID, fOrder_ID, fPiece_ID);
                }
            }
            frameXmlData.Frame_Amount = piece_Info.m_FFrame_Amount;
            // Template data is saved once per piece, on its first frame.
            if (nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FFrame_No == 1u)
            {
                this.saveUpdateTemplateData(nHF_Plus_Piece_Info, piece_Info);
            }
            frameXmlData.Order_ID = nHF_Plus_Piece_Info.m_FOrder_ID;
            frameXmlData.Piece_ID = nHF_Plus_Piece_Info.m_FPiece_ID;
            frameXmlData.Frame_No = nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FFrame_No;
            frameXmlData.Order_No_Disp = nHF_Plus_Piece_Info.m_FOrder_No_Disp;
            frameXmlData.JudgeMode = (ZENROTIX.Controller.Common.eAcquireItemJudgeMode)nHF_Plus_Piece_Info.m_FJudgeMode;
            // A shoot-less reload with zero frames is downgraded to ShootLessReload_None, both
            // locally and for the caller. From here on, the ShootLessReload branches (176, 420)
            // take their other path, and the ICCS step at 462 is skipped.
            if (frameXmlData.Frame_Amount == 0u && mediaType == ZENROTIX.Controller.Common.eAcquireItemMedia.ShootLessReload)
            {
                mediaType = ZENROTIX.Controller.Common.eAcquireItemMedia.ShootLessReload_None;
                frameXmlData.mediaType = ZENROTIX.Controller.Common.eAcquireItemMedia.ShootLessReload_None;
            }
            // Piece_Info is serialized here, before the judge-mode override at 375. That later
            // change therefore reaches the database through UpdatePiece_Info, not through these
            // bytes.
            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.Piece_Info>(piece_Info, out pieceInfoBytes);
            // Piece-level rows are inserted once, on frame 1, including empty byte arrays when
            // scanning or mag info is absent. Only a failed mag insert with real data is logged;
            // the other two results are not checked.
            if (nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FFrame_No == 1u)
            {
                this.insertPieceTable("tbl_piece_info", frameXmlData.Order_ID, frameXmlData.Order_No_Disp, frameXmlData.Piece_ID, pieceInfoBytes);
                this.insertPieceTable("tbl_scanning_info", frameXmlData.Order_ID, frameXmlData.Order_No_Disp, frameXmlData.Piece_ID, scanningInfoBytes);
                manageDB.eTalmevexDbRes dbRes = this.insertPieceTable("tbl_APSFilm_Mag_Info", frameXmlData.Order_ID, frameXmlData.Order_No_Disp, frameXmlData.Piece_ID, magInfoBytes);
                if (dbRes != manageDB.eTalmevexDbRes.Ok && magInfoBytes.Length > 0)
                {
                    ZENROTIX.Controller.Common.CCommonLog.dbLog.LogToMemory(
                        ZENROTIX.COMMON.LOG.CTalmevexLogCommon2.enumType.定番, 
                        string.Format("■■■  saveCommandFrame()  Save APSFilmMagInfo ERROR  Order_ID = {0}, Order_No = {1}, Piece_ID = {2}, ReturnValue = {3}", frameXmlData.Order_ID, frameXmlData.Order_No_Disp, frameXmlData.Piece_ID, dbRes)
                    );
                }
            }
            // The per-piece layout is <image folder>\<Order_ID>\<Piece_ID> with Thumbnail,
            // FullScan and Original subfolders. For example, order "A1", piece 3 gives
            // <image>\A1\3\Thumbnail.
            string pieceFolder = ZENROTIX.Controller.Common.CCommonConfigXml.getImageFolderPath() + System.IO.Path.DirectorySeparatorChar + frameXmlData.Order_ID + System.IO.Path.DirectorySeparatorChar + frameXmlData.Piece_ID.ToString();
            string thumbnailFolder = pieceFolder + "\\Thumbnail";
            string fullScanFolder;
            // A shoot-less reload whose input source ID is not 138 keeps its FullScan folder under
            // the separate full-scan image root instead of the piece folder.
            if (mediaType == ZENROTIX.Controller.Common.eAcquireItemMedia.ShootLessReload && piece_Info.m_FInput_Src_ID != 138u)
            {
                fullScanFolder = ZENROTIX.Controller.Common.CCommonConfigXml.getFullScanImageFolderPath() + System.IO.Path.DirectorySeparatorChar + frameXmlData.Order_ID + System.IO.Path.DirectorySeparatorChar + frameXmlData.Piece_ID.ToString() + "\\FullScan";
            }
            else
            {
                fullScanFolder = pieceFolder + "\\FullScan";
            }
            string originalFolder = pieceFolder + "\\Original";
            // A failure to create folders is logged and the method continues. The later copies
            // then work against whatever folders exist.
            try
            {
                System.IO.Directory.CreateDirectory(thumbnailFolder);
                System.IO.Directory.CreateDirectory(fullScanFolder);
                System.IO.Directory.CreateDirectory(originalFolder);
            }
            catch (System.Exception ex)
            {
                ZENROTIX.Controller.Common.CCommonLog.dbLog.LogToMemory(ZENROTIX.COMMON.LOG.CTalmevexLogCommon2.enumType.定番, "saveCommandFrame() " + ex.Message + " : " + ex.GetType().ToString());
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.dbLog, ex.StackTrace);
            }
            string apfFullScanFolder = string.Empty;
            string apfThumbnailFolder = string.Empty;
            // APF systems get two extra folders under the full-scan root. These creations are
            // outside any try, so a failure here leaves the method.
            if (ZENROTIX.Controller.Common.CRegAcc.System == ZENROTIX.Controller.Common.SYSTEM_MODE.APF)
            {
                apfFullScanFolder = ZENROTIX.Controller.Common.CCommonConfigXml.getFullScanImageFolderPath() + System.IO.Path.DirectorySeparatorChar + frameXmlData.Order_ID + System.IO.Path.DirectorySeparatorChar + frameXmlData.Piece_ID.ToString() + "\\APF_FullScan";
                apfThumbnailFolder = ZENROTIX.Controller.Common.CCommonConfigXml.getFullScanImageFolderPath() + System.IO.Path.DirectorySeparatorChar + frameXmlData.Order_ID + System.IO.Path.DirectorySeparatorChar + frameXmlData.Piece_ID.ToString() + "\\APF_Thumbnail";
                System.IO.Directory.CreateDirectory(apfFullScanFolder);
                System.IO.Directory.CreateDirectory(apfThumbnailFolder);
            }
            // These start empty so that a frame without a thumbnail, full scan or none-image
            // passes empty strings to the copy and size steps below.
            string srcOriginalPath = string.Empty;
            string srcThumbnailPath = string.Empty;
            string srcFullScanPath = string.Empty;
            string dstOriginalPath = string.Empty;
            string dstThumbnailPath = string.Empty;
            string dstFullScanPath = string.Empty;
            string dstNoneImagePath = string.Empty;
            // If building any path throws, the paths not yet built stay empty, and the method
            // still goes on to copy and serialize.
            try
            {
                srcOriginalPath = nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path;
                // The original is renamed to the frame number plus the source extension. For
                // example, frame 7 with source "...\IMG_0001.jpg" becomes Original\7.jpg.
                dstOriginalPath = System.IO.Path.GetFullPath(originalFolder + System.IO.Path.DirectorySeparatorChar + frameXmlData.Frame_No.ToString() + System.IO.Path.GetExtension(srcOriginalPath));
                if (nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VThumbnail_Image_Path.Count > 0)
                {
                    srcThumbnailPath = nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VThumbnail_Image_Path[0];
                    dstThumbnailPath = System.IO.Path.GetFullPath(string.Concat(new object[] {
                        thumbnailFolder,
                        System.IO.Path.DirectorySeparatorChar,
                        System.IO.Path.GetFileName(srcThumbnailPath)
                    }));
                }
                if (nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path.Count > 0)
                {
                    srcFullScanPath = nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path[0];
                    // An EZLab-in film full scan gets an "EZLab_" prefix. Other full scans keep
                    // their file name.
                    if (frameXmlData.IsEZLabIn == 1u && mediaType == ZENROTIX.Controller.Common.eAcquireItemMedia.Film135_240)
                    {
                        dstFullScanPath = System.IO.Path.GetFullPath(fullScanFolder + "\\EZLab_" + System.IO.Path.GetFileName(srcFullScanPath));
                    } else
                    {
                        dstFullScanPath = System.IO.Path.GetFullPath(string.Concat(new object[] {
                            fullScanFolder,
                            System.IO.Path.DirectorySeparatorChar,
                            System.IO.Path.GetFileName(srcFullScanPath)
                        }));
                    }
                }
                if (nHF_Plus_Piece_Info.m_VFrame_Info[0].m_VWG_None_Image_Info.Count > 0)
                {
                    dstNoneImagePath = System.IO.Path.GetFullPath(string.Concat(new object[] {
                        originalFolder,
                        System.IO.Path.DirectorySeparatorChar,
                        System.IO.Path.GetFileName(nHF_Plus_Piece_Info.m_VFrame_Info[0].m_VWG_None_Image_Info[0].m_FWG_None_Image_Path)
                    }));
                }
            }
            catch (System.Exception ex2)
            {
                ZENROTIX.Controller.Common.CCommonLog.dbLog.LogToMemory(ZENROTIX.COMMON.LOG.CTalmevexLogCommon2.enumType.定番, ex2.Message);
                ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.dbLog, ex2.StackTrace);
            }
            // For a none-image frame the flag is set, and the first scan-adjust kind and digital
            // auto-correction values are forced to 0, with an entry appended when the list is
            // empty. This indexes m_VGui_Info[0], so a GUI entry must exist.
            if (nHF_Plus_Piece_Info.m_VFrame_Info[0].m_VWG_None_Image_Info.Count > 0)
            {
                frameXmlData.IsNoneImage = true;
                if (nHF_Plus_Piece_Info.m_VFrame_Info[0].m_VGui_Info[0].m_VScnAdjKind.Count > 0)
                {
                    nHF_Plus_Piece_Info.m_VFrame_Info[0].m_VGui_Info[0].m_VScnAdjKind[0] = 0u;
                } else
                {
                    nHF_Plus_Piece_Info.m_VFrame_Info[0].m_VGui_Info[0].m_VScnAdjKind.Add(0u);
                }
                if (nHF_Plus_Piece_Info.m_VFrame_Info[0].m_VDigitalAutoCorrection.Count > 0)
                {
                    nHF_Plus_Piece_Info.m_VFrame_Info[0].m_VDigitalAutoCorrection[0] = 0u;
                } else
                {
                    nHF_Plus_Piece_Info.m_VFrame_Info[0].m_VDigitalAutoCorrection.Add(0u);
                }
            }
            // The frame's print size list is replaced by the first ImgCph value from the frame's
            // DPOF info. uint.Parse throws on a non-numeric value, and nothing here catches it.
            if (nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFrame_DPOF_Info.Count > 0 && nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VImgCph.Count > 0)
            {
                nHF_Plus_Piece_Info.m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize.Clear();
                nHF_Plus_Piece_Info.m_VFrame_Info[0].m_VGui_Info[0].m_Vprintsize.Add(uint.Parse(nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFrame_DPOF_Info[0].m_VImgCph[0]));
            }
            string srcApfFullScanPath = string.Empty;
            string srcApfThumbnailPath = string.Empty;
            string dstApfFullScanPath = string.Empty;
            string dstApfThumbnailPath = string.Empty;
            // APF destinations keep the source file name when one is listed. Otherwise they fall
            // back to the frame number, e.g. frame 4 gives APF_FullScan\4.bmp.
            if (ZENROTIX.Controller.Common.CRegAcc.System == ZENROTIX.Controller.Common.SYSTEM_MODE.APF)
            {
                if (nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VAPF_FullScan_Image_Path.Count > 0)
                {
                    srcApfFullScanPath = nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VAPF_FullScan_Image_Path[0];
                    dstApfFullScanPath = System.IO.Path.GetFullPath(string.Concat(new object[] {
                        apfFullScanFolder,
                        System.IO.Path.DirectorySeparatorChar,
                        System.IO.Path.GetFileName(srcApfFullScanPath)
                    }));
                } else
                {
                    dstApfFullScanPath = System.IO.Path.GetFullPath(string.Concat(new object[] {
                        apfFullScanFolder,
                        System.IO.Path.DirectorySeparatorChar,
                        nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FFrame_No.ToString(),
                        ".bmp"
                    }));
                }
                if (nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VAPF_Thumbnail_Image_Path.Count > 0)
                {
                    srcApfThumbnailPath = nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VAPF_Thumbnail_Image_Path[0];
                    dstApfThumbnailPath = System.IO.Path.GetFullPath(string.Concat(new object[] {
                        apfThumbnailFolder,
                        System.IO.Path.DirectorySeparatorChar,
                        System.IO.Path.GetFileName(srcApfThumbnailPath)
                    }));
                } else
                {
                    dstApfThumbnailPath = System.IO.Path.GetFullPath(string.Concat(new object[] {
                        apfThumbnailFolder,
                        System.IO.Path.DirectorySeparatorChar,
                        nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FFrame_No.ToString(),
                        ".bmp"
                    }));
                }
            }
            // The "new" paths name where the files currently sit: frameXmlData.newFolderPath plus
            // each source file name. They are the sources for commandFrameImageCopy and the size
            // checks, while the dst paths are the targets.
            string newOriginalPath = frameXmlData.newFolderPath + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(srcOriginalPath);
            string newThumbnailPath = frameXmlData.newFolderPath + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(srcThumbnailPath);
            string newFullScanPath = frameXmlData.newFolderPath + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(srcFullScanPath);
            string newNoneImagePath = string.Empty;
            if (nHF_Plus_Piece_Info.m_VFrame_Info[0].m_VWG_None_Image_Info.Count > 0)
            {
                newNoneImagePath = frameXmlData.newFolderPath + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(nHF_Plus_Piece_Info.m_VFrame_Info[0].m_VWG_None_Image_Info[0].m_FWG_None_Image_Path);
                // The none-image path in the struct is switched to its Original-folder destination
                // now, so the frame row serialized at 460 records the new location.
                nHF_Plus_Piece_Info.m_VFrame_Info[0].m_VWG_None_Image_Info[0].m_FWG_None_Image_Path = dstNoneImagePath;
            }
            uint sectorsPerCluster = 0u;
            uint bytesPerSector = 0u;
            string driveName;
            // The drive used for cluster geometry is the first backslash segment of the configured
            // keeping drive. For example, "E:\Keep" gives "E:". Without that setting, it is taken
            // from newOriginalPath.
            if (ZENROTIX.Controller.Common.CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive.Count > 0)
            {
                string keepingDrive = ZENROTIX.Controller.Common.CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FOrder_Control.m_VImg_Keeping_Drive[0];
                char[] separator = new char[] {
                    '\\'
                };
                driveName = keepingDrive.Split(separator)[0];
            } else
            {
                string originalSourcePath = newOriginalPath;
                char[] separator = new char[] {
                    '\\'
                };
                driveName = originalSourcePath.Split(separator)[0];
                ZENROTIX.Controller.Common.CCommonLog.dbLog.LogToMemory(ZENROTIX.COMMON.LOG.CTalmevexLogCommon2.enumType.制御, "saveCommandFrame() m_VImg_Keeping_Drive.Count == 0");
            }
            // The cluster numbers feed every GetDiskSize call below. FileSize is only ever added
            // to, so it grows on top of whatever the caller put in frameXmlData.
            ZENROTIX.Controller.Common.CDiskManagement.GetClusterInfo(driveName, ref sectorsPerCluster, ref bytesPerSector);
            // Outside APF, sizes are taken from the files' current location before the copy.
            // Film135_240 counts only the thumbnail; other media count original and thumbnail.
            // Files that are not there add nothing.
            if (ZENROTIX.Controller.Common.CRegAcc.System != ZENROTIX.Controller.Common.SYSTEM_MODE.APF)
            {
                if (mediaType != ZENROTIX.Controller.Common.eAcquireItemMedia.Film135_240)
                {
                    if (System.IO.File.Exists(newOriginalPath))
                    {
                        frameXmlData.FileSize += ZENROTIX.Controller.Common.CDiskManagement.GetDiskSize(new System.IO.FileInfo(newOriginalPath).Length, sectorsPerCluster, bytesPerSector);
                    }
                    if (System.IO.File.Exists(newThumbnailPath))
                    {
                        frameXmlData.FileSize += ZENROTIX.Controller.Common.CDiskManagement.GetDiskSize(new System.IO.FileInfo(newThumbnailPath).Length, sectorsPerCluster, bytesPerSector);
                    }
                } else if (System.IO.File.Exists(newThumbnailPath))
                {
                    frameXmlData.FileSize += ZENROTIX.Controller.Common.CDiskManagement.GetDiskSize(new System.IO.FileInfo(newThumbnailPath).Length, sectorsPerCluster, bytesPerSector);
                }
            }
            // For piece 1, frame 1 of an order that has an ISOImage folder, that folder's size is
            // added. If the judge mode is not 1, it is forced to virtual judge, and the already
            // inserted piece row is updated to match.
            if (1u == nHF_Plus_Piece_Info.m_FPiece_ID && 1u == nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FFrame_No)
            {
                string isoImageFolder = ZENROTIX.Controller.Common.CCommonConfigXml.getImageFolderPath() + System.IO.Path.DirectorySeparatorChar + frameXmlData.Order_ID + "\\ISOImage";
                if (System.IO.Directory.Exists(isoImageFolder))
                {
                    ZENROTIX.Controller.Common.CCommonLog.dbLog.LogToMemory(ZENROTIX.COMMON.LOG.CTalmevexLogCommon2.enumType.操作, "[AVINCI DVD] ISO Image Path : " + isoImageFolder);
                    long directoryFileSize = ZENROTIX.Controller.Common.CDiskManagement.GetDirectoryFileSize(isoImageFolder, sectorsPerCluster, bytesPerSector);
                    frameXmlData.FileSize += directoryFileSize;
                    if (1u != nHF_Plus_Piece_Info.m_FJudgeMode)
                    {
                        frameXmlData.JudgeMode = ZENROTIX.Controller.Common.eAcquireItemJudgeMode.VIRTUALJUDGE;
                        piece_Info.m_FJudgeMode = 1u;
                        if (nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FFrame_No == 1u)
                        {
                            this.UpdatePiece_Info(frameXmlData.Order_ID, frameXmlData.Order_No_Disp, frameXmlData.Piece_ID, piece_Info);
                        }
                    }
                }
            }
            // This is the step that places the images at their dst paths. The struct changes below
            // assume it has done so.
            commandFrameImageCopy(mediaType, frameXmlData, dstOriginalPath, dstThumbnailPath, dstFullScanPath, dstNoneImagePath, newOriginalPath, newThumbnailPath, newFullScanPath, newNoneImagePath);
            // In APF mode the APF files are moved from newFolderPath, and the destination original
            // plus a thumbnail are added to FileSize. The APF thumbnail is measured before its
            // move, because its source path no longer exists afterwards. Any exception here is
            // logged and the method continues.
            if (ZENROTIX.Controller.Common.CRegAcc.System == ZENROTIX.Controller.Common.SYSTEM_MODE.APF)
            {
                try
                {
                    if (nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VAPF_FullScan_Image_Path.Count > 0)
                    {
                        string apfFullScanSource = frameXmlData.newFolderPath + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(srcApfFullScanPath);
                        System.IO.File.Move(apfFullScanSource, dstApfFullScanPath);
                    }
                    if (System.IO.File.Exists(dstOriginalPath))
                    {
                        frameXmlData.FileSize += ZENROTIX.Controller.Common.CDiskManagement.GetDiskSize(new System.IO.FileInfo(dstOriginalPath).Length, sectorsPerCluster, bytesPerSector);
                    }
                    if (nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VAPF_Thumbnail_Image_Path.Count > 0)
                    {
                        string apfThumbnailSource = frameXmlData.newFolderPath + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(srcApfThumbnailPath);
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(apfThumbnailSource);
                        frameXmlData.FileSize += ZENROTIX.Controller.Common.CDiskManagement.GetDiskSize(fileInfo.Length, sectorsPerCluster, bytesPerSector);
                        System.IO.File.Move(apfThumbnailSource, dstApfThumbnailPath);
                    } else
                    {
                        // Without an APF thumbnail source, the regular thumbnail destination is
                        // measured instead. An empty dstThumbnailPath makes FileInfo throw, which
                        // lands in the catch below.
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(dstThumbnailPath);
                        frameXmlData.FileSize += ZENROTIX.Controller.Common.CDiskManagement.GetDiskSize(fileInfo.Length, sectorsPerCluster, bytesPerSector);
                    }
                }
                catch (System.Exception ex3)
                {
                    ZENROTIX.Controller.Common.CCommonLog.dbLog.LogToMemory(ZENROTIX.COMMON.LOG.CTalmevexLogCommon2.enumType.定番, "[HD_Management]  saveCommandFrame() Exception");
                    ZENROTIX.Controller.Common.CCommonLog.dbLog.LogToMemory(ZENROTIX.COMMON.LOG.CTalmevexLogCommon2.enumType.定番, "[HD_Management]  MESSAGE : " + ex3.Message + ",  TYPE : " + ex3.GetType().ToString());
                    ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.dbLog, ex3.StackTrace);
                }
            }
            // The thumbnail list is always reduced to the single destination path, which may be
            // empty when the frame had no thumbnail.
            nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VThumbnail_Image_Path.Clear();
            nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VThumbnail_Image_Path.Add(dstThumbnailPath);
            // Full-scan and file paths are rewritten only when the frame is not an edit-image
            // load. A shoot-less reload keeps the original image as its file path, while every
            // other medium points its file path at the full-scan copy.
            if (frameXmlData.IsEditImageLoad == 0u)
            {
                if (mediaType == ZENROTIX.Controller.Common.eAcquireItemMedia.ShootLessReload)
                {
                    nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path.Clear();
                    nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path.Add(dstFullScanPath);
                    nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path = dstOriginalPath;
                } else
                {
                    nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path.Clear();
                    nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path.Add(dstFullScanPath);
                    nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_FFile_Path = dstFullScanPath;
                }
            }
            // The APF lists are replaced by the planned destinations, including the frame-number
            // .bmp fallbacks.
            if (ZENROTIX.Controller.Common.CRegAcc.System == ZENROTIX.Controller.Common.SYSTEM_MODE.APF)
            {
                nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VAPF_FullScan_Image_Path.Clear();
                nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VAPF_FullScan_Image_Path.Add(dstApfFullScanPath);
                nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VAPF_Thumbnail_Image_Path.Clear();
                nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VAPF_Thumbnail_Image_Path.Add(dstApfThumbnailPath);
            }
            // The frame's PDF is copied once per order into <image>\<Order_ID>\PDF. Later frames
            // find it already there and only have their path rewritten to the shared copy.
            if (nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VPDF_Info.Count > 0)
            {
                string fileName = System.IO.Path.GetFileName(nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VPDF_Info[0].m_FFilePath);
                string pdfDestPath = string.Concat(new object[] {
                    ZENROTIX.Controller.Common.CCommonConfigXml.getImageFolderPath(),
                    System.IO.Path.DirectorySeparatorChar,
                    frameXmlData.Order_ID,
                    System.IO.Path.DirectorySeparatorChar,
                    "PDF",
                    System.IO.Path.DirectorySeparatorChar,
                    fileName
                });
                string pdfFolder = ZENROTIX.Controller.Common.CCommonConfigXml.getImageFolderPath() + System.IO.Path.DirectorySeparatorChar + frameXmlData.Order_ID + System.IO.Path.DirectorySeparatorChar + "PDF";
                System.IO.Directory.CreateDirectory(pdfFolder);
                if (!System.IO.File.Exists(pdfDestPath))
                {
                    System.IO.File.Copy(frameXmlData.newFolderPath + "\\" + System.IO.Path.GetFileName(nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VPDF_Info[0].m_FFilePath), pdfDestPath);
                }
                nHF_Plus_Piece_Info.m_VFrame_Info[0].m_FOriginal_Image_Source.m_VPDF_Info[0].m_FFilePath = pdfDestPath;
            }
            // This runs before serialization so that its renames end up in the stored frame row.
            this.SwapSpecialAdjFileName(nHF_Plus_Piece_Info.m_VFrame_Info[0], frameXmlData.Order_ID);
            // The frame row is serialized only now, after every path rewrite above, so the
            // database sees the final locations.
            ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.Frame_Info>(nHF_Plus_Piece_Info.m_VFrame_Info[0], out frameInfoBytes);
            this.insertFrameTable("tbl_frame_info", frameXmlData.Order_ID, frameXmlData.Order_No_Disp, frameXmlData.Piece_ID, frameXmlData.Frame_No, frameInfoBytes);
            // ICCS data is skipped for ShootLessReload_None and for EZLab-in film frames. Every
            // other combination writes it.
            if (mediaType != ZENROTIX.Controller.Common.eAcquireItemMedia.ShootLessReload_None && (frameXmlData.IsEZLabIn != 1u || mediaType != ZENROTIX.Controller.Common.eAcquireItemMedia.Film135_240))
            {
                try
                {
                    // The Trz file path is Thumbnail\<Frame_No>.Trz inside the piece folder.
                    string trzPath = System.IO.Path.GetFullPath(thumbnailFolder + System.IO.Path.DirectorySeparatorChar + frameXmlData.Frame_No.ToString() + ".Trz");
                    string trzListPath;
                    uint trzCount;
                    // Film keeps one list per piece (TrzCorFile.txt) sized to the piece's frame
                    // count. Other media keep one list per frame, e.g. frame 3 gives
                    // TrzCorFile_3.txt with count 1.
                    if (mediaType == ZENROTIX.Controller.Common.eAcquireItemMedia.Film135_240)
                    {
                        trzListPath = System.IO.Path.GetFullPath(pieceFolder + "\\TrzCorFile.txt");
                        trzCount = frameXmlData.Frame_Amount;
                    } else
                    {
                        trzListPath = System.IO.Path.GetFullPath(pieceFolder + "\\TrzCorFile_" + frameXmlData.Frame_No.ToString() + ".txt");
                        trzCount = 1u;
                    }
                    ZENROTIX.Controller.Common.XMLACC.ICCS iccs;
                    this.createICCS(out iccs, trzListPath, trzPath, trzCount, nHF_Plus_Piece_Info, frameXmlData, dstOriginalPath, dstThumbnailPath, dstFullScanPath, pPrintCHData, pConfigData);
                    byte[] iccsBytes;
                    ZENROTIX.Controller.Common.XMLACC.XmlAccess.XMLStruct2Mem<ZENROTIX.Controller.Common.XMLACC.ICCS>(iccs, out iccsBytes);
                    this.insertFrameTable("tbl_ics", frameXmlData.Order_ID, frameXmlData.Order_No_Disp, frameXmlData.Piece_ID, frameXmlData.Frame_No, iccsBytes);
                    iccsBytes = null;
                    // The list is appended as UTF-16 little-endian with no byte-order mark. It is
                    // written after the ICCS insert, so a throw from createICCS or the insert
                    // leaves no line for this frame.
                    System.Text.UnicodeEncoding encoding = new System.Text.UnicodeEncoding(false, false);
                    System.IO.File.AppendAllText(trzListPath, trzPath + System.Environment.NewLine, encoding);
                }
                catch (System.Exception ex4)
                {
                    ZENROTIX.Controller.Common.CCommonLog.dbLog.LogToMemory(ZENROTIX.COMMON.LOG.CTalmevexLogCommon2.enumType.定番, ex4.Message);
                    ZENROTIX.Controller.Common.CCommonLog.putLogStackTrace(ZENROTIX.Controller.Common.CCommonLog.dbLog, ex4.StackTrace);
                }
            }
            // The serialized buffers are dropped at the end of the call; nothing keeps them past
            // the inserts.
            pieceInfoBytes = null;
            scanningInfoBytes = null;
            magInfoBytes = null;
        }
    }
}
