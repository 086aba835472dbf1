/*
 * Strings that, unlike the ServiceMethods values, mostly carry no backslash: every field except
 * Stream equals its own name.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static class ServiceProviders
    {
        /// <summary>
        /// The only value here with a backslash and a prefix, "Meldanix\Stream", and distinct from
        /// ServiceMethods.Stream.Length.
        /// </summary>
        public const string Stream = "Meldanix\\Stream";
        public const string Unity = "Unity";
        public const string UnityCollaboration = "UnityCollaboration";
        public const string UnityDigitalSignatures = "UnityDigitalSignatures";
        public const string UnityDocComp = "UnityDocComp";
        public const string UnityMail = "UnityMail";
        public const string UnityMobile = "UnityMobile";
        public const string UnityWorkView = "UnityWorkView";
        public const string UnityHealthcare = "UnityHealthcare";
    }
}
