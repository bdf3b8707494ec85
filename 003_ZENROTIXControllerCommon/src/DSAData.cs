/*
 * Holds DSA adjustment values with neutral defaults: saturation is 100 and every other number is
 * 0.
 */
using System.Collections.Generic;

namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// DSA調整値
    /// </summary>
    public class DSAData
    {
        public DSAData()
        {
            AcVal = 0;
            AcSVal = 0;
            AcHVal = 0;
            AsVal = 0;
            Sat = 100;
            Gain = 0;
            Dodge = 0;
            Moire = 0;
            SsuType = 0;
            // The slope lists start empty rather than null, so values can be added directly.
            SlopeR = new List<int>();
            SlopeB = new List<int>();
        }

        public int AcVal;
        public int AcSVal;
        public int AcHVal;
        public int AsVal;
        public int Sat;
        public int Gain;
        public int Dodge;
        public int Moire;
        public int SsuType;
        public List<int> SlopeR;
        public List<int> SlopeB;
    }
}
