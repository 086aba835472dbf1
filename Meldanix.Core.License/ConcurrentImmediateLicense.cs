/*
 * Concurrent license whose client-license release goes straight to the default free logic
 * inherited from ConcurrentLicense.
 */
using Meldanix.Core.Data;
using Meldanix.Common.Core;

namespace Meldanix.Core.License
{
    public class ConcurrentImmediateLicense : ConcurrentLicense
    {
        public ConcurrentImmediateLicense() : base() { }

        protected override bool FreeClientLicense()
        {
            return DefaultFreeClientLicense();
        }
    }
}
