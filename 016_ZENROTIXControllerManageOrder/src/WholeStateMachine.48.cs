using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.WIN32API;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class WholeStateMachine
    {
        /// <summary>
        /// テンプレート管理（B320）：設定モジュールがテンプレートを変更する前に、処理中オーダーが
        /// 参照する枠テンプレートを "_BK" フォルダへ退避し、オーダーの枠設定ファイルを退避先へ向ける。
        /// 退避先には参照オーダーを RelatedOrders.xml に記録し、最後のオーダーが消えたら削除する。
        /// </summary>
        public class CTemplateChecker
        {
            /// <summary>B320 の応答（3B20）</summary>
            private const uint IPC_ID_3B20 = 0x3B20;

            private const int MAX_PATH = 260;
            private const string RELATED_ORDERS = "RelatedOrders.xml";
            private const string BK_MARK = "_BK";

            /// <summary>応答送信</summary>
            public delegate bool SendMessageDelegate(string ipcName, uint messageID, byte[] data);

            /// <summary>MASTER セクションのテンプレート画像キー</summary>
            public string[] strFrameMasterKeys = new string[]
            {
                "SELECT_BTN_IMG_A", "SELECT_BTN_IMG_C", "SELECT_BTN_IMG_P", "SELECT_BTN_IMG_H",
                "SELECT_FRAME_A", "SELECT_FRAME_C", "SELECT_FRAME_P", "SELECT_FRAME_H",
            };

            /// <summary>FRAME_DATA セクションのテンプレート画像キー</summary>
            public string[] strFrameDataKeys = new string[]
            {
                "B32__FILE_NAME", "ICON_FILE_NAME", "STR__FILE_NAME",
            };

            /// <summary>退避フォルダを参照するオーダー</summary>
            public class CRelatedOrders
            {
                public List<string> OrderIDs = new List<string>();
            }

            /// <summary>
            /// INI ファイルのセクション名一覧
            /// </summary>
            public string[] GetSectionNames(string iniPath)
            {
                List<string> sections = new List<string>();
                if (File.Exists(iniPath))
                {
                    foreach (string line in File.ReadAllLines(iniPath, Encoding.Default))
                    {
                        string s = line.Trim();
                        if (s.StartsWith("[") && s.EndsWith("]") && s.Length > 2)
                        {
                            sections.Add(s.Substring(1, s.Length - 2));
                        }
                    }
                }
                return sections.ToArray();
            }

            /// <summary>
            /// B320：処理中オーダーのテンプレートを退避して 3B20 で応答する
            /// </summary>
            public void CheckTemplate(TEventIPC inEvent, ref tWholeData wholeData, manageOrderData manageOrderData,
                                      SendMessageDelegate send, CTalmevexLogCommon2 log)
            {
                byte[] data = new byte[inEvent.IpcData.dataLen];
                Buffer.BlockCopy(inEvent.IpcData.data, 0, data, 0, (int)inEvent.IpcData.dataLen);
                IPC_B320 request;
                XmlAccess.XMLMem2Struct(data, out request);

                DeleteTmplateBKFolderInfo frameOrders;
                manageOrderData.GetFrameAndAlbumOrderList(out frameOrders);

                foreach (tWholeData_ACQUIRE_IMAGE_ITEM item in wholeData.acqImage)
                {
                    if (!string.IsNullOrEmpty(item.m_strCopiedTemplateDir))
                    {
                        continue;
                    }
                    foreach (DeleteTmplateBKFolderInfo_Item frameOrder in frameOrders.itemList)
                    {
                        if (frameOrder.Order_ID == item.Order_ID && File.Exists(frameOrder.FrameSettingFilePath))
                        {
                            string bkFolder = BackupTemplate(frameOrder.FrameSettingFilePath, item.Order_ID, log);
                            if (bkFolder.Length > 0)
                            {
                                item.m_strCopiedTemplateDir = bkFolder;
                            }
                            break;
                        }
                    }
                }

                request.m_FIPC_Header.m_FMessageID = "0x3B20";
                byte[] reply;
                XmlAccess.XMLStruct2Mem(request, out reply);
                send(CRegAcc.getIpcName(eRegAcc_MODULE.MAIN_SETUP), IPC_ID_3B20, reply);
            }

            /// <summary>
            /// オーダーの枠設定ファイルが参照するテンプレートフォルダを退避し、参照を書き換える
            /// </summary>
            /// <returns>退避フォルダ（退避しなかったときは空）</returns>
            private string BackupTemplate(string iniPath, string orderID, CTalmevexLogCommon2 log)
            {
                string bkFolder = string.Empty;
                Dictionary<string, string> copied = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

                foreach (string section in GetSectionNames(iniPath))
                {
                    string[] keys = (string.Compare(section, "MASTER", true) == 0) ? strFrameMasterKeys : strFrameDataKeys;
                    foreach (string key in keys)
                    {
                        StringBuilder sb = new StringBuilder(MAX_PATH);
                        if (CTalmevexWin32API.GetPrivateProfileString(section, key, "", sb, (uint)sb.Capacity, iniPath) == 0)
                        {
                            continue;
                        }
                        string value = sb.ToString();
                        string folder = Path.GetDirectoryName(value);
                        if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)
                            || Path.GetFileName(folder).ToUpper().Contains(BK_MARK))
                        {
                            continue;
                        }

                        string dest;
                        if (!copied.TryGetValue(folder, out dest))
                        {
                            dest = NewBackupFolder(folder);
                            CopyFolder(folder, dest);
                            AddRelatedOrder(dest, orderID);
                            copied.Add(folder, dest);
                            if (log != null)
                            {
                                log.LogToMemory(2, string.Format("[CTemplateChecker]{0} を {1} に退避した : {2}", folder, dest, orderID));
                            }
                        }
                        CTalmevexWin32API.WritePrivateProfileString(section, key, Path.Combine(dest, Path.GetFileName(value)), iniPath);
                        bkFolder = dest;
                    }
                }
                return bkFolder;
            }

            private static string NewBackupFolder(string folder)
            {
                for (int i = 1; ; i++)
                {
                    string dest = folder + BK_MARK + i.ToString();
                    if (!Directory.Exists(dest))
                    {
                        return dest;
                    }
                }
            }

            private static void CopyFolder(string src, string dest)
            {
                Directory.CreateDirectory(dest);
                foreach (string file in Directory.GetFiles(src))
                {
                    File.Copy(file, Path.Combine(dest, Path.GetFileName(file)), true);
                }
                foreach (string dir in Directory.GetDirectories(src))
                {
                    CopyFolder(dir, Path.Combine(dest, Path.GetFileName(dir)));
                }
            }

            private static void AddRelatedOrder(string bkFolder, string orderID)
            {
                string path = Path.Combine(bkFolder, RELATED_ORDERS);
                CRelatedOrders related;
                if (!File.Exists(path) || !XmlAccess.XMLFile2Struct(path, out related))
                {
                    related = new CRelatedOrders();
                }
                if (!related.OrderIDs.Contains(orderID))
                {
                    related.OrderIDs.Add(orderID);
                }
                XmlAccess.XMLStruct2File(related, path);
            }

            /// <summary>
            /// オーダー削除：退避フォルダの参照を外し、参照がなくなったフォルダを削除する
            /// </summary>
            public static void DeleteOrder(tWholeData_ACQUIRE_IMAGE_ITEM item)
            {
                if (string.IsNullOrEmpty(item.m_strCopiedTemplateDir))
                {
                    return;
                }
                string path = Path.Combine(item.m_strCopiedTemplateDir, RELATED_ORDERS);
                CRelatedOrders related;
                if (File.Exists(path) && XmlAccess.XMLFile2Struct(path, out related))
                {
                    related.OrderIDs.Remove(item.Order_ID);
                    if (related.OrderIDs.Count > 0)
                    {
                        XmlAccess.XMLStruct2File(related, path);
                        return;
                    }
                }
                if (Directory.Exists(item.m_strCopiedTemplateDir))
                {
                    Directory.Delete(item.m_strCopiedTemplateDir, true);
                }
            }
        }
    }
}
