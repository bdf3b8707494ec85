/*
 * Defines an exception type that adds nothing beyond ApplicationException; one constructor passes
 * a message to the base and the other passes none, giving callers a distinct type to throw and
 * catch.
 */
using System;
namespace ZENROTIX.Controller.Common.TalmevexException
{
    public class talmevexOrderStateMachineException : ApplicationException
    {
        /// <summary>
        /// talmevexOrderStateMachineException Constractor
        /// </summary>
        public talmevexOrderStateMachineException()
            : base()
        {
        }

        /// <summary>
        /// talmevexOrderStateMachineException Constractor
        /// </summary>
        /// <param name="msg">None</param>
        public talmevexOrderStateMachineException(string msg)
            : base(msg)
        {
        }
    }
}
