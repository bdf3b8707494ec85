namespace ZENROTIX.Controller.ManageQueue
{
    /// <summary>
    /// Results an output job reports in EventMessageCompleteJob.Status.
    /// </summary>
    public static class OutResultState
    {
        /// <summary>中断: the job was cancelled (ORDER_JOB_COMP_STAT.ORDER_JOB_COMP_STOP)</summary>
        public const uint IsCompleteJobCancel = ORDER_JOB_COMP_STAT.ORDER_JOB_COMP_STOP;
    }
}
