using System;
namespace ZENROTIX.Controller.Common.TalmevexException
{
    /// <summary>
    /// talmevexImgCreateFileNotFondException
    /// </summary>
    public class talmevexImgCreateFileNotFondException : ApplicationException
    {
        /// <summary>
        /// talmevexImgCreateFileNotFondException Constractor
        /// </summary>
        public talmevexImgCreateFileNotFondException()
            : base()
        {
        }

        /// <summary>
        /// talmevexImgCreateFileNotFondException Constractor
        /// </summary>
        /// <param name="msg">None</param>
        public talmevexImgCreateFileNotFondException(string msg)
            : base(msg)
        {
        }
    }
}
