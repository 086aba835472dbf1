/*
 * A List of claims identities built by copying the given sequence; TokenHelper wraps each
 * ValidateToken result in one.
 */
namespace Meldanix.Authentication.ADFS
{
    using System.Collections.Generic;
    using System.IdentityModel.Services;
    using System.Security.Claims;

    public class ClaimsIdentityCollection : List<ClaimsIdentity>
    {
        public ClaimsIdentityCollection(IEnumerable<ClaimsIdentity> list)
            : base(list)
        {
        }
    }
}
