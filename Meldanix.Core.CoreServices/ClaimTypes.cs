/*
 * Claim type names that PrincipalExtensions looks up for tenant, auth token and user ID.
 */
namespace Meldanix.Core.CoreServices
{
  public class ClaimTypes
  {
    public const string TenantClaim = "Tenant";
    public const string AuthTokenClaim = "AuthToken";
    public const string UserIDClaim = "UserID";
    public const string SessionIDClaim = "SessionID";
  }
}
