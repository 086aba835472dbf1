namespace Meldanix.SMS.SDK
{
    /// <summary>A text message: the account that sends it, the numbers, the text and the status callback URL.</summary>
    public class Message
    {
        public long AccountId { get; set; }

        public string From { get; set; }

        public string To { get; set; }

        public string Body { get; set; }

        public string StatusCallback { get; set; }
    }
}
