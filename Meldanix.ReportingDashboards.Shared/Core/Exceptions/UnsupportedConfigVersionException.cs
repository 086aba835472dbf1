using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.Types;
using System;


namespace Meldanix.ReportingDashboards.Shared.Core.Exceptions
{
    /// <summary>
    /// Exception thrown when the any widget configuration version is not supported
    /// </summary>
    [Serializable]
    public class UnsupportedConfigVersionException : MeldanixException
    {
        /// <summary>
        /// Serialization constructor
        /// Doing this partly to get rid of the compiler warning
        /// </summary>
        [Obsolete("Only to be used by the framework for serialization")]
        public UnsupportedConfigVersionException() : base() { }


        /// <summary>
        /// Primary constructor to specify the unsupported and minimum config versions
        /// </summary>
        /// <param name="unSupportedVersion">The configuration version that was attempted to be used</param>
        /// <param name="minimumVersion">The minimum supported config version that can be used</param>
        /// <param name="coreAbsStrings">The string services used to build the message</param>
        /// <param name="context">Optional name of the configuration section the version was found within</param>
        public UnsupportedConfigVersionException(string unSupportedVersion, string minimumVersion, ICoreAbsStrings coreAbsStrings, string context = null)
            : base(GetMessage(unSupportedVersion, minimumVersion, context, coreAbsStrings),
                 errorCode: "UNSUPPORTED_CONFIGURATION_VERSION")
        {
        }

        /// <summary>
        /// Create the exception with a given message
        /// </summary>
        /// <param name="message">Exception message</param>
        public UnsupportedConfigVersionException(string message)
            : base(message, errorCode: "UNSUPPORTED_CONFIGURATION_VERSION")
        {
        }


        /// <summary>
        /// Returns the exception message generated based upon how much context has been provided
        /// </summary>
        /// <param name="unSupportedVersion">The configuration version that was attempted to be used</param>
        /// <param name="minimumVersion">The minimum supported config version that can be used</param>
        /// <param name="context">Any additional context beyond the version for the exception</param>
        /// <param name="coreAbsStrings">The string services needed to efficiently get these error string</param>
        /// <returns>A message based upon the amount of context provided</returns>
        private static string GetMessage(string unSupportedVersion, string minimumVersion, string context, ICoreAbsStrings coreAbsStrings)
        {
            // With a context the three-argument message is used, otherwise the two-argument one;
            // an empty context counts as none.
            if (!string.IsNullOrEmpty(context))
                return
                    coreAbsStrings.GetString("STR_RC_RS_UNSUPPORTED_CONFIG_ERR_MSG3", unSupportedVersion, minimumVersion, context);
            else
                return
                    coreAbsStrings.GetString("STR_RC_RS_UNSUPPORTED_CONFIG_ERR_MSG2", unSupportedVersion, minimumVersion);

        }
    }
}
