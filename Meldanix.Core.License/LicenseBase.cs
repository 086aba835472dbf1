/*
 * Abstract root of all licenses. Init records the product and copies the bypass-timeout, consume
 * and skip-check flags from the session's signed authentication properties. Acquire and TryAcquire
 * route to the subclass's TryAcquire with failure set to throw or to return.
 */
using System.Collections.Concurrent;
using Meldanix.Common.Core;
using static Meldanix.Core.Audit.LogSecurityItem;
using Meldanix.Core.Data;
using Meldanix.Logging;

namespace Meldanix.Core.License
{
    public abstract class LicenseBase
    {

        internal abstract bool TryAcquire(FailureOptions options);

        internal abstract bool Free();

        internal LicenseBase()
        {
        }

        internal virtual void Init(Session session, string dataSourceName, Product product)
        {
            Init(session, product);
        }

        internal virtual void Init(Session session, Product product)
        {
            Product = product;
            // With a null session, the flags come from a SignedProps built with null, so Init also
            // works without a session.
            AuthenticationProperties.SignedProps authenticationProperties = session != null ? session.Authentication.SignedProperties : new AuthenticationProperties.SignedProps(null);
            BypassTimeout = authenticationProperties.BypassTimeout;
            ConsumeLicense = authenticationProperties.ConsumeLicense;
            SkipLicenseChecks = authenticationProperties.SkipLicenseChecks;
        }

        internal void Acquire()
        {
            // The result is discarded: under FailureOptions.Throw, failure is reported through the
            // throw option rather than a return value.
            TryAcquire(FailureOptions.Throw);     
        }

        internal bool TryAcquire()
        {
            return TryAcquire(FailureOptions.Return);
        }

        internal virtual bool IsExpired
        {
            get
            {
                // A product with an effective licensed copy count of zero counts as expired, and
                // the license maps drop expired entries when they are looked up.
                return this.Product.EffectiveCopiesLicensed == 0;
            }
        }
        
        public bool BypassTimeout { get; set; }
        public Product Product { get; protected set; }
        /// <summary>
        /// Reads 0 while no Product has been set.
        /// </summary>
        public ProductType ProductType => Product == null ? 0 : Product.ProductType;
        public bool ConsumeLicense { get; set; }
        public bool SkipLicenseChecks { get; set; }
        public bool Acquired { get; protected set; }
    }
}
