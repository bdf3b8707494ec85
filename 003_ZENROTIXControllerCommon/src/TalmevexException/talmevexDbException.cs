using System;
namespace ZENROTIX.Controller.Common.TalmevexException
{
    /// <summary>
    /// class talmevexDbException
    /// </summary>
    public class talmevexDbException : ApplicationException
    {
        /// <summary>
        /// talmevexDbException Constractor
        /// </summary>
        public talmevexDbException()
            : base()
        {
        }

        /// <summary>
        /// talmevexDbException Constractor
        /// </summary>
        /// <param name="msg">None</param>
        public talmevexDbException(string msg)
            : base(msg)
        {
        }
    }
}
