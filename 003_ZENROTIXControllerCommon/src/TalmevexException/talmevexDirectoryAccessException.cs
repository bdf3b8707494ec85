using System;
namespace ZENROTIX.Controller.Common.TalmevexException
{
    /// <summary>
    /// talmevexDirectoryAccessException
    /// </summary>
    public class talmevexDirectoryAccessException : ApplicationException
    {
        /// <summary>
        /// talmevexDirectoryAccessException Constractor
        /// </summary>
        public talmevexDirectoryAccessException()
            : base()
        {
        }

        /// <summary>
        /// talmevexDirectoryAccessException Constractor
        /// </summary>
        /// <param name="msg">None</param>
        public talmevexDirectoryAccessException(string msg)
            : base(msg)
        {
        }
    }
}
