using System;

namespace Meldanix.Core.Configuration.Repository.Workflow.Exceptions
{
    /// <summary>
    /// Exception thrown when the underlying password format is not supported, indicating the
    /// password needs to be reset.
    ///
    /// NOTE: The underlying algorithm is not supported.
    /// Passwords generated with this algorithm are no longer generated, but when a user is
    /// upgraded to a new version, these password cannot be converted, an exception is thrown.
    /// The HTML Web Client may redirect on this exception, since it should be a very edge case (non technical
    /// user experience).  Other clients should attempt to catch this and throw it up.
    /// </summary>
    public class UnsupportedPasswordFormatException: Exception
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UnsupportedPasswordFormatException():base()
        { }
    }
}
