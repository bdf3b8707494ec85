using System;
namespace ZENROTIX.Controller.Common.TalmevexException
{
    /// <summary>
    /// talmevexIndexPrintLengthException
    /// </summary>
    public class talmevexIndexPrintLengthException : ApplicationException
    {
        /// <summary>
        /// talmevexIndexPrintLengthException Constractor
        /// </summary>
        public talmevexIndexPrintLengthException()
            : base()
        {
        }

        /// <summary>
        /// talmevexIndexPrintLengthException Constractor
        /// </summary>
        /// <param name="msg">None</param>
        public talmevexIndexPrintLengthException(string msg)
            : base(msg)
        {
        }
    }
}
