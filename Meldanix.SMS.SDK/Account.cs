namespace Meldanix.SMS.SDK
{
    /// <summary>An SMS account: its name, provider type and provider, and the secret that proves it is owned.</summary>
    public class Account
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public AccountType Type { get; set; }

        public string ProviderId { get; set; }

        public string AccountSecret { get; set; }
    }
}
