/*
 * Named integer codes: negative values mark failures, zero success, plus multi-core flags.
 */
namespace ezcPcSpec.Common
{
    enum ApplicationResult
    {
        ExceptionOccurred = -3,
        NoArguments = -2,
        WrongProcessingType = -1,
        Success = 0,
        DONOT_FIXED = -10,
        USE_MULITICPUCORE = 1,
        /// <summary>
        /// Shares value 0 with Success, so the two members compare equal.
        /// </summary>
        DONOT_USE_MUITLCPUCORE = 0
    }
}
