/*
 * Tracks whether the current user's PIN entry is still valid by combining provider state with an
 * in-memory time of the last successful PIN action. Status is worked out again on every read. It
 * checks the provider's attempt count, creation need and expiry first, then the activity window.
 * Verify, Create and Update call the provider and, if it succeeds, restart the window. The
 * timestamp exists only in this instance, so each new PINManager starts from the initial value of
 * _lastActivityTime.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.PIN
{
    internal sealed class PINManager
    {
        public PINStatus Status
        {
            get
            {
                // Checks run in priority order: with BadPINCount 3 and MaxFailedPINAttempts 3 the
                // result is Exceeded even if the PIN is also expired or was never created.
                if ( PINAttemptsExceeded )
                {
                    return PINStatus.Exceeded;
                }
                if ( NeedsToCreatePIN )
                {
                    return PINStatus.ResetNeeded;
                }
                if ( IsExpired )
                {
                    return PINStatus.Expired;
                }
                if ( !HasActivityWindowPassed )
                {
                    return PINStatus.Verified;
                }
                return PINStatus.Required;
            }
        }

        public bool NeedsVerification
        {
            get
            {
                // When the provider does not require a PIN this is false, whatever Status returns.
                return _PINConfigurationProvider.IsRequired && Status != PINStatus.Verified;
            }
        }

        public bool IsRequired
        {
            get
            {
                return _PINConfigurationProvider.IsRequired;
            }
        }

        private bool IsExpired
        {
            get
            {
                return _PINConfigurationProvider.IsPINExpired;
            }
        }

        private bool NeedsToCreatePIN
        {
            get
            {
                return _PINConfigurationProvider.NeedsToCreatePIN;
            }
        }

        private bool HasActivityWindowPassed
        {
            get
            {
                // With ActivityTime of 15 minutes and a last success at 10:00, the window counts
                // as passed only after 10:15.
                return DateTime.Now > _lastActivityTime.Add( _PINConfigurationProvider.ActivityTime );
            }
        }

        private bool PINAttemptsExceeded
        {
            get
            {
                // Uses >=, so reaching the limit exactly already blocks further attempts.
                return _PINConfigurationProvider.BadPINCount >= _PINConfigurationProvider.MaxFailedPINAttempts;
            }
        }

        private readonly IPINConfigurationProvider _PINConfigurationProvider;
        private DateTime _lastActivityTime = BelviZaEmptyTime.Value;

        internal PINManager( IPINConfigurationProvider configProvider )
        {
            Guard.VerifyArgumentNotNull( configProvider );
            _PINConfigurationProvider = configProvider;
        }

        public static PINManager FromSession( Session session )
        {
            Guard.VerifyArgumentNotNull( session, "session" );
            return new PINManager( new PINConfigurationProvider( session ) );
        }

        public PINStatus Verify( string PIN )
        {
            if ( PINAttemptsExceeded )
            {
                // Once the limit is reached, the provider's VerifyPIN is not called at all.
                return Status;
            }
            if ( _PINConfigurationProvider.VerifyPIN( PIN ) )
            {
                // A wrong PIN leaves the timestamp unchanged, so it neither extends nor closes a
                // window that is still open.
                updateLastActivityTime();
            }
            return Status;
        }

        public void Create( string password, string PIN, string confirmPIN )
        {
            _PINConfigurationProvider.CreatePIN( password, PIN, confirmPIN );
            // Reached only if CreatePIN did not throw, so a rejected password or PIN leaves the
            // window as it was.
            updateLastActivityTime();
        }

        public void UpdateActivityTime()
        {
            // Extends the window only while it is still open; once it has lapsed, a new Verify is
            // needed to restart it.
            if ( Status == PINStatus.Verified )
            {
                updateLastActivityTime();
            }
        }

        public PINStatus Update( string oldPIN, string newPIN, string confirmNewPIN )
        {
            if ( PINAttemptsExceeded )
            {
                return Status;
            }
            // Exceptions from the provider propagate from here before the timestamp is touched.
            _PINConfigurationProvider.UpdatePIN( oldPIN, newPIN, confirmNewPIN );
            updateLastActivityTime();
            return Status;
        }

        private void updateLastActivityTime()
        {
            _lastActivityTime = DateTime.Now;
        }
    }
}
