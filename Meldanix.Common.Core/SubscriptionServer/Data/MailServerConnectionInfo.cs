/*
 * Holds the settings for reaching one subscription account's mail server. These are the address,
 * port, SSL and user name, the password in encrypted form, and client, tenant and private key
 * values, while ServerType picks the connection kind.
 */
namespace Meldanix.Common.Core.SubscriptionServer.Data
{
    public class MailServerConnectionInfo
    {
        public string EncryptedPassword { get; set; }
        public long Port { get; set; }
        public string ServerAddress { get; set; }
        public EmailConnection ServerType { get; set; }
        public string UserName { get; set; }
        public bool UseSSL { get; set; }
        public bool UseWebAppAuthFlow { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string PrivateKey { get; set; }
        public string TenantId { get; set; }
    }
}
