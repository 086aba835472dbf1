namespace Meldanix.Common.Core.Model
{
    /// <summary>
    /// A scan queue a batch may be sent to: its number and name.
    /// </summary>
    public class SendToQueueTargetModel : ModelBase
    {
        public SendToQueueTargetModel()
        {
        }
        public SendToQueueTargetModel(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
        public long QueueID
        {
            get { return GetValue<long>("QueueID"); }
            set { SetValue("QueueID", value); }
        }
        public string QueueName
        {
            get { return GetValue<string>("QueueName"); }
            set { SetValue("QueueName", value); }
        }
    }
}
