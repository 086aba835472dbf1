/*
 * Concurrent license that is marked non-transitory on initialization and always reports a current
 * license count of zero.
 */
namespace Meldanix.Core.License
{
    internal class PlaceholderClientLicense : ConcurrentImmediateLicense
    {
        public PlaceholderClientLicense() : base() { }

        internal override void Init(Session session, Product product)
        {
            base.Init(session, product);
            this.Transitory = false;
        }

        protected override long getCurrentLicenseCount()
        {
            return 0;
        }
    }
}
