using System;
namespace ZENROTIX.Controller.Common.TalmevexException
{
    /// <summary>
    /// talmevexOutImage4EZLabException
    /// </summary>
    public class talmevexOutImage4EZLabException : ApplicationException
    {
        /// <summary>
        /// talmevexOutImage4EZLabException Constractor
        /// </summary>
        public talmevexOutImage4EZLabException()
            : base()
        {
        }

        /// <summary>
        /// talmevexOutImage4EZLabException Constractor
        /// </summary>
        /// <param name="msg">None</param>
        public talmevexOutImage4EZLabException(string msg)
            : base(msg)
        {
        }
    }
}
