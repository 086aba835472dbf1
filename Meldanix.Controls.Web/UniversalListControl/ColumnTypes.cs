namespace Meldanix.Controls.Web.UniversalListControl
{
    /// <summary>
    /// Columns of an approval document list.
    /// </summary>
    public enum ApprovalDocumentColumnType
    {
        /// <summary>
        /// Column index; the numbers must match the column order the list expects.
        /// </summary>
        ID = 0,
        DKTID = 1,
        RGID = 2,
        FileTypeID = 3,
        DocumentName = 4,
        ReadingGroupName = 5,
        RevisionID = 6,
        InternalRevision = 7,
        DateAdded = 8,
        Status = 9,
        Comment = 10,
        /// <summary>
        /// Last column index, 11.
        /// </summary>
        ToBeApproved = 11
    }

    /// <summary>
    /// Columns of a distribution list.
    /// </summary>
    public enum DistributionColumnType
    {
        /// <summary>
        /// Contact columns, in list order.
        /// </summary>
        ID = 0,
        Name = 1,
        InstitutionID = 2,
        Email = 3,
        FaxNumber = 4,
        Address1 = 5,
        Address2 = 6,
        Address3 = 7,
        Greeting = 8,
        /// <summary>
        /// Column 9 holds a password value.
        /// </summary>
        PDFPassword = 9
    }

    /// <summary>
    /// Columns of an import history list.
    /// </summary>
    public enum ImportHistoryColumnType
    {
        /// <summary>
        /// Only two columns.
        /// </summary>
        ID = 0,
        DateImported = 1
    }

    /// <summary>
    /// Columns of an indexing queue list.
    /// </summary>
    public enum IndexingColumnType
    {
        /// <summary>
        /// The icon is column 0, before the queue name.
        /// </summary>
        Icon = 0,
        QueueName = 1,
        QueueID = 2,
        BatchID = 3,
        BatchName = 4,
        StartDate = 5,
        TotalDocs = 6,
        NumToBeIndexed = 7,
        IsLocked = 8,
        DefaultDocType = 9,
        /// <summary>
        /// Seven raw scan-flag columns, numbered 10 through 16.
        /// </summary>
        RawScanFlags = 10,
        RawScanFlags2 = 11,
        RawScanFlags3 = 12,
        RawScanFlags4 = 13,
        RawScanFlags5 = 14,
        RawScanFlags6 = 15,
        RawScanFlags7 = 16
    }

    /// <summary>
    /// Columns of a mailbox list.
    /// </summary>
    public enum MailboxColumnType
    {
        /// <summary>
        /// ID is last here (4), unlike most of the other lists.
        /// </summary>
        Sender = 0,
        Subject = 1,
        DateReceived = 2,
        IsRead = 3,
        ID = 4
    }

    /// <summary>
    /// Columns of a note list.
    /// </summary>
    public enum NoteColumnType
    {
        /// <summary>
        /// Title comes first and ID sits in column 4.
        /// </summary>
        Title = 0,
        CreatedDate = 1,
        Page = 2,
        NoteType = 3,
        ID = 4,
        NoteTypeID = 5,
        ReadOnly = 6,
        CanDelete = 7,
        StapledToDocumentID = 8,
        Text = 9,
        /// <summary>
        /// Added-by is the last column.
        /// </summary>
        AddedBy = 10
    }
}
