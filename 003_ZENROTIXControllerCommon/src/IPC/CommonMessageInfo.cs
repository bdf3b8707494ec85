namespace ZENROTIX.Controller.Common.IPC
{
    /// <summary>
    /// IPC message numbers the controller sends to the other programs of the system; the number is
    /// the one the message's IPC_Header MessageID names.
    /// </summary>
    public class CommonMessageInfo
    {
        public enum MessageId : uint
        {
            /// <summary>0x3230 to the input controller: start (or hold) reading a workgroup sub-order (018 ObserveFolder).</summary>
            ACQUIRE_IMAGE_INFO = 0x3230,
        }
    }
}
