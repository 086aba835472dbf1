using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using System.Data;
using System.Linq;


using Meldanix.Types;
using Meldanix.Configuration;
using Meldanix.Data;
using Meldanix.Impersonation;
using Meldanix.Logging;
using Meldanix.Security;
using Meldanix.Common;

using Meldanix.Data.Legacy;
using Meldanix.Common.Core;
using Meldanix.Workflow;
using Meldanix.Core.Data;
using Meldanix.Core.License;
using Guard = Meldanix.Common.Guard;
using FenteLor;
using Schema = FenteLor;

#pragma warning disable CS0618 // Type or member is obsolete

namespace Meldanix.Core
{
    /// <summary>
    /// Defines the mechanics for the presentation and execution of keyword value reverse lookups.  This data class 
    /// determines the systemwide configuration of the lookup.
    /// </summary>
    /// <remarks>
    /// A reverse lookup is to allow for the quick population of keyword group data.  It is <b>ONLY</b> configurable through the Database Maintenance Utility.
    /// </remarks>
    public class ReverseKeysetLookupConfiguration : CoreDataObjectContainerDataSourceBased<Schema.sqlookupconfig>
    {
        #region Constructors

        /// <summary>
        /// No public construtor, do not use per PRE-OnBaseRQ72595
        /// </summary>
        [Obsolete("Do not use.", true)]
        public ReverseKeysetLookupConfiguration() : base()
        { }

        #endregion

        #region Cache/Loader

        //static fields
        private static DatasourceLoader<ReverseKeysetLookupConfigurationList> _loader = new DatasourceLoader<ReverseKeysetLookupConfigurationList>(load);

        /// <summary>
        /// Custom serializer for loading the reverse keyset lookup configuration data.
        /// </summary>
        public static Meldanix.Types.Serialization.ElementSerializer<ReverseKeysetLookupConfiguration> ReverseKeysetLookupConfigSerializer = 
            Meldanix.Types.Serialization.ElementSerializerFactory.BuildSerializer<ReverseKeysetLookupConfiguration>()
            .AddProperty("ScanQueueID").RenameTo("SQID")
            .AddProperty("PrimaryKeysetID").RenameTo("PriKSID")
            .AddProperty("SecondaryKeywordTypeID").RenameTo("SecKTID")
            .AddProperty("ItemLabel").RenameTo("Label")
            .AddProperty("PrimarySelect").RenameTo("PriSelect")
            .AddProperty("SecondarySelect").RenameTo("SecSelect")
            .AddProperty("DialogTitle").RenameTo("Title")
            .AddProperty("HelpText").RenameTo("HelpText")
            .AddProperty("SequenceNumber").RenameTo("SeqNum")
            .AddProperty("ReplaceExistingKeywords").RenameTo("REKeys")
            .AddProperty("InsertPrimaryKeywordAsSecondaryKeyword").RenameTo("InsertPriAsSec")
            .AddProperty("ReplaceSecondaryKeywords").RenameTo("RSecKeys")
            .AddProperty("LockAppliedKeywords").RenameTo("LockKeys")
            .AddProperty("ExpansionType").RenameTo("ExpansionType")
            .CreateSerializer();
        
        //private loader/IO methods

