/*
 * Holds two FIFO queues of untyped objects, Exp and Com, for one unit number fixed at
 * construction. Items go in one at a time through the Enque methods, or in bulk from another
 * Queue<object> through the Copy methods, and leave through the Deque methods.
 */
using System.Collections.Generic;

namespace ZENROTIX.OutImageCreate
{
    public class PrinterQueue
    {
        private int m_iUnitNo;

        private Queue<object> m_QueExp = new Queue<object>();
        private Queue<object> m_QueCom = new Queue<object>();

        public PrinterQueue(int qiUnitNo)
        {
            this.m_iUnitNo = qiUnitNo;
        }

        ~PrinterQueue()
        {
            m_QueExp.Clear();
            m_QueCom.Clear();
        }

        public int GetUnitNo()
        {
            return this.m_iUnitNo;
        }

        public void EnqueExp(object qObj)
        {
            m_QueExp.Enqueue(qObj);
        }

        public void EnqueCom(object qObj)
        {
            m_QueCom.Enqueue(qObj);
        }

        /// <summary>
        /// Queue.Dequeue throws InvalidOperationException on an empty queue, so check GetExpQueCnt
        /// before calling.
        /// </summary>
        public object DequeExp()
        {
            return m_QueExp.Dequeue();
        }

        /// <summary>
        /// This also throws on an empty queue; check GetComQueCnt first.
        /// </summary>
        public object DequeCom()
        {
            return m_QueCom.Dequeue();
        }

        public int GetExpQueCnt()
        {
            return m_QueExp.Count;
        }

        public int GetComQueCnt()
        {
            return m_QueCom.Count; ;
        }

        public void ExpQueClear()
        {
            m_QueExp.Clear();
        }

        public void ComQueClear()
        {
            m_QueCom.Clear();
        }

        /// <summary>
        /// The source is drained, not copied, because each item is dequeued from it; an argument
        /// that is not a Queue&lt;object&gt; throws InvalidCastException.
        /// </summary>
        public void ExpQueCopy(object qQueue)
        {
            // The count is read once before the loop, so shrinking the source while dequeuing does
            // not cut the loop short.
            int qQueueCnt = ((Queue<object>)qQueue).Count;

            for (int i = 0; i < qQueueCnt; i++)
            {
                m_QueExp.Enqueue(((Queue<object>)qQueue).Dequeue());
            }
        }

        public void ComQueCopy(object qQueue)
        {
            int qQueueCnt = ((Queue<object>)qQueue).Count;

            for (int i = 0; i < qQueueCnt; i++)
            {
                m_QueCom.Enqueue(((Queue<object>)qQueue).Dequeue());
            }
        }
    }
}
