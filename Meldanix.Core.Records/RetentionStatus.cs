/*
 * Builds and maps the retention status record of a managed folder. CreateRetentionStatus fills a
 * new record with Open statuses and the data source time. It picks a plan ID through
 * GetRetentionPlanIDForFolder and finds that plan in the cached retention plan list.
 * calculateEffectiveDate then derives the effective date from the plan's close settings. The
 * properties map directly onto the rimretstatus row, and status columns are stored as long.
 */
using Meldanix.Common.Core.Keywords;
using System;
using System.Xml.Schema;
using Meldanix.Data.Legacy;
using FenteLor;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;

namespace Meldanix.Core.Records
{
    /// <summary>
    /// Represents a collection of retention statuses.
    /// </summary>
    public class RetentionStatusList : DataObjectList<RetentionStatus>
    {
    }

    /// <summary>
    /// Provides data for folder retention status.
    /// </summary>
    [HImplementClientProperty(typeof(IRetentionStatus))]
    [HOKAddExtensionsToClassDescriptor(typeof(IRetentionStatus))]
    public class RetentionStatus : DataObjectContainer<rimretstatus>
    {
        /// <summary>
        /// Bit values for the Flags property; PurgeLog uses the same 0x200 bit as
        /// RetentionPlan.RPFlags.PurgeLog.
        /// </summary>
        internal enum RSFlags : long
        {
            OverrideInterval = 0x02,
            OverrideDisposition = 0x04,
            PurgeLog = 0x200
        };

        internal static RetentionStatus CreateRetentionStatus(Session session, Folder folder, out RetentionPlan retentionPlan)
        {
            var retentionStatus = new RetentionStatus();
            retentionStatus.FolderID = folder.ID;
            retentionStatus.CurrentStatus = Meldanix.Foldering.FolderManagedStatus.Open;
            retentionStatus.PrevStatus = Meldanix.Foldering.FolderManagedStatus.Open;
            // EntryTime must be set before calculateEffectiveDate runs, because that method starts
            // from EntryTime, not from EffectiveDate.
            retentionStatus.EntryTime = DataSource.GetDataSourceTime(session.DataSourceName);
            retentionStatus.EventNum = 0;
            retentionStatus.EffectiveDate = DataSource.GetDataSourceTime(session.DataSourceName);
            retentionStatus.EffectiveStatus = Meldanix.Foldering.FolderManagedStatus.Closed;
            retentionStatus.RetentionPlanID = GetRetentionPlanIDForFolder(session, folder);
            var retentionPlans = RetentionPlan.GetRetentionPlans(session.DataSourceName);
            retentionPlan = retentionPlans.Find(retentionStatus.RetentionPlanID);
            retentionStatus.EffectiveStatus = Meldanix.Foldering.FolderManagedStatus.CutOff;

            var recordsDataAccess = RecordsDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            // The fiscal year is fetched on every call, but only the SysPeriod branch of
            // calculateEffectiveDate uses it.
            retentionStatus.EffectiveDate = calculateEffectiveDate(retentionStatus, retentionPlan, recordsDataAccess.GetFiscalYear());

            return retentionStatus;
        }

        /// <summary>
        /// When the folder type gives a plan set number above zero, the set's entries are tried in
        /// list order, and the first whose keyword equals one of the folder's keywords of that type
        /// supplies the plan. Example: entries (type 12, value A, plan 30) and (type 12, value B,
        /// plan 31) with a folder holding B on type 12 return 31.
        /// </summary>
        internal static long GetRetentionPlanIDForFolder(Session session, Folder folder)
        {
            var rimRetPlanSetNum = folder.FolderType.GetRIMRetPlanSetNum(folder);
            if (rimRetPlanSetNum > 0)
            {
                var planSetPlans = RIMRetentionPlanSetPlan.GetRIMRetentionPlanSetPlansByRIMRetPlanSetNum(
                    session.DataSourceName, rimRetPlanSetNum);

                var keywordTypes = KeywordType.GetKeywordTypes(session.DataSourceName);
                foreach (RIMRetentionPlanSetPlan planPlan in planSetPlans)
                {
                    // Each stored value is turned into a keyword of its type so matching uses
                    // keyword equality rather than raw strings; because
                    // FailureOptions.ThrowException is passed, a value that cannot be set raises
                    // an exception instead of skipping the entry.
                    var keywordType = keywordTypes.Find(planPlan.KeywordTypeID);
                    var keywordValue = keywordType.CreateKeywordValue(session);
                    keywordValue.TrySetLocalizedValue(planPlan.KeywordValue, FailureOptions.ThrowException);
                    var keyword = keywordType.CreateKeyword(session, keywordValue);

                    var folderKeywords = folder.GetKeywordsOfType(keywordType);
                    foreach (var folderKeyword in folderKeywords)
                    {
                        if (folderKeyword.Equals(keyword))
                        {
                            return planPlan.RetentionPlanNum;
                        }
                    }
                }
            }

            // Reached when the plan set number is zero or below, or when no entry matched any
            // folder keyword.
            return folder.FolderType.GetRecordsCategoryID(folder);
        }

