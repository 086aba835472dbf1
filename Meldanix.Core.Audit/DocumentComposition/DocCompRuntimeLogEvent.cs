namespace Meldanix.Core.Audit.DocumentComposition
{
    /// <summary>
    /// Constants for Document Composition Runtime Audit Log event IDs which should be used when
    /// putting new Document Composition Runtime Log data.
    ///
    /// DEVELOPER NOTE: Always add ______Failed event BEFORE the other event.
    /// The array indexing logic relies on this.
    ///
    /// DEVELOPER NOTE: When adding new events, be sure to update <see cref="DocCompRuntimeLogEventHelper"/> and its
    /// associated test class.
    /// </summary>
    /// <remarks>
    /// The defined values of this enum should not be changed, since this
    /// value is stored in the audit store. If changing the value is required,
    /// an AS upgrade must be performed.
    /// </remarks>
    public enum DocCompRuntimeLogEvent : long
    {
        /// <summary>
        /// The base is 65536. DocCompComposedFailed 65537 comes just before DocCompComposed 65538,
        /// matching the rule in the note above. Several Failed events here have no success
        /// counterpart.
        /// </summary>
        DocCompRuntimeAction = 65536,

        DocCompComposedFailed = 65537,
        DocCompComposed = 65538,
        DocCompComposedNotArchived = 65539,
        DocCompComposedPrinted = 65540,
        DocCompComposedPrivilegesOverridden = 65541,
        DocCompComposedKeywordsInherited = 65542,

        DocCompTemplateSelectedFailed = 65543,

        DocCompTemplateInfoRetrievedFailed = 65544,

        DocCompKeywordsRetrievedFailed = 65545,

        DocCompEmailSentFailed = 65546,
        DocCompEmailSent = 65547,

        DocCompSessionInfoRetrieved = 65548,

        DocCompInvalidXml = 65549,
        DocCompInvalidTemplateId = 65550,
        DocCompInvalidObjectId = 65551,
        DocCompComposeCancelled = 65552,
    
        /// <summary>
        /// The step becomes 16 here: 65552 + 16 = 65568, then 65584 for the last member.
        /// </summary>
        DocCompEmailCancelled = 65568,

        //These entries added in v5
        DocCompComposedArchived = 65584
    }
}
