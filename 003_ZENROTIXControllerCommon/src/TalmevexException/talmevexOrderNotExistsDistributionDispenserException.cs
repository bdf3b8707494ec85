using System;
namespace ZENROTIX.Controller.Common.TalmevexException
{
    /// <summary>
    /// talmevexOrderNotExistsDistributionDispenserException
    /// </summary>
    public class talmevexOrderNotExistsDistributionDispenserException : ApplicationException
    {
        /// <summary>
        /// talmevexOrderNotExistsDistributionDispenserException Constractor
        /// </summary>
        public talmevexOrderNotExistsDistributionDispenserException()
            : base()
        {
        }

        /// <summary>
        /// talmevexOrderNotExistsDistributionDispenserException Constractor
        /// </summary>
        /// <param name="msg">None</param>
        public talmevexOrderNotExistsDistributionDispenserException(string msg)
            : base(msg)
        {
        }
    }
}
