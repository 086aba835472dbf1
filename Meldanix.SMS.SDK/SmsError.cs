namespace Meldanix.SMS.SDK
{
    /// <summary>The error body the SMS API returns: its detail is the message.</summary>
    public class SmsError
    {
        public string Detail { get; set; }
    }
}
