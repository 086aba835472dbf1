using System;
using Meldanix.Core.Audit;

namespace Meldanix.Core.License
{
    /// <summary>
    /// TrackedIncreasedCapacityNamedUserLicense provides the same functionality as IncreasedCapacityNamedUserLicense,
    /// but also tracks when the license is used
    /// </summary>
    public class TrackedIncreasedCapacityNamedUserLicense : IncreasedCapacityNamedUserLicense
    {
        #region Private
        /// <summary>
        /// Day number, counted from relative time in minutes, of the last activity audit; it stops
        /// duplicate audits within the same day.
        /// </summary>
        private long currentday = 0;
        #endregion

        #region Base implementations

        /// <summary>
        /// This is overridden because we want to keep track of actual non-zero days
        /// </summary>
        /// <param name="minutes">minutes represented as a double. any seconds will be stored as a fraction of minutes.</param>
        /// <returns>true for success, false for failure</returns>
        protected override bool DoHeartbeat(double minutes)
        {
            bool success = base.DoHeartbeat(minutes);

            // The "minutes" portion of DoHeartBeat is not reliable because it's based on a cached value.
            // Convert to check for new day, instead
            if (success)
            {
                // The minutes are rounded to whole minutes and then divided down to a day index;
                // for example 4320 minutes gives day 3.
                long dayunderstudy = Convert.ToInt64(minutes) / 60 / 24;
                // Only the first successful heartbeat of a new day writes an activity audit.
                if ( dayunderstudy != currentday )
                {
                    LogSecurityItem.TrackedLicenseActive auditItem = AuditEntry.NewEntry<LogSecurityItem.TrackedLicenseActive>(this.Session);
                    auditItem.ProductType = this.ProductType;
                    auditItem.User = this.Session.User;
                    auditItem.Save();
                    currentday = dayunderstudy;
                }
            }

            return success;
        }

        /// <summary>
        /// Acquire the license
        /// </summary>
        /// <param name="options">The exception throwing options, if any</param>
        /// <returns></returns>
        protected override bool TryAcquireClientLicense(FailureOptions options)
        {
            bool success = base.TryAcquireClientLicense(options);

            if (success)
            {
                // The day is seeded from the acquisition heartbeat so that a heartbeat on the same
                // day writes no extra activity audit.
                currentday = this.LoggedUser.HeartBeat / 60 / 24;

                LogSecurityItem.TrackedLicenseAcquired auditItem = AuditEntry.NewEntry<LogSecurityItem.TrackedLicenseAcquired>(this.Session);
                auditItem.ProductType = this.ProductType;
                auditItem.User = this.Session.User;
                auditItem.Save();
            }
            return success;
        }

        /// <summary>
        /// Free the license
        /// </summary>
        /// <returns></returns>
        protected override bool FreeClientLicense()
        {
            bool success = base.FreeClientLicense();

            if (success)
            {
                LogSecurityItem.TrackedLicenseReleased auditItem = AuditEntry.NewEntry<LogSecurityItem.TrackedLicenseReleased>(this.Session);
                auditItem.ProductType = this.ProductType;
                auditItem.User = this.Session.User;
                auditItem.Save();
            }
            return success;
        }
        #endregion
    }
}
