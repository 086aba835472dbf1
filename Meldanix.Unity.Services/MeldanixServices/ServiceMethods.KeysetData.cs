/*
 * Strings whose prefix is "Keyset\", not the class name KeysetData.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class KeysetData
        {
            public const string CreateKeyset = "Keyset\\CreateKeyset";
            public const string DeleteKeyset = "Keyset\\DeleteKeyset";
            /// <summary>
            /// The field is spelled GetkeysetData, but the value uses "GetKeysetData" with a
            /// capital K.
            /// </summary>
            public const string GetkeysetData = "Keyset\\GetKeysetData";
            public const string UpdateKeyset = "Keyset\\UpdateKeyset";
        }
    }
}
