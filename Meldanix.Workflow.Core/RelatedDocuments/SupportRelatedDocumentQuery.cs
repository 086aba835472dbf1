/*
 * Builds, from one of three sources (a related-document task configuration, a portfolio relation,
 * or a folder type with its template), the relation type, document type, folder type, custom query
 * and metadata mappings that a related-document query reads through ISupportRelatedDocumentQuery.
 * Each constructor stores the session and then calls the matching SetRelationshipDetails overload
 * once. After that, the values are only read through the properties, and nothing outside the
 * constructor paths writes them. Portfolio relations are first checked for a document target and
 * an accepted relation type, then dispatched by type. Most types load mappings through
 * initializePortfolioMappings, which rejects unknown mapping types, while the Workview types copy
 * mappings unchecked and set SourceIsWorkview. A target given as ID 0 resolves to null instead of
 * being looked up.
 */
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using IPortfolioRelation = Meldanix.Workflow.Portfolios.IPortfolioRelation;

namespace Meldanix.Workflow.Core.RelatedDocuments
{
    /// <summary>
    /// Turns action or portfolio configuration into the relation type, target type and metadata
    /// mappings that a related-document query uses.
    /// </summary>
    internal class SupportRelatedDocumentQuery : ISupportRelatedDocumentQuery
    {
        /// <summary>
        /// Cast from the ISession passed in; every document type, folder type and custom query
        /// lookup below uses it or its data source name.
        /// </summary>
        private readonly Session _session;
        /// <summary>
        /// This is set only by the task-configuration constructor; the other constructors leave it
        /// 0.
        /// </summary>
        private readonly long _associatedPrimaryDocumentID;

        /// <summary>
        /// This field and the ones after it are written only while a constructor runs; any field a
        /// path does not touch keeps its default (null, false or 0), and the properties return that
        /// default as is.
        /// </summary>
        private PortfolioRelationType _relationType;
        private List<PortfolioMappingDetail> _metadataMappings;
        private bool _requireAllCommonKeywords;
        private DocumentType _docType;
        private CustomQuery _customQuery;
        private FolderType _folderType;
        private FolderTemplate _folderTemplate;

        private readonly object _lock = new object();
        /// <summary>
        /// Set only on the portfolio-relation path; the task-configuration and folder constructors
        /// leave it 0.
        /// </summary>
        private long _portfoliorelationid;

        /// <summary>
        /// Task-configuration constructor: maps the configured related type onto a portfolio
        /// relation type, and is the only path that records the associated primary document ID.
        /// </summary>
        public SupportRelatedDocumentQuery(ISession session, IRelatedDocumentTaskConfiguration config,
            long associatedPrimaryDocumentID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(config);
            Guard.DoNotVerify(associatedPrimaryDocumentID);

            // The cast needs the concrete Session type; any other ISession implementation throws
            // InvalidCastException here.
            _session = (Session) session;
            _associatedPrimaryDocumentID = associatedPrimaryDocumentID;
            SetRelationshipDetails(config);
        }

        /// <summary>
        /// Portfolio-relation constructor; isWorkFolder matters only for a DocumentsFolders
        /// relation, where it picks which folder type list the target ID is looked up in.
        /// </summary>
        public SupportRelatedDocumentQuery(ISession session, IPortfolioRelation relation, bool isWorkFolder)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(relation);

            _session = (Session) session;
            SetRelationshipDetails(relation, isWorkFolder);
        }

        /// <summary>
        /// Folder constructor: fixes the relation type to DocumentsFolders with the given folder
        /// type and template, leaving MetadataMappings null and RequireCommonKeyPresent false.
        /// </summary>
        public SupportRelatedDocumentQuery(ISession session, FolderType folderType, FolderTemplate folderTemplate)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(folderType, nameof(folderType));
            Guard.DoNotVerify(folderTemplate);

