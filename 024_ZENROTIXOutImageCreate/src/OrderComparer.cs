/*
 * A base IComparer whose Compare returns 0 for every pair; subclasses override it to compare order
 * numbers.
 */
using System.Collections;
using ZENROTIX.Controller.Common;
using ZENROTIX.COMMON.LOG;


namespace ZENROTIX.OutImageCreate
{
    public class OrderComparer : IComparer
    {
        // 比較
        public virtual int Compare(object objX, object objY)
        {
            return 0;
        }
    }
}
