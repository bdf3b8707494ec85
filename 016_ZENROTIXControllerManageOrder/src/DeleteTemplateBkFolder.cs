/*
 * Runs a one-time cleanup of backup template folders. For each frame or album order from the order
 * database with no copied-template directory yet, it searches the order's frame setting INI for a
 * path whose parent folder name contains "_BK". It records the order ID in that folder's
 * RelatedOrders.xml and stores the folder on the order's acquire-image entry. Then every "*_BK*"
 * folder directly under the common-data Template folder that still lacks RelatedOrders.xml is
 * deleted with its contents. Registration must come first so folders still used by an order are
 * marked and kept; a saved flag then makes later calls only log.
 */
using System.Collections.Generic;
using System.IO;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using System;
using ZENROTIX.WIN32API;
using System.Windows.Forms;
using ZENROTIX.COMMON.LOG;
using System.Text;
using ZENROTIX.DB.manageOrder;

namespace ZENROTIX.Controller.ManageOrder
{
    class DeleteTemplateBkFolder
    {
        /// <summary>
        /// Buffer capacity, in characters, for each INI value read; a longer value is cut to fit.
        /// </summary>
        private const int MAX_PATH = 260;
        private const string TEMPLATE_KEY = "Template";
        /// <summary>
        /// Matched by Directory.GetDirectories against folder names directly under Template, not
        /// recursively.
        /// </summary>
        private const string BK_WILD_CARD = "*_BK*";
        /// <summary>
        /// Null when built with the parameterless constructor, in which case LogOutput writes
        /// nothing.
        /// </summary>
        private CTalmevexLogCommon2 m_OrderLog = null;

        public DeleteTemplateBkFolder() { this.m_OrderLog = null; }

        public DeleteTemplateBkFolder(CTalmevexLogCommon2 pOrderLog)
        { 
            this.m_OrderLog = pOrderLog; 
        }

        private void LogOutput(string pMessage)
        {
            if (this.m_OrderLog != null)
            {
                this.m_OrderLog.LogToMemory(2, "[DeleteTemplateBkFolder]" + pMessage, 1);
            }
        }

        public bool proc(tWholeData pWholeData)
        {
            // The flag is saved by UpdateTalmevexCtrlXml, so after one full run, later calls only log
            // and return true.
            if (CCommonEzTalmevexCtrl.DeleteTemplateBKFolderFlg == false)
            {
                LogOutput("処理開始");
                DeleteTmplateBKFolderInfo deleteTmplateBKFolderInto;
                // Reads the frame and album order list through manageOrderData; each item supplies
                // an order ID and its frame setting file path.
                GetFrameAndAlbumOrderList(out deleteTmplateBKFolderInto);

                foreach (DeleteTmplateBKFolderInfo_Item itemInfo in deleteTmplateBKFolderInto.itemList) 
                {
                    // Orders that already have a copied-template directory, or that have no entry
                    // in ResultAcqImage at all, are skipped.
                    if (!IsCopiedTemplateDir(pWholeData.ResultAcqImage, itemInfo.Order_ID))
                    {
                        string iniBkFolderPath;
                        // Only orders whose INI names a path inside a _BK folder are registered;
                        // all others are left unchanged.
                        if (isExistsFrameParamIniBkPath(itemInfo.FrameSettingFilePath, out iniBkFolderPath))
                        {
                            addRelatedOrdersXmlAndStrCopiedTemplateDir(
                                                                        iniBkFolderPath, 
                                                                        pWholeData.ResultAcqImage,
                                                                        itemInfo.Order_ID
                                                                        );                        
                        }
                    }
                }

                // Runs after registration, so any _BK folder referenced by an order already has
                // its RelatedOrders.xml and survives.
                deleteUnnecessaryTemplateBkFolder();
                // The flag is set and saved last, so if an exception leaves proc before this
                // point, the next call repeats the whole run.
                UpdateTalmevexCtrlXml();
                LogOutput("処理終了");
                // Both branches return true, so the result cannot tell a full run from a skipped
                // one.
                return true;
            }
            else
            {
                LogOutput("既に処理を行っている");
                return true;
            }
        }


        private void GetFrameAndAlbumOrderList(out DeleteTmplateBKFolderInfo DeleteTmplateBKFolderInfot)
        {
            // A fresh database accessor is opened for this one read and closed right after.
            manageOrderData instance = new manageOrderData();
            instance.GetFrameAndAlbumOrderList(out DeleteTmplateBKFolderInfot);
            instance.closeDB();
        }

        private bool IsCopiedTemplateDir(List<tWholeData_ACQUIRE_IMAGE_ITEM> pResultAcqImage, string pOrder_ID)
        { 
            // Starts true, so an order ID absent from the list reads as already copied.
            bool flag = true;
            foreach (tWholeData_ACQUIRE_IMAGE_ITEM var in pResultAcqImage)
            {
                // Only the first entry with a matching ID is checked; false results only when its
                // m_strCopiedTemplateDir is null or empty.
                if (var.Order_ID == pOrder_ID)
                {
                    if (!string.IsNullOrEmpty(var.m_strCopiedTemplateDir))
                    {
                        break;
                    }
                    else
                    {
                        flag = false;
                        break;
                    }
                }
            }

            return flag;
        }

