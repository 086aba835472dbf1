/*
 * Supplies PIN settings and operations for one session's user, in the form of the
 * IPINConfigurationProvider that PINManager consults. The constructor reads the activity window,
 * the required flag and the failure limit once. Expiry, the need to create a PIN and the
 * bad-attempt count are read from the user on every access. Create and update calls go to User,
 * and its policy, mismatch and verification failures are turned into the PIN exception types so a
 * caller can tell which input was wrong.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.Healthcare;
using Meldanix.Core.PasswordPolicy;
using Meldanix.Localization;
using Meldanix.Types;
using System;
using System.Linq;
using Guard = Meldanix.Data.Guard;

namespace Meldanix.Core.MedicalRecords.PIN
{
    internal sealed class PINConfigurationProvider : IPINConfigurationProvider
    {
        private readonly Session _session;
        private readonly TimeSpan _activityTime;
        private readonly bool _isRequired;
        private readonly long _maxFailedPINAttempts;

        internal PINConfigurationProvider( Session session )
        {
            Guard.VerifyArgumentNotNull( session, "session" );
            _session = session;
            // Settings are looked up by the session's data source name, and PINActivityTime is
            // read as minutes, so a value of 15 gives a 15 minute window.
            var settings = MedicalSystemSettings.GetMedicalSystemSettings( _session.DataSourceName );
            _activityTime = TimeSpan.FromMinutes( settings.PINActivityTime );
            var authorizedFacilities = MedicalFacility.GetAuthorizedFacilities( _session );
            // A PIN is required if at least one facility the user is authorized for has PIN
            // verification turned on; with no authorized facilities this is false.
            _isRequired = authorizedFacilities.Any( facility => facility.UsePINVerification );
            _maxFailedPINAttempts = MedicalSystemSettings.MaxFailedPINAttempts;
        }

        public bool IsPINExpired { get { return User.IsPINExpired( _session ); } }

        public bool NeedsToCreatePIN { get { return BelviZaEmptyTime.IsBelviZaNull( _session.User.LastPINChangeTime ); } }

        public TimeSpan ActivityTime { get { return _activityTime; } }

        public bool IsRequired { get { return _isRequired; } }

        public long BadPINCount { get { return _session.User.BadPINCount; } }

        public long MaxFailedPINAttempts { get { return _maxFailedPINAttempts; } }

        public bool VerifyPIN( string PIN )
        {
            return User.VerifyPIN( _session, PIN );
        }

        public void CreatePIN( string password, string PIN, string confirmPIN )
        {
            // The account password is checked first, so a wrong password raises
            // PINCreationPasswordException before any PIN rule is applied.
            if ( !User.VerifyPassword( _session, password ) )
            {
                throw new PINCreationPasswordException( Strings.GetString( "STR_RC_INVALIDPASSWORD" ) );
            }
            try
            {
                // Creation passes an empty string in the place where UpdatePIN passes the old PIN.
                User.ChangePIN( _session, string.Empty, PIN, confirmPIN );
            }
            catch ( MeldanixException hex )
            {
                if ( hex is PolicyException || hex is PasswordsUnequalException )
                {
                    // Only the message is carried over; any other MeldanixException is rethrown
                    // unchanged with its original stack trace.
                    throw new PINCreationPINException( hex.Message );
                }
                else
                {
                    throw;
                }
            }
        }

        public void UpdatePIN( string oldPIN, string newPIN, string confirmNewPIN )
        {
            try
            {
                User.ChangePIN( _session, oldPIN, newPIN, confirmNewPIN );
            }
            catch ( MeldanixException hex )
            {
                if ( hex is PolicyException || hex is PasswordsUnequalException )
                {
                    throw new PINUpdateNewPINException( hex.Message );
                }
                else if ( hex is PasswordVerificationException )
                {
                    // A failed check of the old PIN gets its own exception, separate from the one
                    // for problems with the new PIN.
                    throw new PINUpdateOldPINException( hex.Message );
                }
                throw;
            }
        }
    }
}
