/*
 * Abstract account whose password state the rules query. Subclasses supply the user details,
 * lockout data and password history from the data source named at construction.
 */
using System;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.PasswordPolicy
{
    public abstract class PolicySubject : DataAccessBase
    {
        public abstract string UserName { get; }
        public abstract long Usernum { get; }
        public abstract DateTime LastPswdChange { get; }
        public abstract DateTime LastLogin { get; }
        public abstract long BadPswdCount { get; }

        public abstract bool IsFirstUse { get; }
        public abstract bool IsForcedExpiration { get; }
        public abstract bool IsUserDeleted { get; }
        public abstract bool IsPswdChangeAllowed { get; }
        public abstract bool IsUserLockedOut { get; }
      

        /// <summary>
        /// There are two history checks. RotationFreqRule passes a count, pswdcount, to the long
        /// overload, while ReuseFreqRule and NoRotationRule pass a cutoff date to the DateTime
        /// overload.
        /// </summary>
        public abstract  bool HasPswdBeenUsed(string hashedPswd, long mostrecent);
        public abstract  bool HasPswdBeenUsed(string hashedPswd, DateTime sinceDate);
        /// <summary>
        /// Most rules pass the returned text to string.Format with pswdcount as the first argument.
        /// SpecialCharsRule also passes its character set.
        /// </summary>
        public abstract  string GetErrorMessage(RuleType type);

        public abstract DateTime ExpirationDate { get; }
        public abstract AccountLockoutReason LockoutReason { get; }
        public abstract DateTime LockoutTime { get; }

        protected PolicySubject(string dataSourceName) : base(dataSourceName)
        {
        }
    } // class PolicySubject
} // namespace  Meldanix.Core.PasswordPolicy
