using System;
using Newtonsoft.Json;

namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// An OAuth 2.0 access token as the token endpoint answers it (RFC 6749 section 5.1); it
    /// expires expires_in seconds after it was received.
    /// </summary>
    [Serializable]
    public class OAuthToken : IAuthToken
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        [JsonProperty("expires_in")]
        public long ExpiresIn
        {
            get { return (long)(ExpiresOn - DateTime.UtcNow).TotalSeconds; }
            set { ExpiresOn = DateTime.UtcNow.AddSeconds(value); }
        }

        [JsonIgnore]
        public DateTime ExpiresOn { get; set; } = DateTime.MaxValue;

        public bool IsExpired()
        {
            return DateTime.UtcNow >= ExpiresOn;
        }

        public string AuthorizationToken()
        {
            return AccessToken;
        }
    }
}
