namespace ZENROTIX.WIN32API
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.MemoryMappedFiles;
    using System.Text;

    /// <summary>
    /// INI-file access and named shared memory with the semantics of the Win32 functions of the same
    /// names, written in managed code so that it runs wherever the controller runs.
    /// INI: a missing file, section or key gives the default; sections and keys match without regard
    /// to case; values are trimmed and lose one pair of enclosing quotes; files are read and written
    /// in Encoding.Default.
    /// Shared memory: named mappings are MemoryMappedFile objects; the handles and view pointers
    /// handed out are kept in a table so that they can be unmapped and closed again.
    /// </summary>
    public class CTalmevexWin32API
    {
        #region 定数

        /// <summary>INVALID_HANDLE_VALUE: a mapping backed by the paging file, not by a file</summary>
        public static readonly IntPtr InvalidHandleValue = new IntPtr(-1);

        public const uint PAGE_READONLY = 0x02;
        public const uint PAGE_READWRITE = 0x04;

        public const uint FILE_MAP_WRITE = 0x0002;
        public const uint FILE_MAP_READ = 0x0004;
        public const uint FILE_MAP_ALL_ACCESS = 0x000F001F;

        #endregion

        #region INIファイル

        /// <summary>
        /// Serialises the INI reads and writes of this process.
        /// </summary>
        private static readonly object m_iniLock = new object();

        /// <summary>
        /// Copies the value of key in section of the file into retVal (at most size - 1 characters);
        /// the default when the file, section or key is missing.
        /// </summary>
        /// <returns>number of characters copied</returns>
        public static uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, uint nSize, string lpFileName)
        {
            string value = ReadValue(lpAppName, lpKeyName, lpFileName);
            if (value == null)
            {
                value = (lpDefault == null) ? String.Empty : lpDefault.TrimEnd(' ');
            }
            if (nSize == 0)
            {
                lpReturnedString.Length = 0;
                return 0;
            }
            if (value.Length > nSize - 1)
            {
                value = value.Substring(0, (int)nSize - 1);
            }
            lpReturnedString.Length = 0;
            lpReturnedString.Append(value);
            return (uint)value.Length;
        }

        /// <summary>
        /// The integer at the start of the value of key in section of the file (sign, decimal or
        /// 0x hexadecimal); the default when the file, section or key is missing or the value empty.
        /// </summary>
        public static uint GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName)
        {
            string value = ReadValue(lpAppName, lpKeyName, lpFileName);
            if (String.IsNullOrEmpty(value))
            {
                return (uint)nDefault;
            }
            return (uint)ParseLeadingInt(value);
        }

        /// <summary>
        /// Same as GetPrivateProfileString.
        /// </summary>
        public static uint PreGetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, uint nSize, string lpFileName)
        {
            return GetPrivateProfileString(lpAppName, lpKeyName, lpDefault, lpReturnedString, nSize, lpFileName);
        }

        /// <summary>
        /// Same as GetPrivateProfileInt.
        /// </summary>
        public static uint PreGetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName)
        {
            return GetPrivateProfileInt(lpAppName, lpKeyName, nDefault, lpFileName);
        }

        /// <summary>
        /// Sets key=value in section of the file, creating the file, the section or the key as needed.
        /// A null key removes the section, a null value removes the key.
        /// </summary>
        /// <returns>non-zero on success</returns>
        public static uint WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName)
        {
            if (lpAppName == null || lpFileName == null)
            {
                return 0;
            }
            lock (m_iniLock)
            {
                try
                {
                    List<string> lines = File.Exists(lpFileName)
                        ? new List<string>(File.ReadAllLines(lpFileName, Encoding.Default))
                        : new List<string>();

                    int secLine = FindSection(lines, lpAppName);
                    if (secLine < 0)
                    {
                        if (lpKeyName == null || lpString == null)
                        {
                            return 1;
                        }
                        lines.Add("[" + lpAppName + "]");
                        lines.Add(lpKeyName + "=" + lpString);
                    }
                    else
                    {
                        int secEnd = secLine + 1;
                        while (secEnd < lines.Count && !IsSectionLine(lines[secEnd]))
                        {
                            secEnd++;
                        }
                        if (lpKeyName == null)
                        {
                            lines.RemoveRange(secLine, secEnd - secLine);
                        }
                        else
                        {
                            int keyLine = FindKey(lines, secLine + 1, secEnd, lpKeyName);
                            if (keyLine >= 0)
                            {
                                if (lpString == null)
                                {
                                    lines.RemoveAt(keyLine);
                                }
                                else
                                {
                                    lines[keyLine] = lpKeyName + "=" + lpString;
                                }
                            }
                            else if (lpString != null)
                            {
                                // After the last non-empty line of the section.
                                int insert = secEnd;
                                while (insert > secLine + 1 && lines[insert - 1].Trim().Length == 0)
                                {
                                    insert--;
                                }
                                lines.Insert(insert, lpKeyName + "=" + lpString);
                            }
                        }
                    }

                    using (StreamWriter sw = new StreamWriter(lpFileName, false, Encoding.Default))
                    {
                        foreach (string line in lines)
                        {
                            sw.Write(line);
                            sw.Write("\r\n");
                        }
                    }
                    return 1;
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// The trimmed value of the key (one pair of enclosing quotes removed), or null when the
        /// file, the section or the key is missing.
        /// </summary>
        private static string ReadValue(string section, string key, string fileName)
        {
            if (section == null || key == null || fileName == null)
            {
                return null;
            }
            string[] lines;
            lock (m_iniLock)
            {
                try
                {
                    if (!File.Exists(fileName))
                    {
                        return null;
                    }
                    lines = File.ReadAllLines(fileName, Encoding.Default);
                }
                catch (Exception)
                {
                    return null;
                }
            }
            List<string> list = new List<string>(lines);
            int secLine = FindSection(list, section);
            if (secLine < 0)
            {
                return null;
            }
            int secEnd = secLine + 1;
            while (secEnd < list.Count && !IsSectionLine(list[secEnd]))
            {
                secEnd++;
            }
            int keyLine = FindKey(list, secLine + 1, secEnd, key);
            if (keyLine < 0)
            {
                return null;
            }
            string line = list[keyLine];
            string value = line.Substring(line.IndexOf('=') + 1).Trim();
            if (value.Length >= 2 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
            {
                value = value.Substring(1, value.Length - 2);
            }
            return value;
        }

        private static bool IsSectionLine(string line)
        {
            return line.TrimStart().StartsWith("[");
        }

        private static int FindSection(List<string> lines, string section)
        {
            string wanted = section.Trim();
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (!line.StartsWith("["))
                {
                    continue;
                }
                int end = line.IndexOf(']');
                string name = (end < 0) ? line.Substring(1) : line.Substring(1, end - 1);
                if (String.Equals(name.Trim(), wanted, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        private static int FindKey(List<string> lines, int start, int end, string key)
        {
            string wanted = key.Trim();
            for (int i = start; i < end; i++)
            {
                int eq = lines[i].IndexOf('=');
                if (eq < 0)
                {
                    continue;
                }
                if (String.Equals(lines[i].Substring(0, eq).Trim(), wanted, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The number at the start of the text: optional sign, then decimal digits or 0x and hex
        /// digits; parsing stops at the first other character (no digits: 0).
        /// </summary>
        private static int ParseLeadingInt(string text)
        {
            int pos = 0;
            bool negative = false;
            if (pos < text.Length && (text[pos] == '-' || text[pos] == '+'))
            {
                negative = (text[pos] == '-');
                pos++;
            }
            int radix = 10;
            if (pos + 1 < text.Length && text[pos] == '0' && (text[pos + 1] == 'x' || text[pos + 1] == 'X'))
            {
                radix = 16;
                pos += 2;
            }
            uint result = 0;
            for (; pos < text.Length; pos++)
            {
                int digit = HexDigit(text[pos]);
                if (digit < 0 || digit >= radix)
                {
                    break;
                }
                result = unchecked(result * (uint)radix + (uint)digit);
            }
            return negative ? unchecked(-(int)result) : unchecked((int)result);
        }

        private static int HexDigit(char c)
        {
            if (c >= '0' && c <= '9') return c - '0';
            if (c >= 'a' && c <= 'f') return c - 'a' + 10;
            if (c >= 'A' && c <= 'F') return c - 'A' + 10;
            return -1;
        }

        #endregion

        #region 共有メモリ

        /// <summary>
        /// Open mapping handles and mapped views of this process.
        /// </summary>
        private static readonly Dictionary<long, MemoryMappedFile> m_mappings = new Dictionary<long, MemoryMappedFile>();
        private static readonly Dictionary<long, MemoryMappedViewAccessor> m_views = new Dictionary<long, MemoryMappedViewAccessor>();
        private static long m_nextHandle = 0x1000;

        /// <summary>
        /// Creates the named mapping, or opens it when it exists already. Only mappings backed by
        /// the paging file (hFile = InvalidHandleValue) are made.
        /// </summary>
        /// <returns>the mapping handle, IntPtr.Zero on failure</returns>
        public static IntPtr CreateFileMapping(IntPtr hFile, IntPtr lpAttributes, uint flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, string lpName)
        {
            long size = ((long)dwMaximumSizeHigh << 32) | dwMaximumSizeLow;
            if (hFile != InvalidHandleValue || size == 0)
            {
                return IntPtr.Zero;
            }
            MemoryMappedFileAccess access = (flProtect == PAGE_READONLY) ? MemoryMappedFileAccess.Read : MemoryMappedFileAccess.ReadWrite;
            try
            {
                MemoryMappedFile map = String.IsNullOrEmpty(lpName)
                    ? MemoryMappedFile.CreateNew(null, size, access)
                    : MemoryMappedFile.CreateOrOpen(lpName, size, access);
                return AddMapping(map);
            }
            catch (Exception)
            {
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Opens an existing named mapping.
        /// </summary>
        /// <returns>the mapping handle, IntPtr.Zero when no mapping has that name</returns>
        public static IntPtr OpenFileMapping(uint dwDesiredAccess, bool bInheritHandle, string lpName)
        {
            if (String.IsNullOrEmpty(lpName))
            {
                return IntPtr.Zero;
            }
            try
            {
                MemoryMappedFileRights rights = ((dwDesiredAccess & FILE_MAP_WRITE) != 0) ? MemoryMappedFileRights.ReadWrite : MemoryMappedFileRights.Read;
                return AddMapping(MemoryMappedFile.OpenExisting(lpName, rights));
            }
            catch (Exception)
            {
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Maps a view of the mapping; dwNumberOfBytesToMap 0 maps it to its end.
        /// </summary>
        /// <returns>the address of the view, IntPtr.Zero on failure</returns>
        public static IntPtr MapViewOfFile(IntPtr hFileMappingObject, uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, uint dwNumberOfBytesToMap)
        {
            lock (m_mappings)
            {
                MemoryMappedFile map;
                if (!m_mappings.TryGetValue(hFileMappingObject.ToInt64(), out map))
                {
                    return IntPtr.Zero;
                }
                try
                {
                    long offset = ((long)dwFileOffsetHigh << 32) | dwFileOffsetLow;
                    MemoryMappedFileAccess access = ((dwDesiredAccess & FILE_MAP_WRITE) != 0) ? MemoryMappedFileAccess.ReadWrite : MemoryMappedFileAccess.Read;
                    MemoryMappedViewAccessor view = map.CreateViewAccessor(offset, dwNumberOfBytesToMap, access);
                    IntPtr address = new IntPtr(view.SafeMemoryMappedViewHandle.DangerousGetHandle().ToInt64() + view.PointerOffset);
                    m_views[address.ToInt64()] = view;
                    return address;
                }
                catch (Exception)
                {
                    return IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Unmaps a view returned by MapViewOfFile.
        /// </summary>
        public static bool UnmapViewOfFile(IntPtr lpBaseAddress)
        {
            lock (m_mappings)
            {
                MemoryMappedViewAccessor view;
                if (!m_views.TryGetValue(lpBaseAddress.ToInt64(), out view))
                {
                    return false;
                }
                m_views.Remove(lpBaseAddress.ToInt64());
                view.Dispose();
                return true;
            }
        }

        /// <summary>
        /// Closes a mapping handle. Anything else (a view address, say) is not a handle: false.
        /// </summary>
        public static bool CloseHandle(IntPtr hObject)
        {
            lock (m_mappings)
            {
                MemoryMappedFile map;
                if (!m_mappings.TryGetValue(hObject.ToInt64(), out map))
                {
                    return false;
                }
                m_mappings.Remove(hObject.ToInt64());
                map.Dispose();
                return true;
            }
        }

        private static IntPtr AddMapping(MemoryMappedFile map)
        {
            lock (m_mappings)
            {
                long handle = m_nextHandle;
                m_nextHandle += 4;
                m_mappings[handle] = map;
                return new IntPtr(handle);
            }
        }

        #endregion
    }
}
