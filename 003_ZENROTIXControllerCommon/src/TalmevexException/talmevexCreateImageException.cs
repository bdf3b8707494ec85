/*
 * Declares an ApplicationException subclass with no state of its own; both constructors only
 * forward to the base, with or without a message, so callers can catch this exact type.
 */
using System;
namespace ZENROTIX.Controller.Common.TalmevexException
{
    public class talmevexCreateImageException : ApplicationException
    {
        /// <summary>
        /// talmevexCreateImageException Constractor
        /// </summary>
        public talmevexCreateImageException()
            : base()
        {
        }

        /// <summary>
        /// talmevexCreateImageException Constractor
        /// </summary>
        /// <param name="msg">None</param>
        public talmevexCreateImageException(string msg)
            : base(msg)
        {
        }
    }
}
