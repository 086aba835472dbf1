using Meldanix.Common.Core;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogSecurityItem;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;

namespace Meldanix.Core.License
{
    public class ConcurrentLicense : ClientLicenseBase
    {
        public ConcurrentLicense()
            : base()
        { }

        internal override void Init(Session session, Product product)
        {
            base.Init(session, product);
            // Deferred licensing makes the seat transitory: CheckIn stays 0 and no heartbeat is
            // kept.
            if (session.Authentication.SignedProperties.DeferLicense)
                Transitory = true;
        }

        protected override bool TryAcquireClientLicense(FailureOptions options)
        {
            bool hasLicense = false;
            long licenseTime = getRelativeTime();

            // CheckIn is tricky.  There are 3 modes that determine CheckIn value.
            // concurrent - The client checks for zombies, then checks if there are already enough "concurrent" licenses for the pool.  During
            // the actual "check" part, it relies on a fudge factor to bias the check to make it ALWAYS true, that way we don't count licenses that
            // are temporarily released due to documents "saving" in caches.
            // The checkin time fudge factor is lengthened to create a window when checkin seems free.  After checkin doesn't reflect license status, the license is removed by by heartbeat when 
            // its also timed out as a zombie (15 minutes of non existent heartbeating).
            // named - default checkin is 0, license is free when not acquired.
            // shared - default checkin is 1, license is always active, can never be freed.

            LoggedUser.CheckIn = licenseTime + 5;
            // Setting both values 5 minutes ahead covers one heartbeat interval before the row
            // could look stale.
            LoggedUser.HeartBeat = licenseTime + 5;

            // Zombies are cleared before counting, so dead sessions older than 15 minutes, and
            // logged-out tombstones, do not use up seats.
            cleanZombies(licenseTime, (long)15, true);

            //
            // check UserGroup affinity
            //
            UserGroup primaryGrp = Session.User.PrimaryUserGroup;
            // User-group affinity is checked before any sharing or counting. With Return options
            // this fails quietly with false.
            if (primaryGrp?.DoesAffinityPreventLicense(Product.ProductType) == true)
            {
                CommonCoreGuard.ThrowOptional(new InvalidLicensingException("License Affinity settings restrict the consumption of license '" + Product.ProductType + "' by user '" + Session.User.ID + "'."), options);
                return false;
            }

            ILicenseDataAccess dataAccess = LicenseDataAccessRegistry.Instance.GetService().Create(Session);

            //
            // See if this product is already in use and available (ie. opened by another user).
            // If so, we'll be able to share because we have permission from the License object.
            //

            //  Check the flag on the Workstation OBJECT directly, not just the Session, because the object on the Session is a panel object.
            //  Had to do it VIA the session, because there's no way to get to the workstation VIA the panel object.
            if (Session.Authentication.ShareLicenses &&
                        SharingAllowed && doesMatchingEntryExist())
            {
                hasLicense = true;
            }

            if (!hasLicense)
            {
                // Enterprise products grant the seat without counting.
                hasLicense = UnlimitedUse;
            }

            //
            // no licensetimes allowed - just updates
            //

            if (!hasLicense)
            {
                long pGroupId = 0;
                bool isConsumptionAllowed = dataAccess.IsUserGroupUnderMaxReservedLicenseForSingleOrPrimaryGroup(Session.User, Product, out pGroupId);
                long lCount = getCurrentLicenseCount();

                // A seat needs all three: reserved-license eligibility, the group being under its
                // maximum, and other sessions holding fewer seats than the effective count. For
                // example, with 10 effective copies the seat is granted while 9 or fewer are held.
                if (dataAccess.canUserAcquireFromReservedLicenses(Session.User, Product)
                        && isConsumptionAllowed
                        && lCount < Product.EffectiveCopiesLicensed)
                    hasLicense = true;
                else if (OveragesAllowed)
                {
                    LoginLicenseOverageConcurrent loginLicenseEntry = AuditEntry.NewEntry<LoginLicenseOverageConcurrent>(Session);
                    // The audit entry records the nominal CopiesLicensed, and this session counted
                    // as number lCount + 1.
                    loginLicenseEntry.MaxLicenses = Product.CopiesLicensed;
                    loginLicenseEntry.NumberLicenses = lCount + 1;
                    loginLicenseEntry.ProductID = Product.ID;
                    loginLicenseEntry.ClientName = Strings.GetString("STR_RC_CONCURRENTCLIENT", SystemProperties.GetSystemProperties(Session.DataSourceName).ServerLogLocale);
                    loginLicenseEntry.Save();

                    // Flags the user as running on emergency overage access.
                    Session.User.EmergencyOverride = true;
                    hasLicense = true;

                }
                else
                {
                    Meldanix.Types.MeldanixException failExc = null;
                    // When consumption was allowed, the product-wide limit caused the failure;
                    // otherwise the user group's reserve limit did.
                    if (isConsumptionAllowed)
                    {
                        failExc = new MaxLicensesException("Could not acquire concurrent license #(" + Product.ID + "), product type '" + Product.ProductType + "'. Maximum number of concurrent licenses reached.");
                    }
                    else
                    {
                        failExc = new MaxConcurrentLicensesException("Could not acquire concurrent license #(" + Product.ID + "), product type '" + Product.ProductType + "'. Maximum number of concurrent licenses reached for user group #(" + pGroupId + ").");
                    }

                    CommonCoreGuard.ThrowOptional(failExc, options);
                }
            }

            if (hasLicense)
            {
                //  If this loggedUser is a blank, new one, the database doesn't know about it yet, so we'll need to insert
                //  it as a new entry, instead of just doing an update (below).
                if (LoggedUser.IsNew)
                {
                    // Transitory seats are inserted with CheckIn 0, so they never count as checked
                    // in.
                    newLoggedUserEntry(Transitory ? 0 : licenseTime + 5, licenseTime + 5);
                }
                else
                {
                    if (Transitory)
                    {
                        LoggedUser.HeartBeat = licenseTime + 5;
                        LoggedUser.CheckIn = 0;
                    }

                    dataAccess.UpdateLoggedUser(Session, this, ref _loggedUser);
                }
            }

            return hasLicense;
        }

