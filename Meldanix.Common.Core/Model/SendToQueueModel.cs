namespace Meldanix.Common.Core.Model
{
    /// <summary>
    /// The scan queues a batch may be sent to, as the send-to-queue dialog lists them.
    /// </summary>
    public class SendToQueueModel : ModelBase
    {
        public SendToQueueModel()
        {
        }
        public SendToQueueModel(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
        /// <summary>
        /// The targets of the element list held under "TargetQueues"; empty when there is none.
        /// </summary>
        public Meldanix.Common.Core.ModelListBase<SendToQueueTargetModel> TargetQueues
        {
            get { return new Meldanix.Common.Core.ModelListBase<SendToQueueTargetModel>(GetValue<Meldanix.Types.ElementList>("TargetQueues")); }
            set { SetValue("TargetQueues", value == null ? null : value.BackingElementList); }
        }
    }
}
