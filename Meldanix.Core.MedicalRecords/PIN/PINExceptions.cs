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
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.PIN
{
    /// <summary>
    /// Exceptions for PIN Actions
    /// </summary>
    [Serializable]
    internal abstract class PINException : MeldanixException
    {
        /// <summary>
        /// The base constructor to specify the message and errorCode for all of the derived classes
        /// </summary>
        protected PINException( String msg, String errorCode )
            : base( msg, errorCode )
        {

        }
    }

    /// <summary>
    /// This exception is thrown in the event of a new PIN that fails policy check or does not match its confirmation
    /// </summary>
    [Serializable]
    internal sealed class PINCreationPINException : PINException
    {
        /// <summary>
        /// Error code that callers use to tell a rejected new PIN apart from a wrong password at
        /// creation time.
        /// </summary>
        private const String _errorCode = "PIN_CREATION_PIN_EXCEPTION";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg">The error message</param>
        public PINCreationPINException( String msg )
            : base( msg, _errorCode )
        {
        }
    }

    /// <summary>
    /// This exception is thrown in the event that the password supplied when creating a PIN cannot be verified
    /// </summary>
    [Serializable]
    internal sealed class PINCreationPasswordException : PINException
    {
        /// <summary>
        /// Error code for a password that failed verification before PIN creation.
        /// </summary>
        private const String _errorCode = "PIN_CREATION_PASSWORD_EXCEPTION";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg">The error message</param>
        public PINCreationPasswordException( String msg )
            : base( msg, _errorCode )
        {
        }
    }

    /// <summary>
    /// This exception is thrown in the event that the new PIN is not valid
    /// Examples can be the two new values do not match or the new PIN fails password policy check
    /// </summary>
    [Serializable]
    internal sealed class PINUpdateNewPINException : PINException
    {
        /// <summary>
        /// Error code for a new PIN that failed policy or confirmation during an update.
        /// </summary>
        private const String _errorCode = "NEW_PIN_UPDATE_EXCEPTION";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg">The error message</param>
        public PINUpdateNewPINException( String msg )
            : base( msg, _errorCode )
        {
        }
    }

    /// <summary>
    /// This exception is thrown in the event of an invalid OLD PIN
    /// </summary>
    [Serializable]
    internal sealed class PINUpdateOldPINException : PINException
    {
        /// <summary>
        /// Error code for a wrong current PIN during an update.
        /// </summary>
        private const String _errorCode = "OLD_PIN_UPDATE_EXCEPTION";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg">The error message</param>
        public PINUpdateOldPINException( String msg )
            : base( msg, _errorCode )
        {
        }
    }
}
