using System;
namespace ZENROTIX.Controller.Common.TalmevexException
{
    /// <summary>
    /// talmevexRenveriaImgIFCException
    /// </summary>
    public class talmevexRenveriaImgIFCException : ApplicationException
    {
        /// <summary>
        /// Numeric code reported by the image interface; it is the only detail this exception
        /// carries, since the base message is left empty.
        /// </summary>
        private int m_errorCode;

        /// <summary>
        /// Error code
        /// </summary>
        public int ErrorCode
        {
            get { return m_errorCode; }
            set { m_errorCode = value; }
        }

        /// <summary>
        /// talmevexRenveriaImgIFCException Constractor
        /// </summary>
        /// <param name="errorCode">Error code</param>
        public talmevexRenveriaImgIFCException(int errorCode)
            : base()
        {
            // The code is stored as given, with no range check, so callers must interpret zero or
            // negative values themselves.
            m_errorCode = errorCode;
        }
    }
}
