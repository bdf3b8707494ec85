using System;
using System.Collections;
using System.Collections.Generic;

namespace ZENROTIX.OutImageCreate
{
    /// <summary>
    /// 画像作成要求キューの管理
    /// プリンタ(ユニット番号)毎の特急・通常キューと、メディア出力キューを持ち、
    /// 次に作成する要求を取り出す。
    /// </summary>
    public class PrinterQueueAdmin
    {
        /// <summary>プリンタ毎のキュー(登録順)</summary>
        private List<PrinterQueue> m_lstPrinterQueue = new List<PrinterQueue>();
        /// <summary>登録されていないユニット番号の要求(終了要求"End"など)</summary>
        private PrinterQueue m_cOtherQueue = new PrinterQueue(-1);
        /// <summary>メディア出力キュー</summary>
        private Queue<object> m_QueMedia = new Queue<object>();
        /// <summary>次に参照するプリンタキューの番号</summary>
        private int m_iPrinterQueRefCnt = 0;
        /// <summary>ON:次はメディア出力キューを先に参照する</summary>
        private bool m_bMediaQueRefFlg = false;
        /// <summary>PDF変換中フラグ(1:変換中)</summary>
        private int m_iPDFConvertingFlg = 0;

        public PrinterQueueAdmin(int qiPrinterCnt, ArrayList qPrinterList)
        {
            for (int i = 0; i < qiPrinterCnt && i < qPrinterList.Count; i++)
            {
                m_lstPrinterQueue.Add(new PrinterQueue(Convert.ToInt32(qPrinterList[i])));
            }
        }

        /// <summary>
        /// ユニット番号のプリンタキュー(無ければ未登録ユニット用キュー)
        /// </summary>
        private PrinterQueue FindPrinterQueue(int qiUnitNo)
        {
            foreach (PrinterQueue que in m_lstPrinterQueue)
            {
                if (que.GetUnitNo() == qiUnitNo)
                {
                    return que;
                }
            }
            return m_cOtherQueue;
        }

        public void EnqueExp(object qObj, int qiUnitNo)
        {
            FindPrinterQueue(qiUnitNo).EnqueExp(qObj);
        }

        public void EnqueCom(object qObj, int qiUnitNo)
        {
            FindPrinterQueue(qiUnitNo).EnqueCom(qObj);
        }

        public void EnqueMedia(object qObj)
        {
            m_QueMedia.Enqueue(qObj);
        }

        public object DequeMedia()
        {
            return m_QueMedia.Dequeue();
        }

        /// <summary>
        /// 登録順 qiIndex 番目のプリンタキュー
        /// </summary>
        public PrinterQueue GetPrinterQueue(int qiIndex)
        {
            return m_lstPrinterQueue[qiIndex];
        }

        public int GetAllExpQueCnt()
        {
            int cnt = m_cOtherQueue.GetExpQueCnt();
            foreach (PrinterQueue que in m_lstPrinterQueue)
            {
                cnt += que.GetExpQueCnt();
            }
            return cnt;
        }

        public int GetAllComQueCnt()
        {
            int cnt = m_cOtherQueue.GetComQueCnt();
            foreach (PrinterQueue que in m_lstPrinterQueue)
            {
                cnt += que.GetComQueCnt();
            }
            return cnt;
        }

        public int GetMediaQueCnt()
        {
            return m_QueMedia.Count;
        }

        public void AllExpQueClear()
        {
            m_cOtherQueue.ExpQueClear();
            foreach (PrinterQueue que in m_lstPrinterQueue)
            {
                que.ExpQueClear();
            }
        }

        public void AllComQueClear()
        {
            m_cOtherQueue.ComQueClear();
            foreach (PrinterQueue que in m_lstPrinterQueue)
            {
                que.ComQueClear();
            }
        }

        public void MediaQueClear()
        {
            m_QueMedia.Clear();
        }

        /// <summary>
        /// 渡されたキュー(Queue&lt;object&gt;)の要素をメディア出力キューへ移す
        /// </summary>
        public void MediaQueCopy(object qQueue)
        {
            Queue<object> src = (Queue<object>)qQueue;
            while (src.Count > 0)
            {
                m_QueMedia.Enqueue(src.Dequeue());
            }
        }

        public void MediaQueRefFlgOn()
        {
            m_bMediaQueRefFlg = true;
        }

        public void MediaQueRefFlgOff()
        {
            m_bMediaQueRefFlg = false;
        }

        public void PrinterQueRefCntPlus()
        {
            if (m_lstPrinterQueue.Count > 0)
            {
                m_iPrinterQueRefCnt = (m_iPrinterQueRefCnt + 1) % m_lstPrinterQueue.Count;
            }
        }

        public void PrinterQueRefCntMinus()
        {
            if (m_lstPrinterQueue.Count > 0)
            {
                m_iPrinterQueRefCnt = (m_iPrinterQueRefCnt + m_lstPrinterQueue.Count - 1) % m_lstPrinterQueue.Count;
            }
        }

        public void SetPDFConvertingFlgON()
        {
            m_iPDFConvertingFlg = 1;
        }

        public void SetPDFConvertingFlgOFF()
        {
            m_iPDFConvertingFlg = 0;
        }

        public int GetPDFConvertingFlg()
        {
            return m_iPDFConvertingFlg;
        }

        /// <summary>
        /// 次に作成する要求を取り出す(無ければnull)
        /// 未登録ユニットの要求、特急キュー、通常キューの順。プリンタ間は順番に回り、
        /// プリンタの要求とメディア出力の要求は交互に取り出す。
        /// 取り出したプリンタの次のプリンタから次回の参照を始める。
        /// </summary>
        public object EjectCreateImgData()
        {
            if (m_cOtherQueue.GetExpQueCnt() > 0)
            {
                return m_cOtherQueue.DequeExp();
            }
            if (m_cOtherQueue.GetComQueCnt() > 0)
            {
                return m_cOtherQueue.DequeCom();
            }

            object obj = EjectPrinterQue(true);
            if (obj != null)
            {
                return obj;
            }

            if (m_bMediaQueRefFlg && m_QueMedia.Count > 0)
            {
                m_bMediaQueRefFlg = false;
                return m_QueMedia.Dequeue();
            }

            obj = EjectPrinterQue(false);
            if (obj != null)
            {
                return obj;
            }

            if (m_QueMedia.Count > 0)
            {
                m_bMediaQueRefFlg = false;
                return m_QueMedia.Dequeue();
            }
            return null;
        }

        /// <summary>
        /// 参照番号のプリンタから順に、特急(qbExp=true)または通常キューの先頭を取り出す
        /// </summary>
        private object EjectPrinterQue(bool qbExp)
        {
            int num = m_lstPrinterQueue.Count;
            for (int k = 0; k < num; k++)
            {
                int idx = (m_iPrinterQueRefCnt + k) % num;
                PrinterQueue que = m_lstPrinterQueue[idx];
                object obj = null;
                if (qbExp && que.GetExpQueCnt() > 0)
                {
                    obj = que.DequeExp();
                }
                else if (!qbExp && que.GetComQueCnt() > 0)
                {
                    obj = que.DequeCom();
                }
                if (obj != null)
                {
                    m_iPrinterQueRefCnt = (idx + 1) % num;
                    m_bMediaQueRefFlg = true;
                    return obj;
                }
            }
            return null;
        }
    }
}
