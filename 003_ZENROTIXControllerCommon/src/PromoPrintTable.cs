/*
 * Stores promo print records as fixed-width ASCII fields in a flat binary file. BYTE_STRING
 * describes one field by its byte width. BYTE_STRING_DATA turns its ordered list of fields into
 * bytes and back. PROMO_PRINT_DATA fixes the layout of one record at 64 bytes. PromoPrintTable
 * reads the whole file, finds the first record that matches an order key, and for a status change
 * writes the whole file back. Every public call holds a named system mutex, so other processes
 * using the same name wait their turn.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// byte配列のデータ
    /// </summary>
    public class BYTE_STRING
    {
        /// <summary>
        /// 数値
        /// </summary>
        public string Text;
        /// <summary>
        /// サイズ
        /// </summary>
        public int Size;
        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="size">サイズ</param>
        public BYTE_STRING(int size)
        {
            // Size is the field's fixed width in the record. Text stays null until FromBinary or
            // the caller sets it.
            Size = size;
        }
    }

    /// <summary>
    /// byte配列のデータの集合
    /// </summary>
    public class BYTE_STRING_DATA
    {
        /// <summary>
        /// byte配列のデータの集合
        /// </summary>
        protected List<BYTE_STRING> m_listBYTE_STRING = new List<BYTE_STRING>();
        /// <summary>
        /// 全サイズを取得する
        /// </summary>
        /// <returns>全サイズ</returns>
        public int GetSize()
        {
            // The total is the sum of the field widths. For PROMO_PRINT_DATA that is
            // 16+10+8+26+2+2 = 64 bytes per record.
            int size = 0;
            foreach (BYTE_STRING item in m_listBYTE_STRING)
            {
                size += item.Size;
            }
            return size;
        }
        /// <summary>
        /// byte配列から変換する。
        /// </summary>
        /// <param name="buf">byte配列</param>
        public void FromBinary(byte[] buf)
        {
            // Fields are consumed in list order from the start of buf. buf must therefore hold at
            // least GetSize() bytes.
            int position = 0;
            foreach (BYTE_STRING item in m_listBYTE_STRING)
            {
                byte[] tmp = new byte[item.Size];
                bool bStop = false;
                // sizeNull marks the first zero byte. For a 16-byte field holding "ABC" followed
                // by zeros, sizeNull becomes 3 and Text becomes "ABC". With no zero byte, the full
                // width is kept.
                int sizeNull = item.Size;
                // The loop keeps reading after the first zero, so position always advances by the
                // full field width, and the next field starts at the right offset.
                for (int i = 0; i < item.Size; i++)
                {
                    tmp[i] = buf[position++];
                    if (!bStop && tmp[i] == 0)
                    {
                        sizeNull = i;
                        bStop = true;
                    }
                }
                Array.Resize(ref tmp, sizeNull);
                // Encoding.ASCII turns any byte above 0x7F into '?'.
                item.Text = Encoding.ASCII.GetString(tmp);
            }
        }
        /// <summary>
        /// byte配列へ変換する
        /// </summary>
        /// <param name="buf">出力：byte配列</param>
        public void ToBinary(out byte[] buf)
        {
            // A new byte array is zero-filled, and that supplies the trailing zero padding for
            // fields whose Text is shorter than Size.
            buf = new byte[GetSize()];
            int position = 0;
            foreach (BYTE_STRING item in m_listBYTE_STRING)
            {
                // Every Text must be set and must fit within its Size in ASCII, because the bytes
                // are copied with no truncation.
                byte[] tmp = Encoding.ASCII.GetBytes(item.Text);
                for (int i = 0; i < tmp.Length; i++)
                {
                    buf[position + i] = tmp[i];
                }
                // The position moves by the field width rather than by the text length, which
                // keeps each field at its fixed offset.
                position += item.Size;
            }
        }
    }

    /// <summary>
    /// PromoPrintTableが保持するデータ
    /// </summary>
    public class PROMO_PRINT_DATA : BYTE_STRING_DATA
    {
        /// <summary>
        /// 注文ルートID
        /// </summary>        
        public BYTE_STRING OrderOrigin = new BYTE_STRING(16);
        /// <summary>
        /// 原因対応注文番号
        /// </summary>     
        public BYTE_STRING OriginOrderNumber = new BYTE_STRING(10);
        /// <summary>
        /// 封筒番号
        /// </summary>     
        public BYTE_STRING EnvelopeNumber = new BYTE_STRING(8);
        /// <summary>
        /// プロモ紙名
        /// </summary>      
        public BYTE_STRING PromoPrintFile = new BYTE_STRING(26);
        /// <summary>
        /// ステータス             
        /// </summary>             
        public BYTE_STRING Status = new BYTE_STRING(2);
        /// <summary>
        /// 予約（アライメント） 
        /// </summary>        
        public BYTE_STRING Reserve = new BYTE_STRING(2);
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PROMO_PRINT_DATA()
        {
            // The order of these Add calls is the byte layout of a record. The order of the file
            // records must match it exactly.
            m_listBYTE_STRING.Add(OrderOrigin);
            m_listBYTE_STRING.Add(OriginOrderNumber);
            m_listBYTE_STRING.Add(EnvelopeNumber);
            m_listBYTE_STRING.Add(PromoPrintFile);
            m_listBYTE_STRING.Add(Status);
            m_listBYTE_STRING.Add(Reserve);
        }
    }

    /// <summary>
    /// プロモプリント情報テーブル機能
    /// </summary>
    public class PromoPrintTable
    {
        /// <summary>
        /// 戻り値コード
        /// </summary>
        public enum RETCODE
        {
            /// <summary>
            /// なし
            /// </summary>
            None,
            /// <summary>
            /// 成功
            /// </summary>
            Success,
            /// <summary>
            /// 該当データなし
            /// </summary>
            NoData,
            /// <summary>
            /// 読み込みエラー
            /// </summary>
            LoadError,
            /// <summary>
            /// 書き込みエラー
            /// </summary>
            SaveError,
            // Name the order manager (part 016) uses for Success.
            OK = Success,
        };
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PromoPrintTable()
        {
            // The table file sits in the folder named by InstallPath under a HKEY_LOCAL_MACHINE
            // key, read once when the object is constructed.
            Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.LocalMachine;
            regkey = regkey.OpenSubKey(@"SOFTWARE\Talnovex\PCP\InstallInfo");
            m_strFilePath = (string)regkey.GetValue("InstallPath") + "\\PromoPrintTable.dat";
        }
        /// <summary>
        /// ファイルパス
        /// </summary>
        private string m_strFilePath;
        /// <summary>
        /// 最終エラー内容
        /// </summary>
        private string m_strLastError = "";

        /// <summary>
        /// プロモプリントテーブル排他制御
        /// </summary>
        System.Threading.Mutex m_Mutex = new Mutex(false, "WG_PROMO_PRINT_TABLE");

        /// <summary>
        /// プロモプリントテーブル排他制御-LOCK
        /// </summary>
        private void MutexLock()
        {
            // WaitOne blocks with no timeout until the named mutex is free. That mutex is shared
            // by every process that opens the same name.
            this.m_Mutex.WaitOne();
        }

        /// <summary>
        /// プロモプリントテーブル排他制御-UNLOCK
        /// </summary>
        private void MutexUnlock()
        {
            // A Mutex must be released by the thread that acquired it, so the lock and unlock
            // calls have to run on the same thread.
            this.m_Mutex.ReleaseMutex();
        }

        /// <summary>
        /// テーブルファイルから読み出す
        /// </summary>
        /// <param name="listData">情報リスト</param>
        /// <returns>【true】：成功　、【false】：失敗　失敗理由はm_strLastErrorに入ります</returns>
        private bool DataLoad(ref List<PROMO_PRINT_DATA> listData)
        {
            try
            {
                // FileMode.Open needs the file to exist already. A missing file throws, and the
                // method reports false with the message saved in m_strLastError.
                System.IO.FileStream fs = new System.IO.FileStream(m_strFilePath, System.IO.FileMode.Open);
                PROMO_PRINT_DATA workdata = new PROMO_PRINT_DATA();
                byte[] buf = new byte[workdata.GetSize()];
                while (true)
                {
                    // Reading stops at the first short read. A trailing fragment smaller than 64
                    // bytes is therefore ignored, and an empty file gives an empty list.
                    if (fs.Read(buf, 0, workdata.GetSize()) != workdata.GetSize())
                    {
                        break;
                    }
                    // A new object is created for each record because FromBinary writes into the
                    // object's own fields. Reusing one instance would make every list entry share
                    // the last record's values.
                    PROMO_PRINT_DATA data = new PROMO_PRINT_DATA();
                    data.FromBinary(buf);
                    listData.Add(data);
                }
                fs.Close();

            }
            catch (Exception e)
            {
                m_strLastError = e.Message;
                return false;
            }
            return true;
        }
        /// <summary>
        /// テーブルファイルに書き込む
        /// </summary>
        /// <param name="listData">情報リスト</param>
        /// <returns>【true】：成功　、【false】：失敗　失敗理由はm_strLastErrorに入ります</returns>
        private bool DataSave(ref List<PROMO_PRINT_DATA> listData)
        {
            try
            {
                // This also opens an existing file only. SetLength cuts the file to exactly 64
                // bytes per record. For example, a 130-byte file that loaded 2 records is written
                // back as 128 bytes, so the 2 leftover bytes are dropped.
                System.IO.FileStream fs = new System.IO.FileStream(m_strFilePath, System.IO.FileMode.Open);
                PROMO_PRINT_DATA data = new PROMO_PRINT_DATA();
                fs.SetLength(data.GetSize() * listData.Count);
                foreach (PROMO_PRINT_DATA item in listData)
                {
                    byte[] buf;
                    item.ToBinary(out buf);
                    fs.Write(buf, 0, item.GetSize());
                }
                fs.Close();
            }
            catch (Exception e)
            {
                m_strLastError = e.Message;
                return false;
            }
            return true;
        }
        /// <summary>
        /// 注文ルートID、原因対応注文番号、封筒番号が合致するかをチェックする
        /// </summary>
        /// <param name="OrderOrigin">注文ルートID</param>
        /// <param name="OriginOrderNumber">原因対応注文番号</param>
        /// <param name="EnvelopeNumber">封筒番号</param>
        /// <param name="Data">情報データ</param>
        /// <returns>【true】：合致　、【false】：不一致</returns>
        private bool Check(string OrderOrigin, string OriginOrderNumber, string EnvelopeNumber, PROMO_PRINT_DATA Data)
        {
            bool bRet = false;
            // For the origin "WAG", records are matched on the envelope number. For any other
            // origin they are matched on the origin order number. Either way, the origin itself
            // must match too.
            if (OrderOrigin == "WAG")
            {
                if (OrderOrigin == Data.OrderOrigin.Text && EnvelopeNumber == Data.EnvelopeNumber.Text)
                {
                    bRet = true;
                }
            }
            else
            {
                if (OrderOrigin == Data.OrderOrigin.Text && OriginOrderNumber == Data.OriginOrderNumber.Text)
                {
                    bRet = true;
                }
            }
            return bRet;
        }
        /// <summary>
        /// 条件に合致するデータを取得する
        /// </summary>
        /// <param name="OrderOrigin">注文ルートID</param>
        /// <param name="OriginOrderNumber">原因対応注文番号</param>
        /// <param name="EnvelopeNumber">封筒番号</param>
        /// <param name="Data">出力　情報データ</param>
        /// <returns>戻り値コード</returns>
        public RETCODE GetData(string OrderOrigin, string OriginOrderNumber, string EnvelopeNumber, ref PROMO_PRINT_DATA Data)
        {
            // Data is assigned only on a match. On NoData or LoadError it keeps whatever the
            // caller passed in.
            RETCODE ret = RETCODE.None;
            MutexLock();

            List<PROMO_PRINT_DATA> listData = new List<PROMO_PRINT_DATA>();
            if (!DataLoad(ref listData))
            {
                ret = RETCODE.LoadError;
            }
            else
            {
                ret = RETCODE.NoData;
                foreach (PROMO_PRINT_DATA item in listData)
                {
                    if (Check(OrderOrigin, OriginOrderNumber, EnvelopeNumber, item))
                    {
                        // The first matching record wins, so any later duplicate of the same key
                        // is never returned.
                        Data = item;
                        ret = RETCODE.Success;
                        break;
                    }
                }
            }

            MutexUnlock();

            return ret;
        }

        /// <summary>
        /// 条件に合致するデータのステータスを変更する
        /// </summary>
        /// <param name="OrderOrigin">注文ルートID</param>
        /// <param name="OriginOrderNumber">原因対応注文番号</param>
        /// <param name="EnvelopeNumber">封筒番号</param>
        /// <param name="Status">ステータス</param>
        /// <returns>戻り値コード</returns>
        public RETCODE UpdateStatus(string OrderOrigin, string OriginOrderNumber, string EnvelopeNumber, string Status)
        {
            // Only the first matching record is updated. The new Status should fit in its 2-byte
            // field before the file is rewritten.
            RETCODE ret = RETCODE.NoData;
            MutexLock();

            List<PROMO_PRINT_DATA> listData = new List<PROMO_PRINT_DATA>();
            if (!DataLoad(ref listData))
            {
                ret = RETCODE.LoadError;
            }
            else
            {

                ret = RETCODE.NoData;
                foreach (PROMO_PRINT_DATA item in listData)
                {
                    if (Check(OrderOrigin, OriginOrderNumber, EnvelopeNumber, item))
                    {
                        item.Status.Text = Status;
                        ret = RETCODE.Success;
                        break;
                    }
                }
                // The file is rewritten only when a record matched. A miss leaves the file
                // untouched and returns NoData.
                if (ret != RETCODE.NoData)
                {
                    if (!DataSave(ref listData))
                    {
                        ret = RETCODE.SaveError;
                    }
                }
            }

            // The mutex is held across the load, the search and the save, so no other process can
            // change the file between the read and the write.
            MutexUnlock();

            return ret;
        }
    }
}
