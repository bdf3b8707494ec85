/*
 * Process-wide static state: two native handles starting at IntPtr.Zero, a zero counter, and a
 * shared object.
 */
using System;

namespace ZENROTIX.Controller.VelleBex
{
    public static class TALMEVEXImgCommon
    {
        public static IntPtr objTALMEVEXCorrImg = IntPtr.Zero;  
        public static IntPtr objTALMEVEXCompImg = IntPtr.Zero;
        public static int stockNum = 0;
        /// <summary>
        /// Holds this class's Type object, the same instance anywhere the type is referenced.
        /// </summary>
        public static object syncObject = typeof(TALMEVEXImgCommon);
    }
}
