using Meldanix.Types;
using System;
using System.Runtime.Serialization;

namespace Meldanix.Unity
{
    /// <summary>
    /// An exception indicates that one or more named licenses are not available
    /// for an operation or an API call.
    /// </summary>
    [Serializable]
    public sealed class NamedLicenseNotAvailableException : UnityAPIException
    {
        /// <summary>
        /// Error code for this exception.
        /// </summary>
        internal const string ErrorCode = "LICENSE_NOT_AVAILABLE";

        /// <summary>
        /// Stronly-typed named licenses enumeration instance
        /// for matching the license type requested
        /// </summary>
        public NamedLicenseType NamedLicenseTypes
        {
            get;
        }

        internal NamedLicenseNotAvailableException(Public.IServiceError error, Exception innerException)
            : base(error, innerException)
        {
            // With no error there is no message to parse, so NamedLicenseTypes keeps its default.
            if (error == null)
            {
                return;
            }

            // sample message: "License: '326792221509484545' is not enabled!"
            if (TryParseNamedLicenseType(error.Message ?? string.Empty, out NamedLicenseType namedLicenses))
            {
                NamedLicenseTypes = namedLicenses;
            }
        }

        private NamedLicenseNotAvailableException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Returns false, with result 0, when the marker, the closing quote or a valid Int64 is
        /// missing, or when the number is not a defined enum value.
        /// </summary>
        private static bool TryParseNamedLicenseType(string message, out NamedLicenseType result)
        {
            result = 0;

            // Finds the first occurrence only. Any later license in the message is ignored.
            int indexStart = message.IndexOf("License: '", StringComparison.CurrentCulture);
            if (indexStart < 0)
            {
                return false;
            }

            // add 10 for "License: '" length
            int removalLength = indexStart += 10;
            // Everything after the opening quote. Its first quote below closes the value.
            string valueString = message.Substring(removalLength, message.Length - removalLength);

            int indexEnd = valueString.IndexOf("'", StringComparison.CurrentCulture);
            if (indexEnd < 0)
            {
                return false;
            }

            string longString = valueString.Substring(0, indexEnd);

            if (string.IsNullOrEmpty(longString) || !Int64.TryParse(longString, out Int64 license))
            {
                return false;
            }

            // make sure the value exists in the enum
            if (!Enum.IsDefined(typeof(NamedLicenseType), license))
            {
                return false;
            }

            result = (NamedLicenseType)license;
            return true;
        }
    }
}
