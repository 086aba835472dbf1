/*
 * Carries a password policy failure: the message, a string id built from the error code's name,
 * and the shared password-policy-violation HRESULT.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Types;

namespace Meldanix.Core.PasswordPolicy
{
    public class PolicyException : MeldanixException
    {
        public PolicyErrorCode _errorcode;
        public AccountLockoutReason _lockoutreason;

        /// <summary>
        /// For PolicyErrorCode.TOOSHORT the id becomes "PASSWORD_TOOSHORT". The lockout reason
        /// starts as none, and since the field is public it can be changed after construction.
        /// </summary>
        public PolicyException(PolicyErrorCode err, string errmsg)
            : base(
              errmsg,
              "PASSWORD_"+Enum.GetName(typeof(PolicyErrorCode), err), 
              MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.PASSWORD_POLICY_VIOLATION)
            )
        {
            _errorcode = err;
            _lockoutreason = AccountLockoutReason.ACCTLOCKOUT_NONE;
        }

    } // class PolicyException 
} // namespace  Meldanix.Core.PasswordPolicy
