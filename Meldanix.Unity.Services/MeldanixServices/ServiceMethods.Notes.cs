/*
 * Strings prefixed "Notes\", each equal to the field name except Update.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class Notes
        {
            public const string CanI = "Notes\\CanI";
            public const string ChangeNotes = "Notes\\ChangeNotes";
            public const string GetNotesForDocument = "Notes\\GetNotesForDocument";
            /// <summary>
            /// Resolves to "Notes\UpdateNote", not "Notes\Update".
            /// </summary>
            public const string Update = "Notes\\UpdateNote";
        }
    }
}
