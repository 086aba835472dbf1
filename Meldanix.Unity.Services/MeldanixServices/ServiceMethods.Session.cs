/*
 * Strings for the Session group, each "Session\" plus the field name. There are five distinct
 * connect strings, Connect, ConnectAccessToken, ConnectDisconnectedMode, ConnectNT and ConnectSSO,
 * against a single Disconnect.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class Session
        {
            public const string Connect = "Session\\Connect";
            public const string ConnectAccessToken = "Session\\ConnectAccessToken";
            public const string ConnectDisconnectedMode = "Session\\ConnectDisconnectedMode";
            public const string ConnectNT = "Session\\ConnectNT";
            public const string ConnectSSO = "Session\\ConnectSSO";
            public const string Disconnect = "Session\\Disconnect";
            public const string GetCurrentUser = "Session\\GetCurrentUser";
            public const string GetStaticCacheKey = "Session\\GetStaticCacheKey";
            /// <summary>
            /// GetSystemProperties and VerifyLicenseAndGetSystemProperties are two separate values,
            /// even though both end in GetSystemProperties.
            /// </summary>
            public const string GetSystemProperties = "Session\\GetSystemProperties";
            public const string HasPasswordExpired = "Session\\HasPasswordExpired";
            public const string Ping = "Session\\Ping";
            public const string VerifyLicenseAndGetSystemProperties = "Session\\VerifyLicenseAndGetSystemProperties";
        }
    }
}
