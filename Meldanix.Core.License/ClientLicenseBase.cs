/*
 * Base class for per-session client licenses. Init builds a LoggedUser record from the session and
 * reads the product's sharing, free-prevention, unlimited-use and overage settings. TryAcquire
 * hands the actual grant to the subclass's TryAcquireClientLicense and, for non-transitory
 * licenses, subscribes to the data source's Heartbeat. Each heartbeat tick, or a call to
 * MaybeHeartbeat or ForceHeartbeat, writes the current license-minute value into the LoggedUser
 * row. Free releases the row through FreeClientLicense and unsubscribes. ReHydrate rebuilds an
 * already-acquired license from a stored LoggedUser and resumes its heartbeats.
 */
using System;
using Meldanix;
using Meldanix.Common.Core;
using static Meldanix.Core.Audit.LogSecurityItem;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Localization;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.License
{
    public abstract class ClientLicenseBase : LicenseBase
    {
        // for some reason, can't make this a property and have it "stick"
        // don't ask me why.
        protected LoggedUser _loggedUser;

        internal ClientLicenseBase()
            : base()
        {
        }

        internal override void Init(Session session, Product product)
        {
            // base.Init sets Product, BypassTimeout, ConsumeLicense and SkipLicenseChecks, which
            // TryAcquire and Free check later.
            base.Init(session, product);
            Session = session;

            // This first LoggedUser has no CheckIn or HeartBeat yet, and its ProductId is the
            // numeric product type, whereas newLoggedUserEntry stores Product.ID.
            LoggedUser = new LoggedUser
            {
                UserId = Session.User.ID,
                ProductId = (long)product.ProductType,
                WorkstationId = Session.Workstation.ID,
                TerminalSessionId = Session.Authentication.SignedProperties.TerminalSessionID,
                SessionId = Session.SessionID,
                SessionGuid = Session.Authentication.SignedProperties.ClientSessionIdentifier,
                Flags = 0
            };
            ProductInformation info = ProductInformationMap.GetProductInformation(product.ProductType);
            this.PreventFree = info.IsPersistentForSession;
            this.SharingAllowed = !info.IsNonshareable;
            this.UnlimitedUse = product.IsEnterprise;
            LicenseManager lm = LicenseManager.GetLicenseManager(Session.DataSourceName);
            // OveragesAllowed becomes true as soon as any product in the EmergencyAccess list is
            // licensed on this data source; with an empty list it stays false.
            foreach (ProductType overgagePt in info.EmergencyAccess)
            {
                if (lm.IsProductLicensed(overgagePt))
                {
                    OveragesAllowed = true;
                    break;
                }
            }
        }

        protected bool SharingAllowed { get; set; }


        public bool PreventFree { get; set; }

        protected bool UnlimitedUse { get; set; }

        public bool Transitory { get; protected set; }

        protected bool OveragesAllowed { get; set; }

        protected Session Session { get; private set; }


        public bool LicenseShared { get; set; }

        internal LoggedUser LoggedUser
        {
            get
            {
                return _loggedUser;
            }
            private set
            {
                _loggedUser = value;
            }
        }

        protected string DataSourceName => Session.DataSourceName;

        //
        // The main thing that we do here is try to get a license.
        // Once we've done that - we add ourselves to the heartbeat
        // and we are done.
        //
        internal sealed override bool TryAcquire(FailureOptions options)
        {
            // Starts true, so a license that does not consume, skips checks, or is already
            // acquired and not transitory reports success without touching the database.
            bool retVal = true;

            if (this.ConsumeLicense & !this.SkipLicenseChecks)
            {
                // A transitory license is re-acquired on every call and never joins the heartbeat,
                // so its row is refreshed only through these calls.
                if (!Acquired || Transitory)
                {
                    retVal = TryAcquireClientLicense(options);
                    if (retVal)
                    {
                        Acquired = true;
                        if (!Transitory)
                            AddHeartbeat();
                    }
                }
            }

            return retVal;
        }

        protected abstract bool TryAcquireClientLicense(FailureOptions options);


        /// <summary>
        /// FreeClientLicense is evaluated last, so it runs only when every other condition passes.
        /// The result is !Acquired: a license that was never acquired reports true, while an
        /// acquired one with PreventFree set, or whose FreeClientLicense returned false, reports
        /// false and keeps its heartbeat.
        /// </summary>
        internal sealed override bool Free()
        {
            if (this.ConsumeLicense &&
                !PreventFree &&
                !this.SkipLicenseChecks &&
                Acquired &&
                FreeClientLicense())
            {
                Acquired = false;
                RemoveHeartbeat();
            }
            return !Acquired;
        }

        protected virtual bool FreeClientLicense()
        {
            return DefaultFreeClientLicense();
        }

        protected bool DefaultFreeClientLicense()
        {
            bool retVal = false;

            // With PreventFree set this returns false. A shared license keeps its row for the
            // other sessions using it but still counts as freed.
            if (!PreventFree)
            {
                if (!LicenseShared)
                    LicenseDataAccessRegistry.Instance.GetService().Create(Session).DeleteLoggedUser(LoggedUser);
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Sets the license heartbeat in the database regardless of the current time interval.
        /// </summary>
        public void ForceHeartbeat()
        {
            // Writes the data source's current time, converted to license minutes, regardless of
            // when the last heartbeat was written.
            HeartbeatEventArgs hbeventargs = HeartbeatEventArgs.Create(Session.DataSourceName, null);
            DoHeartbeat(hbeventargs.Minutes);
        }

        /// <summary>
        /// Sets the license heartbeat in the database if the heartbeat interval is appropriate.
        /// </summary>
        public void MaybeHeartbeat()
        {
            HeartbeatEventArgs hbeventargs = HeartbeatEventArgs.Create(Session.DataSourceName, null);
            // Example: with a stored HeartBeat of 1000, a current value of 1004.9 writes nothing,
            // while 1005 or later writes.
            if ((hbeventargs.Minutes - LoggedUser.HeartBeat) >= 5.0)
            {
                DoHeartbeat(hbeventargs.Minutes);
            }
        }

        /// <summary>
        /// This method does the actual update of the heartbeat in the database and is periodically
        /// called by the Heartbeat object to maintain a license instance.  <br />
        /// This method will do nothing and return false if the current <see cref="Session"/> has been revoked.
        /// </summary>        
        /// <returns>
        /// A boolean flag indicating if the heartbeat was performed.
        /// </returns>
        protected virtual bool DoHeartbeat(double minutes)
        {
            Logger.ILogger.LogTrace("License heartbeat for session '{0}'", Session?.ID ?? string.Empty);

            // DisconnectIfRevoked returning true means the session was revoked; in that case
            // nothing is written and false is returned.
            bool heartBeatApplied = !Session.DisconnectIfRevoked();

            if (heartBeatApplied)
            {
                var dataAccess = LicenseDataAccessRegistry.Instance.GetService().Create(Session);
                // Convert.ToInt64 rounds to the nearest whole minute, with ties going to the even
                // value, so 1004.5 stores 1004 and 1005.5 stores 1006.
                LoggedUser.HeartBeat = Convert.ToInt64(minutes);
                // The field is passed by ref so that any instance UpdateLoggedUser assigns becomes
                // this license's LoggedUser.
                dataAccess.UpdateLoggedUser(Session, this, ref _loggedUser);
            }

            return heartBeatApplied;
        }

        private void OnHeartbeat(object sender, HeartbeatEventArgs args)
        {
            // Writes only once the tick's minutes reach the stored HeartBeat, so a HeartBeat set
            // into the future makes earlier ticks skip this license.
            if (args.Minutes >= LoggedUser.HeartBeat)
                DoHeartbeat(args.Minutes);
        }

        private void AddHeartbeat()
        {
            // Heartbeat queues the handler and adds it on its next tick. A new delegate built from
            // the same method and instance compares equal, which lets RemoveHeartbeat's delegate
            // match this one.
            Heartbeat.GetHeartbeat(DataSourceName).OnHeartbeat += new HeartbeatEventHandler(OnHeartbeat);
        }

        private void RemoveHeartbeat()
        {
            Heartbeat.GetHeartbeat(DataSourceName).OnHeartbeat -= new HeartbeatEventHandler(OnHeartbeat);
        }

        protected bool doesMatchingEntryExist()
        {
            // Returns whether the data access found and updated a matching entry; it may also
            // replace _loggedUser through the ref argument.
            return LicenseDataAccessRegistry.Instance.GetService().Create(Session).FindAndUpdateLoggedUser(Session, this, ref _loggedUser);
        }


        protected long getRelativeTime()
        {
            // Reads the data source's clock, converts it to license minutes via
            // Heartbeat.GetLicenseMinutes, and rounds the result to a long.
            return Convert.ToInt64(Heartbeat.GetLicenseMinutes(DataSource.GetDataSourceTime(Session.DataSourceName)));
        }

        protected void newLoggedUserEntry(long checkin, long licenseTime)
        {
            // OriginalCheckIn and HeartBeat both start at licenseTime, while CheckIn takes the
            // caller's value, which can differ, for example 0.
            LoggedUser loggedUser = new LoggedUser
            {
                UserId = Session.User.ID,
                ProductId = Product.ID,
                WorkstationId = Session.Workstation.ID,
                TerminalSessionId = Session.Authentication.SignedProperties.TerminalSessionID,
                SessionGuid = Session.Authentication.SignedProperties.ClientSessionIdentifier,
                LockCount = 0,
                Flags = 0,
                SessionId = Session.SessionID,
                CheckIn = checkin,
                OriginalCheckIn = licenseTime,
                HeartBeat = licenseTime
            };

            var dataAccess = LicenseDataAccessRegistry.Instance.GetService().Create(Session);
            dataAccess.Insert(loggedUser);
            dataAccess.UpdateNamedAndWorkstationLastUsedTimes(Session, loggedUser);
            // LoggedUser is replaced only after the insert and the last-used update have both
            // returned.
            LoggedUser = loggedUser;
        }

        internal static ClientLicenseBase ReHydrate(Session session, LoggedUser loggeduser, Product product)
        {
            ClientLicenseBase retVal = null;

            // Returns null when the product type has no ProductInformation; otherwise the stored
            // LoggedUser replaces the one the new instance holds, and the license is marked
            // acquired.
            ProductInformation info = ProductInformationMap.GetProductInformation(product.ProductType);
            if (info != null)
            {
                retVal = info.CreateClientLicense(session, product);
                retVal.LoggedUser = loggeduser;
                retVal.Acquired = true;

                if (!retVal.Transitory)
                {
                    // MaybeHeartbeat runs before subscribing, so a stored row five or more minutes
                    // old is refreshed at once instead of waiting for the next tick.
                    retVal.MaybeHeartbeat();
                    retVal.AddHeartbeat();
                }
            }

            return retVal;
        }
    }
}
