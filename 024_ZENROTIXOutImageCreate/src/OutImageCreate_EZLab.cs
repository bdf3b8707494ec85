using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.OutImageCreate
{
    /// <summary>
    /// Output-image creator that the order manager starts in boot mode. The base class already
    /// switches to EZLab output itself when RunningMode.IsEZLabMode() is on.
    /// </summary>
    public class OutImageCreate_EZLab : OutImageCreate
    {
        public OutImageCreate_EZLab(ManageQueueBuffer QueueBuffer)
            : base(QueueBuffer)
        {
        }
    }
}
