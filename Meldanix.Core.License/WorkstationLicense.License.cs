using System;

using Meldanix.Core.Data;
using Meldanix.Common.Core;

namespace Meldanix.Core.License
{
    public class WorkstationLicense : ClientLicenseBase
    {
        public WorkstationLicense()
        {
        }

        /// <summary>
        /// Returns false only when the workstation product registration is missing or invalid and
        /// the options do not make the guard throw.
        /// </summary>
        protected override bool TryAcquireClientLicense(FailureOptions options)
        {
            RegisteredWorkstationProduct regProduct = Session.Workstation.RegisteredProducts.FindByProductType(Product.ProductType);
            if (regProduct == null || !regProduct.IsValid)
            {
                CommonCoreGuard.ThrowOptionalInvalidOperationException("Failed to verify workstation registration for product " + Product.ProductType.ToString() +
                                                               " on workstation # " + Session.Workstation.ID.ToString(), options);
                return false;
            }

            // Get our timestamp, keeping it relative to minimize overhead.
            Int64 relativeTimestamp = getRelativeTime();

            // Check-in and heartbeat are set to the same time before any record is written, so a
            // new record starts out fresh.
            LoggedUser.CheckIn = relativeTimestamp;

            // Initialize our heartbeat timestamp in our LD record to help
            // prevent periodic cleanups from zombie-izing this record before
            // we have a chance to.
            LoggedUser.HeartBeat = relativeTimestamp;

            ILicenseDataAccess licDAL = LicenseDataAccessRegistry.Instance.GetService().Create(Session);

            // Backup check for a zombie in our LD table
            licDAL.CleanOutZombiesAndTombstones(Product, relativeTimestamp - 10, 0);

            // Has a license seat already been checked out for this workstation and product at this check-in time?
            bool loggedUserExists = doesMatchingEntryExist();

            // Treat a match as a heartbeat and update the tombstone timestamp in the LD record
            if (loggedUserExists)
            {
                // An existing entry is updated in place through the ref. This avoids taking a
                // second seat for the same workstation and product.
                licDAL.UpdateLoggedUser(this.Session, this, ref _loggedUser);
            }
            else
            {
                // Add the new LoggedUser record to the LD.
                newLoggedUserEntry(relativeTimestamp, relativeTimestamp);
            }

            return true;
        }
    }
}
