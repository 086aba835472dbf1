/*
 * Server licenses are acquired unless license checks apply and the product has zero effective
 * copies, and freeing them always returns false. The registered variant also requires the product
 * to be registered to this workstation, both when acquiring and when checking expiry. Once it is
 * found expired, it stays expired.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.License
{
	public class ServerLicense : LicenseBase
	{
        public ServerLicense() : base()
        {
        }

        internal override bool TryAcquire(FailureOptions options)
        {
            var toRtn = true;

            if (!SkipLicenseChecks)
            {
                 if (Product.EffectiveCopiesLicensed == 0)
                {
                    // If ThrowOptional returns instead of throwing, the license is recorded as not
                    // acquired and false is returned.
                    CommonCoreGuard.ThrowOptional(new MaxLicensesException($"Failed to acquire server license '{Product.Name}'."), options);
                    toRtn = false;
                }
            }

            Acquired = toRtn;

            return toRtn;
        }

        /// <summary>
        /// Always returns false and leaves Acquired unchanged.
        /// </summary>
        internal override bool Free()
        {
            return false;
        }
    }

    internal class RegisteredServerLicense : ServerLicense
    {
        internal override void Init(Session session, string dataSourceName, Product product)
        {
            base.Init(session, dataSourceName, product);
            DataSourceName = dataSourceName;
        }

        private string DataSourceName { get; set; }

        /// <summary>
        /// Sticky: once true it is never reset, so a later registration does not clear it.
        /// </summary>
        bool _expired = false;
        internal override bool IsExpired
        {
            get
            {
                bool isExpired = _expired;

                if (!isExpired)
                    isExpired = base.IsExpired;

                if (!isExpired)
                    isExpired = !Workstation.GetWorkstation(DataSourceName).IsProductRegistered(this.Product.ProductType);

                _expired = isExpired;

                return isExpired;
            }
        }

        internal override bool TryAcquire(FailureOptions options)
        {
            // Registration is checked only after the base check passes, and a failed registration
            // sets Acquired back to false.
            var toReturn = base.TryAcquire(options);
            if (toReturn)
            {
                toReturn = Workstation.GetWorkstation(DataSourceName).IsProductRegistered(this.Product.ProductType);
                Acquired = toReturn;

                if (!toReturn)
                {
                    CommonCoreGuard.ThrowOptional(new LicenseNotAssignedException($"Failed to acquire server license '{Product.Name}'.  The product is not registered to the application server machine."), options);
                }
            }
            return toReturn;
        }
    }
}
