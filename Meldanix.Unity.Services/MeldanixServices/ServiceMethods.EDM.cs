/*
 * Strings for the EDM group, each "EDM\" plus a method name.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class EDM
        {
            public const string CheckIn = "EDM\\CheckIn";
            public const string CheckOut = "EDM\\CheckOut";
            public const string GetCheckOuts = "EDM\\GetCheckOuts";
            /// <summary>
            /// GetExisitingCheckOut and GetExistingCheckOut both hold the identical string
            /// "EDM\GetExisitingCheckOut", so either member gives the same value; editing one
            /// without the other would make them diverge.
            /// </summary>
            public const string GetExisitingCheckOut = "EDM\\GetExisitingCheckOut";
            public const string GetExistingCheckOut = "EDM\\GetExisitingCheckOut";
            public const string StampVersion = "EDM\\StampVersion";
            public const string UndoCheckOut = "EDM\\UndoCheckOut";
        }
    }
}
