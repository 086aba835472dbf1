namespace Meldanix.SMS.SDK
{
    /// <summary>A provider's user name and password, to be verified.</summary>
    public class Credentials
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
