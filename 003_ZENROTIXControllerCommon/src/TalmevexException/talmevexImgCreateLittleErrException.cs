using System;
namespace ZENROTIX.Controller.Common.TalmevexException
{
    /// <summary>
    /// talmevexImgCreateLittleErrException
    /// </summary>
    public class talmevexImgCreateLittleErrException : ApplicationException
    {
        /// <summary>
        /// talmevexImgCreateLittleErrException Constractor
        /// </summary>
        public talmevexImgCreateLittleErrException()
            : base()
        {
        }

        /// <summary>
        /// talmevexImgCreateLittleErrException Constractor
        /// </summary>
        /// <param name="msg">None</param>
        public talmevexImgCreateLittleErrException(string msg)
            : base(msg)
        {
        }
    }
}
