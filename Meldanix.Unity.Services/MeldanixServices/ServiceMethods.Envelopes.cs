/*
 * Strings for the Envelopes group, each starting "Envelopes\"; all but GetDocuments and
 * GetEnvelopes repeat the field name after the prefix, so a search by member name does not find
 * those two values.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class Envelopes
        {
            public const string AddDocumentsToEnvelope = "Envelopes\\AddDocumentsToEnvelope";
            public const string CreateEnvelope = "Envelopes\\CreateEnvelope";
            public const string DeleteEnvelope = "Envelopes\\DeleteEnvelope";
            /// <summary>
            /// Resolves to "Envelopes\GetDocumentListForEnvelope", not to its field name.
            /// </summary>
            public const string GetDocuments = "Envelopes\\GetDocumentListForEnvelope";
            /// <summary>
            /// Resolves to "Envelopes\GetUsersEnvelopes", not to its field name.
            /// </summary>
            public const string GetEnvelopes = "Envelopes\\GetUsersEnvelopes";
            public const string GetSharedUsers = "Envelopes\\GetSharedUsers";
            public const string GetSharePermissions = "Envelopes\\GetSharePermissions";
            public const string RemoveAllDocumentsFromEnvelope = "Envelopes\\RemoveAllDocumentsFromEnvelope";
            public const string RemoveDocumentsFromEnvelope = "Envelopes\\RemoveDocumentsFromEnvelope";
            public const string UpdateEnvelopeProperties = "Envelopes\\UpdateEnvelopeProperties";
        }
    }
}
