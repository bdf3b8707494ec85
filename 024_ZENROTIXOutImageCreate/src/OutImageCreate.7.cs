/*
 * Declares a holder for a bitmap's width and height and two private delegate signatures for thread
 * routines inside the partial OutImageCreate class.
 */
using System.Drawing.Drawing2D;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;


namespace ZENROTIX.OutImageCreate
{
    public partial class OutImageCreate
    {
        /// <summary>
        /// ビットマップ情報構造体
        /// </summary>
        public class BitmapInfoStruct
        {
            public int bmpWidth;
            public int bmpHeight;
        }

        //######################################################
        //######################################################
        //			delegate
        //######################################################
        //######################################################

        private delegate void ProcessingThread();
        /// <summary>
        /// Variant that receives the ID of the worker thread it runs as.
        /// </summary>
        private delegate void ProcessingThread2(int ThreadID);        

    }
}
