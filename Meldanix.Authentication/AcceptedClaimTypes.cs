/*
 * Claim type URIs kept as constants: three under the xmlsoap 2005 identity claims namespace, two
 * under Microsoft's 2008 one, and a custom URN for the real name. Name and Role match the
 * framework's ClaimTypes.Name and ClaimTypes.Role, which ClaimsIdentity uses by default.
 * Comparisons need the exact string.
 */
namespace Meldanix.Authentication
{
    public static class AcceptedClaimTypes
    {
        public const string AuthenticationMethod = "http://schemas.microsoft.com/ws/2008/06/identity/claims/authenticationmethod";
        public const string Name = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name";
        public const string NameIdentifier = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier";
        public const string Email = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress";
        public const string RealName = "urn:meldanix:claimtypes:realname";
        public const string Role = "http://schemas.microsoft.com/ws/2008/06/identity/claims/role";
    }
}
