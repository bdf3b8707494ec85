/*
 * Keeps the list of module names whose Switcher icon should blink in Switcher.xml under the backup
 * path. Each public method reads the file, edits or scans the name list in the first BlinkInfo
 * entry, and writes the file back if it changed anything. Nothing is kept in memory between calls.
 * Blink with BEGIN appends a name, and any other state removes every copy of that name. Reset
 * empties the list, and IsExistModuleName reports whether a name is listed.
 */
namespace ZENROTIX.Controller.Common
{
    using System;
    using System.IO;
    using ZENROTIX.Controller.Common.XMLACC;

    public class SwitcherIcon
    {
        public enum BLINK_STATE
        {
            OFF = 0,
            ON = 1,
            /// <summary>
            /// BEGIN is an alias of ON, so Blink treats ON and BEGIN alike, and treats both OFF and
            /// END as removal.
            /// </summary>
            BEGIN = ON,
            END = 2
        };

        /// <summary>
        /// Builds a new structure with version 1 and one empty BlinkInfo, so index 0 is valid when
        /// the file cannot be read.
        /// </summary>
        private static void __ResetInfo(out SwitcherInfo Info)
        {
            SwitcherInfo Data = new SwitcherInfo();

            Data.m_FTalmevexXMLVersion = 1;
            Data.m_VBlinkInfo.Clear();

            BlinkInfo Tmp = new BlinkInfo();

            Tmp.m_VModuleName.Clear();

            Data.m_VBlinkInfo.Add(Tmp);

            Info = Data;
        }

        private static String GetSwitcherXMLPath()
        {
            String BackupPath;

            BackupPath = CRegAcc.getBackupPath();

            // The file sits directly in the backup folder returned by CRegAcc.
            return System.IO.Path.Combine(BackupPath, "Switcher.xml");
        }

        /// <summary>
        /// Switcherアイコンの点滅情報をクリアする
        /// </summary>
        /// <returns>成功したらtrue、失敗したらfalse</returns>
        public static bool Reset()
        {
            SwitcherInfo SwitcherInfo = null;
            String XMLPath = GetSwitcherXMLPath();

            if (false == XmlAccess.XMLFile2Struct<SwitcherInfo>(XMLPath, out SwitcherInfo))
            {
                    // A missing or unreadable file counts as already reset and returns true
                    // without creating a file.
                    return true;
            }
            // The file must contain at least one BlinkInfo entry, because index 0 is read without
            // a check.
            SwitcherInfo.m_VBlinkInfo[0].m_VModuleName.Clear();

            return XmlAccess.XMLStruct2File<SwitcherInfo>(SwitcherInfo, XMLPath);
        }

        public static bool BlinkMainControllerIcon(BLINK_STATE BlinkState)
        {
            // Uses the fixed module name "Controller.exe".
            return Blink(BlinkState, "Controller.exe");
        }

        public static bool IsExistModuleName(String ModuleName)
        {
            SwitcherInfo SwitcherInfo = null;
            String XMLPath = GetSwitcherXMLPath();

            if (false == XmlAccess.XMLFile2Struct<SwitcherInfo>(XMLPath, out SwitcherInfo))
            {
                // An unreadable file means the name is treated as not listed.
                return false;
            }
            for (int i = 0; i < SwitcherInfo.m_VBlinkInfo[0].m_VModuleName.Count; ++i)
            {
                if (ModuleName == SwitcherInfo.m_VBlinkInfo[0].m_VModuleName[i])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Switcherアイコンを点滅させる
        /// </summary>
        /// <param name="BlinkState">点滅状態</param>
        /// <param name="ModuleName">モジュール名</param>
        /// <remarks>
        /// アクセスは全モジュール並走するためロックオブジェクトの使用は不要
        /// </remarks>
        /// <returns>成功したらtrue、失敗したらfalse</returns>
        public static bool Blink(BLINK_STATE BlinkState ,String ModuleName)
        {
            SwitcherInfo SwitcherInfo = null;
            String XMLPath = GetSwitcherXMLPath();

            // ファイルがなければ新規作成
            if (false == XmlAccess.XMLFile2Struct<SwitcherInfo>(XMLPath, out SwitcherInfo))
            {
                // A missing file is replaced by a fresh structure, and the write at the end
                // creates the file.
                __ResetInfo(out SwitcherInfo);
            }

            // 点灯
            if (BLINK_STATE.BEGIN == BlinkState)
            {
                // Names are appended without a duplicate check, so two BEGIN calls list the same
                // name twice.
                SwitcherInfo.m_VBlinkInfo[0].m_VModuleName.Add(ModuleName);                
            }
            // 消灯
            else
            {
                for (int i = 0; i < SwitcherInfo.m_VBlinkInfo[0].m_VModuleName.Count; ++i)
                {
                    if (ModuleName == SwitcherInfo.m_VBlinkInfo[0].m_VModuleName[i])
                    {
                        SwitcherInfo.m_VBlinkInfo[0].m_VModuleName.RemoveAt(i);
                        // Stepping i back after RemoveAt rechecks the element that moved into slot
                        // i, so adjacent duplicates are all removed.
                        --i;
                    }
                }
            }
            // The result of writing the updated list back is the method's result.
            return XmlAccess.XMLStruct2File<SwitcherInfo>(SwitcherInfo, XMLPath);
        }
    }
}