        /// <summary>
        /// Branches on the low four bits of RetentionFlags. Example: 0x101 masks to 1 (SysPeriod),
        /// so CloseSysInterval and the fiscal year set the end date; 0x100 masks to 0 (UserPeriod),
        /// adding CloseInterval in CloseUnits. Masked values 3 to 15 match no case and return
        /// EntryTime unchanged.
        /// </summary>
        private static DateTime calculateEffectiveDate(
            RetentionStatus retStatus, RetentionPlan retPlan, DateTime fiscalYear)
        {
            DateTime effectiveDate = retStatus.EntryTime;

            switch (retPlan.RetentionFlags & (long)RetentionPlan.RPFlags.CloseMask)
            {
                case (long)RetentionPlan.RetFlags.UserPeriod:
                    effectiveDate = Module.CalculateEndDate(effectiveDate,
                        retPlan.CloseInterval, (Module.RetentionUnits)retPlan.CloseUnits);
                    break;

                case (long)RetentionPlan.RetFlags.SysPeriod:
                    effectiveDate = Module.CalculatePeriodEndDate(effectiveDate,
                        fiscalYear, (RetentionPlan.AutoEvent)retPlan.CloseSysInterval);
                    break;

                case (long)RetentionPlan.RetFlags.Event:
                    // Event-driven plans get BelviZaEmptyTime.Value instead of a calculated date.
                    effectiveDate = BelviZaEmptyTime.Value;
                    break;
            }

            return effectiveDate;
        }

        /// <summary>
        /// Gets or sets the folder id.
        /// </summary>
        public long FolderID
        {
            get { return dataObject.foldernum; }
            set { dataObject.foldernum = value; }
        }

        /// <summary>
        /// The current status.
        /// </summary>
        public Meldanix.Foldering.FolderManagedStatus CurrentStatus
        {
            // The cast to FolderManagedStatus does no range check, so an unknown stored number
            // comes back as an undefined enum value.
            get { return (Meldanix.Foldering.FolderManagedStatus)dataObject.currentstatus; }
            set { dataObject.currentstatus = (long)value; }
        }

        /// <summary>
        /// The previous status.
        /// </summary>
        public Meldanix.Foldering.FolderManagedStatus PrevStatus
        {
            get { return (Meldanix.Foldering.FolderManagedStatus)dataObject.prevstatus; }
            set { dataObject.prevstatus = (long)value; }
        }

        /// <summary>
        /// Gets or sets entry time.
        /// </summary>
        public DateTime EntryTime
        {
            get { return dataObject.entrytime; }
            set { dataObject.entrytime = value; }
        }

        /// <summary>
        /// Gets or sets the event num.
        /// </summary>
        public long EventNum
        {
            get { return dataObject.eventtypenum; }
            set { dataObject.eventtypenum = value; }
        }

        /// <summary>
        /// Gets or sets the effective date.
        /// </summary>
        public DateTime EffectiveDate
        {
            get { return dataObject.effectivedate; }
            set { dataObject.effectivedate = value; }
        }

        /// <summary>
        /// Gets or sets the effective status.
        /// </summary>
        public Meldanix.Foldering.FolderManagedStatus EffectiveStatus
        {
            get { return (Meldanix.Foldering.FolderManagedStatus)dataObject.effectivestatus; }
            set { dataObject.effectivestatus = (long)value; }
        }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        internal long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        /// <summary>
        /// Gets or sets the retention plan id.
        /// </summary>
        internal long RetentionPlanID
        {
            // Holds whatever GetRetentionPlanIDForFolder returned, either a plan-set entry's
            // RetentionPlanNum or the folder type's records category ID.
            get { return dataObject.retentionplannum; }
            set { dataObject.retentionplannum = value; }
        }
    }
}
