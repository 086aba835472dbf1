namespace Meldanix.Controls.Web.UniversalListControl
{
    /// <summary>
    /// Reading document column types
    /// </summary>
    public enum ReadingDocumentColumnType
    {
        /// <summary>
        /// The ID
        /// </summary>
        ID,
        /// <summary>
        /// The dkt id
        /// </summary>
        DKTID,
        /// <summary>
        /// The RGID
        /// </summary>
        RGID,
        /// <summary>
        /// The test ID
        /// </summary>
        TestID,
        /// <summary>
        /// The test status
        /// </summary>
        TestStatus,
        /// <summary>
        /// The file type ID
        /// </summary>
        FileTypeID,
        /// <summary>
        /// The priority
        /// </summary>
        Priority,
        /// <summary>
        /// The test status icon
        /// </summary>
        TestStatusIcon,
        /// <summary>
        /// Name of the document
        /// </summary>
        DocumentName,
        /// <summary>
        /// The date deadline
        /// </summary>
        DateDeadline,
        /// <summary>
        /// The revision ID
        /// </summary>
        RevisionID,
        /// <summary>
        /// The internal revision
        /// </summary>
        InternalRevision,
        /// <summary>
        /// Name of the reading group
        /// </summary>
        ReadingGroupName,
        /// <summary>
        /// The date added
        /// </summary>
        DateAdded,
        /// <summary>
        /// The status
        /// </summary>
        Status,
        /// <summary>
        /// The date acknowledged
        /// </summary>
        DateAcknowledged,
        /// <summary>
        /// The date rejected
        /// </summary>
        DateRejected,
        /// <summary>
        /// The date decided
        /// </summary>
        DateDecided,
        /// <summary>
        /// The comment
        /// </summary>
        Comment,
        /// <summary>
        /// The is acknowledged
        /// </summary>
        IsAcknowledged,
        /// <summary>
        /// The is important
        /// </summary>
        IsImportant,
        /// <summary>
        /// The is rejected
        /// </summary>
        IsRejected,
        /// <summary>
        /// The is rejectable
        /// </summary>
        IsRejectable,
        /// <summary>
        /// The view authentication
        /// </summary>
        ViewAuthentication,
        /// <summary>
        /// The reject reason required
        /// </summary>
        RejectReasonRequired,
        /// <summary>
        /// The acknowledgement text
        /// </summary>
        AcknowledgementText,
    }

    /// <summary>
    /// Reading group filter types
    /// </summary>
    public enum ReadingGroupFilterType
    {
        /// <summary>
        /// Not viewed filter type
        /// </summary>
        NotViewed,
        /// <summary>
        /// Delinquent filter type
        /// </summary>
        Delinquent,
        /// <summary>
        /// Reference filter type
        /// </summary>
        Reference,
        /// <summary>
        /// Acknowledged filter type
        /// </summary>
        Acknowledged,
        /// <summary>
        /// Rejected filter type
        /// </summary>
        Rejected,
    }

    /// <summary>
    /// Test status icon types
    /// </summary>
    public enum TestStatusIconType
    {
        /// <summary>
        /// Test status icon type is test assigned
        /// </summary>
        TestAssigned,
        /// <summary>
        /// Test status icon type is test in progress
        /// </summary>
        TestInProgress,
        /// <summary>
        /// Test status icon type is awaiting scoring
        /// </summary>
        AwaitingScoring,
        /// <summary>
        /// Test status icon type is test passed
        /// </summary>
        TestPassed,
        /// <summary>
        /// Test status icon type is test failed
        /// </summary>
        TestFailed,
        /// <summary>
        /// Test status icon type is no test
        /// </summary>
        NoTest,
    }
}
