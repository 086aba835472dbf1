/*
 * Defines plain data carriers exchanged with the repository server methods. They hold the
 * parameters for connecting and the results of the initial connect, of loading and refreshing
 * repository contents, of saving, and of fetching or serializing items on demand. None of them has
 * behavior beyond holding properties. Only SaveRepositoryResults and
 * SerializeRelatedOnDemandItemsResults create collections up front, so collections on the other
 * classes stay null until something assigns them.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Types;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;

namespace Meldanix.Configuration.Repository.ServerMethods {
    /// <summary>
    /// Nothing here is validated or defaulted. A property left unset is passed on as null, false or
    /// the enum's zero value.
    /// </summary>
    public class ConnectParameters {
        public string AppServerURL { get; set; }
        public string DataSourceName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string UserCode { get; set; }
        /// <summary>
        /// Nullable, so an unset institution stays distinct from an institution ID of zero.
        /// </summary>
        public long? InstitutionID { get; set; }
        public RepositoryAuthenticationType AuthenticationType { get; set; }
        public string Domain { get; set; }
        public string IdpUrl { get; set; }
        public string IdPToken { get; set; }
        public bool RetrieveAllConfigurationFromServerOnOpen { get; set; }
    }

    public class GetDocumentInformationResults {
        public bool DocumentExists { get; set; }
        public bool UserHasPermissions { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Both collections are null until assigned. Item lists are grouped by RepositoryItemType,
    /// while relationship lists form a flat sequence.
    /// </summary>
    public class GetRelatedOnDemandItemsResults {
        public IDictionary<RepositoryItemType, RepositoryItemDataList> RepositoryItemDatas { get; set; }
        public IEnumerable<RepositoryRelationshipItemDataList> RelationshipsItemDatas { get; set; }
    }

    /// <summary>
    /// Declares five flag and globals properties that OnInitialConnectResult also declares under
    /// the same names, plus the item lists grouped by type.
    /// </summary>
    public class GetRepositoryContentsResults {
        public bool IsWorkViewSchemaPresent { get; set; }
        public bool IsConfigRightsEnabled { get; set; }
        public bool UseRealNames { get; set; }
        public long InstitutionLevel { get; set; }
        public Element WorkflowGlobals { get; set; }
        public IDictionary<RepositoryItemType, RepositoryItemDataList> RepositoryItemDatas { get; set; }
    }

    /// <summary>
    /// Gathers licensing, privilege, user and database values together with the repository-level
    /// values that also appear in GetRepositoryContentsResults. Any value left unset keeps its
    /// default of false, 0 or null.
    /// </summary>
    public class OnInitialConnectResult {
        public bool IsWorkflowAdministrator { get; set; }
        public bool IsAppServerAdministrator { get; set; }
        public bool IsEISGatewayLicensed { get; set; }
        public bool IsEISMessageBrokerLicensed { get; set; }
        public Element EISBrokerSettings { get; set; }
        public bool IsProductionDatabase { get; set; }
        public long UserID { get; set; }
        public string UserName { get; set; }
        public string UserDisplayName { get; set; }
        public bool IsUserInstitutionalSuperUser { get; set; }
        public bool OnBaseAppsEnabled { get; set; }
        public bool WorkflowLicensed { get; set; }
        public bool WorkflowEnabled { get; set; }
        public long MaximumAllowedLifeCycles { get; set; }
        public bool DatabaseContainsCallWebServiceSOAPToolkitActions { get; set; }
        public bool WorkViewLicensed { get; set; }
        public bool WorkViewEnabled { get; set; }
        public bool DocumentPacketsLicensed { get; set; }
        /// <summary>
        /// A System.Version that is null until set.
        /// </summary>
        public Version AppServerVersion { get; set; }
        public bool HasSystemConfigRight { get; set; }
        public Element WVSystemPaths { get; set; }
        public Element WVOptions { get; set; }
        public Element WVPerceptiveSettings { get; set; }
        public bool DatasourceIsUnicode { get; set; }
        public bool Is64BitDatabase { get; set; }
        public Meldanix.Data.DatabaseProvider DatabaseProvider { get; set; }
        public IEnumerable<ClientPrivilege> ClientPrivileges { get; set; }
        public IEnumerable<ConfigurationRight> ConfigurationRights { get; set; }
        public bool CanCreateWorkflowUnitySchedulerTasks { get; set; }
        public bool IsWorkViewSchemaPresent { get; set; }
        public bool IsConfigRightsEnabled { get; set; }
        public bool UseRealNames { get; set; }
        public long InstitutionLevel { get; set; }
        public Element WorkflowGlobals { get; set; }
        public Element ChangeControlGlobals { get; set; }
        public Element OnBaseConfigurationGlobals { get; set; }
    }

    public class RefreshRepositoryContentsResults {
        public IDictionary<RepositoryItemType, RepositoryItemDataList> RepositoryItemDatas { get; set; }
    }

    /// <summary>
    /// The three allocation lists are created with the object and exposed without setters, so
    /// callers add to them rather than replace them and they are never null. RefreshClientItemDatas
    /// and LastModifiedItemInfo start empty but can be replaced. ValidationErrors and
    /// TasksToRefreshConfiguration start null.
    /// </summary>
    public class SaveRepositoryResults
    {
        private List<AllocatedIDInfo> _allocatedIDs = new List<AllocatedIDInfo>();
        private List<AllocatedGraphicalStyleIDInfo> _allocatedGraphicalStyleIDs = new List<AllocatedGraphicalStyleIDInfo>();
        private List<AllocatedLifeCycleShapeStyleIDInfo> _allocatedLifeCycleShapeStyleIDs = new List<AllocatedLifeCycleShapeStyleIDInfo>();

        public SaveRepositoryResults()
        {
            RefreshClientItemDatas = new Dictionary<RepositoryItemType, RepositoryItemDataList>();
            LastModifiedItemInfo = new Dictionary<RepositoryItemType, Dictionary<long, RepositoryItemLastModifiedInfo>>();
        }

        public CommandValidationResults ValidationErrors { get; set; }

        public List<AllocatedIDInfo> AllocatedIDs
        {
            get
            {
                return this._allocatedIDs;
            }
        }

        public List<AllocatedGraphicalStyleIDInfo> AllocatedGraphicalStyleIDs {
            get {
                return _allocatedGraphicalStyleIDs;
            }
        }

        public List<AllocatedLifeCycleShapeStyleIDInfo> AllocatedLifeCycleShapeStyleIDs {
            get {
                return _allocatedLifeCycleShapeStyleIDs;
            }
        }

        public IDictionary<RepositoryItemType, RepositoryItemDataList> RefreshClientItemDatas { get; set; }

        /// <summary>
        /// A two-level lookup that goes from item type, then a long key, to that item's
        /// last-modified info.
        /// </summary>
        public Dictionary<RepositoryItemType, Dictionary<long, RepositoryItemLastModifiedInfo>> LastModifiedItemInfo { get; set; }

        /// <summary>
        /// Keyed by ItemID, and null unless a dictionary is assigned.
        /// </summary>
        public Dictionary<ItemID, ITaskConfiguration> TasksToRefreshConfiguration { get; set; }

        /// <summary>
        /// Each entry pairs an OldID with a NewID for an item of the given Type, and carries a
        /// ScopeID alongside them.
        /// </summary>
        public class AllocatedIDInfo
        {
            public RepositoryItemType Type { get; set; }
            public long OldID { get; set; }
            public long NewID { get; set; }
            public long ScopeID { get; set; }
        }

        /// <summary>
        /// Links an item of the given type and ID to a style ID.
        /// </summary>
        public class AllocatedGraphicalStyleIDInfo {
            public RepositoryItemType Type { get; set; }
            public long ID { get; set; }
            public long StyleID { get; set; }
        }

        /// <summary>
        /// Links a shape within a life cycle, both identified by ID, to a style ID.
        /// </summary>
        public class AllocatedLifeCycleShapeStyleIDInfo {
            public long LifeCycleID { get; set; }
            public long ShapeID { get; set; }
            public long StyleID { get; set; }
        }
    }

    /// <summary>
    /// Both lists start empty but stay settable, so a null can still be assigned later.
    /// </summary>
    public class SerializeRelatedOnDemandItemsResults {
        public SerializeRelatedOnDemandItemsResults() {
            RepositoryItemDatas = new List<RepositoryItemDataList>();
            RelationshipItemDatas = new List<RepositoryRelationshipItemDataList>();
        }

        public List<RepositoryItemDataList> RepositoryItemDatas { get; set; }
        public List<RepositoryRelationshipItemDataList> RelationshipItemDatas { get; set; }
    }
}
