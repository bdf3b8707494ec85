using System;
namespace ZENROTIX.Controller.Common.TalmevexException
{
    /// <summary>
    /// talmevexDirectoryNotFoundException
    /// </summary>
    public class talmevexDirectoryNotFoundException : ApplicationException
    {
        /// <summary>
        /// talmevexDirectoryNotFoundException Constractor
        /// </summary>
        public talmevexDirectoryNotFoundException()
            : base()
        {
        }

        /// <summary>
        /// talmevexDirectoryNotFoundException Constractor
        /// </summary>
        /// <param name="msg">None</param>
        public talmevexDirectoryNotFoundException(string msg)
            : base(msg)
        {
        }
    }
}
