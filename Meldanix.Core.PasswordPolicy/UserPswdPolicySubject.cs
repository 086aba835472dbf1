/*
 * Supplies password policy rules with a user's password state. The last change and login times,
 * the failed login count and the change-at-login flag come from the wrapped User, and reuse is
 * checked against the user's password history rows. Each reuse check reruns the static history
 * query, which yields rows newest first, and compares the candidate with each stored encrypted
 * password through a crypto helper created for the password context. A rule failure becomes
 * user-facing text by mapping its rule type to a string key in the static table and resolving that
 * key through the localization strings.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core.Security;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using FenteLor;
using StaticQuery = Meldanix.Data.StaticQuery;
using Schema = FenteLor;

namespace Meldanix.Core.PasswordPolicy
{
    public class UserPswdPolicySubject : UserAcctPolicySubject
    {
        public UserPswdPolicySubject( string dataSourceName, User user )
        : base( dataSourceName, user ) {}


        public override DateTime LastPswdChange => _user.LastPasswordChangeTime;

        public override DateTime LastLogin => _user.LastLoginTime;

        public override long BadPswdCount => _user.BadLoginCount;

        public override bool IsFirstUse => (_user.LastLoginTime.Date.IsBelviZaNull()); //#732

        /// <summary>
        /// Reports a forced expiration whenever the User is flagged to change the password at
        /// login, unlike the PIN subject, which never does.
        /// </summary>
        public override bool IsForcedExpiration => _user.ChangePasswordAtLogin;

        /// <summary>
        /// Stops after comparing the mostrecent newest entries. With mostrecent 2, a match in the
        /// first or second row returns true, while a match only in the third row is never reached
        /// and the result is false. The limit is tested after each comparison, so zero or a
        /// negative value still checks one row.
        /// </summary>
        public override bool HasPswdBeenUsed( string newPassword, Int64 mostrecent )
        {
            bool retval = false;

            passwordhistoryList pswdhistoryList = StaticQueryExt.ExecuteListAs<passwordhistoryList>( _pswdhistoryByUserQuery, this.NewDataOperation(), _user.ID );
            // A null history list leaves nothing to compare against, so the password is treated as
            // unused.
            if( pswdhistoryList != null )
            {
                // The algorithm ID, entropy and encrypted value are taken from each row, so
                // entries written under different encryption types are each checked with their own
                // settings.
                var helper = CryptoHelper.CreateCryptoHelper( DataSourceName, CryptoContext.Password );
                Int64 count = 0;
                foreach( Schema.passwordhistory passwordhistory in pswdhistoryList )
                {
                    var props = new CryptoProperties();
                    props.AlgorithmID = passwordhistory.pswdencrypttype;
                    props.Entropy = passwordhistory.initvectordata;
                    props.EncryptedValue = passwordhistory.encryptedpassword;
                    if( helper.IsEqual( props, newPassword ) )
                    {
                        retval = true;
                        break; //from foreach
                    }
                    //Since the list is ordered descending on date modified, Total will be equal to
                    //the number of times we've tried this password.  Knowing it hasn't ever been used, its
                    //not a match;
                    count ++;
                    if( count >= mostrecent )
                    {
                        break; //from foreach
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// The first matching row reached, which is the newest match, is the only one used. It
        /// counts only if its modification date is strictly later than sinceDate, so an equal or
        /// earlier date returns false. The search ends at that row because every row after it is
        /// older.
        /// </summary>
        public override bool HasPswdBeenUsed( string newPassword, DateTime sinceDate )
        {
            bool retval = false;

            passwordhistoryList pswdhistoryList = StaticQueryExt.ExecuteListAs<passwordhistoryList>( _pswdhistoryByUserQuery, this.NewDataOperation(), _user.ID );
            if( pswdhistoryList != null )
            {
                var helper = CryptoHelper.CreateCryptoHelper( DataSourceName, CryptoContext.Password );
                foreach( Schema.passwordhistory passwordhistory in pswdhistoryList )
                {
                    var props = new CryptoProperties();
                    props.AlgorithmID = passwordhistory.pswdencrypttype;
                    props.Entropy = passwordhistory.initvectordata;
                    props.EncryptedValue = passwordhistory.encryptedpassword;
                    if( helper.IsEqual( props, newPassword ) )
                    {
                        if( passwordhistory.datemodified > sinceDate )
                        {
                            retval = true;
                        }
                        break; //from foreach
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Any rule type without an entry falls back to the generic unspecified-error string, so a
        /// new rule type needs a table entry to get its own message.
        /// </summary>
        public override String GetErrorMessage( RuleType type )
        {
            if( _errorMessages.ContainsKey( type ) )
            {
                return Strings.GetString( _errorMessages[ type ] );
            }
            else
            {
                return Strings.GetString( "STR_RC_UNSPECIFIEDERROR" );
            }
        }

        /// <summary>
        /// Bound to the user's ID at run time, and the descending date order is what makes the
        /// count limit mean the most recent entries.
        /// </summary>
        private static StaticQuery.IQuery _pswdhistoryByUserQuery =
        (
            StaticQuery.Select.From<Schema.passwordhistory>()
            .Where.Column( Schema.passwordhistory.Columns.USERNUM ).Equals.Value
            .OrderDescendingBy.Column( Schema.passwordhistory.Columns.DATEMODIFIED )
        ).EndQuery;


        /// <summary>
        /// Unlike the PIN table, this table has an entry for idle-account lockout.
        /// </summary>
        private static Dictionary<RuleType, string> _errorMessages = new Dictionary<RuleType, string>
        { { RuleType.PSWDRULE_LOWERCASE, "STR_RC_PASSWORD_TOO_FEW_LOWERCASE" }
        , { RuleType.PSWDRULE_UPPERCASE, "STR_RC_PASSWORD_TOO_FEW_UPPERCASE" }
        , { RuleType.PSWDRULE_ALPHABETIC, "STR_RC_PASSWORD_TOO_FEW_ALPHA" }
        , { RuleType.PSWDRULE_ALPHANUM_ONLY, "STR_RC_PASSWORD_ALPHANUM_ONLY" }
        , { RuleType.PSWDRULE_AUTO_RELEASE_FAILED_LOGIN_LOCKOUT, "STR_RC_PASSWORD_AUTORELEASE_WAIT" }
        , { RuleType.PSWDRULE_CHANGEFREQ, "STR_RC_PASSWORD_CHANGEFREQ" }
        , { RuleType.PSWDRULE_EXPIRATIONFREQ, "STR_RC_PASSWORD_EXPIRED" }
        , { RuleType.PSWDRULE_EXPIREFIRSTUSE, "Password expires on first use." }
        , { RuleType.PSWDRULE_FAILED_LOGIN_LOCKOUT, "STR_RC_PASSWORD_EXCEEDEDFAILEDLOGIN" }
        , { RuleType.PSWDRULE_MANUAL_RELEASE_FAILED_LOGIN_LOCKOUT, "STR_RC_PASSWORD_ACCT_LOCKED" }
        , { RuleType.PSWDRULE_MAXLENGTH, "STR_RC_ERRORPASSWORDTOOLONG" }
        , { RuleType.PSWDRULE_MAXREPEAT, "STR_RC_PASSWORD_MAXREPEAT" }
        , { RuleType.PSWDRULE_MINLENGTH, "STR_RC_ERRORPASSWORDTOOSHORT" }
        , { RuleType.PSWDRULE_NOMATCHUSERNAME, "STR_RC_PASSWORD_CANNOT_CONTAIN_USERNAME" }
        , { RuleType.PSWDRULE_NOROTATION, "STR_RC_PASSWORD_NOREUSE" }
        , { RuleType.PSWDRULE_NUMBERS, "STR_RC_PASSWORD_TOO_FEW_NUMERIC" }
        , { RuleType.PSWDRULE_QUOTA_COUNT, "STR_RC_PASSWORD_TOO_FEW_QUOTA_RULES" }
        , { RuleType.PSWDRULE_REUSEFREQ, "STR_RC_PASSWORD_RECENTLYUSED" }
        , { RuleType.PSWDRULE_ROTATIONFREQ, "STR_RC_PASSWORD_REUSEFREQUENCY" }
        , { RuleType.PSWDRULE_SPECIALCHARS, "STR_RC_PASSWORD_TOO_FEW_SPECIAL_CHARS" }
        , { RuleType.PSWDRULE_UNSPECIFIED, "STR_RC_UNSPECIFIEDERROR" }
        , { RuleType.PSWDRULE_LOCKOUT_IDLE_ACCOUNT, "STR_RC_LOCKOUT_IDLE_ACCOUNT" }
        , { RuleType.PSWDRULE_MAX_REPEATED_SUBSTRING, "STR_RC_MAX_REPEATED_SUBSTRING" }
        };
    }
}
