/*
 * Holds allowed origins in a list built from the params array. DefaultServices creates one from a
 * single configured value.
 */
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.OWIN.Core.Common
{
    public class InMemoryCorsPolicy : ICorsPolicy
    {
        public InMemoryCorsPolicy(params string[] allowedOrigins)
        {
            AllowedOrigins = new List<string>(allowedOrigins);
        }

        public IEnumerable<string> AllowedOrigins { get; private set; }
    }
}
