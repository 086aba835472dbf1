namespace Meldanix.Common.Core.SubscriptionServer.Data
{
    public class Subscription
    {
        public long ID { get; set; }
        public string Name { get; set; }
        public long EmailDocTypeID { get; set; }
        public long AttachDocTypeID { get; set; }
        public long RuleKeyTypeID { get; set; }
        public long ScanQueueID { get; set; }
        public bool OCRImageAttachments { get; set; }
        public bool ScanFullIndex { get; set; }
        public bool SaveAsPlainText { get; set; }
        public bool IncludeEmbeddedAttachments { get; set; }
        public SubscriptionRuleList Rules { get; set; }

        /// <summary>
        /// What an email is archived by when no subscription of its account matches: no rules,
        /// no document types set, embedded attachments included.
        /// </summary>
        public static Subscription DefaultSubscription
        {
            get
            {
                return new Subscription
                {
                    Name = "Default",
                    IncludeEmbeddedAttachments = true,
                    Rules = new SubscriptionRuleList()
                };
            }
        }
    }
}
