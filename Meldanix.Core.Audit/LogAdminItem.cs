using System;
using System.Text;
using static Meldanix.Core.Audit.AdminLogAuditEntry;
using Meldanix.Localization;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Static container only; each nested type pairs one AdminLogEvent with the localized message
    /// built for it.
    /// </summary>
    public static class LogAdminItem
    {
        /// <summary>
        /// Administration log entry for a full text index search.
        /// </summary>
        public class FullTextIndexSearchLogEntry : AdminLogItem
        {
            /// <summary>
            /// Mirrored into ExtraInfo1 by the setter, so the stored entry carries the catalog id
            /// even though the getter is private.
            /// </summary>
            private long _catalogID;
            /// <summary>
            /// Starts empty so the message never receives a null name when only CatalogID is set.
            /// </summary>
            private string _catalogName = string.Empty;

            internal override AdminLogEvent LogAction => AdminLogEvent.FullTextIndexSearch;

            /// <summary>
            /// Sealed so subclasses cannot change the message layout for this event; the key takes
            /// the id first and the name second.
            /// </summary>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString(
                    "STR_RC_LOGX_FULLTEXTINDEXSEARCH",
                    ServerLogLocale,
                    CatalogID,
                    CatalogName);
            }

            /// <summary>
            /// Sets the id of the catalog exclusively searched
            /// </summary>
            public long CatalogID
            {
                // Private getter: callers can only write the value, and only FormatMessage reads
                // it back.
                private get
                {
                    return _catalogID;
                }
                set
                {
                    // The field and ExtraInfo1 must be set together; writing ExtraInfo1 elsewhere
                    // would make the stored id disagree with the message.
                    _catalogID = value;
                    ExtraInfo1 = _catalogID;
                }
            }

            /// <summary>
            /// Sets the name of the catalog exclusively searched
            /// </summary>
            public string CatalogName
            {
                private get
                {
                    return _catalogName;
                }
                set
                {
                    _catalogName = value;
                }
            }
        }

        /// <summary>
        /// Administration log entry for a verity search.
        /// </summary>
        public class VeritySearchLogEntry : AdminLogItem
        {
            /// <summary>
            /// Copied to ExtraInfo1 on set, so the collection id survives in the stored entry.
            /// </summary>
            private long _collectionID;
            /// <summary>
            /// Defaults to empty so formatting works when the name is never assigned.
            /// </summary>
            private string _collectionName = string.Empty;

            internal override AdminLogEvent LogAction => AdminLogEvent.VeritySearch;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString(
                    "STR_RC_LOGX_VERITYSEARCH",
                    ServerLogLocale,
                    CollectionID,
                    CollectionName);
            }

            /// <summary>
            /// Sets the collection id exclusively searched
            /// </summary>
            public long CollectionID
            {
                private get
                {
                    return _collectionID;
                }
                set
                {
                    _collectionID = value;
                    // Keep in step with _collectionID; ExtraInfo1 is the only copy persisted
                    // outside the message text.
                    ExtraInfo1 = _collectionID;
                }
            }

            /// <summary>
            /// Sets the collection name searched
            /// </summary>
            public string CollectionName
            {
                private get
                {
                    return _collectionName;
                }
                set
                {
                    _collectionName = value;
                }
            }
        }

        /// <summary>
        /// Administration log entry for an idol based search.
        /// </summary>
        public class IDOLSearchLogEntry : AdminLogItem
        {
            /// <summary>
            /// Carries no identifiers, so ExtraInfo1 keeps whatever the base type gives it.
            /// </summary>
            internal override AdminLogEvent LogAction => AdminLogEvent.IDOLSearch;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_IDOLSEARCH", ServerLogLocale);
            }
        }

        /// <summary>
        /// Administration log entry for a basic full text search(used for any full text search, except when using the generic
        /// full text table).
        /// </summary>
        public class FullTextSearchLogEntry : AdminLogItem
        {
            /// <summary>
            /// Like the IDOL entry, this message takes no arguments beyond the locale.
            /// </summary>
            internal override AdminLogEvent LogAction => AdminLogEvent.FullTextSearch;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_FTSEARCH", ServerLogLocale);
            }
        }

        /// <summary>
        /// Log entry for a full text migration or migration removal.
        /// </summary>
        public class FullTextMigrationLogEntry : AdminLogItem
        {
            /// <summary>
            /// Null means the file type, start, end and failed-only clauses are left out of the
            /// message; DocTypes is passed even when null.
            /// </summary>
            public string? DocTypes { get; set; }

            public string? FileTypes { get; set; }

            public DateTime? StartDate { get; set; }

            public DateTime? EndDate { get; set; }

            public bool Remove { get; set; }

            public bool FailedOnly { get; set; }

            internal override AdminLogEvent LogAction => AdminLogEvent.FullTextMigration;

            /// <summary>
            /// The main clause comes first, then each optional clause in a fixed order: file types,
            /// start date, end date, failed only.
            /// </summary>
            protected sealed override string FormatMessage()
            {
                var sb = new StringBuilder();

                // Remove chooses between the migration and migration-removal wording; both take
                // DocTypes.
                if (!Remove)
                {
                    sb.Append(Strings.GetString("STR_RC_LOGX_FTMIGRATION", ServerLogLocale, DocTypes));
                }
                else
                {
                    sb.Append(Strings.GetString("STR_RC_LOGX_FTMIGRATIONREMOVAL", ServerLogLocale, DocTypes));
                }
                if (FileTypes != null)
                {
                    sb.Append(Strings.GetString("STR_RC_LOGX_FTMIGRATION_FILETYPES", ServerLogLocale, FileTypes));
                }
                if (StartDate.HasValue)
                {
                    // The date is formatted with the current culture by ToString, not with
                    // ServerLogLocale.
                    sb.Append(Strings.GetString("STR_RC_LOGX_FTMIGRATION_STARTDATE", ServerLogLocale, StartDate.ToString()));
                }
                if (EndDate.HasValue)
                {
                    sb.Append(Strings.GetString("STR_RC_LOGX_FTMIGRATION_ENDDATE", ServerLogLocale, EndDate.ToString()));
                }
                if (FailedOnly)
                {
                    sb.Append(Strings.GetString("STR_RC_LOGX_FTMIGRATION_FAILEDONLY", ServerLogLocale));
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Log entry for a fulltext catalog built from a document type.
        /// </summary>
        public class FullTextCatalogCreatedLogEntry : AdminLogItem
        {
            /// <summary>
            /// Stored in ExtraInfo1 by the setter so the doc type can be found without parsing the
            /// message.
            /// </summary>
            private long _docTypeID;

            internal override AdminLogEvent LogAction => AdminLogEvent.FullTextCatalogCreated;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_FTCATALOGCREATED", ServerLogLocale, DocTypeID);
            }

            /// <summary>
            /// Sets the document type ID of the doc type the catalog was created for
            /// </summary>
            public long DocTypeID
            {
                private get
                {
                    return _docTypeID;
                }
                set
                {
                    _docTypeID = value;
                    // ExtraInfo1 follows the last DocTypeID assigned.
                    ExtraInfo1 = _docTypeID;
                }
            }
        }

        /// <summary>
        /// Log entry for for a fulltext catalog deleted.
        /// </summary>
        public class FullTextCatalogDeletedLogEntry : AdminLogItem
        {
            private long _docTypeID;

            internal override AdminLogEvent LogAction => AdminLogEvent.FullTextCatalogDeleted;

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_FTCATALOGDELETED", ServerLogLocale, DocTypeID);
            }

            /// <summary>
            /// Sets the document type ID of the doc type the catalog was deleted for
            /// </summary>
            public long DocTypeID
            {
                private get
                {
                    return _docTypeID;
                }
                set
                {
                    _docTypeID = value;
                    // Same storage rule as the created entry: ExtraInfo1 holds the doc type id.
                    ExtraInfo1 = _docTypeID;
                }
            }
        }

        /// <summary>
        /// Administration log entry for purging document(s).
        /// </summary>
        /// <remarks>The log entry is created when a document is purged.</remarks>
        /// <remarks>This object is for internal use only.</remarks>
        internal class PurgeAdminLogEntry : AdminLogItem
        {
            private Document _document;

            internal override AdminLogEvent LogAction => AdminLogEvent.PurgeDocument;

            /// <summary>
            /// Fails through the guard when Document was never set, rather than formatting a
            /// message without it.
            /// </summary>
            protected sealed override string FormatMessage()
            {
                Meldanix.Common.Guard.VerifyArgumentNotNull<Document>(Document, "Document not set on Logging object.");

                return Strings.GetString(
                    "STR_RC_LOGX_PURGEDDOCUMENT",
                    ServerLogLocale,
                    Document.ID,
                    Document.Name);
            }

            /// <summary>
            /// Sets the document to have the purge action logged for.  Only
            /// can be set internally.
            /// </summary>
            internal Document Document
            {
                private get
                {
                    return _document;
                }
                set
                {
                    _document = value;
                    // Reads _document.ID straight away, so assigning null throws here before
                    // FormatMessage's guard is reached.
                    ExtraInfo1 = _document.ID;
                }
            }
        }

        /// <summary>
        /// Administration log entry for purging dashboard run history.
        /// </summary>
        public class PurgeDashboardHistoryLogEntry : AdminLogItem
        {
            internal override AdminLogEvent LogAction => AdminLogEvent.PurgeDashboardHistory;

            /// <summary>
            /// Unlike the search entries, ServerLogLocale is not passed; PurgeDate is the only
            /// argument, and ExtraInfo1 is never set.
            /// </summary>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString(
                    "STR_RC_RS_PURGED_DASHBOARD_HISTORY_EARLIER_THAN_PARAM1",
                    PurgeDate);
            }

            /// <summary>
            /// Sets the date used to purge dashboard run history.
            /// </summary>
            public DateTime PurgeDate { private get; set; }
        }

        /// <summary>
        /// Administration log entry for purging report run history.
        /// </summary>
        public class PurgeReportHistoryLogEntry : AdminLogItem
        {
            internal override AdminLogEvent LogAction => AdminLogEvent.PurgeReportHistory;

            /// <summary>
            /// Same shape as the dashboard purge: one date argument and no ExtraInfo value.
            /// </summary>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString(
                    "STR_RC_RS_PURGED_REPORT_HISTORY_EARLIER_THAN_PARAM1",
                    PurgeDate);
            }

            /// <summary>
            /// Sets the date used to purge report run history.
            /// </summary>
            public DateTime PurgeDate { private get; set; }
        }

        /// <summary>
        /// Administration log entry for purging Data provider report history.
        /// </summary>
        public class PurgeDataProviderHistoryLogEntry : AdminLogItem
        {
            internal override AdminLogEvent LogAction => AdminLogEvent.PurgeDataProviderHistory;

            /// <summary>
            /// One date argument; nothing is written to ExtraInfo fields.
            /// </summary>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString(
                    "STR_RC_RS_PURGED_DATAPROVIDER_HISTORY_EARLIER_THAN_PARAM1",
                    PurgeDate);
            }

            /// <summary>
            /// Sets the date used to purge data provider report history.
            /// </summary>
            public DateTime PurgeDate { private get; set; }
        }

        /// <summary>
        /// Administration log entry for purging report execution history.
        /// </summary>
        public class PurgeRPTExecutionHistoryLogEntry : AdminLogItem
        {
            internal override AdminLogEvent LogAction => AdminLogEvent.PurgeRPTExecutionHistory;

            /// <summary>
            /// One date argument; nothing is written to ExtraInfo fields.
            /// </summary>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString(
                    "STR_RC_RS_PURGED_EXECUTION_HISTORY_EARLIER_THAN_PARAM1",
                    PurgeDate);
            }

            /// <summary>
            /// Sets the date used to purge report execution history.
            /// </summary>
            public DateTime PurgeDate { private get; set; }
        }
    }
}
