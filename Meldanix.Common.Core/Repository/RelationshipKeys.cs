/*
 * Gathers, in static classes nested by area and parent item type, the RepositoryRelationshipKey
 * instances that callers pass as the childItemKey of IRelationshipManager to read, add, move or
 * remove a parent's children. Each key is one static readonly field, built once when its nested
 * class is first used, so every caller shares the same object. A parent can have several keys with
 * the same child type, such as the four window-title keys of a life cycle. The tag alone tells
 * these apart, so each key names a separate ordered list of children, with its own data per child.
 */
namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// The relationship keys of the repository's item types, by area and parent item type. Each
    /// key names the type of the related (child) items, or None where the children are of more
    /// than one type, and a tag that is the key's path here, so that no two keys are equal. The
    /// client and the server both take their keys from this class.
    /// </summary>
    public static class RelationshipKeys
    {
        /// <summary>
        /// Keys for parent types that are not tied to one area below. Their lists hold document,
        /// keyword, user and similar items that the area keys also name as child types.
        /// </summary>
        public static class Common
        {
            public static class AgendaItemType
            {
                /// <summary>
                /// One level of a chain that MeetingType.AgendaItemType starts: a meeting type's
                /// children are agenda item types, and each of those has agenda text types under
                /// this key.
                /// </summary>
                public static readonly RepositoryRelationshipKey AgendaTextType = new RepositoryRelationshipKey(RepositoryItemType.AgendaTextType, "Common.AgendaItemType.AgendaTextType");
            }

            public static class CustomQuery
            {
                /// <summary>
                /// Field names such as KeywordType repeat across classes, so code must give the
                /// class path too. The keys of CustomQuery, DocumentType, FolderType,
                /// KeywordRecordSet and KeywordRecordType are five separate objects with five tags,
                /// all naming KeywordType children.
                /// </summary>
                public static readonly RepositoryRelationshipKey KeywordType = new RepositoryRelationshipKey(RepositoryItemType.KeywordType, "Common.CustomQuery.KeywordType");
            }

            public static class DocumentType
            {
                /// <summary>
                /// A document type keeps keyword record types and single keyword types in two
                /// lists, each in its own order, so moving a child under one key leaves the other
                /// list as it was.
                /// </summary>
                public static readonly RepositoryRelationshipKey KeywordRecordType = new RepositoryRelationshipKey(RepositoryItemType.KeywordRecordType, "Common.DocumentType.KeywordRecordType");
                public static readonly RepositoryRelationshipKey KeywordType = new RepositoryRelationshipKey(RepositoryItemType.KeywordType, "Common.DocumentType.KeywordType");
            }

            public static class DocumentTypeGroup
            {
                /// <summary>
                /// Scanning.ScanQueue, WAM.ApprovalProcess, WorkView.Class (as DocumentType_Upload)
                /// and Workflow.Queue also have keys with DocumentType children. One document type
                /// can be a child under all of them, in lists kept apart by tag.
                /// </summary>
                public static readonly RepositoryRelationshipKey DocumentType = new RepositoryRelationshipKey(RepositoryItemType.DocumentType, "Common.DocumentTypeGroup.DocumentType");
            }

            public static class FolderType
            {
                /// <summary>
                /// The field name is not the child type: FolderTemplate links to
                /// FolderDynamicFieldTemplate items. The tag keeps the field name, so renaming the
                /// field must change the tag string with it.
                /// </summary>
                public static readonly RepositoryRelationshipKey FolderTemplate = new RepositoryRelationshipKey(RepositoryItemType.FolderDynamicFieldTemplate, "Common.FolderType.FolderTemplate");
                public static readonly RepositoryRelationshipKey KeywordType = new RepositoryRelationshipKey(RepositoryItemType.KeywordType, "Common.FolderType.KeywordType");
            }

            public static class HoldSet
            {
                /// <summary>
                /// A hold set's reasons keep the order the relationship manager holds for this key.
                /// MoveToIndexAsync and ReSequenceChildItemsAsync, given this key, change that
                /// order.
                /// </summary>
                public static readonly RepositoryRelationshipKey HoldReason = new RepositoryRelationshipKey(RepositoryItemType.HoldReason, "Common.HoldSet.HoldReason");
            }

            public static class ItemGeneratorSet
            {
                /// <summary>
                /// Here too the field (ItemGenerator) and the child type (Generator) differ, and
                /// the tag follows the field.
                /// </summary>
                public static readonly RepositoryRelationshipKey ItemGenerator = new RepositoryRelationshipKey(RepositoryItemType.Generator, "Common.ItemGeneratorSet.ItemGenerator");
            }

            public static class KeywordRecordSet
            {
                /// <summary>
                /// A keyword record set and a keyword record type each list keyword types under
                /// their own key, so a keyword type can belong to both without one list showing the
                /// other's entries.
                /// </summary>
                public static readonly RepositoryRelationshipKey KeywordType = new RepositoryRelationshipKey(RepositoryItemType.KeywordType, "Common.KeywordRecordSet.KeywordType");
            }

            public static class KeywordRecordType
            {
                public static readonly RepositoryRelationshipKey KeywordType = new RepositoryRelationshipKey(RepositoryItemType.KeywordType, "Common.KeywordRecordType.KeywordType");
            }

            public static class MeetingType
            {
                public static readonly RepositoryRelationshipKey AgendaItemType = new RepositoryRelationshipKey(RepositoryItemType.AgendaItemType, "Common.MeetingType.AgendaItemType");
            }

            public static class RIMEventSet
            {
                public static readonly RepositoryRelationshipKey RIMEvents = new RepositoryRelationshipKey(RepositoryItemType.RIMEvents, "Common.RIMEventSet.RIMEvents");
            }

            public static class ReportingDashboard
            {
                /// <summary>
                /// Parent and child are of one type here, so dashboards can hold dashboards, and a
                /// walk over this key can meet the same item type at every level.
                /// </summary>
                public static readonly RepositoryRelationshipKey ReportingDashboards = new RepositoryRelationshipKey(RepositoryItemType.ReportingDashboard, "Common.ReportingDashboard.ReportingDashboards");
            }

            public static class Role
            {
                /// <summary>
                /// Role.User and UserGroup.User both name User children but are different keys with
                /// different tags, so a user added to a role is not thereby in any user group.
                /// </summary>
                public static readonly RepositoryRelationshipKey User = new RepositoryRelationshipKey(RepositoryItemType.User, "Common.Role.User");
            }

            public static class UserGroup
            {
                public static readonly RepositoryRelationshipKey Institution = new RepositoryRelationshipKey(RepositoryItemType.Institution, "Common.UserGroup.Institution");
                public static readonly RepositoryRelationshipKey User = new RepositoryRelationshipKey(RepositoryItemType.User, "Common.UserGroup.User");
            }
        }

        public static class DKT
        {
            public static class ReadingGroup
            {
                public static readonly RepositoryRelationshipKey RGApprovalGroup = new RepositoryRelationshipKey(RepositoryItemType.RGApprovalGroup, "DKT.ReadingGroup.RGApprovalGroup");
            }
        }

        /// <summary>
        /// Keys for gateway and messaging items. The messaging keys chain from project to messaging
        /// types (MessagingProject.MessagingType), and from each type to its operations, mappings
        /// and user groups.
        /// </summary>
        public static class EIS
        {
            public static class GWWebOperation
            {
                /// <summary>
                /// Children are EISOnRampOptions items, although the field and the tag say
                /// GWOnRampOptions.
                /// </summary>
                public static readonly RepositoryRelationshipKey GWOnRampOptions = new RepositoryRelationshipKey(RepositoryItemType.EISOnRampOptions, "EIS.GWWebOperation.GWOnRampOptions");
            }

            public static class GWWebService
            {
                /// <summary>
                /// A web service's operations, of the EISGWOperation type. WebProject.GWWebService
                /// gives the level above, where web projects hold web services.
                /// </summary>
                public static readonly RepositoryRelationshipKey GWOperation = new RepositoryRelationshipKey(RepositoryItemType.EISGWOperation, "EIS.GWWebService.GWOperation");
            }

            public static class MessageItemType
            {
                /// <summary>
                /// A message item type has four lists here: mappings, transformations, XPath
                /// entries and user groups. Each sits under its own key and child type, so adding
                /// to one changes none of the others.
                /// </summary>
                public static readonly RepositoryRelationshipKey MsgItemTypeMapping = new RepositoryRelationshipKey(RepositoryItemType.EISMessageItemTypeMapping, "EIS.MessageItemType.MsgItemTypeMapping");
                public static readonly RepositoryRelationshipKey MsgItemTypeTransformation = new RepositoryRelationshipKey(RepositoryItemType.EISMsgItemTransformation, "EIS.MessageItemType.MsgItemTypeTransformation");
                public static readonly RepositoryRelationshipKey MsgItemTypeXPath = new RepositoryRelationshipKey(RepositoryItemType.EISMessageItemTypeXPath, "EIS.MessageItemType.MsgItemTypeXPath");
                public static readonly RepositoryRelationshipKey UserGroup = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "EIS.MessageItemType.UserGroup");
            }

            public static class MessagingProject
            {
                /// <summary>
                /// Children are EISMsgType items, and the MessagingType keys below read their
                /// operations, mappings and user groups from them.
                /// </summary>
                public static readonly RepositoryRelationshipKey MessagingType = new RepositoryRelationshipKey(RepositoryItemType.EISMsgType, "EIS.MessagingProject.MessagingType");
            }

            public static class MessagingType
            {
                public static readonly RepositoryRelationshipKey MessagingOperation = new RepositoryRelationshipKey(RepositoryItemType.EISMessagingOperation, "EIS.MessagingType.MessagingOperation");
                public static readonly RepositoryRelationshipKey MsgTypeMapping = new RepositoryRelationshipKey(RepositoryItemType.EISMsgTypeMapping, "EIS.MessagingType.MsgTypeMapping");
                /// <summary>
                /// EIS.MessageItemType.UserGroup, this key and EIS.SerializationType.UserGroup all
                /// name UserGroup children. Their tags keep the three lists apart, even though the
                /// field name is the same.
                /// </summary>
                public static readonly RepositoryRelationshipKey UserGroup = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "EIS.MessagingType.UserGroup");
            }

            public static class SerializationType
            {
                /// <summary>
                /// Child type None: the operations under a serialization type are of more than one
                /// item type. Code reading them gets no type from the key and must check each
                /// child's RepositoryItemType.
                /// </summary>
                public static readonly RepositoryRelationshipKey SerializationTypeOperation = new RepositoryRelationshipKey(RepositoryItemType.None, "EIS.SerializationType.SerializationTypeOperation");
                public static readonly RepositoryRelationshipKey UserGroup = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "EIS.SerializationType.UserGroup");
            }

            public static class WebProject
            {
                public static readonly RepositoryRelationshipKey GWWebService = new RepositoryRelationshipKey(RepositoryItemType.EISGWWebService, "EIS.WebProject.GWWebService");
            }
        }

        public static class OnBaseApps
        {
            public static class Component
            {
                /// <summary>
                /// Components under a component form a tree of OBAComponent items.
                /// WorkView.Component.ChildComponent builds its tree from Component items instead,
                /// so the two keys do not name the same child type.
                /// </summary>
                public static readonly RepositoryRelationshipKey ChildComponent = new RepositoryRelationshipKey(RepositoryItemType.OBAComponent, "OnBaseApps.Component.ChildComponent");
                public static readonly RepositoryRelationshipKey UserGroup = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "OnBaseApps.Component.UserGroup");
            }
        }

        /// <summary>
        /// Scanning keys chain by child type. ScanQueue.ScanProcess gives scan processes,
        /// ScanProcess.StatusStep their status steps, StatusStep.SPTimer each step's timers, and
        /// SPTimer.TimerAction each timer's actions.
        /// </summary>
        public static class Scanning
        {
            public static class SPTimer
            {
                public static readonly RepositoryRelationshipKey TimerAction = new RepositoryRelationshipKey(RepositoryItemType.TimerAction, "Scanning.SPTimer.TimerAction");
            }

            public static class ScanProcess
            {
                public static readonly RepositoryRelationshipKey StatusStep = new RepositoryRelationshipKey(RepositoryItemType.StatusStep, "Scanning.ScanProcess.StatusStep");
            }

            public static class ScanQueue
            {
                /// <summary>
                /// A scan queue keeps three lists under three keys: document types, scan processes
                /// and user groups. Each list is reordered or cleared on its own.
                /// </summary>
                public static readonly RepositoryRelationshipKey DocumentType = new RepositoryRelationshipKey(RepositoryItemType.DocumentType, "Scanning.ScanQueue.DocumentType");
                public static readonly RepositoryRelationshipKey ScanProcess = new RepositoryRelationshipKey(RepositoryItemType.ScanProcess, "Scanning.ScanQueue.ScanProcess");
                public static readonly RepositoryRelationshipKey UserGroup = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "Scanning.ScanQueue.UserGroup");
            }

            public static class StatusStep
            {
                public static readonly RepositoryRelationshipKey Evaluator = new RepositoryRelationshipKey(RepositoryItemType.StatusEvaluator, "Scanning.StatusStep.Evaluator");
                public static readonly RepositoryRelationshipKey SPTimer = new RepositoryRelationshipKey(RepositoryItemType.SPTimer, "Scanning.StatusStep.SPTimer");
                /// <summary>
                /// The underscore suffix belongs to both the field and the tag. The children are
                /// plain UserGroup items, as under the other UserGroup keys.
                /// </summary>
                public static readonly RepositoryRelationshipKey UserGroup_UserGroups = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "Scanning.StatusStep.UserGroup_UserGroups");
            }
        }

        /// <summary>
        /// Approval process keys. Two of them name Notification children and one names no single
        /// type, so the lists differ by tag and, for ApprovalUsers, by what a child can be.
        /// </summary>
        public static class WAM
        {
            public static class ApprovalProcess
            {
                /// <summary>
                /// Child type None: approval users are of more than one item type, so each child's
                /// own RepositoryItemType tells which it is.
                /// </summary>
                public static readonly RepositoryRelationshipKey ApprovalUsers = new RepositoryRelationshipKey(RepositoryItemType.None, "WAM.ApprovalProcess.ApprovalUsers");
                public static readonly RepositoryRelationshipKey DocumentType = new RepositoryRelationshipKey(RepositoryItemType.DocumentType, "WAM.ApprovalProcess.DocumentType");
                /// <summary>
                /// InitialNotification and Notifications share the Notification child type but keep
                /// separate lists, so a notification can sit in either or both. TryAddChildAsync
                /// refuses a duplicate only within one key.
                /// </summary>
                public static readonly RepositoryRelationshipKey InitialNotification = new RepositoryRelationshipKey(RepositoryItemType.Notification, "WAM.ApprovalProcess.InitialNotification");
                public static readonly RepositoryRelationshipKey Notifications = new RepositoryRelationshipKey(RepositoryItemType.Notification, "WAM.ApprovalProcess.Notifications");
                public static readonly RepositoryRelationshipKey UserGroup_ConfigClientRights = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "WAM.ApprovalProcess.UserGroup_ConfigClientRights");
            }

            public static class ApprovalRole
            {
                /// <summary>
                /// Users of an approval role, a list apart from Common.Role.User, though both hold
                /// User items.
                /// </summary>
                public static readonly RepositoryRelationshipKey User = new RepositoryRelationshipKey(RepositoryItemType.User, "WAM.ApprovalRole.User");
            }
        }

        /// <summary>
        /// WorkView keys, most of them under Class. Several chains run through them: application to
        /// classes, filter bar to items to sub-filters, and mobile app to pages.
        /// </summary>
        public static class WorkView
        {
            public static class Action
            {
                public static readonly RepositoryRelationshipKey UserGroup = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "WorkView.Action.UserGroup");
            }

            public static class Application
            {
                /// <summary>
                /// An application holds four lists under four keys: WVClass items, filter bars,
                /// WVMobileApp items and user groups.
                /// </summary>
                public static readonly RepositoryRelationshipKey Class = new RepositoryRelationshipKey(RepositoryItemType.WVClass, "WorkView.Application.Class");
                public static readonly RepositoryRelationshipKey FilterBar = new RepositoryRelationshipKey(RepositoryItemType.FilterBar, "WorkView.Application.FilterBar");
                public static readonly RepositoryRelationshipKey MobileApp = new RepositoryRelationshipKey(RepositoryItemType.WVMobileApp, "WorkView.Application.MobileApp");
                public static readonly RepositoryRelationshipKey UserGroup = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "WorkView.Application.UserGroup");
            }

            public static class Attribute
            {
                /// <summary>
                /// An attribute keeps masks and data sets under separate keys, each list with its
                /// own order.
                /// </summary>
                public static readonly RepositoryRelationshipKey AttributeMask = new RepositoryRelationshipKey(RepositoryItemType.AttributeMask, "WorkView.Attribute.AttributeMask");
                public static readonly RepositoryRelationshipKey DataSet = new RepositoryRelationshipKey(RepositoryItemType.DataSet, "WorkView.Attribute.DataSet");
            }

            public static class CalendarView
            {
                /// <summary>
                /// A calendar view's filters are WorkViewFilter items, the same type as
                /// Class.Filter's children, but under another tag.
                /// </summary>
                public static readonly RepositoryRelationshipKey Filter = new RepositoryRelationshipKey(RepositoryItemType.WorkViewFilter, "WorkView.CalendarView.Filter");
                public static readonly RepositoryRelationshipKey UserGroup = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "WorkView.CalendarView.UserGroup");
            }

            public static class Class
            {
                /// <summary>
                /// A class has fifteen keys, each its own ordered child list. All but
                /// ClassSecurityAttributes name a single child type.
                /// </summary>
                public static readonly RepositoryRelationshipKey Action = new RepositoryRelationshipKey(RepositoryItemType.WVAction, "WorkView.Class.Action");
                public static readonly RepositoryRelationshipKey Attribute = new RepositoryRelationshipKey(RepositoryItemType.WVAttribute, "WorkView.Class.Attribute");
                public static readonly RepositoryRelationshipKey ClassAggregate = new RepositoryRelationshipKey(RepositoryItemType.WVClassAggregate, "WorkView.Class.ClassAggregate");
                public static readonly RepositoryRelationshipKey ClassFolderAssociation = new RepositoryRelationshipKey(RepositoryItemType.WorkViewClassFolderAssociation, "WorkView.Class.ClassFolderAssociation");
                /// <summary>
                /// Child type None: security attributes can be of more than one item type, so
                /// callers check each child's RepositoryItemType rather than the key's.
                /// </summary>
                public static readonly RepositoryRelationshipKey ClassSecurityAttributes = new RepositoryRelationshipKey(RepositoryItemType.None, "WorkView.Class.ClassSecurityAttributes");
                public static readonly RepositoryRelationshipKey ConstraintSet = new RepositoryRelationshipKey(RepositoryItemType.ConstraintSet, "WorkView.Class.ConstraintSet");
                public static readonly RepositoryRelationshipKey DocFolder = new RepositoryRelationshipKey(RepositoryItemType.WVDocFolder, "WorkView.Class.DocFolder");
                public static readonly RepositoryRelationshipKey DocumentType_Upload = new RepositoryRelationshipKey(RepositoryItemType.DocumentType, "WorkView.Class.DocumentType_Upload");
                public static readonly RepositoryRelationshipKey Filter = new RepositoryRelationshipKey(RepositoryItemType.WorkViewFilter, "WorkView.Class.Filter");
                /// <summary>
                /// Class.LobInfo and Filter.LobInfo share the WVLOBInfo child type, as
                /// Class.WsdlInfo and Filter.WsdlInfo share WVWSDLINFO. The parent type and the tag
                /// keep each pair apart.
                /// </summary>
                public static readonly RepositoryRelationshipKey LobInfo = new RepositoryRelationshipKey(RepositoryItemType.WVLOBInfo, "WorkView.Class.LobInfo");
                public static readonly RepositoryRelationshipKey ObjectHeadFoot = new RepositoryRelationshipKey(RepositoryItemType.ObjectHeadFoot, "WorkView.Class.ObjectHeadFoot");
                public static readonly RepositoryRelationshipKey Resources = new RepositoryRelationshipKey(RepositoryItemType.ConfigurationWorkViewResource, "WorkView.Class.Resources");
                /// <summary>
                /// UserGroup and UserGroupsAllowedToDirectlyCreate both hold UserGroup items, in
                /// lists kept apart by tag, so a group in one is not thereby in the other.
                /// </summary>
                public static readonly RepositoryRelationshipKey UserGroup = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "WorkView.Class.UserGroup");
                public static readonly RepositoryRelationshipKey UserGroupsAllowedToDirectlyCreate = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "WorkView.Class.UserGroupsAllowedToDirectlyCreate");
                public static readonly RepositoryRelationshipKey WsdlInfo = new RepositoryRelationshipKey(RepositoryItemType.WVWSDLINFO, "WorkView.Class.WsdlInfo");
            }

            public static class Component
            {
                /// <summary>
                /// Components nest: children under this key are Component items, and each of those
                /// can have children under the same key.
                /// </summary>
                public static readonly RepositoryRelationshipKey ChildComponent = new RepositoryRelationshipKey(RepositoryItemType.Component, "WorkView.Component.ChildComponent");
                public static readonly RepositoryRelationshipKey UserGroup = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "WorkView.Component.UserGroup");
            }

            public static class Filter
            {
                public static readonly RepositoryRelationshipKey LobInfo = new RepositoryRelationshipKey(RepositoryItemType.WVLOBInfo, "WorkView.Filter.LobInfo");
                public static readonly RepositoryRelationshipKey WsdlInfo = new RepositoryRelationshipKey(RepositoryItemType.WVWSDLINFO, "WorkView.Filter.WsdlInfo");
            }

            public static class FilterBar
            {
                /// <summary>
                /// Filter bars chain down: FilterBar.FilterBarItem gives the items, and
                /// FilterBarItem.FilterBarSubFilter gives their sub-filters. Both levels also keep
                /// a UserGroup list of their own.
                /// </summary>
                public static readonly RepositoryRelationshipKey FilterBarItem = new RepositoryRelationshipKey(RepositoryItemType.FilterBarItem, "WorkView.FilterBar.FilterBarItem");
                public static readonly RepositoryRelationshipKey UserGroup = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "WorkView.FilterBar.UserGroup");
            }

            public static class FilterBarItem
            {
                public static readonly RepositoryRelationshipKey FilterBarSubFilter = new RepositoryRelationshipKey(RepositoryItemType.FilterBarSubFilter, "WorkView.FilterBarItem.FilterBarSubFilter");
                public static readonly RepositoryRelationshipKey UserGroup = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "WorkView.FilterBarItem.UserGroup");
            }

            public static class FullTextCatalog
            {
                public static readonly RepositoryRelationshipKey UserGroup = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "WorkView.FullTextCatalog.UserGroup");
            }

            public static class MobileApp
            {
                /// <summary>
                /// A mobile app keeps pages, properties and user groups as three lists.
                /// MobilePage.UserGroup is a separate key for a page's own user groups.
                /// </summary>
                public static readonly RepositoryRelationshipKey MobileAppPage = new RepositoryRelationshipKey(RepositoryItemType.MobileAppPage, "WorkView.MobileApp.MobileAppPage");
                public static readonly RepositoryRelationshipKey MobileAppProperty = new RepositoryRelationshipKey(RepositoryItemType.MobileAppProperty, "WorkView.MobileApp.MobileAppProperty");
                public static readonly RepositoryRelationshipKey UserGroup = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "WorkView.MobileApp.UserGroup");
            }

            public static class MobileComponent
            {
                /// <summary>
                /// Mobile components nest as WVMobileComponent items, and each can also hold
                /// floating action buttons under the next key.
                /// </summary>
                public static readonly RepositoryRelationshipKey ChildComponent = new RepositoryRelationshipKey(RepositoryItemType.WVMobileComponent, "WorkView.MobileComponent.ChildComponent");
                public static readonly RepositoryRelationshipKey MobileFloatingActionButton = new RepositoryRelationshipKey(RepositoryItemType.WorkView_MobileFloatingActionButton, "WorkView.MobileComponent.MobileFloatingActionButton");
            }

            public static class MobilePage
            {
                public static readonly RepositoryRelationshipKey UserGroup = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "WorkView.MobilePage.UserGroup");
            }

            public static class ModuleAssociation
            {
                public static readonly RepositoryRelationshipKey UserGroup = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "WorkView.ModuleAssociation.UserGroup");
            }

            public static class Operation
            {
                /// <summary>
                /// Operations nest: each WVOperation can have child operations under this same key,
                /// so a walk over it can go many levels deep.
                /// </summary>
                public static readonly RepositoryRelationshipKey ChildOperation = new RepositoryRelationshipKey(RepositoryItemType.WVOperation, "WorkView.Operation.ChildOperation");
            }

            public static class Timer
            {
                /// <summary>
                /// A timer's notifications are WVNotification items, a different type from the
                /// Notification children of the WAM keys.
                /// </summary>
                public static readonly RepositoryRelationshipKey Notification = new RepositoryRelationshipKey(RepositoryItemType.WVNotification, "WorkView.Timer.Notification");
            }
        }

        /// <summary>
        /// Workflow keys. Task lists and rules link in a loop: a task list's FilterRules are rules,
        /// and a rule's OnTrueTaskList and OnFalseTaskList are task lists. Code walking these keys
        /// can therefore come back to an item type it has already seen.
        /// </summary>
        public static class Workflow
        {
            public static class Action
            {
                /// <summary>
                /// An action's pre-action test is a Rule child. The rule's own task lists come from
                /// Rule.OnTrueTaskList and Rule.OnFalseTaskList.
                /// </summary>
                public static readonly RepositoryRelationshipKey PreActionTest = new RepositoryRelationshipKey(RepositoryItemType.Rule, "Workflow.Action.PreActionTest");
            }

            public static class ApiTask
            {
                /// <summary>
                /// OnFoundTaskList and OnNotFoundTaskList both name TaskList children and differ
                /// only in tag, so a task list can be linked under either or both.
                /// </summary>
                public static readonly RepositoryRelationshipKey OnFoundTaskList = new RepositoryRelationshipKey(RepositoryItemType.TaskList, "Workflow.ApiTask.OnFoundTaskList");
                public static readonly RepositoryRelationshipKey OnNotFoundTaskList = new RepositoryRelationshipKey(RepositoryItemType.TaskList, "Workflow.ApiTask.OnNotFoundTaskList");
                public static readonly RepositoryRelationshipKey UserGroups = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "Workflow.ApiTask.UserGroups");
            }

            public static class Event
            {
                /// <summary>
                /// Child type None: an event's sources are of more than one item type, so check
                /// each child's RepositoryItemType.
                /// </summary>
                public static readonly RepositoryRelationshipKey SourceIDs = new RepositoryRelationshipKey(RepositoryItemType.None, "Workflow.Event.SourceIDs");
                public static readonly RepositoryRelationshipKey TaskList = new RepositoryRelationshipKey(RepositoryItemType.TaskList, "Workflow.Event.TaskList");
            }

            public static class LifeCycle
            {
                /// <summary>
                /// Child type None, as in TaskList.AssignedTo: what a life cycle is assigned to is
                /// of more than one item type.
                /// </summary>
                public static readonly RepositoryRelationshipKey AssignedTo = new RepositoryRelationshipKey(RepositoryItemType.None, "Workflow.LifeCycle.AssignedTo");
                public static readonly RepositoryRelationshipKey Queues = new RepositoryRelationshipKey(RepositoryItemType.Queue, "Workflow.LifeCycle.Queues");
                /// <summary>
                /// ConfigRights and UserGroupAccess are two UserGroup lists of a life cycle, kept
                /// apart by their tag suffix.
                /// </summary>
                public static readonly RepositoryRelationshipKey UserGroup_ConfigRights = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "Workflow.LifeCycle.UserGroup_ConfigRights");
                public static readonly RepositoryRelationshipKey UserGroup_UserGroupAccess = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "Workflow.LifeCycle.UserGroup_UserGroupAccess");
                /// <summary>
                /// LifeCycle.WFEvent and Queue.WFEvent both name WFEVENT children, and each parent
                /// type has its own key and tag.
                /// </summary>
                public static readonly RepositoryRelationshipKey WFEvent = new RepositoryRelationshipKey(RepositoryItemType.WFEVENT, "Workflow.LifeCycle.WFEvent");
                /// <summary>
                /// Four WindowTitle keys differ only by suffix: Inbox, LifeCycle, Related and
                /// UIWnd. The same four suffixes recur under Queue with Queue tags, which gives
                /// eight lists in all, none shared.
                /// </summary>
                public static readonly RepositoryRelationshipKey WindowTitle_Inbox = new RepositoryRelationshipKey(RepositoryItemType.WindowTitle, "Workflow.LifeCycle.WindowTitle_Inbox");
                public static readonly RepositoryRelationshipKey WindowTitle_LifeCycle = new RepositoryRelationshipKey(RepositoryItemType.WindowTitle, "Workflow.LifeCycle.WindowTitle_LifeCycle");
                public static readonly RepositoryRelationshipKey WindowTitle_Related = new RepositoryRelationshipKey(RepositoryItemType.WindowTitle, "Workflow.LifeCycle.WindowTitle_Related");
                public static readonly RepositoryRelationshipKey WindowTitle_UIWnd = new RepositoryRelationshipKey(RepositoryItemType.WindowTitle, "Workflow.LifeCycle.WindowTitle_UIWnd");
            }

            public static class PortfolioType
            {
                public static readonly RepositoryRelationshipKey PortfolioRelation = new RepositoryRelationshipKey(RepositoryItemType.PortfolioRelation, "Workflow.PortfolioType.PortfolioRelation");
            }

            public static class Queue
            {
                /// <summary>
                /// Document types under a queue, a list apart from the other DocumentType keys such
                /// as Common.DocumentTypeGroup.DocumentType.
                /// </summary>
                public static readonly RepositoryRelationshipKey DocumentType_SecurityKWs = new RepositoryRelationshipKey(RepositoryItemType.DocumentType, "Workflow.Queue.DocumentType_SecurityKWs");
                /// <summary>
                /// Child type None: inbox filters are of more than one item type.
                /// </summary>
                public static readonly RepositoryRelationshipKey InboxFilters = new RepositoryRelationshipKey(RepositoryItemType.None, "Workflow.Queue.InboxFilters");
                /// <summary>
                /// A queue has eighteen keys. Six of them name TaskList children:
                /// LoadBalancingWork, PostAssignmentWork, PreAssignmentWork, SystemWork,
                /// TaskList_AdhocTasks and UserWork. Which list a task list is in depends only on
                /// the key it was added under.
                /// </summary>
                public static readonly RepositoryRelationshipKey LoadBalancingWork = new RepositoryRelationshipKey(RepositoryItemType.TaskList, "Workflow.Queue.LoadBalancingWork");
                public static readonly RepositoryRelationshipKey PostAssignmentWork = new RepositoryRelationshipKey(RepositoryItemType.TaskList, "Workflow.Queue.PostAssignmentWork");
                public static readonly RepositoryRelationshipKey PreAssignmentWork = new RepositoryRelationshipKey(RepositoryItemType.TaskList, "Workflow.Queue.PreAssignmentWork");
                public static readonly RepositoryRelationshipKey SystemWork = new RepositoryRelationshipKey(RepositoryItemType.TaskList, "Workflow.Queue.SystemWork");
                public static readonly RepositoryRelationshipKey TaskList_AdhocTasks = new RepositoryRelationshipKey(RepositoryItemType.TaskList, "Workflow.Queue.TaskList_AdhocTasks");
                /// <summary>
                /// A queue's timers are Timer items. Workflow.Timer.TaskList gives each timer's
                /// task list, a second level under another key.
                /// </summary>
                public static readonly RepositoryRelationshipKey Timer = new RepositoryRelationshipKey(RepositoryItemType.Timer, "Workflow.Queue.Timer");
                /// <summary>
                /// Transitions of a queue. Transition's three keys below give the rule and the task
                /// lists linked to each one.
                /// </summary>
                public static readonly RepositoryRelationshipKey Transition = new RepositoryRelationshipKey(RepositoryItemType.WFTransition, "Workflow.Queue.Transition");
                public static readonly RepositoryRelationshipKey UserGroup_UserGroupAccess = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "Workflow.Queue.UserGroup_UserGroupAccess");
                /// <summary>
                /// The data each group carries is read with GetChildValue under this same key. The
                /// other UserGroup key holds its own data.
                /// </summary>
                public static readonly RepositoryRelationshipKey UserGroup_UserGroupPriv = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "Workflow.Queue.UserGroup_UserGroupPriv");
                public static readonly RepositoryRelationshipKey UserWork = new RepositoryRelationshipKey(RepositoryItemType.TaskList, "Workflow.Queue.UserWork");
                public static readonly RepositoryRelationshipKey User_UserPriv = new RepositoryRelationshipKey(RepositoryItemType.User, "Workflow.Queue.User_UserPriv");
                public static readonly RepositoryRelationshipKey WFEvent = new RepositoryRelationshipKey(RepositoryItemType.WFEVENT, "Workflow.Queue.WFEvent");
                /// <summary>
                /// These four share field names with LifeCycle's window-title keys, and only the
                /// Queue tag tells them apart.
                /// </summary>
                public static readonly RepositoryRelationshipKey WindowTitle_Inbox = new RepositoryRelationshipKey(RepositoryItemType.WindowTitle, "Workflow.Queue.WindowTitle_Inbox");
                public static readonly RepositoryRelationshipKey WindowTitle_LifeCycle = new RepositoryRelationshipKey(RepositoryItemType.WindowTitle, "Workflow.Queue.WindowTitle_LifeCycle");
                public static readonly RepositoryRelationshipKey WindowTitle_Related = new RepositoryRelationshipKey(RepositoryItemType.WindowTitle, "Workflow.Queue.WindowTitle_Related");
                public static readonly RepositoryRelationshipKey WindowTitle_UIWnd = new RepositoryRelationshipKey(RepositoryItemType.WindowTitle, "Workflow.Queue.WindowTitle_UIWnd");
            }

            public static class Rule
            {
                /// <summary>
                /// OnFalseTaskList and OnTrueTaskList are two lists of one child type, kept apart
                /// by tag.
                /// </summary>
                public static readonly RepositoryRelationshipKey OnFalseTaskList = new RepositoryRelationshipKey(RepositoryItemType.TaskList, "Workflow.Rule.OnFalseTaskList");
                public static readonly RepositoryRelationshipKey OnTrueTaskList = new RepositoryRelationshipKey(RepositoryItemType.TaskList, "Workflow.Rule.OnTrueTaskList");
            }

            public static class TaskList
            {
                /// <summary>
                /// Child type None: what a task list is assigned to is of more than one item type.
                /// </summary>
                public static readonly RepositoryRelationshipKey AssignedTo = new RepositoryRelationshipKey(RepositoryItemType.None, "Workflow.TaskList.AssignedTo");
                /// <summary>
                /// Filter rules are Rule items, whose OnTrueTaskList and OnFalseTaskList keys lead
                /// back to task lists.
                /// </summary>
                public static readonly RepositoryRelationshipKey FilterRules = new RepositoryRelationshipKey(RepositoryItemType.Rule, "Workflow.TaskList.FilterRules");
                /// <summary>
                /// A task list's abort task list is itself a TaskList, so this key nests task lists
                /// one inside another.
                /// </summary>
                public static readonly RepositoryRelationshipKey OnAbortTaskList = new RepositoryRelationshipKey(RepositoryItemType.TaskList, "Workflow.TaskList.OnAbortTaskList");
                /// <summary>
                /// Child type None: a task list's items are of more than one item type. Their order
                /// is the order they keep under this key, changed with MoveToIndexAsync or
                /// ReSequenceChildItemsAsync.
                /// </summary>
                public static readonly RepositoryRelationshipKey TaskItems = new RepositoryRelationshipKey(RepositoryItemType.None, "Workflow.TaskList.TaskItems");
                public static readonly RepositoryRelationshipKey UserGroups = new RepositoryRelationshipKey(RepositoryItemType.UserGroup, "Workflow.TaskList.UserGroups");
            }

            public static class Timer
            {
                public static readonly RepositoryRelationshipKey TaskList = new RepositoryRelationshipKey(RepositoryItemType.TaskList, "Workflow.Timer.TaskList");
            }

            public static class Transition
            {
                /// <summary>
                /// PreTransitionTask and PostTransitionTask name TaskList children, and
                /// PreTransitionRule names a Rule. These are three lists of a transition, each
                /// under its own tag.
                /// </summary>
                public static readonly RepositoryRelationshipKey PostTransitionTask = new RepositoryRelationshipKey(RepositoryItemType.TaskList, "Workflow.Transition.PostTransitionTask");
                public static readonly RepositoryRelationshipKey PreTransitionRule = new RepositoryRelationshipKey(RepositoryItemType.Rule, "Workflow.Transition.PreTransitionRule");
                public static readonly RepositoryRelationshipKey PreTransitionTask = new RepositoryRelationshipKey(RepositoryItemType.TaskList, "Workflow.Transition.PreTransitionTask");
            }
        }
    }
}
