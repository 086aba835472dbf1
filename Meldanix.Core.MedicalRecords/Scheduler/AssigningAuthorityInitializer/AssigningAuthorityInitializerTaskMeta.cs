/*
 * Provides scheduler metadata for the assigning-authority initializer task: its display name,
 * processed-count label, availability check, configuration and report text. Configuration is not
 * stored per task. Reading it builds a field list from chart metadata joined with its extension
 * rows, and writing it updates each field's chart metadata settings. As a result, every task ID
 * sees the same fields. The report reuses that configuration to list the fields to be updated and
 * the autofill keysets and document types whose keyword types match their assigning-authority
 * types.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.License;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer
{
    internal class AssigningAuthorityInitializerTaskMeta : ISchedulerTaskMeta
    {
        public string GetLocalizedTaskTypeName()
        {
            return Localization.Strings.GetString("STR_RC_ASSIGNINGAUTHORITYPROCESSOR_TASKPROVIDER_NAME");
        }

        public string ProcessedCountLabel
        {
            get
            {
                return Localization.Strings.GetString("STR_RC_DOCUMENTS_PROCESSED");
            }
        }

        /// <summary>
        /// Only validates arguments, because no per-task configuration is kept that would need
        /// removing.
        /// </summary>
        public void DeleteTaskConfiguration(Session session, long taskID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(taskID, "taskID");
        }

        public void SetTaskConfiguration(Session session, long taskID, ISchedulerTaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(taskID, "taskID");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Throws InvalidCastException when the configuration does not implement
            // IChartMetaDataList.
            IChartMetaDataList list = (IChartMetaDataList)configuration;
            ChartMetaDataDataAccess da = new ChartMetaDataDataAccess(session);
            list.Fields.SafeForEach((cmd) =>
            {
                // Each field's extension flags and default assigning authority are written by
                // field ID, so saving a task changes global chart metadata.
                da.UpdateAssigningAuthorityConfiguration(cmd.FieldID, cmd.ExtensionFlags, cmd.DefaultAssigningAuthority);
            });
        }

        public ISchedulable FindSchedulableTask(Session session, long taskID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(taskID, "taskID");

            // Creates the schedulable from the ID alone without checking that the task exists.
            return new AssigningAuthorityInitializerSchedulable(taskID);
        }


        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(element, "element");

            return new AssigningAuthorityInitializerTaskConfiguration(element);
        }

        /// <summary>
        /// taskID is not validated here and is only copied onto the result. The fields come from
        /// global chart metadata.
        /// </summary>
        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskID)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            AssigningAuthorityInitializerTaskConfiguration configuration = new AssigningAuthorityInitializerTaskConfiguration();
            configuration.TaskID = taskID;
            ChartMetaDataDataAccess da = new ChartMetaDataDataAccess(session.DataSourceName);
            ChartMetaDataList cml = da.GetChartMetaData();
            Meldanix.Data.Legacy.DataObjectList<chartmetadataext> cmdExts = da.GetChartMetaDataExtensions();
            ChartMetaDataListModel chartMetaDataFieldList = new ChartMetaDataListModel();

            // Only dictated, coded and numeric chart fields can carry an assigning authority, so
            // other types are left out.
            foreach (var meta in cml.Where(cmd => cmd.Type == ChartMetaDataType.Dictated ||
                                                    cmd.Type == ChartMetaDataType.Coded ||
                                                    cmd.Type == ChartMetaDataType.Numeric))
            {
                // These defaults apply when a field has no extension row: empty root, unlocked,
                // not autoset and keyword type 0.
                string defaultHL7RootValue = string.Empty;
                bool defaultValueLocked = false;
                bool defaultValueAutoset = false;
                long assigningAuthorityKeywordTypeValue = 0;

                // Matches the extension row by field number. If several rows match, the first one
                // found is used.
                chartmetadataext cmdExt = cmdExts.Find(cmd => cmd.fieldnum == meta.FieldID);
                if (cmdExt != null)
                {
                    defaultHL7RootValue = cmdExt.defaulthl7root;
                    defaultValueLocked = FlagUtility.IsFlagSet(cmdExt.flags, ChartMetaDataExtensionFlagTypes.IsAssigningAuthorityLocked);
                    defaultValueAutoset = FlagUtility.IsFlagSet(cmdExt.flags, ChartMetaDataExtensionFlagTypes.IsAssigningAuthorityAutoset);
                    assigningAuthorityKeywordTypeValue = cmdExt.aakeytypenum;
                }

                chartMetaDataFieldList.Add(new ChartMetaDataModel(meta.ID, meta.DisplayName, meta.KeywordTypeID, assigningAuthorityKeywordTypeValue, defaultHL7RootValue, meta.UsesAssigningAuthority, meta.ValidationHasPassed, defaultValueLocked, defaultValueAutoset));
            }

            configuration.Fields = chartMetaDataFieldList;
            return configuration;
        }

        /// <summary>
        /// Requires one of the two clinical product licenses plus the captured-document-processing
        /// right. Either check failing returns false.
        /// </summary>
        public bool IsAvailableToUser(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            LicenseManager license = LicenseManager.GetLicenseManager(session.DataSourceName);
            if (license.IsProductLicensed(ProductType.ClinicalImaging) || license.IsProductLicensed(ProductType.ClinicalData))
            {
                if (User.AccessPermissions(session, ConfigurationRight.CapturedDocumentProcessing))
                {
                    return true;
                }
            }

            return false;
        }

        public void OnCacheReset(string dataSourceName)
        {
            // no caching on assigning authority task meta
        }

        public void WriteTaskConfigurationToReport(Session session, long taskID, ReportItemGroup report)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(taskID, "taskID");
            Guard.VerifyArgumentNotNull(report, nameof(report));

            // The overload that takes a task ID always returns this configuration type, so the
            // cast and the null-forgiving access hold.
            AssigningAuthorityInitializerTaskConfiguration? configuration = GetTaskConfiguration(session, taskID) as AssigningAuthorityInitializerTaskConfiguration;
            ChartMetaDataListModel cmdList = new ChartMetaDataListModel();
            // Only fields marked for initialization appear in the report and drive the keyset and
            // document type matching below.
            cmdList.AddRange(configuration!.Fields.Where(c => c.ProcessFieldInitialization));

            report.Add(ReportItemNameValue.Create("The following will be updated by this process", string.Empty));

            foreach (ChartMetaDataModel cmd in cmdList)
            {
                report.Add(ReportItemNameValue.Create(cmd.ReportName, cmd.DefaultAssigningAuthority));
            }

            KeysetList autofillKeywordSets = new KeysetList();
            // A keyset qualifies when any of its keyword types equals the assigning-authority
            // keyword type of any listed field. It does not have to be standard.
            autofillKeywordSets.AddRange(Keyset.GetKeysets(session.DataSourceName).Where(ks => ks.KeywordTypes.Find(kt => cmdList.Any(cmd => cmd.AssigningAuthorityKeywordTypeID == kt.ID)) != null));

            // A section is added only when it has entries, so the report omits empty headings.
            if (autofillKeywordSets.Count > 0)
            {
                ReportItemSection section = ReportItemSection.Create(Localization.Strings.GetString("STR_RC_AUTOFILL_KEYSETS"));
                foreach (Keyset keyset in autofillKeywordSets)
                {
                    section.Add(ReportItemNameValue.Create(string.Empty, keyset.NameLocalized));
                }

                report.Add(section);
            }

            DocumentTypeList documentTypes = new DocumentTypeList();
            // Document types are matched by the same rule as keysets.
            documentTypes.AddRange(DocumentType.GetDocumentTypes(session.DataSourceName).Where(dt => dt.KeywordTypes.Find(kt => cmdList.Any(cmd => cmd.AssigningAuthorityKeywordTypeID == kt.ID)) != null));

            if (documentTypes.Count > 0)
            {
                ReportItemSection section = ReportItemSection.Create(Localization.Strings.GetString("STR_RC_DOCUMENTTYPES"));
                foreach (DocumentType dt in documentTypes)
                {
                    section.Add(ReportItemNameValue.Create(string.Empty, dt.NameLocalized));
                }

                report.Add(section);
            }
        }
    }
}
