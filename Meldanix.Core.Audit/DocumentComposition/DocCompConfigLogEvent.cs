namespace Meldanix.Core.Audit.DocumentComposition
{
    /// <summary>
    /// Constants for Document Composition Configuration Audit Log event IDs which should be used when
    /// putting new Document Composition Configuration Log data.
    ///
    /// DEVELOPER NOTE: Always add ______Failed event BEFORE the other event.
    /// The array indexing logic relies on this.
    ///
    /// DEVELOPER NOTE: When adding new events, be sure to update <see cref="DocCompConfigLogEventHelper"/> and its
    /// associated test class.
    /// </summary>
    /// <remarks>
    /// The defined values of this enum should not be changed, since this
    /// value is stored in the audit store. If changing the value is required,
    /// an AS upgrade must be performed.
    /// </remarks>
    public enum DocCompConfigLogEvent : long
    {
        /// <summary>
        /// The base is 65536. Each Failed event sits directly before its success event, so a
        /// success value minus one gives its failure. For example, DocCompCategoryCreated 65538 - 1
        /// = 65537. The note above says index logic depends on this order.
        /// </summary>
        DocCompConfigAction = 65536,

        DocCompCategoryCreatedFailed = 65537,
        DocCompCategoryCreated = 65538,

        DocCompCategoryChangedFailed = 65539,
        DocCompCategoryChanged = 65540,

        DocCompCategoryDeletedFailed = 65541,
        DocCompCategoryDeleted = 65542,

        DocCompTemplateOpenedFailed = 65543,
        DocCompTemplateOpened = 65544,

        DocCompTemplateCreatedFailed = 65545,
        DocCompTemplateCreated = 65546,

        DocCompTemplateChangedFailed = 65547,
        DocCompTemplateChanged = 65548,

        DocCompTemplateSettingsChangedFailed = 65549,
        DocCompTemplateSettingsChanged = 65550,

        DocCompTemplateFieldsChangedFailed = 65551,
        DocCompTemplateFieldsChanged = 65552,

        /// <summary>
        /// From here on, the values step by 16 rather than 1: 65552 + 16 = 65568, then 65584,
        /// 65600, and so on. The failure/success pairs are 16 apart, which breaks the minus-one
        /// relation used by the earlier pairs.
        /// </summary>
        DocCompTemplateCopiedFailed = 65568,
        DocCompTemplateCopied = 65584,

        DocCompTemplateMovedFailed = 65600,
        DocCompTemplateMoved = 65616,

        DocCompTemplateDeletedFailed = 65632,
        DocCompTemplateDeleted = 65648,

        /// <summary>
        /// These events and the ones below have no Failed partner.
        /// </summary>
        DocCompOdbcInputCreated = 65664,
        DocCompOdbcInputChanged = 65680,
        DocCompOdbcInputDeleted = 65696,

        DocCompCustomMaskCreated = 65712,
        DocCompCustomMaskChanged = 65728,
        DocCompCustomMaskDeleted = 65744,

        DocCompUserGroupNoLongerPrivileged = 65760,

        DocCompTemplateOptionsRetrievedFailed = 65776
    }
}
