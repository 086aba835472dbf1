/*
 * Works out and stores document-tracking compliance for one checklist entry, which is a document
 * type required within a folder type. ComputeChecklistItemCompliance picks the newest matching
 * documents in a child folder, up to the tracked count. It rates each one through
 * ComputeDocumentCompliance, or rates a generic placeholder when too few exist, and deletes status
 * records that no longer match. Each rating goes through the expiration maths, then the exclusion
 * overrides, and is then saved as a status record and, for real documents, as a localized
 * item-status keyword. Per-folder overrides, when present and flagged, replace the item's own due,
 * expiration and warning settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Common.Core;
using Meldanix.Core.Audit;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Security;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Common.Core.Utility.Extensions;
using Meldanix.Common.Core.Utility;
using Meldanix.BarCodes;
using Meldanix.Core.Security;
using Meldanix.Impersonation;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;

namespace Meldanix.Core
{
    /// <summary>
    /// A checklist entry backed by one doctracdocs row; the per-document exclusions last loaded are
    /// also kept on the instance.
    /// </summary>
    public class DocTrackChecklistItem : CoreDataObjectContainerDataSourceBased<doctracdocs>, IDataIndexedById, ICoreObjectIndexedById
    {
        #region Properties

        public long ID
        {
            get { return dataObject.doctracdocsnum; }
        }

        public long FolderTypeID
        {
            get { return dataObject.foldertypenum; }
        }

        public long DocumentTypeID
        {
            get { return dataObject.itemtypenum; }
        }

        public long Institution
        {
            get { return dataObject.institution; }
        }

        public DocTrackRequiredStatus Required
        {
            get { return (DocTrackRequiredStatus)dataObject.docrequired; }
        }

        /// <summary>
        /// Each Get* setting below takes the override's value only when its flag is set. The due
        /// period uses its own flag, while the expiration cycle, period, warning period, month/day
        /// and type all share IsDocumentExpirationOverridden; a null override always falls back to
        /// the stored row.
        /// </summary>
        public long GetDuePeriod(DocTrackOverride docTrackOverride)
        {
            if (docTrackOverride != null && docTrackOverride.IsDocumentDueDateOverridden)
            {
                return docTrackOverride.DuePeriod;
            }
            return dataObject.dueperiod;
        }

        public DocTrackExpirationCycleType GetExpirationCycle(DocTrackOverride docTrackOverride)
        {
            if (docTrackOverride != null && docTrackOverride.IsDocumentExpirationOverridden)
            {
                return docTrackOverride.ExpirationCycle;
            }
            return (DocTrackExpirationCycleType)(int)dataObject.expirationcycle;
        }

        public long GetExpirationPeriod(DocTrackOverride docTrackOverride)
        {
            if (docTrackOverride != null && docTrackOverride.IsDocumentExpirationOverridden)
            {
                return docTrackOverride.ExpirationPeriod;
            }
            return dataObject.expirationperiod;
        }

        public long GetWarningPeriod(DocTrackOverride docTrackOverride)
        {
            if (docTrackOverride != null && docTrackOverride.IsDocumentExpirationOverridden)
            {
                return docTrackOverride.WarningPeriod;
            }
            return dataObject.warningperiod;
        }

        public DateTime GetExpirationMonthDay(DocTrackOverride docTrackOverride)
        {
            if (docTrackOverride != null && docTrackOverride.IsDocumentExpirationOverridden)
            {
                return docTrackOverride.ExpirationMonthDay;
            }
            return dataObject.expiredate;
        }

        public DocTrackExpirationType GetExpirationType(DocTrackOverride docTrackOverride)
        {
            if (docTrackOverride != null && docTrackOverride.IsDocumentExpirationOverridden)
            {
                return docTrackOverride.ExpirationType;
            }
            return (DocTrackExpirationType)(int)dataObject.expirationtype;
        }

        /// <summary>
        /// Null until LoadExclusions runs with a non-null document; it then holds the exclusions of
        /// the most recent document checked, since every rated document reloads it.
        /// </summary>
        private DocTrackDocExceptionList _exclusions;

        public DocTrackDocExceptionList Exclusions
        {
            get { return _exclusions; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rates up to numTracked documents, newest first, so the newest documents determine the
        /// item's state. Example: numTracked 2 with three matching documents rates the two newest;
        /// with one document it rates that one plus a generic record under ID 0. Status records
        /// whose DocumentID is not among those just rated are then deleted.
        /// </summary>
        public void ComputeChecklistItemCompliance(Folder childFolder, DocumentList folderDocs, DateTime fiscalYearStart)
        {
            DocTrackOverride docTrackOverride = DocTrackOverride.GetDocTrackOverride(DataSourceName, childFolder.ID,
                DocumentTypeID);

            // Without an override exactly one document is tracked.
            long numTracked = docTrackOverride != null ? docTrackOverride.NumTracked : 1;
            
            long documentCount = 0;
            List<long> documentIDs = new List<long>();
            // Existing status rows for this folder and document type are loaded once so each
            // rating can reuse its row and leftovers can be removed at the end.
            DocTrackStatusInfoList docTrackStatuses =
                DocTrackStatusInfo.GetDocTrackStatusInfo(DataSourceName, childFolder.ID, DocumentTypeID);

            //Order by document date then by nNum

            foreach (Document d in folderDocs.Where(d => d.DocumentTypeID == DocumentTypeID)
                .OrderByDescending(d => d.DocumentDate)
                .ThenByDescending(d => d.ID)
                .ToList())
            {
                // If numTracked is zero or negative nothing is rated, no placeholder is added, and
                // the cleanup below deletes every existing status row.
                if (documentCount >= numTracked)
                {
                    break;
                }

                ComputeDocumentCompliance(docTrackStatuses, docTrackOverride, childFolder, d, fiscalYearStart);
                documentIDs.Add(d.ID);

                documentCount++;
            }

            // A shortfall is represented by a single generic record with no document, rated
            // against the due date instead of expiration.
            if (documentCount < numTracked)
            {
                ComputeDocumentCompliance(docTrackStatuses, docTrackOverride, childFolder, null, fiscalYearStart);
                //Need 0 to signify the cleanup of generic docs
                documentIDs.Add(0);
            }
            
            foreach (DocTrackStatusInfo statusInfo in docTrackStatuses)
            {
                // Rows for documents that dropped out of the newest set, or a stale generic row
                // once enough documents exist, are removed here.
                if (!documentIDs.Contains(statusInfo.DocumentID))
                {
                    statusInfo.DeleteDocTrackStatus();
                }
            }
        }

        /// <summary>
        /// Replaces the Exclusions list for the given document; a null document leaves the previous
        /// list in place.
        /// </summary>
        public void LoadExclusions(Document document)
        {
            if (document == null)
                return;

            var dal = DocTrackDataAccessRegistry.Instance.GetService().Create(DataSourceName);

            _exclusions = dal.GetExclusions(document);
        }

        /// <summary>
        /// Reduces all stored status rows for this item in the folder to one UI state by fixed
        /// priority. The first match wins in this order: Missing, Expired, NonConforming,
        /// SoonToExpire, then NotYet, Exempt or NotExempt together, then OutOfOrder,
        /// NonConformingException and Exception. No rows, or only Compliant rows, give Compliant.
        /// </summary>
        public DocTrackUIItemStatus GetChecklistItemUIStatus(Folder childFolder)
        {
            DocTrackUIItemStatus statusToUse = DocTrackUIItemStatus.Compliant;

            var itemStatuses = DocTrackStatusInfo.GetDocTrackStatusStatuses(DataSourceName, childFolder.ID,
                DocumentTypeID);

            if (itemStatuses.Contains(DocTrackItemStatus.Missing))
            {
                statusToUse = DocTrackUIItemStatus.Missing;
            }
            else if (itemStatuses.Contains(DocTrackItemStatus.Expired))
            {
                statusToUse = DocTrackUIItemStatus.Expired;
            }
            else if (itemStatuses.Contains(DocTrackItemStatus.NonConforming))
            {
                statusToUse = DocTrackUIItemStatus.NonConforming;
            }
            else if (itemStatuses.Contains(DocTrackItemStatus.SoonToExpire))
            {
                statusToUse = DocTrackUIItemStatus.SoonToExpire;
            }
            else if ((itemStatuses.Contains(DocTrackItemStatus.NotYet)) ||
                    (itemStatuses.Contains(DocTrackItemStatus.Exempt)) ||
                    (itemStatuses.Contains(DocTrackItemStatus.NotExempt)))
            {
                statusToUse = DocTrackUIItemStatus.NotYet;
            }
            else if (itemStatuses.Contains(DocTrackItemStatus.OutOfOrder))
            {
                statusToUse = DocTrackUIItemStatus.Exception;
            }
            else if (itemStatuses.Contains(DocTrackItemStatus.NonConformingException))
            {
                statusToUse = DocTrackUIItemStatus.OutOfOrder;
            }
            else if (itemStatuses.Contains(DocTrackItemStatus.Exception))
            {
                statusToUse = DocTrackUIItemStatus.Exempt;
            }
            return statusToUse;
        }

        /// <summary>
        /// Rates one document, or the generic placeholder when complianceDocument is null, and
        /// writes the result into the matching status row, creating the row if none exists. Dates
        /// are compared at day precision against the data source clock, not the local clock.
        /// </summary>
        private void ComputeDocumentCompliance(DocTrackStatusInfoList docTrackStatuses,
            DocTrackOverride docTrackOverride, Folder childFolder, Document complianceDocument,
            DateTime fiscalYearStart)
        {
            ComplianceData complianceData = new ComplianceData();
            complianceData.ItemStatus = DocTrackItemStatus.Compliant;

            // Zero is the key used for the generic placeholder row, matching the 0 added in
            // ComputeChecklistItemCompliance.
            long complianceDocumentID = (complianceDocument != null) ? complianceDocument.ID : 0;

            DocTrackStatusInfo docTrackStatusInfo =
                docTrackStatuses.Find(i => i.DocumentID == complianceDocumentID);
            if (docTrackStatusInfo == null)
            {
                docTrackStatusInfo =
                    DocTrackStatusInfo.CreateDocTrackStatusInfo(DataSourceName, childFolder, DocumentTypeID);
            }

            // The due date counts from the parent folder's modified date, not from any document
            // date.
            DateTime docDate = childFolder.ParentFolder.FolderModifiedDate.Date;
            DateTime currentTime = DataSource.GetDataSourceTime(DataSourceName).Date;
            try
            {
                // For a missing document, a not-required item is Exempt and a conditional item is
                // NotExempt unless optional tracking is on; otherwise the due date decides.
                // Example: folder modified on the 1st with a 30-day due period gives a due date of
                // the 31st. The item is NotYet on the 31st and Missing from the next day, because
                // the comparison is strict.
                if (complianceDocument == null)
                {
                    if (Required == DocTrackRequiredStatus.No && !GetOptionalTracked(docTrackOverride))
                    {
                        complianceData.ItemStatus = DocTrackItemStatus.Exempt;
                    }
                    else if (Required == DocTrackRequiredStatus.Conditional &&
                             !GetOptionalTracked(docTrackOverride))
                    {
                        complianceData.ItemStatus = DocTrackItemStatus.NotExempt;
                    }
                    else
                    {
                        complianceData.DueDate = docDate.AddDays(GetDuePeriod(docTrackOverride));

                        complianceData.ItemStatus = (currentTime > complianceData.DueDate)
                            ? DocTrackItemStatus.Missing
                            : DocTrackItemStatus.NotYet;
                    }
                }
                else
                {
                    // For an existing document the checks run in priority order: Expired, then
                    // severe exceptions, then SoonToExpire, then normal exceptions. An item that
                    // is both past its warning date and has severe exceptions is reported as
                    // NonConforming.
                    CalculateExpiration(docTrackOverride, complianceDocument, fiscalYearStart, complianceData);

                    // Strict comparison, so a document is still not expired on its expiration date
                    // itself.
                    if (complianceData.ExpirationDate != null &&
                        currentTime > complianceData.ExpirationDate)
                    {
                        complianceData.ItemStatus = DocTrackItemStatus.Expired;
                    }
                    else if (DocTrackDocException.GetSevereExceptions(DataSourceName, complianceDocument.ID, childFolder.ID).Count > 0)
                    {
                        complianceData.ItemStatus = DocTrackItemStatus.NonConforming;
                    }
                    else if (complianceData.WarningDate != null &&
                             currentTime > complianceData.WarningDate)
                    {
                        complianceData.ItemStatus = DocTrackItemStatus.SoonToExpire;
                    }
                    else if (DocTrackDocException.GetNormalExceptions(DataSourceName, complianceDocument.ID, childFolder.ID)
                             .Count > 0)
                    {
                        complianceData.ItemStatus = DocTrackItemStatus.OutOfOrder;
                    }
                    else
                    {
                        complianceData.ItemStatus = DocTrackItemStatus.Compliant;
                    }
                }
            }
            catch(ArgumentOutOfRangeException)
            {
                // Expiration can be set to a value that overflows the min/max DateTime limits w/o throwing exception
            }

            // If a date computation threw, ItemStatus keeps the value it had before the throw,
            // Compliant unless already changed, and exclusions and storage still run.
            CheckForExclusions(complianceDocument, complianceData);

            StoreComplianceStatusData(complianceDocument, complianceData, docTrackStatusInfo);
        }

        /// <summary>
        /// Takes the highest ExclusionCode among the document's exclusions by enum order.
        /// NonCompliant overrides any computed status, while Exception only replaces a Compliant
        /// result, so expiry and missing states survive an ordinary exception.
        /// </summary>
        private void CheckForExclusions(Document document, ComplianceData complianceData)
        {
            if (document != null)
            {
                LoadExclusions(document);

                ExclusionCode exclusionCode = ExclusionCode.NotExcluded;

                foreach (var exclusion in _exclusions)
                {
                    if (exclusion.ExclusionCode > exclusionCode)
                    {
                        exclusionCode = exclusion.ExclusionCode;
                    }
                }

                switch (exclusionCode)
                {
                    case ExclusionCode.NonCompliant:
                        complianceData.ItemStatus = DocTrackItemStatus.NonConformingException;
                        break;
                    case ExclusionCode.Exception:
                        if (complianceData.ItemStatus == DocTrackItemStatus.Compliant)
                        {
                            complianceData.ItemStatus = DocTrackItemStatus.Exception;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Null dates are saved as the library's empty-time value, so an unset due, warning or
        /// expiration date reads back as that value, not as null. The status row is saved before
        /// the keyword is written, so a failed keyword store does not undo it.
        /// </summary>
        private void StoreComplianceStatusData(Document document, ComplianceData complianceData,
            DocTrackStatusInfo docTrackStatusInfo)
        {
            docTrackStatusInfo.DocumentID = (document != null) ? document.ID : 0;
            docTrackStatusInfo.DocumentStatus = complianceData.ItemStatus;
            docTrackStatusInfo.DocumentDueDate = complianceData.DueDate ?? Meldanix.BelviZaEmptyTime.Value;
            docTrackStatusInfo.DocumentWarningDate = complianceData.WarningDate ?? Meldanix.BelviZaEmptyTime.Value;
            docTrackStatusInfo.DocumentExpirationDate = complianceData.ExpirationDate ?? Meldanix.BelviZaEmptyTime.Value;
            docTrackStatusInfo.SaveDocTrackStatusInfo();

            if (document != null)
            {
                // The keyword text comes from the saved row's UI status, not directly from
                // complianceData.ItemStatus.
                StoreItemStatusKeyword(document, docTrackStatusInfo.GetUIItemStatus());
            }
        }

        /// <summary>
        /// Fills ExpirationDate and WarningDate according to the expiration type, leaving them null
        /// when the item does not expire. The warning date is always expiration minus warningPeriod
        /// days, and only when warningPeriod is positive.
        /// </summary>
        private void CalculateExpiration(DocTrackOverride docTrackOverride, Document complianceDocument,
            DateTime fiscalYearStart, ComplianceData complianceData)
        {
            DateTime documentDate = complianceDocument.DocumentDate.Date;
            long warningPeriod = GetWarningPeriod(docTrackOverride);

            DocTrackExpirationType expirationType = GetExpirationType(docTrackOverride);
            // In Cycle mode, NoExpiration is filtered out here, so GetCycleExpiration is only
            // called for real cycles.
            if (expirationType == DocTrackExpirationType.Cycle)
            {
                if (GetExpirationCycle(docTrackOverride) != DocTrackExpirationCycleType.NoExpiration)
                {
                    complianceData.ExpirationDate =
                        GetCycleExpiration(docTrackOverride, fiscalYearStart, documentDate);

                    if (warningPeriod > 0)
                    {
                        complianceData.WarningDate = complianceData.ExpirationDate.Value.AddDays(-warningPeriod);
                    }
                }
            }
            else if (expirationType == DocTrackExpirationType.Period)
            {
                long expirationPeriod = GetExpirationPeriod(docTrackOverride);

                // A zero or negative period means no expiration. Example: a 365-day period from 10
                // January in a non-leap year expires the next 10 January, and a 30-day warning
                // gives 11 December.
                if (expirationPeriod > 0)
                {
                    complianceData.ExpirationDate = documentDate.AddDays(expirationPeriod);

                    // Only Period mode also requires the period to exceed the warning, so a
                    // warning is never placed on or before the document date.
                    if (warningPeriod > 0 && expirationPeriod > warningPeriod)
                    {
                        complianceData.WarningDate = complianceData.ExpirationDate.Value.AddDays(-warningPeriod);
                    }
                }
            }
            else if (expirationType == DocTrackExpirationType.Keyword)
            {
                // Keyword mode uses the document's own date keyword; no usable value means no
                // expiration.
                var expirationKeywordDate = GetExpirationKeywordValue(complianceDocument);

                if (expirationKeywordDate != null)
                {
                    complianceData.ExpirationDate = expirationKeywordDate.Value;

                    if (warningPeriod > 0)
                    {
                        complianceData.WarningDate = complianceData.ExpirationDate.Value.AddDays(-warningPeriod);
                    }
                }
            }
            else if (expirationType == DocTrackExpirationType.Date)
            {
                // Date mode expires on the configured month and day in the year after the document
                // date. A 29 February setting throws in a non-leap target year, which the caller's
                // ArgumentOutOfRangeException handler absorbs.
                DateTime expirationMonthDay = GetExpirationMonthDay(docTrackOverride);
                complianceData.ExpirationDate = new DateTime(documentDate.Year + 1, expirationMonthDay.Month,
                    expirationMonthDay.Day);
                if (warningPeriod > 0)
                {
                    complianceData.WarningDate = complianceData.ExpirationDate.Value.AddDays(-warningPeriod);
                }
            }
        }

        /// <summary>
        /// Returns the earliest real date among the document's expiration keywords. It returns null
        /// when no expiration keyword type is configured or no keyword holds a usable value, and
        /// throws InvalidConfigurationException if the configured type is not a date or date/time
        /// type.
        /// </summary>
        private DateTime? GetExpirationKeywordValue(Document document)
        {
            DateTime? expirationDate = null;

            //set the expiration date to the earliest date
            KeywordType expirationKeyType = DocTrackKeyType.GetKeyTypeForKeyConcept(DataSourceName,
                DocTrackKeyConcept.Expiration);

            if (expirationKeyType != null)
            {
                if ((expirationKeyType.DataType != KeywordDataType.Date) &&
                    (expirationKeyType.DataType != KeywordDataType.DateTime))
                {
                    throw new InvalidConfigurationException("Expiration date keyword type must be date or date/time");
                }

                KeywordList docExpirationKeywords = new KeywordList();
                docExpirationKeywords.AddRange(document.GetKeywordsOfType(expirationKeyType));

                DateTime? earliestDate = null;
                foreach (var keyword in docExpirationKeywords)
                {
                    if (!keyword.IsBlank)
                    {
                        DateTime keywordDate = keyword.GetValue<DateTime>();

                        // Values equal to the tracking null date are skipped along with blank
                        // keywords so they cannot become the earliest date.
                        if (!DocTrackStatusInfo.IsDocTrackingNullDate(keywordDate))
                        {
                            if (earliestDate == null || keywordDate < earliestDate)
                            {
                                earliestDate = keywordDate;
                            }
                        }
                    }
                }

                if (earliestDate != null)
                {
                    expirationDate = earliestDate.Value;
                }
            }

            return expirationDate;
        }

        /// <summary>
        /// Writes the UI status as a localized text keyword, but only when an item-status keyword
        /// type is configured, alphanumeric and assigned to the document's type. Earlier values are
        /// blanked before the new one is added, so the document ends with one live status value.
        /// </summary>
        private void StoreItemStatusKeyword(Document doc, DocTrackUIItemStatus status)
        {
            if (doc == null)
            {
                return;
            }

            Session session = doc.Session;
            KeywordType itemStatusKeyType =
                DocTrackKeyType.GetKeyTypeForKeyConcept(DataSourceName, DocTrackKeyConcept.ItemStatus);

            if (itemStatusKeyType != null && KeywordValueUtility.IsAlphaNumeric(itemStatusKeyType.DataType))
            {
                if (doc.DocumentType.KeywordTypes != null && doc.DocumentType.KeywordTypes.Find(itemStatusKeyType.ID) != null)
                {
                    long activeLanguage = LocalizedConfigItem.GetActiveLCID(DataSourceName);
                    CultureInfo cultureInfo;
                    // An active LCID of zero falls back to the current thread culture.
                    if (activeLanguage == 0)
                    {
                        cultureInfo = CultureInfo.CurrentCulture;
                    }
                    else
                    {
                        cultureInfo = CultureUtility.GetCulture((int)activeLanguage);
                    }

                    string strStatus = string.Empty;
                    // Statuses with no case here, such as NotYet or Missing, leave strStatus
                    // empty, and the keyword is then left untouched. OutOfOrder and Exempt share
                    // the exclusion text.
                    switch (status)
                    {
                        case DocTrackUIItemStatus.Compliant:
                            strStatus = Strings.GetString("STR_RC_COMPLIANT", cultureInfo);
                            break;
                        case DocTrackUIItemStatus.SoonToExpire:
                            strStatus = Strings.GetString("STR_RC_EXPIRESSOON", cultureInfo);
                            break;
                        case DocTrackUIItemStatus.Expired:
                            strStatus = Strings.GetString("STR_RC_EXPIRED", cultureInfo);
                            break;
                        case DocTrackUIItemStatus.OutOfOrder:
                        case DocTrackUIItemStatus.Exempt:
                            strStatus = Strings.GetString("STR_RC_EXCLUSION", cultureInfo);
                            break;
                        case DocTrackUIItemStatus.NonConforming:
                            strStatus = Strings.GetString("STR_DOCTRACK_NONCOMPLIANTEXCEPTION", cultureInfo);
                            break;
                        case DocTrackUIItemStatus.Exception:
                            strStatus = Strings.GetString("STR_RC_EXCEPTION", cultureInfo);
                            break;
                    }

                    if (strStatus.IsNotNullOrEmpty())
                    {
                        IEnumerable<Keyword> existingKeys = doc.GetKeywordsOfType(itemStatusKeyType);
                        foreach (Keyword k in existingKeys)
                        {
                            k.SetBlank();
                        }

                        Keyword analysisKeyword = itemStatusKeyType.CreateKeyword(session);
                        analysisKeyword.SetValue<string>(strStatus);

                        IKeywordRecordType foundKeywordRecordType;
                        if (Meldanix.Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypeForKeywordType(doc.DocumentType,
                            itemStatusKeyType, out foundKeywordRecordType))
                        {
                            KeywordRecordType analysisKeywordRecordType = (KeywordRecordType)foundKeywordRecordType;
                            // How the new keyword is attached depends on the keyword record
                            // storage type. In multi-keyword records every existing record of that
                            // type receives the keyword, and one record is created only when none
                            // exists.
                            switch (analysisKeywordRecordType.Type)
                            {
                                case KeywordStorageType.SingleKeywordAndSingleRecord:
                                case KeywordStorageType.Multiple:
                                    doc.AddKeyword(analysisKeyword);
                                    break;
                                case KeywordStorageType.SingleRecordMultipleKeywords:
                                    var analysisKeywordRecords = new KeywordRecordList();
                                    analysisKeywordRecords.AddRange(doc.GetKeywordRecordsOfType(analysisKeywordRecordType));
                                    if (analysisKeywordRecords.Count >= 1)
                                    {
                                        foreach (var analysisKeywordRecord in analysisKeywordRecords)
                                        {
                                            analysisKeywordRecord.SetKeyword(analysisKeyword);
                                        }
                                    }
                                    else
                                    {
                                        var analysisRecord = analysisKeywordRecordType.CreateKeywordRecord(session);
                                        analysisRecord.SetKeyword(analysisKeyword);
                                        doc.AddKeywordRecord(analysisRecord);
                                    }
                                    break;
                            }
                        }

                        // A locked document skips the keyword store without error, so the keyword
                        // can lag behind the saved status row until a later run.
                        try
                        {
                            StorageHandler.StoreKeywordsOnDocument(session, doc, new DocumentStorageProperties());
                        }
                        catch (DocumentLockedException)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the last day of the cycle period containing docDate, that is, the day before the
        /// next period boundary. The FiscalYear, Semiannual and Quarter periods are anchored on
        /// fiscalYearStart. A fiscalYearStart of 29 February throws in non-leap years.
        /// </summary>
        private DateTime GetCycleExpiration(DocTrackOverride docTrackOverride, DateTime fiscalYearStart,
            DateTime docDate)
        {
            docDate = docDate.Date;
            DateTime expirationDate = new DateTime();

            DocTrackExpirationCycleType expirationCycle = GetExpirationCycle(docTrackOverride);
            switch (expirationCycle)
            {
                // Example with a 1 July fiscal start: a 15 March document reaches the 1 July
                // boundary of the same year and expires 30 June. A 1 August document reaches the
                // next year's 1 July and expires 30 June of that year.
                case DocTrackExpirationCycleType.FiscalYear:
                    expirationDate = new DateTime(docDate.Year + 1, fiscalYearStart.Month, fiscalYearStart.Day);
                    if (docDate.Month < fiscalYearStart.Month ||
                        (docDate.Month == fiscalYearStart.Month && docDate.Day < fiscalYearStart.Day))
                    {
                        expirationDate = expirationDate.AddYears(-1);
                    }

                    break;
                // The period start is the start of the fiscal year containing docDate, and at most
                // one extra half-year is needed. Example with a 1 July start: a 10 February
                // document starts on the previous 1 July, passes the 1 January boundary, and
                // expires 30 June.
                case DocTrackExpirationCycleType.Semiannual:
                    DateTime semiAnnualStart = new DateTime(docDate.Year, fiscalYearStart.Month, fiscalYearStart.Day);
                    if (docDate.Month < fiscalYearStart.Month ||
                        (docDate.Month == fiscalYearStart.Month && docDate.Day < fiscalYearStart.Day))
                    {
                        semiAnnualStart = semiAnnualStart.AddYears(-1);
                    }

                    expirationDate = semiAnnualStart.AddMonths(6);
                    if (docDate >= expirationDate)
                    {
                        expirationDate = expirationDate.AddMonths(6);
                    }

                    break;
                // Steps forward a quarter at a time until the boundary is past docDate. Example
                // with a 1 July start: a 10 February document goes to 1 October, 1 January and
                // then 1 April, so it expires 31 March.
                case DocTrackExpirationCycleType.Quarter:
                    DateTime quarterStart = new DateTime(docDate.Year, fiscalYearStart.Month, fiscalYearStart.Day);
                    if (docDate.Month < fiscalYearStart.Month ||
                        (docDate.Month == fiscalYearStart.Month && docDate.Day < fiscalYearStart.Day))
                    {
                        quarterStart = quarterStart.AddYears(-1);
                    }

                    expirationDate = quarterStart.AddMonths(3);
                    while (docDate >= expirationDate)
                    {
                        expirationDate = expirationDate.AddMonths(3);
                    }

                    break;
                // The first of the following month minus one day gives the last day of the
                // document's month.
                case DocTrackExpirationCycleType.Month:
                    expirationDate = new DateTime(docDate.Year, docDate.Month, 1);
                    expirationDate = expirationDate.AddMonths(1);
                    break;
                case DocTrackExpirationCycleType.NoExpiration:
                    break;
            }

            // The day-before adjustment turns each boundary into an inclusive last valid day.
            return expirationDate.AddDays(-1);
        }

        /// <summary>
        /// Optional tracking is off when there is no override.
        /// </summary>
        private bool GetOptionalTracked(DocTrackOverride docTrackOverride)
        {
            return docTrackOverride != null && docTrackOverride.OptionalTracking;
        }

        #endregion
    }

    public class DocTrackChecklistItemList : DataObjectList<DocTrackChecklistItem>
    {
    }

    /// <summary>
    /// Holds the working result of one rating; null dates mean the value was not computed for this
    /// document.
    /// </summary>
    internal class ComplianceData
    {
        public DocTrackItemStatus ItemStatus { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime? WarningDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
    }
}
