/*
 * Maps the snake_case fields of an OAuth token JSON response onto properties so Newtonsoft.Json
 * can deserialize them.
 */
using Newtonsoft.Json;

namespace Meldanix.Integrations.Messaging
{
    public class AuthToken
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
        [JsonProperty("token_type")]
        public string TokenType { get; set; }
        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }
        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }
    }
}
