using System.Collections.Generic;

namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// The configured <see cref="IAuthenticationProvider"/> items, in configuration order.
    /// </summary>
    public interface IAuthenticationProviderCollection : IEnumerable<IAuthenticationProvider>
    {
    }
}
