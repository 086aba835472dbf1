/*
 * Extension methods that read tenant, user ID and session GUID values out of claims on an
 * IPrincipal or IIdentity. Each principal overload checks the principal and its Identity, then
 * forwards to the matching identity overload. That overload looks up one claim through getClaim
 * and converts its string value. Only a ClaimsIdentity can yield a claim; any other identity gives
 * the same defaults as a missing claim: a null tenant, user ID 0 and Guid.Empty.
 */
using System;
using System.Diagnostics;
using System.Security.Claims;
using System.Security.Principal;

using Meldanix.Common;

namespace Meldanix.Core.CoreServices
{
  public static class PrincipalExtensions
  {
    private const Int64 InvalidUser = 0L;

    [DebuggerStepThrough]
    public static String GetTenantName(this IPrincipal principal)
    {
      Guard.VerifyArgumentNotNull(principal, "principal");
      Guard.VerifyArgumentNotNull(principal.Identity, "Identity");
      return principal.Identity.GetTenantName();
    }

    [DebuggerStepThrough]
    public static System.Guid GetSessionGUID(this IPrincipal principal)
    {
      Guard.VerifyArgumentNotNull(principal, "principal");
      Guard.VerifyArgumentNotNull(principal.Identity, "Identity");
      return principal.Identity.GetSessionGUID();
    }

    /// <summary>
    /// Implementing core expects that non-anonymous users always have a userId.
    /// If the identity does not have a UserId claim then 0 is returned.
    /// </summary>
    [DebuggerStepThrough]
    public static Int64 GetUserID(this IPrincipal principal)
    {
      Guard.VerifyArgumentNotNull(principal, "principal");
      Guard.VerifyArgumentNotNull(principal.Identity, "Identity");
      return principal.Identity.GetUserID();
    }

    /// <summary>
    /// Implementing core expects that non-anonymous users always have a userId.
    /// If the identity does not have a UserId claim then 0 is returned.
    /// </summary>
    [DebuggerStepThrough]
    public static Int64 GetUserID(this IIdentity identity)
    {
      Guard.VerifyArgumentNotNull(identity, "identity");
      // Convert.ToInt64 turns a claim value of "42" into 42; a non-numeric value throws
      // FormatException and one outside the Int64 range throws OverflowException.
      Claim userIDClaim = identity.getClaim(Meldanix.Core.CoreServices.ClaimTypes.UserIDClaim);
      if (userIDClaim == null)
        return Core.CoreServices.PrincipalExtensions.InvalidUser;
      return Convert.ToInt64(userIDClaim.Value);
    }


    [DebuggerStepThrough]
    public static String GetTenantName(this IIdentity identity)
    {
      Guard.VerifyArgumentNotNull(identity, "identity");
      if (identity == null)
        return null;
      Claim tenantClaim = identity.getClaim(Meldanix.Core.CoreServices.ClaimTypes.TenantClaim);
      return tenantClaim?.Value;
    }

    [DebuggerStepThrough]
    public static System.Guid GetSessionGUID(this IIdentity identity)
    {
      Guard.VerifyArgumentNotNull(identity, "identity");
      // The session GUID comes from the AuthToken claim, not SessionIDClaim; Guid.Parse throws
      // FormatException if that value is not a well-formed GUID.
      Claim authTokenClaim = identity.getClaim(Meldanix.Core.CoreServices.ClaimTypes.AuthTokenClaim);
      if (authTokenClaim == null)
        return Guid.Empty;

      return Guid.Parse(authTokenClaim.Value);
    }

    [DebuggerStepThrough]
    private static Claim getClaim(this IIdentity identity, String claimName)
    {
      // FindFirst returns only the first claim of that type, so any duplicate claims after it are
      // ignored.
      ClaimsIdentity claimsIdentity = identity as ClaimsIdentity;
      if (claimsIdentity != null)
        return claimsIdentity.FindFirst(claimName);
      return null;
    }
  }
}
