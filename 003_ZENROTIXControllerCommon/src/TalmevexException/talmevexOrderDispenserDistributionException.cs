using System;
namespace ZENROTIX.Controller.Common.TalmevexException
{
    /// <summary>
    /// talmevexOrderDispenserDistributionException
    /// </summary>
    public class talmevexOrderDispenserDistributionException : ApplicationException
    {
        /// <summary>
        /// talmevexOrderDispenserDistributionException Constractor
        /// </summary>
        public talmevexOrderDispenserDistributionException()
            : base()
        {
        }

        /// <summary>
        /// talmevexOrderDispenserDistributionException Constractor
        /// </summary>
        /// <param name="msg">None</param>
        public talmevexOrderDispenserDistributionException(string msg)
            : base(msg)
        {
        }
    }
}
