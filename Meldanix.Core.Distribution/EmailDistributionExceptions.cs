/*
 * Exception types raised by e-mail distribution. Each passes its message to MeldanixException
 * together with a fixed code string and 0. Every type uses a different code, and the two
 * InvalidAttachmentException constructors share one.
 */
using Meldanix.Types;

namespace Meldanix.Core.Distribution
{
    public class InvalidRequestTypeException : MeldanixException
    {
        #region Constructor
        public InvalidRequestTypeException( string message )
            : base( message, "INVALID_REQ", 0)
        {
        }
        #endregion
    }

    public class InvalidAttachmentException : MeldanixException
    {
        #region Constructor
        /// <summary>
        /// With document id 123, the message reads "Failed to create attachment for document
        /// (123)". No format provider is given, so the current culture applies.
        /// </summary>
        private const string messageFormat = "Failed to create attachment for document ({0})";

        public InvalidAttachmentException( long docID )
            : base( string.Format( messageFormat, docID), "INVALID_ATTACH", 0)
        {
        }

        /// <summary>
        /// Takes a message built by the caller while keeping the same INVALID_ATTACH code as the
        /// document id constructor.
        /// </summary>
        public InvalidAttachmentException( string message ) : base( message, "INVALID_ATTACH", 0 ) { }
        #endregion
    }

    public class NoRecipientsException : MeldanixException
    {
        #region Constructor
        public NoRecipientsException( string message )
            : base( message, "NO_RECIPS", 0)
        {
        }
        #endregion
    }

    public class InvalidRecipientException : MeldanixException
    {
        #region Constructor
        public InvalidRecipientException( string message )
            : base( message, "INVALID_RECIP", 0)
        {
        }
        #endregion
    }

    public class NoValidDatasourceException : MeldanixException
    {
        #region Constructor
        public NoValidDatasourceException( string message )
            : base( message, "NODATASOURCE", 0)
        {
        }
        #endregion
    }

    public class TooManyDatasourcesException : MeldanixException
    {
        #region Constructor
        public TooManyDatasourcesException( string message )
            : base( message, "TOOMANYDATASOURCES", 0)
        {
        }
        #endregion
    }

    /// <summary>
    /// Named without the Exception suffix, but like the other types it derives from
    /// MeldanixException and carries its own code.
    /// </summary>
    public class MailServerError : MeldanixException
    {
        #region Constructor
        public MailServerError( string message )
            : base( message, "MAILSERVERERROR", 0)
        {
        }
        #endregion
    }

    public class NoSettingsException : MeldanixException
    {
        #region Constructor
        public NoSettingsException( string message )
            : base( message, "NOSETTINGS", 0)
        {
        }
        #endregion
    }
}
