using System;
using Meldanix.Localization;

namespace Meldanix.Core.PasswordPolicy
{
    /// <summary>
    /// PolicyEvaluator Class
    /// </summary>
    public class PolicyEvaluator
    {
        private String _dataSourceName;
        private Policy _policy;
        private PolicySubject _subject;

        /// <summary>
        /// Check if a password is expired
        /// </summary>
        public void CheckPasswordExpiration()
        {
            var context = new ExpirationRule.Context( _dataSourceName, _subject );

            // Check if password is expired
            foreach( ExpirationRule expirationRule in _policy.GetFilteredRules<ExpirationRule>() )
            {
                expirationRule.Evaluate( context );
            }
        }

        /// <summary>
        /// Check if a password can be changed
        /// </summary>
        public void CheckPasswordChangeable()
        {
            // A change blocked too soon is still allowed when the password has already expired, so
            // the user is not stuck with an expired password.
            try
            {
                var context = new ChangeAttemptRule.Context( _dataSourceName, _subject );

                // Check if password can be changed / too recently changed
                foreach( ChangeAttemptRule changeAttemptRule in _policy.GetFilteredRules<ChangeAttemptRule>() )
                {
                    changeAttemptRule.Evaluate( context );
                }
            }
            catch( PolicyException )
            {
                // if password is not changeable, then check for password expiration
                Boolean changeException = false;
                try
                {
                    // The expiration exception is swallowed; it only serves to show that the
                    // password has expired.
                    CheckPasswordExpiration();
                }
                catch( PolicyException )
                {
                    changeException = true;
                }
                if( !changeException )
                {
                    // Rethrows the original change rule failure when the password has not expired.
                    throw;
                }
            }
        }

        /// <summary>
        /// Checks if a new password is valid
        /// </summary>
        /// <param name="oldpassword">Old Password</param>
        /// <param name="newpassword">New Password</param>
        public void CheckNewPassword( String oldpassword, String newpassword )
        {
            var context = new CompositionRule.Context( _dataSourceName, _subject, oldpassword, newpassword );

            foreach( CompositionRule compositionRule in _policy.GetFilteredRules<CompositionRule>() )
            {
                compositionRule.Evaluate( context );
            }
        }

        /// <summary>
        /// Checks a password entered for adding or updating a user is valid
        /// </summary>
        /// <param name="password">New Password</param>
        public void AdminCheckNewPassword( String password )
        {
            // The old password is empty, so only content rules run; composition rules that compare
            // old and new are skipped.
            var context = new CompositionRule.Context( _dataSourceName, _subject, string.Empty, password );

            //At the moment we have no method of passing a password that should be evaluated as the
            //old password.  If when we hit on a feature of needing to make that distinction, the only
            //tricky part is determining at what instance the caller of this function wants the evaluation
            //performed.  Is the old pswd 'empty' or 'whatever it currently is' in the case of an admin
            //changing a password.
            foreach( ContentRule contentRule in _policy.GetFilteredRules<ContentRule>() )
            {
                contentRule.Evaluate( context );
            }
        }

        /// <summary>
        /// Checks to see if there is an preexisting lockout on the account.  This is different from
        /// CheckForNewLockout, because an existing lockout prevents the user from even entering their
        /// accccount information.
        /// </summary>
        public void CheckForExistingLockout()
        {
            // Collects the lockout reasons that some rule can evaluate or release.
            var foundAccountLockouts = new System.Collections.Generic.HashSet<AccountLockoutReason>();

            foreach( ExistingLockoutRule lockout in _policy.GetFilteredRules<ExistingLockoutRule>() )
            {
                foundAccountLockouts.Add( lockout.LockoutReason );
            }

            // A lock whose reason no rule handles is reported as locked straight away, since
            // nothing could ever release it.
            if( _subject.IsUserLockedOut && !foundAccountLockouts.Contains( _subject.LockoutReason ) )
            {
                throw new PolicyException( PolicyErrorCode.ACCOUNTLOCKED, Strings.GetString( "STR_RC_PASSWORD_ACCT_LOCKED" ) );
            }

            var context = new ExistingLockoutRule.Context( _dataSourceName, _subject );

            // Check if account is locked
            foreach( ExistingLockoutRule existingLockoutRule in _policy.GetFilteredRules<ExistingLockoutRule>() )
            {
                existingLockoutRule.Evaluate( context );
            }
        }

        /// <summary>
        /// Checks to see if the user has failed password logins.  That is it also
        /// checks for any pre-existing user locks effectively doing a sub-set of
        /// CheckForExistingLockout.  If there was a bad pswd, it, including the associated logic 
        /// like updating the policysubject, find the first rule with respect to the given AccountLockoutReason
        /// that failed.
        /// </summary>
        public void CheckForNewLockout()
        {
            var context = new LockoutDetectionRule.Context( _dataSourceName, _subject );

            // Check if account is locked
            foreach( LockoutDetectionRule lockoutDetectionRule in _policy.GetFilteredRules<LockoutDetectionRule>() )
            {
                lockoutDetectionRule.Evaluate( context );
            }
        }

        /// <summary>
        /// Checks to see if the account is locked due to Failed login
        /// </summary>
        public void CheckForFailedLoginLockout()
        {
            var context = new FailedLoginLockoutRule.Context( _dataSourceName, _subject );

            // Check if account is locked
            foreach( FailedLoginLockoutRule failedLoginLockoutRule in _policy.GetFilteredRules<FailedLoginLockoutRule>() )
            {
                failedLoginLockoutRule.Evaluate( context );
            }
        }

        /// <summary>
        /// The subject decides whether password or PIN data is checked.
        /// </summary>
        public PolicyEvaluator( Policy policy, String dataSourceName, PolicySubject subject )
        {
            _policy = policy;
            _dataSourceName = dataSourceName;
            _subject = subject;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="policy">Current user's password policy</param>
        public PolicyEvaluator( Policy policy, String dataSourceName )
        : this( policy, dataSourceName, new UserPswdPolicySubject( dataSourceName, new User( dataSourceName ) ) ) {}
    }
}
