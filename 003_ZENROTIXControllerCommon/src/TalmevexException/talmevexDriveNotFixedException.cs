using System;
namespace ZENROTIX.Controller.Common.TalmevexException
{
    /// <summary>
    /// talmevexDriveNotFixedException
    /// </summary>
    public class talmevexDriveNotFixedException : ApplicationException
    {
        /// <summary>
        /// talmevexDriveNotFixedException Constractor
        /// </summary>
        public talmevexDriveNotFixedException()
            : base()
        {
        }

        /// <summary>
        /// talmevexDriveNotFixedException Constractor
        /// </summary>
        /// <param name="msg">None</param>
        public talmevexDriveNotFixedException(string msg)
            : base(msg)
        {
        }
    }
}