            _session = (Session) session;
            SetRelationshipDetails(folderType, folderTemplate);
        }

        /// <summary>
        /// True only after a Workview relation type went through
        /// saveRelationItemForWorkviewDeferredProcessing; every other path leaves it false.
        /// </summary>
        internal bool SourceIsWorkview { get; private set; }

        public long PortfolioRelationID
        {
            get { return _portfoliorelationid; }
        }

        public PortfolioRelationType RelationType
        {
            get { return _relationType; }
        }

        /// <summary>
        /// Null when the source path builds no mappings, for example the folder constructor or a
        /// DocumentsFolders portfolio relation, so readers of this property can get null.
        /// </summary>
        public List<PortfolioMappingDetail> MetadataMappings
        {
            get { return _metadataMappings; }
        }

        public DocumentType DocumentType
        {
            get { return _docType; }
        }

        public CustomQuery CustomQuery
        {
            get { return _customQuery; }
        }

        public FolderType FolderType
        {
            get { return _folderType; }
        }

        public FolderTemplate FolderTemplate
        {
            get { return _folderTemplate; }
        }

        /// <summary>
        /// Returns the RequireAllCommonKeywords or RequireAllCommonMetadata setting copied from the
        /// source; paths that do not copy it leave it false.
        /// </summary>
        public bool RequireCommonKeyPresent
        {
            get { return _requireAllCommonKeywords; }
        }

        public long AssociatedPrimaryDocumentID
        {
            get { return _associatedPrimaryDocumentID; }
        }

        public Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// These are the relation types accepted from a portfolio relation. Any other type throws
        /// before any state is set.
        /// </summary>
        private bool IsValidRelationshipType(PortfolioRelationType relationType)
        {
            // Twelve relation types pass. DocumentsWorkItems and DocumentsCustomQueryResults are
            // among them, but no case in the later dispatch handles them, so they end with only
            // the relation type and ID set.
            switch (relationType)
            {
                case PortfolioRelationType.DocumentsDocuments:
                case PortfolioRelationType.DocumentsDocumentsByCommonKeywords:
                case PortfolioRelationType.DocumentsFolders:
                case PortfolioRelationType.DocumentsWorkItems:
                case PortfolioRelationType.WorkItemAutoPortfolioDocument:
                case PortfolioRelationType.DocumentsCustomQueryResults:
                case PortfolioRelationType.WorkItemAutoPortfolioWorkItem:
                case PortfolioRelationType.WorkflowCustomQuery:
                case PortfolioRelationType.DocumentsWorkItemsWorkview:
                case PortfolioRelationType.FoldersWorkItemsWorkview:
                case PortfolioRelationType.DocumentsTasklistWorkview:
                case PortfolioRelationType.FoldersTasklistWorkview:
                    return true;
                default:
                    return false;
            }
        }

        private void SetRelationshipDetails(FolderType folderType, FolderTemplate folderTemplate)
        {
            Guard.DoNotVerify(folderType);
            Guard.DoNotVerify(folderTemplate);

            _relationType = PortfolioRelationType.DocumentsFolders;
            _folderType = folderType;
            _folderTemplate = folderTemplate;
        }

        /// <summary>
        /// Maps each listed RelatedDocumentConfigurationType onto a PortfolioRelationType. The
        /// work-item and custom-query configuration types set the relation type alone, with no
        /// document type, folder type or mappings.
        /// </summary>
        private void SetRelationshipDetails(IRelatedDocumentTaskConfiguration config)
        {
            Guard.DoNotVerify(config);

            RelatedDocumentConfigurationType relationType = config.RelatedType;
            switch (relationType)
            {
                // Plain document-to-document configuration records only the relation type; the
                // document type stays null.
                case RelatedDocumentConfigurationType.DocumentsDocuments:
                    _relationType = PortfolioRelationType.DocumentsDocuments;
                    break;

                case RelatedDocumentConfigurationType.DocumentsDocumentsByCommonKeywords:
                    _relationType = PortfolioRelationType.DocumentsDocumentsByCommonKeywords;
                    // A missing document type leaves _docType null rather than failing.
                    _docType = config.DocumentTypeID == null
                        ? null
                        : DocumentType.FromID(_session.DataSourceName, config.DocumentTypeID.DatabaseID);
                    _requireAllCommonKeywords = config.RequireAllCommonKeywords;

                    _metadataMappings = new List<PortfolioMappingDetail>();
                    // Common keywords become mappings only in this case; the other configuration
                    // types leave _metadataMappings null.
                    foreach (ICommonKeywordType keyword in config.CommonKeywordTypes)
                    {
                        _metadataMappings.Add(new PortfolioMappingDetail(keyword));
                    }

                    break;

                // Folder relations from configuration always look the folder type up in the data
                // source list, unlike the work-folder choice on the portfolio path, and still copy
                // the require-all flag.
                case RelatedDocumentConfigurationType.DocumentsFoldersByCommonKeywords:
                    _relationType = PortfolioRelationType.DocumentsFolders;
                    // An ID of 0 or a missing ID means no folder type.
                    long id = config.FolderTypeID == null ? 0 : config.FolderTypeID.DatabaseID;
                    _folderType = id == 0 ? null : FolderType.GetFolderTypes(_session.DataSourceName).Find(id);
                    _requireAllCommonKeywords = config.RequireAllCommonKeywords;
                    break;

                case RelatedDocumentConfigurationType.DocumentsWorkItemsByCommonKeywords:
                    _relationType = PortfolioRelationType.DocumentsWorkItems;
                    break;

                case RelatedDocumentConfigurationType.DocumentsWorkflowCustomQueryByCommonKeywords:
                    _relationType = PortfolioRelationType.DocumentsCustomQueryResults;
                    break;

                // Any configured type not listed throws TaskTypeConfigurationException, so the
                // task constructor does not complete for it.
                default:
                    throw new TaskTypeConfigurationException(
                        "Related document relationship type has not been configured");
            }
        }

        /// <summary>
        /// Validates the relation in two steps before writing any field, then fills only the fields
        /// its relation type uses.
        /// </summary>
        private void SetRelationshipDetails(IPortfolioRelation portfolioRelationIn, bool isWorkFolder)
        {
            Guard.DoNotVerify(portfolioRelationIn);

            // The cast requires the concrete PortfolioRelation; another IPortfolioRelation
            // implementation throws InvalidCastException.
            var portfolioRelation = (PortfolioRelation) portfolioRelationIn;
            // Only relations targeting documents are accepted, since this query returns documents.
            if (portfolioRelation.TargetWorkItemType != WorkItemType.Document)
            {
                throw new System.InvalidOperationException(string.Format(
                    "Portfolio relation {0}, target content type {1} (expecting Document)", portfolioRelation,
                    portfolioRelation.TargetWorkItemType));
            }

            if (IsValidRelationshipType(portfolioRelation.RelationType) == false)
            {
                throw new System.InvalidOperationException(string.Format(
                    "Portfolio relation {0}, invalid relation type {1}", portfolioRelation,
                    portfolioRelation.RelationType));
            }

            _relationType = portfolioRelation.RelationType;
            _portfoliorelationid = portfolioRelation.ID;

            // For 10.1 and beyond, we have removed the use of the [PORTFOLIORELATIONITEMS] table for
            // autoportfolio and system portfolios. However, we still keep the use of the
            // [PORTFOLIORELATIONITEMS] table when the customer chooses to create a
            // "Custom Related Documents Processing" action for a non-system portfolio. This table will still
            // contain a relationship when the non-system portfolio action is executed.
            // Hence the switch will return non supported on the non-system portfolio.
            switch (portfolioRelation.RelationType)
            {
                // These three types take only mappings from the relation; document type, folder
                // type and the require-all flag stay at their defaults.
                case PortfolioRelationType.DocumentsDocuments:
                case PortfolioRelationType.WorkItemAutoPortfolioDocument:
                case PortfolioRelationType.WorkItemAutoPortfolioWorkItem:
                    initializePortfolioMappings(portfolioRelation);
                    break;

                case PortfolioRelationType.DocumentsDocumentsByCommonKeywords:
                    // Example: a TargetWorkItemItemTypeID of 0 leaves _docType null; any other
                    // value is resolved with DocumentType.FromID against the session's data
                    // source.
                    _docType = portfolioRelation.TargetWorkItemItemTypeID == 0
                        ? null
                        : DocumentType.FromID(_session.DataSourceName, portfolioRelation.TargetWorkItemItemTypeID);
                    initializePortfolioMappings(portfolioRelation);
                    _requireAllCommonKeywords = portfolioRelation.RequireAllCommonMetadata;
                    break;

                // Folder relations build no mappings, so MetadataMappings stays null for them.
                case PortfolioRelationType.DocumentsFolders:
                    long id = portfolioRelation.TargetWorkItemItemTypeID;
                    if (id == 0)
                    {
                        _folderType = null;
                    }
                    else
                    {
                        // Work folders load folder types through the session, and other folders
                        // through the data source, so the ID is looked up in the matching list.
                        FolderTypeList folderTypes = isWorkFolder
                            ? FolderType.GetFolderTypes(_session)
                            : FolderType.GetFolderTypes(_session.DataSourceName);
                        _folderType = folderTypes.Find(id);
                    }

                    _requireAllCommonKeywords = portfolioRelation.RequireAllCommonMetadata;
                    break;

                case PortfolioRelationType.WorkflowCustomQuery:
                    // Here the target ID names a custom query and not a document type; 0 leaves
                    // _customQuery null, otherwise the query is found in the data source's custom
                    // query list.
                    _customQuery = portfolioRelation.TargetWorkItemItemTypeID == 0
                        ? null
                        : CustomQuery.GetCustomQueries(_session.DataSourceName)
                            .Find(portfolioRelation.TargetWorkItemItemTypeID);
                    initializePortfolioMappings(portfolioRelation);
                    _requireAllCommonKeywords = portfolioRelation.RequireAllCommonMetadata;
                    break;

                // These four Workview types skip initializePortfolioMappings and its mapping-type
                // check, and leave document type, folder type, custom query and the require-all
                // flag at their defaults.
                case PortfolioRelationType.DocumentsWorkItemsWorkview:
                case PortfolioRelationType.FoldersWorkItemsWorkview:
                case PortfolioRelationType.DocumentsTasklistWorkview:
                case PortfolioRelationType.FoldersTasklistWorkview:
                    saveRelationItemForWorkviewDeferredProcessing(portfolioRelation);
                    break;
            }
        }

        /// <summary>
        /// Workview relations copy mappings without checking their types, and are marked so that
        /// the caller can defer their processing.
        /// </summary>
        private void saveRelationItemForWorkviewDeferredProcessing(PortfolioRelation portfolioRelation)
        {
            Guard.DoNotVerify(portfolioRelation);

            SourceIsWorkview = true;
            _metadataMappings = new List<PortfolioMappingDetail>();
            // Each relation mapping becomes one PortfolioMappingDetail, kept in the relation's
            // order.
            foreach (PortfolioRelationMapping mapping in portfolioRelation.Mappings)
            {
                _metadataMappings.Add(new PortfolioMappingDetail(mapping));
            }
        }

        /// <summary>
        /// Shared by the document, auto-portfolio, common-keyword and custom-query cases; it builds
        /// a new list from the relation's mappings in place of any earlier one.
        /// </summary>
        private void initializePortfolioMappings(PortfolioRelation portfolioRelation)
        {
            Guard.DoNotVerify(portfolioRelation);

            _metadataMappings = new List<PortfolioMappingDetail>();
            // Each mapping is added before its type is checked. An invalid type throws with the
            // list partly filled, which leaves the object unusable.
            foreach (PortfolioRelationMapping mapping in portfolioRelation.Mappings)
            {
                _metadataMappings.Add(new PortfolioMappingDetail(mapping));

                switch (mapping.SourceMappingType)
                {
                    // Keyword mappings of any data type, document format, related life cycle and
                    // custom values are accepted, and the loop goes on to the next mapping.
                    case PortfolioRelationMappingType.KeywordType:
                    case PortfolioRelationMappingType.KeywordTypeNumeric:
                    case PortfolioRelationMappingType.KeywordTypeString:
                    case PortfolioRelationMappingType.KeywordTypeDate:
                    case PortfolioRelationMappingType.KeywordTypeCurrency:
                    case PortfolioRelationMappingType.DocumentFormat:
                    case PortfolioRelationMappingType.RelatedWorkflowLifeCycle:
                    case PortfolioRelationMappingType.CustomValue:
                        break;

                    // Any other source mapping type throws InvalidConfigurationException naming
                    // the mapping, which also stops the constructor.
                    default:
                        throw new InvalidConfigurationException(
                            string.Format("Mapping {0} Invalid MappingType", mapping));
                }
            }
        }
    }
}