        private bool isExistsFrameParamIniBkPath(string pIniPath, out string pBkFolderPath)
        {
            WholeStateMachine.CTemplateChecker checker
                = new WholeStateMachine.CTemplateChecker();

            // The MASTER section is checked first with the master key list; other sections follow
            // with the data key list, and the first hit wins.
            if (isExistsBkPath(
                                "MASTER", 
                                checker.strFrameMasterKeys, 
                                pIniPath, 
                                out pBkFolderPath) == true) 
            { 
                return true; 
            }

            string[] sectionNameArray = checker.GetSectionNames(pIniPath);
            foreach (string sectionName in sectionNameArray) 
            {
                // The comparison ignores case, so a section named "master" is skipped here as
                // well.
                if (string.Compare(sectionName, "MASTER", true) != 0)
                {
                    if (isExistsBkPath(
                                        sectionName, 
                                        checker.strFrameDataKeys, 
                                        pIniPath, 
                                        out pBkFolderPath) == true) 
                    { 
                        return true; 
                    }
                }
            }

            pBkFolderPath = string.Empty;
            return false;
        }

        private bool isExistsBkPath(string pSectionName, string[] pFrameKeyList, string pIniPath, out string pBkFolderPath)
        {
            foreach (string strFrameKey in pFrameKeyList) 
            {
                StringBuilder sb = new StringBuilder(MAX_PATH);
                // A positive return is the number of characters copied; a missing key yields 0 and
                // is skipped.
                if (0 < CTalmevexWin32API.GetPrivateProfileString(
                                                            pSectionName, 
                                                            strFrameKey, 
                                                            "", 
                                                            sb, 
                                                            (uint)sb.Capacity, 
                                                            pIniPath)) 
                {
                    // Upper-cased only for matching, so "_bk" also counts, while the returned
                    // folder keeps its original case. Example: X\Template\T_bk2\a.png splits into
                    // [X, TEMPLATE, T_BK2, A.PNG]; T_BK2 contains _BK, so X\Template\T_bk2 is
                    // returned.
                    string[] splitArray = sb.ToString().ToUpper().Split(Path.DirectorySeparatorChar);
                    // At least two parts are required, so a bare file name with no folder cannot
                    // match.
                    if (1 < splitArray.Length && splitArray[splitArray.Length - 2].Contains("_BK"))
                    {
                        pBkFolderPath = Path.GetDirectoryName(sb.ToString());
                        return true;
                    }
                }
            }

            pBkFolderPath = string.Empty;
            return false;
        }

        private void addRelatedOrdersXmlAndStrCopiedTemplateDir
                                                            (
                                                                string pBkFolderPath,
                                                                List<tWholeData_ACQUIRE_IMAGE_ITEM> pResultAcqImage,
                                                                string pOrder_ID
                                                            )
        {
            // RelatedOrders.xml is the marker deleteUnnecessaryTemplateBkFolder looks for before
            // deleting a _BK folder.
            string strRelatedOrdersPath = Path.Combine(pBkFolderPath, "RelatedOrders.xml");
            WholeStateMachine.CTemplateChecker.CRelatedOrders relatedOrders;
            if (File.Exists(strRelatedOrdersPath))
            {
                XmlAccess.XMLFile2Struct<WholeStateMachine.CTemplateChecker.CRelatedOrders>(strRelatedOrdersPath, out relatedOrders);
                bool flag = false;
                // The ID is appended and the file rewritten only when it is not already listed, so
                // repeated registration adds no duplicates.
                foreach (string str in relatedOrders.OrderIDs)
                {
                    if (str == pOrder_ID)
                    {
                        flag = true;
                        break;
                    }
                }

                if (flag == false)
                {
                    LogOutput(string.Format("{0} に {1} を追加した", strRelatedOrdersPath, pOrder_ID));
                    relatedOrders.OrderIDs.Add(pOrder_ID);
                    XmlAccess.XMLStruct2File<WholeStateMachine.CTemplateChecker.CRelatedOrders>(relatedOrders, strRelatedOrdersPath);
                }
            }
            else 
            {
                // With no marker yet, a new list holding just this order is written, creating the
                // file.
                relatedOrders = new WholeStateMachine.CTemplateChecker.CRelatedOrders();
                LogOutput(string.Format("{0} に {1} を追加した", strRelatedOrdersPath, pOrder_ID));
                relatedOrders.OrderIDs.Add(pOrder_ID);
                XmlAccess.XMLStruct2File<WholeStateMachine.CTemplateChecker.CRelatedOrders>(relatedOrders, strRelatedOrdersPath);
            }

            // Only the first matching acquire-image entry receives the folder, which afterwards
            // makes IsCopiedTemplateDir return true for this order.
            foreach (tWholeData_ACQUIRE_IMAGE_ITEM var in pResultAcqImage) 
            {
                if (var.Order_ID == pOrder_ID) 
                {
                    LogOutput(string.Format("{0} に {1} をセットした", pOrder_ID, pBkFolderPath));
                    var.m_strCopiedTemplateDir = pBkFolderPath;
                    break;
                }
            }
        }

        private void deleteUnnecessaryTemplateBkFolder()
        {
            // Lists only the immediate subfolders of Template under the common data path;
            // GetDirectories throws if that folder does not exist.
            string[] directoryArrayStr = Directory.GetDirectories(
                                                                Path.Combine(CRegAcc.GetCommonDataPath(), TEMPLATE_KEY), 
                                                                BK_WILD_CARD
                                                                );
            foreach (string str in directoryArrayStr) 
            {
                if (!File.Exists(
                                Path.Combine(str, "RelatedOrders.xml")
                                ))
                {
                    LogOutput(string.Format("deleteUnnecessaryTemplateBkFolder : {0} を削除した", str));
                    // Deletes the folder recursively, including all its files and subfolders.
                    Directory.Delete(str, true);
                }
            }
        }

        private void UpdateTalmevexCtrlXml()
        {
            // proc checks this flag first, so once it is written the procedure does not run again.
            CCommonEzTalmevexCtrl.DeleteTemplateBKFolderFlg = true;
            CCommonEzTalmevexCtrl.writeEzTalmevexCtrl();
        }
    }
}
