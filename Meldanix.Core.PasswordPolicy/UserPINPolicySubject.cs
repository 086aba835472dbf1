/*
 * Answers the password policy's questions about a user's PIN rather than their password. It reads
 * the PIN timestamps and failed-attempt count from the wrapped User and checks reuse against that
 * user's PIN history rows. Both HasPswdBeenUsed overloads run the same static query, which returns
 * the user's history newest first, and compare each stored hash with the candidate through a
 * crypto helper built for the PIN context. Rule failures become text by looking up the rule type
 * in a fixed table of PIN string keys and resolving the key through the localization strings.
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
    public class UserPINPolicySubject : UserAcctPolicySubject
    {
        public UserPINPolicySubject( string dataSourceName, User user )
        : base( dataSourceName, user ) {}


        public override DateTime LastPswdChange => _user.LastPINChangeTime;

        public override DateTime LastLogin => _user.LastPINUsed;

        public override long BadPswdCount => _user.BadPINCount;

        public override bool IsFirstUse => (_user.LastPINUsed.Date.IsBelviZaNull()); //#732

        /// <summary>
        /// Always false, so the PIN subject never reports a forced expiration, whatever the User's
        /// settings are.
        /// </summary>
        public override bool IsForcedExpiration => false;

        /// <summary>
        /// Checks only the newest mostrecent history entries. With mostrecent 3 and no match, count
        /// reaches 1, 2 and then 3, and the loop stops after the third entry; a match before that
        /// returns true. Because the count is tested after the comparison, a mostrecent of zero or
        /// less still compares the newest entry.
        /// </summary>
        public override bool HasPswdBeenUsed( string newPassword, Int64 mostrecent )
        {
            bool retval = false;

            pinhistoryList pinhistoryList = StaticQueryExt.ExecuteListAs<pinhistoryList>( _pinhistoryByUserQuery, this.NewDataOperation(), _user.ID );
            // With no history list the result stays false.
            if( pinhistoryList != null )
            {
                Int64 count = 0;
                // One helper is created per call, and each row supplies its own algorithm ID,
                // entropy and hash, so rows stored under different algorithms can still be
                // compared.
                var helper = CryptoHelper.CreateCryptoHelper( DataSourceName, CryptoContext.Pin );
                foreach( Schema.pinhistory pinhistory in pinhistoryList )
                {
                    var props = new CryptoProperties();
                    props.AlgorithmID = pinhistory.cryptotype;
                    props.Entropy = pinhistory.initvectordata;
                    props.EncryptedValue = pinhistory.pinhash;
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
        /// Only the newest history row whose hash matches decides the answer. It counts as used
        /// only if that row was modified strictly after sinceDate, and the loop stops there either
        /// way. For example, a match dated one day before sinceDate returns false without looking
        /// at older rows.
        /// </summary>
        public override bool HasPswdBeenUsed( string newPassword, DateTime sinceDate )
        {
            bool retval = false;

            pinhistoryList pinhistoryList = StaticQueryExt.ExecuteListAs<pinhistoryList>( _pinhistoryByUserQuery, this.NewDataOperation(), _user.ID );
            if( pinhistoryList != null )
            {
                var helper = CryptoHelper.CreateCryptoHelper( DataSourceName, CryptoContext.Pin );
                foreach( Schema.pinhistory pinhistory in pinhistoryList )
                {
                    var props = new CryptoProperties();
                    props.AlgorithmID = pinhistory.cryptotype;
                    props.Entropy = pinhistory.initvectordata;
                    props.EncryptedValue = pinhistory.pinhash;
                    if( helper.IsEqual( props, newPassword ) )
                    {
                        if( pinhistory.datemodified > sinceDate )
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
        /// Rule types with no entry in the table resolve to the unspecified-error string instead of
        /// throwing.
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
        /// Takes the user number as its single value and orders by modification date descending,
        /// and both reuse checks rely on that newest-first order.
        /// </summary>
        private static StaticQuery.IQuery _pinhistoryByUserQuery =
        (
            StaticQuery.Select.From<Schema.pinhistory>()
            .Where.Column( Schema.pinhistory.Columns.USERNUM ).Equals.Value
            .OrderDescendingBy.Column( Schema.pinhistory.Columns.DATEMODIFIED )
        ).EndQuery;


        private static Dictionary<RuleType, string> _errorMessages = new Dictionary<RuleType, string>
        { { RuleType.PSWDRULE_LOWERCASE, "STR_RC_PIN_TOO_FEW_LOWERCASE" }
        , { RuleType.PSWDRULE_UPPERCASE, "STR_RC_PIN_TOO_FEW_UPPERCASE" }
        , { RuleType.PSWDRULE_ALPHABETIC, "STR_RC_PIN_TOO_FEW_ALPHA" }
        , { RuleType.PSWDRULE_ALPHANUM_ONLY, "STR_RC_PIN_ALPHANUM_ONLY" }
        , { RuleType.PSWDRULE_AUTO_RELEASE_FAILED_LOGIN_LOCKOUT, "STR_RC_PIN_AUTORELEASE_WAIT" }
        , { RuleType.PSWDRULE_CHANGEFREQ, "STR_RC_PIN_CHANGEFREQ" }
        , { RuleType.PSWDRULE_EXPIRATIONFREQ, "STR_RC_PIN_EXPIRED" }
        , { RuleType.PSWDRULE_EXPIREFIRSTUSE, "PIN expires on first use." }
        , { RuleType.PSWDRULE_FAILED_LOGIN_LOCKOUT, "STR_RC_PIN_EXCEEDEDFAILEDLOGIN" }
        , { RuleType.PSWDRULE_MANUAL_RELEASE_FAILED_LOGIN_LOCKOUT, "STR_RC_PIN_ACCT_LOCKED" }
        , { RuleType.PSWDRULE_MAXLENGTH, "STR_RC_ERRORPINTOOLONG" }
        , { RuleType.PSWDRULE_MAXREPEAT, "STR_RC_PIN_MAXREPEAT" }
        , { RuleType.PSWDRULE_MINLENGTH, "STR_RC_ERRORPINTOOSHORT" }
        , { RuleType.PSWDRULE_NOMATCHUSERNAME, "STR_RC_PIN_CANNOT_CONTAIN_USERNAME" }
        , { RuleType.PSWDRULE_NOROTATION, "STR_RC_PIN_NOREUSE" }
        , { RuleType.PSWDRULE_NUMBERS, "STR_RC_PIN_TOO_FEW_NUMERIC" }
        , { RuleType.PSWDRULE_QUOTA_COUNT, "STR_RC_PIN_TOO_FEW_QUOTA_RULES" }
        , { RuleType.PSWDRULE_REUSEFREQ, "STR_RC_PIN_RECENTLYUSED" }
        , { RuleType.PSWDRULE_ROTATIONFREQ, "STR_RC_PIN_REUSEFREQUENCY" }
        , { RuleType.PSWDRULE_SPECIALCHARS, "STR_RC_PIN_TOO_FEW_SPECIAL_CHARS" }
        , { RuleType.PSWDRULE_UNSPECIFIED, "STR_RC_UNSPECIFIEDERROR" }
        , { RuleType.PSWDRULE_MAX_REPEATED_SUBSTRING, "STR_RC_MAX_REPEATED_PIN_SUBSTRING" }
        };
    }
}
