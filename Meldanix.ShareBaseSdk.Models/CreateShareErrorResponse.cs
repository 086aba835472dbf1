/*
 * Immutable error body read from JSON, holding the error text and whether the failure was an
 * invalid password.
 */
using Newtonsoft.Json;

namespace Meldanix.ShareBaseSdk.Models
{
    class CreateShareErrorResponse
    {
        public string Error { get; }
        public bool InvalidPassword { get; }

        [JsonConstructor]
        public CreateShareErrorResponse(string error, bool invalidPassword)
        {
            this.Error = error;
            this.InvalidPassword = invalidPassword;
        }
    }
}
