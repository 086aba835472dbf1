using Meldanix.Epic.Authentication.AuthenticationTime;

namespace Meldanix.Epic.Authentication
{
    /// <summary>
    /// Epic authentication constants.
    /// </summary>
    internal static class EpicAuthenticationConstants
    {
        /// <summary>
        /// The Epic password token.
        /// </summary>
        internal const string EpicPasswordToken = "EpicPasswordToken";

        /// <summary>
        /// The Epic authentication timestamp.
        /// </summary>
        internal const string EpicTimestamp = "EpicTimestamp";

        /// <summary>
        /// The format of an Epic Authentication timestamp.
        /// </summary>
        internal const string EpicTimestampFormat = "yyyyMMddHHmmss";

        /// <summary>
        /// The Epic User Name Token.
        /// </summary>
        internal const string EpicUserNameToken = "epicID";

        /// <summary>
        /// The Epic user token.
        /// </summary>
        internal const string EpicUserToken = "EpicUserToken";

        /// <summary>
        /// The Epic Facility ID.
        /// </summary>
        internal const string EpicFacilityID = "EpicFacilityID";
    }
}
