using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Data;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Utility;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.WorkView;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Unity;
using System.Xml;
using System.Linq;
using Meldanix.Common.Core;
using System.Threading;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Common.Core.WorkView;
using System.Web;
using Meldanix.Localization;
using Meldanix.WorkView.Shared.Attributes;
using Meldanix.Configuration.Repository.Items.WorkView.Components;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// When stepping through, stop after a step succeeds, after it fails, or not at all.
    /// </summary>
    public enum BreakOn
    {
        Success,
        Failure,
        Never
    }

    public enum ConnectorSide
    {
        Automatic,
        Left,
        Top,
        Right,
        Bottom
    }

    public enum RepositoryCacheKey
    {
        ShareBaseLibraries,
        ShareBaseFolders,
        ShareBaseLibrariesSync
    }

    /// <summary>
    /// Direction to follow along a repository path: down to children or up to parents.
    /// </summary>
    public enum RepositoryPathFollow
    {
        Children,
        Parents
    }

    /// <summary>
    /// Interface for defining custom predicates that can be used for filtering objects.
    /// </summary>
    internal interface IWeakPredicate<T>
    {
        /// <summary>
        /// Sets {result} to the outcome of applying the predicate to {param} and
        /// returns {true} iff the model required by the predicate exists.
        /// </summary>
        bool TryInvoke(T param, out bool result);
    }

    public interface IRepositoryTest
    {
        RepositoryDataHandler GetRepositoryDataHandler();
    }

    public interface IRepositoryItemContainer
    {
        RepositoryItem Item { get; }
    }

    public enum AutoConverterType
    {
        None,
        JSON
    }

    /// <summary>
    /// This enum houses the various reasons that a command can be validated/invalidated
    /// </summary>
    [Flags]
    public enum CommandValidationErrorType
    {
        None = 0,

        /// <summary>
        /// When any item in the repository has the same name as the requested one, including items of different types
        /// * e.g. a document type and a panel field with the same name 
        /// </summary>
        NameIsInUse = 1 << 0,

        /// <summary>
        /// Only ONE item can be changed at a time
        /// Attempting to update more than one could cause deadlocks
        ///
        /// IMPORTANT:
        /// * This error CANNOT be detected for UPDATES
        /// * Updates are only capable of saving a single item change at a time
        /// * Creates AND Deletes can be saved as a batch
        /// </summary>
        NotLocked = 1 << 1,

        /// <summary>
        /// When WorkView's application is locked
        /// </summary>
        WorkViewApplicationLocked = 1 << 2,

        /// <summary>
        /// There is already a document type tracking profile tied to the selected document type
        /// </summary>
        DocTrackingDuplicate = 1 << 3,

        /// <summary>
        /// There is an unexpected Repository-updating command sent for a life cycle with drafts 
        /// </summary>
        CannotMakeDraftUnexpectedDraft = 1 << 4,

        /// <summary>
        /// Another item of the same type (and scope) already has the requested name
        /// </summary>
        NameUniqueConstraint = 1 << 5,

        /// <summary>
        /// A mobile app's draft is saved or made active while the expected draft is no longer a draft
        /// </summary>
        CannotSaveDraft = 1 << 6,
    }

    public enum CoverageType
    {
        /// <summary>
        /// Indicates no coverage
        /// </summary>
        [Localization(ResourceKey = "STR_RC_WVC_NONE_ANGLE")]
        None = 0,

        /// <summary>
        /// Coverage is counted in work days
        /// </summary>
        [Localization(ResourceKey = "STR_RC_WORKDAY")]
        WorkDay = 1,

        /// <summary>
        /// Coverage is counted by shift
        /// </summary>
        [Localization(ResourceKey = "STR_RC_SHIFT")]
        Shift = 2
    }

    public enum DocumentationType
    {
        Details,
        Overview
    }

    /// <summary>
    /// Flags: each operation takes its own bit, so a value can hold several.
    /// </summary>
    [Flags]
    public enum EISGWOperationFlags
    {
        WebServicePublishing         = 1 << 0,
        EISMessaging                 = 1 << 1,
        EISSerialization             = 1 << 2,
        ContentComposerSerialization = 1 << 3,
        EISOnRamp                    = 1 << 4,
    }

    [Flags]
    public enum EISGWOnRampFlags
    {
        Default = 0,
        MessageItemTypeLifeCycle = 1 << 0,
        MessageItemTypeSystemEvent = 1 << 1,
        SupportMsgProperties = 1 << 2,
        UseAutoTransform = 1 << 3,
        OnRampIsSystemEvent = MessageItemTypeSystemEvent,
        MsgPropertiesSupported = SupportMsgProperties,
        UsesAutoTransform = UseAutoTransform,
    }

    [Flags]
    public enum EisOffRampFlags : long
    {
        None = 0,
        HasSchemas = 1 << 0,
        SupportsAuthentication = 1 << 1,
    }

    public enum EisOffRampType
    {
        [Localization("STR_UNDEFINED")]
        Undefined,
        [Localization("STR_RC_OFFRAMPTYPE_WSDL")]
        WSDL,
        [Localization("STR_RC_REST")]
        REST
    }

    public enum EISMessageItemTypeFormat
    {
        Undefined = 0,
        Xml = 1,
        NonXml = 2,
        XML = Xml,
        /// <summary>JSON (non-XML) data, checked through the XML messages transformed from it.</summary>
        JSONXML = NonXml
    }

    [Flags]
    public enum EISMessageTypeFlags : long
    {
        None = 0,
        XmlMessageFormat = 1 << 0,
        JsonMessageFormat = 1 << 1,
        Mt_DeactivateAll = 1 << 2,
    }

    public enum EISMessagingFormat
    {
        None,
        Xml,
        Json
    }

    /// <summary>
    /// Backed by long; the Mp_ prefix names the messaging-project flags.
    /// </summary>
    [Flags]
    public enum EISMessagingProjectFlags : long
    {
        Mp_None = 0L,
        Mp_JITMessage = 1L << 0,
        Mp_OrderedDelivery = 1L << 1,
        Mp_DeactivateAll = 1L << 2,
    }

    /// <summary>
    /// One bit per weekday, Sunday lowest, so a schedule is the sum of its days, e.g. Monday +
    /// Friday = 64 + 4 = 68. Not marked [Flags], so ToString shows a number for combined days.
    /// </summary>
    internal enum ExecutesOnFlags
    {
        Sunday = 1,
        Saturday = 2,
        Friday = 4,
        Thursday = 8,
        Wednesday = 16,
        Tuesday = 32,
        Monday = 64
    }

    /// <summary>
    /// Indicates whether a given LifeCycle applies only to CoreBased user interfaces or not
    /// </summary>
    public enum LifeCycleAvailableIn
    {
        /// <summary>
        /// CoreBased user interfaces do not restrict life cycles displayed
        /// </summary>
        [Localization(ResourceKey = "STR_RC_CORE_BASED_INTERFACES")]
        CoreBasedUI = 0,

        /// <summary>
        /// The life cycle will not be displayed in any user interface
        /// </summary>
        [Localization(ResourceKey = "STR_RC_NONE", FirstInList = true)]
        None = 1
    }

    /// <summary>
    /// Load balancing types.
    /// Must match DataLogic.DLConstants.LOADBALANCE_*.
    /// </summary>
    public enum LoadBalanceType
    {
        [Localization(ResourceKey = "STR_RC_UNBALANCED")]
        None = 0,
        [Localization(ResourceKey = "STR_RC_IN_ORDER")]
        InOrder = 1,
        [Localization(ResourceKey = "STR_RC_BY_PRIORITY")]
        Priority = 2,
        [Localization(ResourceKey = "STR_RC_RULES_BASED")]
        RulesBased = 3,
        [Localization(ResourceKey = "STR_RC_SHORTEST_QUEUE")]
        ShortestQueue = 4,
        [Localization(ResourceKey = "STR_RC_ALLOCATED_PERCENTAGE")]
        AllocatedPercentage = 5,
        [Localization(ResourceKey = "STR_RC_KEYWORD_BASED")]
        KeywordBased = 6,
        [Localization(ResourceKey = "STR_RC_MATCH_KW_TO_USERNAME")]
        MatchKeywordToUserName = 7,
        // The queues compare against it; no code or data gives its number.
        Automatic = 21
    }

    /// <summary>
    /// None has the same resource key as CoverageType.None.
    /// </summary>
    public enum MRMQueueType
    {
        [Localization(ResourceKey = "STR_RC_WVC_NONE_ANGLE")]
        None = 0,
        [Localization(ResourceKey = "STR_RC_ANALYSIS")]
        Analysis,
        [Localization(ResourceKey = "STR_RC_CODING")]
        Coding,
    };

    /// <summary>
    /// Categories for Message Types
    /// Must match EISMessageTypeCategoriesEnum member
    /// </summary>
    public enum MessageItemTypeCategory
    {
        Undefined,
        UseXsdImport,           // Previously - XsdImport
        UseSerializationType,   // Previously - GlobalSerialize
        UseEisOffRamp,          // Previously - WebService
        UseOnRamp,              // Previously - EisOnRamp
    }

    [Flags]
    public enum MappingFlags : long
    {
        None = 0,
        HasProperties = 1 << 0,         // 1
        HasKeywords = 1 << 1,           // 2
        HasAttributes = 1 << 2,         // 4
        KeywordMapping = HasKeywords,
        AttributeGroupMapping = HasAttributes,
    }

    /// <summary>
    /// Flags backed by long; bits 0 to 3 are in use.
    /// </summary>
    [Flags]
    public enum OpItemFlags : long
    {
        /* optional args are not set */
        Required = 1L << 0,

        /* entering Unity or Workflow */
        RequestOpItem = 1L << 1,

        /* leaving via success path */
        ResponseOpItem = 1L << 2,

        OutboundRelatedClass = 1L << 3,

        IsFieldRequired = Required,
        IsOutboundRelatedClass = OutboundRelatedClass
    };

    public enum PasswordProtect
    {
        None,
        Document,
        TaskList
    }

    public enum QueueDocumentAgeDurationType
    {
        [Localization(ResourceKey = "STR_RC_MINUTES2")]
        Minutes = 0,
        [Localization(ResourceKey = "STR_RC_HOURS2")]
        Hours = 1,
        [Localization(ResourceKey = "STR_RC_DAYS")]
        Days = 2,
        [Localization(ResourceKey = "STR_RC_WEEKS")]
        Weeks = 3
    }

    /// <summary>
    /// Queue Sort By Types.
    /// Must match DataLogic.DLConstants.SORT_QUEUES_BY_*.
    /// </summary>
    public enum QueueSortBy
    {
        None = 0,
        Name = 1,
        EntryDate = 2,
        Priority = 3,
        CustomSort1 = 4,
        CustomSort2 = 5
    }

    /// <summary>
    /// Must match DLConstants.IXSECURELOGON_* from slibdatalogic.vb.
    /// </summary>
    public enum RepositoryAuthenticationType
    {
        OnBase,
        Domain,
        UserCode,
        DomainInteractive,
        ADFS,
        MeldanixIdp,
        SingleSignOn,
        SingleSignOnFromCredentials,
        ExternalAccessToken,
    }

    /// <summary>
    /// Used to display which phase of loading the Repository is in.
    /// </summary>
    public enum RepositoryStatus
    {
        /// <summary>
        /// Indicate to load the contents from the remote repository.
        /// </summary>
        ApplicationServerInitializing,

        /// <summary>
        /// Requesting the remote repository to retrieve it's contents.
        /// </summary>
        RequestingRepositoryContents,

        /// <summary>
        /// Downloading the repository contents.
        /// </summary>
        DownloadingRepositoryContents,

        /// <summary>
        /// Populating the repository contents.
        /// </summary>
        PopulatingRepositoryItems
    }

    public enum SecurityLevel
    {
        None = 0,

        Lowest = 1,

        MediumLow = 2,

        Medium = 3,

        Highest = 4
    }

    /// <summary>
    /// Backed by long to match the stored type.
    /// </summary>
    public enum SerializationTypeSource : long
    {
        EIS = 0,
        ContentComposer = 1
    }

    /// <summary>
    /// Defines a Task item type, 
    /// </summary>
    public enum TaskItemType
    {
        /// <summary>
        /// Indicates the task item is an On True, On False, or an On Abort task (not used by repositories will old code)
        /// </summary>
        Action = 0,

        /// <summary>
        /// Indicates the task item is a rule, not used by repositories will old code
        /// </summary>
        Rule = 1,

        /// <summary>
        /// Indicates the task item is a Task List.
        /// 
        /// If key of type TaskItemType is Task then scriptID 
        /// contains DataChannel_TaskList_Base.DataChannelTaskListRow.ID
        /// </summary>
        TaskList = 2
    }

    /// <summary>
    /// Indicates the type of Task List
    /// Currently OnFound are not user creatable
    /// </summary>
    public enum TaskListType
    {
        Standard = 0,
        SystemWork = 1,
        UserWork = 2,
        OnTrue = 3,
        OnFalse = 4,
        LoadBalancingWork = 5,
        OnAbort = 6,
        TimerWork = 7,
        PreAssignmentWork = 8,
        PostAssignmentWork = 9,
        EventTask = 10,
        OnFound = 11,
        OnNotFound = 12,
    }

    /// <summary>
    /// Defines the timer duration.
    /// Used to determine what we are using to set the timer.
    /// If Minutes is selected then use the TimerDuration field as Minutes.
    /// Business and Calendaer days defines what days are use in calculations
    /// the first one excludes weekends and holidays the other does not.
    /// 
    /// This definition needs to match that in Timer_Duration_Type on the server.
    /// </summary>
    public enum TimerDurationType
    {
        Unknown = 0,
        BusinessDays = 1,
        Days = 2,
        Hours = 3,
        Minutes = 4
    }

    /// <summary>
    /// Defines the types of timer. If selecting a type of Timer.
    /// </summary>
    public enum TimerType
    {
        AtCertainTime = 0,      // TIMER_TYPE_AT
        Every = 1,              // TIMER_TYPE_EVERY
        AfterTimeInQueue = 2,   // TIMER_TYPE_AFTER
    }

    /// <summary>
    /// Flags: each transformation part that is set adds its own bit, e.g. publish XSD and XSLT = 1
    /// + 2 = 3.
    /// </summary>
    [Flags]
    public enum TransformationState
    {
        None = 0,
        PublishXSDSet = 1,
        PublishXSLTSet = 2,
        ResponseXSDSet = 4,
        ResponseXSLTSet = 8,
        RawReplyXSDSet = 16
    }

    [Flags]
    public enum WebProjectFlags : long
    {
        Prj_None = 0L,
        Prj_Published = 1L << 0,
        Prj_PublishedToAppServer = 1L << 1,
    }

    /// <summary>
    /// Flags: Ep_ bits describe the endpoint and its bindings, Sec_ bits the security mode.
    /// </summary>
    [Flags]
    public enum WebServiceFlags : long
    {
        Ep_None = 0,
        Ep_Deployed = 1 << 0,
        Ep_Azure = 1 << 1,
        Ep_SOAP11 = 1 << 2,
        Ep_SOAP12 = 1 << 3,
        Ep_RESTXml = 1 << 4,
        Ep_RestJSon = 1 << 5,
        Ep_WCF = 1 << 6,
        Ep_REST = 1 << 7,
        Sec_WebConfig = 1 << 8,
        Sec_Header = 1 << 9,
        Sec_Certificate = 1 << 10,
        SOAP11Set = Ep_SOAP11,
        SOAP12Set = Ep_SOAP12,
        RESTEndpointSet = Ep_REST,
        ApplicationSessionSet = 1 << 11,
        ServiceSessionSet = 1 << 12,
        EncryptedPasswordSet = 1 << 13
    }

    /// <summary>
    /// All is -1, so every bit is set, including bits for clients not yet listed. Bit 3 is skipped.
    /// </summary>
    [Flags]
    public enum WorkflowClientType : long
    {
        None = 0L,
        All = -1L,
        ClassicTC = 1L << 0,
        CoreBasedTC = 1L << 1,
        Web = 1L << 2,
        Unity = 1L << 4
    }

    public interface IWorkflowTaskManagerService : Meldanix.Common.Core.Studio.Services.IService
    {
        /// <summary>
        /// Gets the supported task type categories
        /// </summary>
        IEnumerable<Meldanix.Common.Core.Workflow.Tasks.ITaskTypeCategory> TaskTypeCategories { get; }

        /// <summary>
        /// Event raised when the task type categories have changed.
        /// </summary>
        event EventHandler TaskTypeCategoriesChanged;

        /// <summary>
        /// Returns all the task types
        /// </summary>
        IEnumerable<Meldanix.Workflow.Tasks.ITaskTypeService> GetTaskTypes();

        /// <summary>
        /// Returns all the task types that are either Actions if true or Rules.
        /// </summary>
        IEnumerable<Meldanix.Workflow.Tasks.ITaskTypeService> GetTaskTypes(bool actions);

        /// <summary>
        /// Trys to get the task type service by the task type ID.
        /// </summary>
        /// <param name="id">Task type ID</param>
        /// <param name="service">Returns null if the task type is not supported and the handler service if it is.</param>
        /// <returns>True if the task type is supported, false if not.</returns>
        bool TryGetTaskTypeService(Guid id, out Meldanix.Workflow.Tasks.ITaskTypeService service);

        /// <summary>
        /// Checks whether the task type ID is supported or not.
        /// </summary>
        bool IsTaskTypeIDSupported(Guid id);
        /// <summary>
        /// Checks whether the task type is obsolete or not. Returns false if the ID is not supported.
        /// </summary>
        bool IsTaskTypeObsolete(Guid id);

        /// <summary>
        /// Trys to get the task type service for a given task type.
        /// </summary>
        /// <param name="id">The task to select.</param>
        /// <param name="service">The out task service.</param>
        /// <returns>True if an item was found, false if not.</returns>
        bool TryGetServiceForTaskType<Tservice>(Guid id, out Tservice service) where Tservice : class;

        /// <summary>
        /// Try to get the summary text of a portfolio relation
        /// </summary>
        bool TryGetPortfolioRelationSummaryText(PortfolioRelation relation, out string summaryText);

        /// <summary>
        /// Try to get the IWFContentTypeProvider to be used for the contentType.
        /// </summary>
        bool TryGetContentTypeProvider(Meldanix.Workflow.WorkItemType contentType, out Meldanix.Common.Core.Workflow.Tasks.IWFContentTypeProvider provider);
    }
}