        static ReverseKeysetLookupConfigurationList load(string datasource)
        {
            // Runs only when the loader has no cached list for this datasource; the result is then
            // shared by every caller of that datasource.
            return ReverseKeysetLookupDataAccessRegistry.Instance.GetService().Create(datasource).GetReverseKeysetLookupConfigurations();
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Gets all the reverse keyset lookup configurations.
        /// </summary>
        /// <param name="datasource">Datasource name to load the lookups from</param>
        /// <exception cref="System.Data.DataException"/>
        /// <returns>ReverseKeysetLookupConfigurationList</returns>
        public static ReverseKeysetLookupConfigurationList GetReverseKeysetLookupConfigurations(string datasource)
        {
            // The list comes from a per-datasource cache, so callers share one instance and must
            // not add to or remove from it.
            return CoreUtility.GetDatasourceCollection<ReverseKeysetLookupConfigurationList>(datasource, _loader, CacheKey.ReverseKeysetLookupConfigurationList);
        }


        /// <summary>
        /// Gets all the reverse keyset lookup configurations that are valid for the passed in display context and docType.
        /// </summary>
        /// <param name="dsn">Datasource name to load the lookups from</param>
        /// <param name="docType">DocumentType to check for restrictions</param>
        /// <param name="context">KeywordDisplayContext to check for restrictions</param>
        /// <param name="scanQueueID">An optional ScanQueueID, 0 if not included</param>
        /// <exception cref="System.Data.DataException"/>
        /// <returns>ReverseKeysetLookupConfigurationList</returns>
        public static ReverseKeysetLookupConfigurationList GetReverseKeysetLookupConfigurations(string dsn, DocumentType docType, Common.Core.KeywordDisplayContext context, long scanQueueID = 0)
        {
            // Only docType is checked; a null dsn or context goes straight into the license and
            // cache lookups.
            Guard.VerifyArgumentNotNull(docType, nameof(docType));

            ReverseKeysetLookupConfigurationList retVal = new ReverseKeysetLookupConfigurationList();

            // Read once before the loop so the license and group checks are not repeated for every
            // lookup.
            bool isClinicalContentLicensed = LicenseManager.GetLicenseManager(dsn).IsProductLicensed(ProductType.ClinicalContent);
            bool isMedicalRecordsDocType = false;
            // A document type with no group is treated as not a medical records type, so master
            // patient index lookups are skipped for it.
            DocumentTypeGroup dtg = docType.GetDocumentTypeGroup(dsn);
            if (dtg != null)
            {
                isMedicalRecordsDocType = dtg.Flags.IsFlagSet(DocumentTypeGroup.DTGFlagType.MedicalRecords);
            }
            // Only autofill keysets count; a keyset assigned to the document type in another way
            // does not make its lookup apply.
            KeysetList docTypeKeysets = docType.AutofillKeysets;

            // Results keep the order of the cached list, and the cached list itself is never
            // changed.
            foreach (ReverseKeysetLookupConfiguration lookupConfig in GetReverseKeysetLookupConfigurations(dsn))
            {
                // The context and scan queue exclusions are checked first, so master patient index
                // lookups are filtered by them too.
                if (lookupConfig.IsValidLookupForContext(context, scanQueueID))
                { 
                    // This lookup is for master patient index.  Add only if 
                    // the document type is in the medical record group and the 
                    // Enterprise Master Patient Index module is enabled.
                    if (lookupConfig.IsMasterPatientIndex)
                    {
                        // Both the clinical content license and the medical records group are
                        // needed; either one alone drops the lookup.
                        if (isClinicalContentLicensed && isMedicalRecordsDocType)
                        {
                            retVal.Add(lookupConfig);
                        }
                        // Master patient index lookups never fall through to the keyset check,
                        // even when their primary keyset belongs to the document type.
                        continue;
                    }

                    // Otherwise, only use the lookup if the primary keyset is part of the document type.
                    if (docTypeKeysets.Find(lookupConfig.PrimaryKeysetID) != null)
                    {
                        retVal.Add(lookupConfig);
                    }
                }
            }

            return retVal;
        }


        /// <summary>
        /// Gets all the reverse keyset lookup configurations where the context is correct, the primary keyset is used by the document type, and the 
        /// secondary keyword type (used by the primary keyset) is passed in as the secondary keyword type.
        /// </summary>
        /// <param name="dsn">Datasource name to load the lookups from</param>
        /// <param name="keywordType">The keyword to check for to restrict the list by</param>
        /// <param name="docType">DocumentType to check if the current primary keyset is used by the document type</param>
        /// <param name="context">KeywordDisplayContext to check for restrictions</param>
        /// <exception cref="System.Data.DataException"/>
        /// <returns>ReverseKeysetLookupConfigurationList</returns>
        public static ReverseKeysetLookupConfigurationList GetReverseKeysetLookupConfigurations(string dsn, KeywordType keywordType, DocumentType docType, Common.Core.KeywordDisplayContext context)
        {
            // Unlike the overload above, docType and keywordType are not guarded, so a null for
            // either throws NullReferenceException.
            ReverseKeysetLookupConfigurationList retVal = new ReverseKeysetLookupConfigurationList();

            // Only autofill keysets are searched, so the keyword type must be primary in one of
            // them to match.
            KeysetList docTypeKeysets = docType.AutofillKeysets;

            // don't worry about the ScanQueueID at this point
            foreach (ReverseKeysetLookupConfiguration lookupConfig in GetReverseKeysetLookupConfigurations(dsn).Where(lookupConfig => lookupConfig.IsValidLookupForContext(context, 0)))
            {
                // can't have a valid secondary keyword type for a master patient index lookup - the lookup will apply a specific search criteria.
                if (lookupConfig.IsMasterPatientIndex)
                {
                    // Master patient index lookups are always left out here, whatever the license
                    // or document type.
                    continue;
                }

                // A lookup whose primary keyset is not among the document type's autofill keysets
                // gives null here and is skipped.
                Keyset lookupKeyset = docTypeKeysets.Find(lookupConfig.PrimaryKeysetID);
                // Only the keyset's primary keyword type is compared; a keyword type that is
                // secondary in the keyset never matches.
                if (lookupKeyset != null && lookupKeyset.PrimaryKeywordTypeID == keywordType.ID)
                {
                    retVal.Add(lookupConfig);
                }
            }

            // An empty list means no lookup applies; null is never returned.
            return retVal;
        }

        #endregion

        #region Fields generated by T4 Template driven code

        /// <summary>
        /// Gets the ScanQueue ID related to the lookup configuration.
        /// </summary>
        public long ScanQueueID { get { return dataObject.queuenum; } }

        /// <summary>
        /// Gets the Primary Keyset ID to use for the lookup configuration.
        /// </summary>
        public long PrimaryKeysetID { get { return dataObject.keysetnum1; } private set { dataObject.keysetnum1 = value; } }

        /// <summary>
        /// Gets the display text of the lookup configuration button on the document editing form.
        /// </summary>
        public string ItemLabel { get { return dataObject.label1; } private set { dataObject.label1 = value; } }

        /// <summary>
        /// Gets the dialog title of the lookup configuration window.
        /// </summary>
        public string DialogTitle { get { return dataObject.title1; } private set { dataObject.title1 = value; } }

        /// <summary>
        /// Gets the value determining whether or not the reverse keyset lookup replaces existing keyword values for the keyset filled.
        /// </summary>
        public bool ReplaceExistingKeywords { get { return dataObject.flags1.IsFlagSet(ReverseKeysetLookupFlags.ReplaceExisting); } }

        /// <summary>
        /// Gets the value determining whether or not the reverse keyset lookup inserts the results from the primary keyword into a secondary keyword 
        /// value for the keyset filleld.
        /// </summary>
        public bool InsertPrimaryKeywordAsSecondaryKeyword { get { return dataObject.flags1.IsFlagSet(ReverseKeysetLookupFlags.InsertPrimaryAsSecondKey); } }

        /// <summary>
        /// Gets the value determining whether or not the reverse keyset lookup will overwrite existing secondary keyword values with the secondary keyword
        /// selected in the lookup.
        /// </summary>
        public bool ReplaceSecondaryKeywords { get { return dataObject.flags1.IsFlagSet(ReverseKeysetLookupFlags.ReplaceSecondaryKeywords); } }

        /// <summary>
        /// Gets the value determining whether or not the reverse keyset lookup is for the enterprise master patient index.
        /// </summary>
        public bool IsMasterPatientIndex { get { return dataObject.flags1.IsFlagSet(ReverseKeysetLookupFlags.MasterPatientIndex); } }

        /// <summary>
        /// Gets the field dictating whether the applicable keywords (primary and secondary) will be locked after the reverse keyset lookup is executed.
        /// </summary>
        public bool LockAppliedKeywords { get { return dataObject.flags1.IsFlagSet(ReverseKeysetLookupFlags.LockKeywords); } }

        /// <summary>
        /// Gets the keyword ID of the secondary keyword for the lookup configuration.
        /// </summary>
        public long SecondaryKeywordTypeID { get { return dataObject.keysetnum2; } private set { dataObject.keysetnum2 = value; } }

        /// <summary>
        /// Gets the user-defined display text over the primary select list box.
        /// </summary>
        public string PrimarySelect { get { return dataObject.label2; } private set { dataObject.label2 = value; } }

        /// <summary>
        /// Gets the user-defined description of the lookup configuration.
        /// </summary>
        public string HelpText { get { return dataObject.title2; } private set { dataObject.title2 = value; } }
       
        /// <summary>
        /// Gets the sequence number of the ReverseKeysetLookupConfiguration - there can be more than one per scan queue ID and primary keyword type 
        /// combination.
        /// </summary>
        public long SequenceNumber { get { return dataObject.seqnum; } private set { dataObject.seqnum = value; } }

        /// <summary>
        /// Gets the user-defined display text over the secondary select list box. 
        /// </summary>
        public string SecondarySelect { get { return dataObject.label3; } private set { dataObject.label3 = value; } }

        /// <summary>
        /// Gets the keyword display context in imaging where the reverse keyset lookup will be available for use to population of keyword data.
        /// </summary>
        private KeywordDisplayContext DisplayContext 
        {
            get
            {
                // The stored value is a bit mask; a set bit turns the lookup off for that context
                // rather than on.
                return (KeywordDisplayContext)dataObject.dispcontext;
            }
            set
            {
                dataObject.dispcontext = (long)value;
            }
        }

        /// <summary>
        /// Reverse keyset lookup expansion type to be applied when processing the reverse keyset lookup.
        /// </summary>
        public ReverseKeysetExpansionFlag ExpansionType
        {
            get; set;
        }

        /// <summary>
        /// Gets the boolean flag determining if the reverse keyset lookup will run in the file import context.
        /// </summary>
        public bool IsFileImportContext
        {
            // Inverted test: a set FileImport bit in the stored mask means the lookup does not run
            // on import.
            get { return !dataObject.dispcontext.IsFlagSet(KeywordDisplayContext.FileImport); }
        }
        /// <summary>
        /// Gets the boolean flag determining if the reverse keyset lookup will run in the document reindex context.
        /// </summary>
        public bool IsReindexContext
        { 
            // Inverted like the other contexts: a set Reindex bit turns the lookup off for
            // reindexing.
            get { return !dataObject.dispcontext.IsFlagSet(KeywordDisplayContext.Reindex); }
        }
        /// <summary>
        /// Gets the boolean flag determining if the reverse keyset lookup will run in the scan indexing context.
        /// </summary>
        public bool IsScanIndexContext
        { 
            // Inverted: a set ScanIndex bit turns the lookup off for scan indexing.
            get { return !dataObject.dispcontext.IsFlagSet(KeywordDisplayContext.ScanIndex); }
        }
        /// <summary>
        /// Gets the boolean flag determining if the reverse keyset lookup will run in the imaging workflow client context.
        /// </summary>
        public bool IsWorkflowContext
        { 
            // Inverted: a set WorkflowClient bit turns the lookup off in the workflow client.
            get { return !dataObject.dispcontext.IsFlagSet(KeywordDisplayContext.WorkflowClient); }
        }

        /// <summary>
        /// Gets the boolean flag determining if the reverse keyset lookup will run in the Epic General tenant.
        /// </summary>
        public bool IsEpicIntegrationContext
        {
            // Not inverted: a set EpicIntegrationTenant bit turns this context on, unlike the four
            // above.
            get { return dataObject.dispcontext.IsFlagSet(KeywordDisplayContext.EpicIntegrationTenant); }
        }

        /// <summary>
        /// Gets the boolean flag determining if the reverse keyset lookup will run in all imaging system contexts.
        /// Note: Epic Integration Tenant is disregarded as it is not a system setting.
        /// </summary>
        public bool IsAllContexts
        {
            // True only when no system context bit is set and the tenant bit is clear; the tenant
            // bit alone makes this false.
            get { return IsFileImportContext && IsReindexContext && IsScanIndexContext && IsWorkflowContext && !IsEpicIntegrationContext; }
        }
        #endregion

        #region Fields not generated by T4 Template driven code

        ReverseKeysetLookupColumnList _lookupColumns;
        readonly object _syncLock = new object();

        /// <summary>
        /// The collection of database columns to map the lookup results to.
        /// </summary>
        public ReverseKeysetLookupColumnList LookupColumns
        {
            get
            {
                // Double-checked locking: the outer check skips the lock once the columns are
                // loaded, and the inner check stops two threads from both building the list.
                if (this._lookupColumns == null)
                {
                    lock (_syncLock)
                    {
                        if (this._lookupColumns == null)
                        {
                            // The list is filled completely before it is assigned, so a thread
                            // that skips the lock never sees it half built.
                            ReverseKeysetLookupColumnList lookupColumns = new ReverseKeysetLookupColumnList();
                            // A column belongs to this lookup only when scan queue, primary keyset
                            // and sequence number all match, since one queue and keyset can have
                            // several lookups told apart by sequence number.
                            lookupColumns.AddRange(
                            ReverseKeysetLookupColumn.GetReverseKeysetLookupColumns(this.DataSourceName).FindAll(lc =>
                                (lc.ScanQueueID == this.ScanQueueID) && (lc.KeysetID == this.PrimaryKeysetID) && (lc.ParentSequenceNumber == this.SequenceNumber)));

                            this._lookupColumns = lookupColumns;
                        }
                    }
                }

                // Loaded once per instance; columns changed in the cache later are not seen by
                // this instance.
                return this._lookupColumns;
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// Determines is the lookup is a valid configuration for the context and scan queue ID specified.
        /// </summary>
        /// <param name="context">KeywordDisplayContext to check for restrictions</param>
        /// <param name="scanQueueID">An optional ScanQueueID, 0 if not included</param>
        /// <returns>true if this lookup is valid for the specified context and scan queue ID, and false otherwise</returns>
        /// <remarks>
        /// No Session permissions here as reverse keyset lookups are configurable through the Database Maintenance Utility.
        /// </remarks>
        public bool IsValidLookupForContext(KeywordDisplayContext context, long scanQueueID)
        {
            // Epic general callers are checked as file import, so the file import bit and file
            // import exclusions decide for them.
            KeywordDisplayContext convertedContext = context.HasFlag(KeywordDisplayContext.EpicIntegrationGeneral) ? KeywordDisplayContext.FileImport : context;

            // Context of the lookup is not set for the passed in context.
            if (DisplayContext.IsFlagSet(convertedContext))
            {
                // A set bit marks the context as turned off, so the lookup does not apply there.
                return false;
            }

            // A scan queue ID of zero or less skips the exclusion check completely, so exclusions
            // apply only when a queue is given.
            if (scanQueueID > 0)
            {
                // Exclusions come from the per-datasource cache, so this scan costs no database
                // call once the cache is filled.
                foreach (var exclusion in ReverseKeysetLookupContextExclusion.GetReverseKeysetLookupContextExclusions(DataSourceName))
                {
                    // An exclusion matches only on keyset, sequence number, scan queue and a set
                    // bit for the converted context all together.
                    if ((exclusion.KeysetID == this.PrimaryKeysetID) &&
                        (exclusion.ParentSequenceNumber == this.SequenceNumber) &&
                        exclusion.DisplayContext.IsFlagSet(convertedContext) &&
                        (exclusion.ScanQueueID == scanQueueID))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        #endregion
    }

    /// <summary>
    /// Container class for logic to handle list management for ReverseKeysetLookupConfigurations
    /// </summary>
    public class ReverseKeysetLookupConfigurationList : DataObjectList<ReverseKeysetLookupConfiguration>
    {
        #region Constructors

        /// <summary>
        /// Creates an empty list.
        /// </summary>
        public ReverseKeysetLookupConfigurationList() : base()
        {
        }

        #endregion
    }

    /// <summary>
    /// Defines the mechanics for configuring a scan queue's display contexts to have an exclusion from reverse keyset lookups.
    /// </summary>
    /// <remarks>
    /// Reverse keyset lookup context exclusions is to allow for configuring where a reverse keyset lookup should exclude returning document type keyword information.  
    /// It is <b>ONLY</b> configurable through the Database Maintenance Utility.
    /// </remarks>
    public class ReverseKeysetLookupContextExclusion : CoreDataObjectContainerDataSourceBased<Schema.sqlookupctxexclude>
    {
        #region Constructors

        /// <summary>
        /// No public construtor, do not use per PRE-OnBaseRQ72595
        /// </summary>
        [Obsolete("Do not use.", true)]
        public ReverseKeysetLookupContextExclusion() : base()
        { }
        #endregion

        #region Cache/Loader

        //static fields
        private static DatasourceLoader<ReverseKeysetLookupContextExclusionList> _loader = new DatasourceLoader<ReverseKeysetLookupContextExclusionList>(load);

        //private loader/IO methods
        static ReverseKeysetLookupContextExclusionList load(string datasource)
        {
            // Runs only when the exclusion cache for this datasource is empty.
            return ReverseKeysetLookupDataAccessRegistry.Instance.GetService().Create(datasource).GetReverseKeysetLookupContextExclusions();
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Gets all the ReverseKeysetLookupContextExclusions from the database.
        /// </summary>
        /// <param name="datasource">Datasource name to retrieve</param>
        /// <exception cref="System.Data.DataException"/>
        /// <returns>ReverseKeysetLookupContextExclusionList</returns>
        public static ReverseKeysetLookupContextExclusionList GetReverseKeysetLookupContextExclusions(string datasource)
        {
            // Cached per datasource and shared; IsValidLookupForContext reads this list on every
            // call that passes a scan queue.
            return CoreUtility.GetDatasourceCollection<ReverseKeysetLookupContextExclusionList>(datasource, _loader, CacheKey.ReverseKeysetLookupContextExclusionList);
        }
        #endregion

        #region Persisted Fields generated via the template
        
        /// <summary>
        /// Get/Set: KeysetID for ReverseKeysetLookupContextExclusion
        /// </summary>
        public long KeysetID { get { return dataObject.keysetnum1; } set { dataObject.keysetnum1 = value; } }

        /// <summary>
        /// Get/Set: ParentSequenceNumber for ReverseKeysetLookupContextExclusion
        /// </summary>
        public long ParentSequenceNumber { get { return dataObject.parentseqnum; } set { dataObject.parentseqnum = value; } }

        /// <summary>
        /// Get/Set: DisplayContext for ReverseKeysetLookupContextExclusion
        /// </summary>
        public KeywordDisplayContext DisplayContext { get { return (KeywordDisplayContext)dataObject.keykeytype; } set { dataObject.keykeytype = (long)value; } }

        /// <summary>
        /// Gets the boolean flag determining if the reverse keyset lookup will be excluded from the document import context.
        /// </summary>
        public bool IsFileImportContext
        {
            // Inverted: a set FileImport bit in the exclusion mask gives false here.
            get { return !dataObject.keykeytype.IsFlagSet(KeywordDisplayContext.FileImport); }
        }
        /// <summary>
        /// Gets the boolean flag determining if the reverse keyset lookup will be excluded from the document reindex context.
        /// </summary>
        public bool IsReindexContext
        {
            get { return !dataObject.keykeytype.IsFlagSet(KeywordDisplayContext.Reindex); }
        }
        /// <summary>
        /// Gets the boolean flag determining if the reverse keyset lookup will be excluded from the scan indexing context.
        /// </summary> 
        public bool IsScanIndexContext
        {
            get { return !dataObject.keykeytype.IsFlagSet(KeywordDisplayContext.ScanIndex); }
        }
        /// <summary>
        /// Gets the boolean flag determining if the reverse keyset lookup will be excluded from the imaging workflow client context.
        /// </summary>

        public bool IsWorkflowContext
        {
            get { return !dataObject.keykeytype.IsFlagSet(KeywordDisplayContext.WorkflowClient); }
        }

        /// <summary>
        /// Gets the boolean flag determining if the reverse keyset lookup will be excluded in all imaging system contexts.
        /// </summary>
        public bool IsAllContexts
        {
            // True only when none of the four context bits is set in the exclusion mask.
            get { return IsFileImportContext && IsReindexContext && IsScanIndexContext && IsWorkflowContext; }
        }

        /// <summary>
        /// Get/Set: ScanQueueID for ReverseKeysetLookupContextExclusion
        /// </summary>
        public long ScanQueueID { get { return dataObject.contextid; } set { dataObject.contextid = value; } }

        #endregion
    }

    /// <summary>
    /// Container class for logic to handle list management for ReverseKeysetLookupContextExclusions
    /// </summary>
    public class ReverseKeysetLookupContextExclusionList : DataObjectList<ReverseKeysetLookupContextExclusion>
    {
        #region Constructors

        /// <summary>
        /// Creates an empty list.
        /// </summary>
        public ReverseKeysetLookupContextExclusionList() : base()
        {
        }
        #endregion
    }

    /// <summary>
    /// Defines the mechanics for configuring a scan queue's display contexts to have an exclusion from reverse keyset lookups.
    /// </summary>
    /// <remarks>
    /// Reverse keyset lookup context exclusions is to allow for configuring where a reverse keyset lookup should exclude returning document type keyword information.  
    /// It is <b>ONLY</b> configurable through the Database Maintenance Utility.
    /// </remarks>
    public class ReverseKeysetLookupExclusion : CoreDataObjectContainerDataSourceBased<Schema.sqlookupexclude>
    {
        #region Constructors

        /// <summary>
        /// No public construtor, do not use per PRE-OnBaseRQ72595
        /// </summary>
        [Obsolete("Do not use.", true)]
        public ReverseKeysetLookupExclusion() : base()
        { }
        #endregion

        #region Cache/Loader

        //static fields
        private static DatasourceLoader<ReverseKeysetLookupExclusionList> _loader = new DatasourceLoader<ReverseKeysetLookupExclusionList>(load);

        //private loader/IO methods
        static ReverseKeysetLookupExclusionList load(string datasource)
        {
            // Runs only when the keyword exclusion cache for this datasource is empty.
            return ReverseKeysetLookupDataAccessRegistry.Instance.GetService().Create(datasource).GetReverseKeysetLookupExclusions();
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Gets all the ReverseKeysetLookupExclusions from the database.
        /// </summary>
        /// <param name="datasource">Datasource name to retrieve</param>
        /// <exception cref="System.Data.DataException"/>
        /// <returns>ReverseKeysetLookupExclusionList</returns>
        public static ReverseKeysetLookupExclusionList GetReverseKeysetLookupExclusions(string datasource)
        {
            // Cached per datasource; callers share the returned list.
            return CoreUtility.GetDatasourceCollection<ReverseKeysetLookupExclusionList>(datasource, _loader, CacheKey.ReverseKeysetLookupExclusionList);
        }
        #endregion

        #region Persisted Fields generated via the template

        /// <summary>
        /// Get/Set: ScanQueueID for ReverseKeysetLookupExclusion
        /// </summary>
        public long ScanQueueID { get { return dataObject.queuenum; } set { dataObject.queuenum = value; } }

        /// <summary>
        /// Get/Set: KeysetID for ReverseKeysetLookupExclusion
        /// </summary>
        public long KeysetID { get { return dataObject.keysetnum; } set { dataObject.keysetnum = value; } }

        /// <summary>
        /// Get/Set: KeywordTypeID for ReverseKeysetLookupExclusion
        /// </summary>
        public long KeywordTypeID { get { return dataObject.keytypenum; } set { dataObject.keytypenum = value; } }
        
        /// <summary>
        /// Indicates that no keyword exclusions exist for the primary keyword, and the keyword value can only be modified via the retrieved keyword value
        /// from the lookup.
        /// </summary>
        public bool NoModificationForPrimaryKeyword 
        { 
            get 
            { 
                // True only when neither primary flag, ExcludeValue or ExcludeZero, is set.
                return !dataObject.flags.IsFlagSet(ReverseKeysetKeywordExclusionFlags.ExcludeValue)
                    && !dataObject.flags.IsFlagSet(ReverseKeysetKeywordExclusionFlags.ExcludeZero); 
            }
        }
        
        /// <summary>
        /// Indicates that the retrieved keyword value from the lookup is excluded and cannot be applied to the primary keyword.
        /// </summary>
        public bool ExcludePrimaryKeywordValue 
        { 
            get 
            { 
                return dataObject.flags.IsFlagSet(ReverseKeysetKeywordExclusionFlags.ExcludeValue);
            }
        }

        /// <summary>
        /// Indicates that the primary keyword cannot be set to zero.
        /// </summary>
        public bool ZeroPrimaryKeywordValue 
        { 
            get 
            { 
                return dataObject.flags.IsFlagSet(ReverseKeysetKeywordExclusionFlags.ExcludeZero);
            }
        }

        /// <summary>
        /// Indicates that no keyword exclusions exist for the secondary keyword, and the keyword value can only be modified via the retrieved keyword value
        /// from the lookup.
        /// </summary>
        public bool NoModificationForSecondaryKeyword 
        { 
            get 
            { 
                // True only when neither secondary flag is set; the primary flags play no part
                // here.
                return !dataObject.flags.IsFlagSet(ReverseKeysetKeywordExclusionFlags.ExcludeSecondaryKeywordValue)
                    && !dataObject.flags.IsFlagSet(ReverseKeysetKeywordExclusionFlags.ExcludeSecondaryKeywordZeroValue); 
            }
        }
        
        /// <summary>
        /// Indicates that the retrieved keyword value from the lookup is excluded and cannot be applied to the secondary keyword of 
        /// ReverseKeysetKeywordExclusion
        /// </summary>
        public bool ExcludeSecondaryKeywordValue 
        { 
            get 
            { 
                return dataObject.flags.IsFlagSet(ReverseKeysetKeywordExclusionFlags.ExcludeSecondaryKeywordValue);
            }
        }

        /// <summary>
        /// Indicates that the secondary keyword cannot be set to zero.
        /// </summary>
        public bool ZeroSecondaryKeywordValue 
        { 
            get 
            { 
                return dataObject.flags.IsFlagSet(ReverseKeysetKeywordExclusionFlags.ExcludeSecondaryKeywordZeroValue);
            }
        }

        /// <summary>
        /// Get/Set: ParentSequenceNumber for ReverseKeysetLookupExclusion
        /// </summary>
        public long ParentSequenceNumber { get { return dataObject.parentseqnum; } set { dataObject.parentseqnum = value; } }

        #endregion
    }

    /// <summary>
    /// Container class for logic to handle list management for ReverseKeysetLookupExclusions
    /// </summary>
    public class ReverseKeysetLookupExclusionList : DataObjectList<ReverseKeysetLookupExclusion>
    {
        #region Constructors

        /// <summary>
        /// Creates an empty list.
        /// </summary>
        public ReverseKeysetLookupExclusionList() : base()
        {
        }

        #endregion
    }

    /// <summary>
    /// Keyword KeysetDA Data object class for providing logic related to reverse keyset lookup.
    /// </summary>
    public class ReverseKeysetLookupInfo : CoreDataObjectContainerDataSourceBased<Schema.userenvscreen>
    {
        #region Constructors

        /// <summary>
        /// Creates an empty instance.
        /// </summary>
        public ReverseKeysetLookupInfo() : base()
        {
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the X-coordinate of the reverse keyset lookup's display window.
        /// </summary>
        public long XPos { get { return dataObject.xpos; } }

        /// <summary>
        /// Gets the Y-coordinate of the reverse keyset lookup's display window.
        /// </summary>
        public long YPos { get { return dataObject.ypos; } }

        /// <summary>
        /// Gets the width of the reverse keyset lookup's display window.
        /// </summary>
        public long XLen { get { return dataObject.xlen; } }

        /// <summary>
        /// Gets the height of the reverse keyset lookup's display window.
        /// </summary>
        public long YLen { get { return dataObject.ylen; } }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the current reverse keyset lookup location data that was last stored.
        /// </summary>
        /// <param name="session">Session to obtain the settings for.</param>
        /// <returns>ReverseKeysetLookupInfo</returns>
        public static ReverseKeysetLookupInfo GetReverseKeysetLookupInfo(Session session)
        {
            // Reads the window position and size saved for this session's user, from the session's
            // datasource.
            return ReverseKeysetLookupDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).GetReverseKeysetLookupInfo(session);
        }


        /// <summary>
        /// Sets the reverse keyset lookup location settings for the Session.
        /// </summary>
        /// <param name="session">Session to set the reverse keyset lookup location settings for.</param>
        /// <param name="xPos">XPosition of the reverse keyset lookup window.</param>
        /// <param name="yPos">YPosition of the reverse keyset lookup window.</param>
        /// <param name="xLen">Width of the reverse keyset lookup window.</param>
        /// <param name="yLen">Height of the reverse keyset lookup window.</param>
        public static void SetReverseKeysetLookupLocation(Session session, long xPos, long yPos, long xLen, long yLen)
        {
            // Writes straight through the data access layer; nothing in this file caches it.
            ReverseKeysetLookupDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).SetReverseKeysetLookupInfo(session, xPos, yPos, xLen, yLen);
        }

        #endregion
    }
}