        /// <summary>
        /// Key method for releasing a license for any concurrent products.
        /// </summary>
        protected override bool FreeClientLicense()
        {
            if (!LicenseShared)
            {
                var dataAccess = LicenseDataAccessRegistry.Instance.GetService().Create(Session);
                // The row is deleted only when timeouts are bypassed or the original check-in time
                // has passed. Otherwise it is only marked free, with CheckIn 0 and HeartBeat
                // rolled back, and zombie cleanup removes it later.
                if (BypassTimeout || (LoggedUser.OriginalCheckIn <= getRelativeTime()))
                {
                    // We only delete the record if there is no way the whole session is open, in all other cases,
                    // we only MARK it as free, until the entire session gets timed out.

                    dataAccess.DeleteLoggedUser(LoggedUser);
                }
                else
                {
                    LoggedUser.HeartBeat = LoggedUser.OriginalCheckIn;
                    LoggedUser.CheckIn = 0;

                    // A local copy is passed, so the update cannot replace the cached LoggedUser
                    // instance.
                    var loggedUser = LoggedUser;
                    dataAccess.UpdateLoggedUser(Session, this, ref loggedUser);
                }
            }
            return true;
        }

        protected virtual long getCurrentLicenseCount()
        {
            // Counts rows for this product held by sessions other than this one.
            return LicenseDataAccessRegistry.Instance.GetService().Create(Session).GetOtherLoggedUsersForProduct(Session.SessionID, this.Product.ProductType);
        }

        private void cleanZombies(long licenseTimeMinutes, long ageToClearMinutes, bool clearLoggedOutUsers)
        {
            ILicenseDataAccess dataAccess = LicenseDataAccessRegistry.Instance.GetService().Create(Session);

            if (clearLoggedOutUsers)
            {
                dataAccess.CleanOutZombiesAndTombstones(Product, licenseTimeMinutes, ageToClearMinutes);
            }
            else
            {
                dataAccess.CleanOutZombies(Product, licenseTimeMinutes, ageToClearMinutes);
            }
        }

    }
}
