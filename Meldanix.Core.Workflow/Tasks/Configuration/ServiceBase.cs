/*
 * Describes an action or rule task type and also works as a service locator for that type's
 * optional services. The constructors fix the type's ID, name and kind, then CommonConstruction
 * sets up lazily computed lists read from custom attributes on the concrete subclass and maps each
 * service interface to a protected virtual factory method. TryResolve asks the base locator first
 * and only then calls the mapped factory, registering any non-null result. SupportContentType
 * decides whether a content type and entity type pair is covered by a list of supported types.
 * StandardMetaKeywords holds localized keyword strings for subclasses to offer through
 * MetaKeywords.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Studio.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Attributes;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using MeldanixTaskService = Meldanix.Workflow.Tasks;
using ITaskTypeConfigurationService = Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService;

namespace Meldanix.Core.Workflow.Tasks.Configuration {
	internal abstract class ServiceBase : ServiceLocatorImpl, ITaskTypeService {
		/// <summary>
		/// Filled once during construction; ITaskTypeConfigurationService and
		/// ITaskTypeConfigurationService2 both map to GetConfigurationService.
		/// </summary>
		private readonly Dictionary<Type, Func<object>> _serviceType2ServiceFactory = new Dictionary<Type, Func<object>>();
		private readonly ConfigurationModule _module;
		private readonly Guid _id;
		private readonly string _name;
		private readonly TaskType _actionOrRule;
		/// <summary>
		/// Assigned in CommonConstruction rather than inline, because field initializers cannot
		/// refer to instance methods such as GetTaskTypeCategories.
		/// </summary>
		private Lazy<IEnumerable<ITaskTypeCategory>> _taskTypeCategoryList;
		private Lazy<SupportedWorkItemType[]> _supportedWorkItemTypeList;
		private Lazy<SuspendedTaskType[]> _supportedSuspendedTaskTypeList;
		private Lazy<TaskTypeOwner[]> _ownerList;

		/// <summary>
		/// new Guid(id) throws if the string is not a valid GUID format.
		/// </summary>
		public ServiceBase(ConfigurationModule module, string id, string name, TaskType taskType)
			: this(module, new Guid(id), name, taskType) { }

		public ServiceBase(ConfigurationModule module, Guid id, string name, TaskType actionOrRule) {
			_module = module;
			_id = id;
			_name = name;
			_actionOrRule = actionOrRule;
			// Every constructor either calls CommonConstruction or chains to one that does, so
			// each instance registers its factories exactly once.
			CommonConstruction();
		}

		public ServiceBase(ConfigurationModule module, ActionType actionType, string name) {
			_module = module;
			_id = WorkflowUtils.GetActionTypeID(actionType);
			_name = name;
			_actionOrRule = TaskType.Action;
			CommonConstruction();
		}

		public ServiceBase(ConfigurationModule module, RuleType ruleType, string name) {
			_module = module;
			_id = WorkflowUtils.GetRuleTypeID(ruleType);
			_name = name;
			_actionOrRule = TaskType.Rule;
			CommonConstruction();
		}

		private void CommonConstruction() {
			// Each Lazy runs its attribute scan only on first read. The scan uses GetType(), so it
			// reads attributes from the concrete subclass.
			_taskTypeCategoryList = new Lazy<IEnumerable<ITaskTypeCategory>>(GetTaskTypeCategories);
			_supportedWorkItemTypeList = new Lazy<SupportedWorkItemType[]>(GetSupportedWorkItemTypes);
			_supportedSuspendedTaskTypeList = new Lazy<SuspendedTaskType[]>(GetSupportedSuspendedTaskTypes);
			_ownerList = new Lazy<TaskTypeOwner[]>(GetOwners);

			// Only the delegates are stored here, so overridden factory methods are not called
			// during construction.
			RegisterServiceFactories();
		}

		protected ConfigurationModule Module {
			get => _module;
		}
		
		public virtual IEnumerable<string> MetaKeywords {
			get => Enumerable.Empty<string>();
		}

		public Guid ID {
			get => _id;
		}

		public string Name {
			get => _name;
		}

		public bool IsAction {
			get => _actionOrRule == TaskType.Action;
		}

		/// <summary>
		/// Builds a new array from GetRelatedTaskTypes on every read.
		/// </summary>
		public Guid[] RelatedTaskTypes {
			get => GetRelatedTaskTypes().ToArray();
		}

		public virtual bool IsObsolete {
			get => false;
		}
		public virtual string IsObsoleteMessage {
			get => Localization.Strings.GetString(
				"STR_RC_THE_CONFIG_OF_ACTION_OR_RULE_IS_NOT_SUPPORTED");
		}

		public virtual bool AllowDisableWhenObsolete {
			get => false;
		}

		public Guid[] TaskTypeCategories {
			// Turns the cached categories into their IDs, as a new array on every read.
			get => _taskTypeCategoryList.Value.Select(o => o.ID).ToArray();
		}

		public virtual TaskTypeAvailableIn AvailableIn {
			get => TaskTypeAvailableIn.Form |
					TaskTypeAvailableIn.HumanTask |
					TaskTypeAvailableIn.Action |
					TaskTypeAvailableIn.Event |
					TaskTypeAvailableIn.ValueList;
		}

		/// <summary>
		/// Returns the same cached array instance on every read.
		/// </summary>
		public SupportedWorkItemType[] SupportedWorkItemContentTypes {
			get => _supportedWorkItemTypeList.Value;
		}

		public SuspendedTaskType[] SupportedSuspendedTasks {
			get => _supportedSuspendedTaskTypeList.Value;
		}

		public TaskTypeOwner[] Owners {
			get => _ownerList.Value;
		}

		public virtual string HelpFileName {
			get => "HelpFiles\\WorkflowStudio.chm";
		}

		/// <summary>
		/// The default is 0.
		/// </summary>
		public virtual long HelpTopicID {
			get => default;
		}

		public virtual TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo {
			get => TaskTypeRelatedConfigurationInfo.None;
		}

		/// <summary>
		/// Both this property and SupportedRelatedWorkItemContentTypes come from
		/// RelatedConfigurationInfo, so overriding that one property changes both.
		/// </summary>
		public MeldanixTaskService.TaskTypeRelatedConfigurationInfoMode RelatedConfigurationMode {
			get => RelatedConfigurationInfo.Mode;
		}

		public SupportedWorkItemType[] SupportedRelatedWorkItemContentTypes {
			get => RelatedConfigurationInfo.SupportedRelatedContentTypes;
		}

		/// <summary>
		/// If the base lookup fails and T has a mapped factory, the factory result is cast with as.
		/// For example, a first request for ITaskTypeValidationService on a subclass that does not
		/// override GetValidationService gets null and returns false. A factory result of the wrong
		/// type also ends up null and returns false. Only a non-null instance is registered and
		/// reported as resolved.
		/// </summary>
		public override bool TryResolve<T>(out T service) {
			var isResolved = base.TryResolve(out service);

			if (!isResolved && _serviceType2ServiceFactory.TryGetValue(typeof(T), out var serviceFactory)) {
				service = serviceFactory() as T;
				if (service != null) {
					Register(service);
					isResolved = true;
				}
			}

			return isResolved;
		}

		/// <summary>
		/// Returning null marks the service as unavailable, because TryResolve only reports success
		/// for a non-null result.
		/// </summary>
		protected virtual ITaskTypeConfigurationService2 GetConfigurationService() {
			return null;
		}

		protected virtual ITaskTypeValidationService GetValidationService() {
			return null;
		}

		protected virtual ITaskTypeDependencyService GetDependencyService() {
			return null;
		}

		protected virtual ITaskTypeImportExportService GetImportExportService() {
			return null;
		}

		protected virtual ITaskTypeImportExportXmlService GetImportExportXmlService() {
			return null;
		}

		protected virtual ITaskTypeLicenseService GetLicenseService() {
			return null;
		}

		protected virtual ITaskTypeAddOrTransitionItemInfoService GetAddOrTransitionItemInfoService() {
			return null;
		}

		protected virtual ITaskTypeContextService GetContextService() {
			return null;
		}

		protected virtual ITaskTypeConfigurationReportService GetConfigurationReportService() {
			return null;
		}

		protected virtual IEnumerable<Guid> GetRelatedTaskTypes() {
			return EmptyGuidArray;
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so each interface may appear only once here.
		/// </summary>
		private void RegisterServiceFactories() {
			_serviceType2ServiceFactory.Add(typeof(ITaskTypeConfigurationService),
				GetConfigurationService);
			_serviceType2ServiceFactory.Add(typeof(ITaskTypeConfigurationService2),
				GetConfigurationService);
			_serviceType2ServiceFactory.Add(typeof(ITaskTypeLicenseService),
				GetLicenseService);
			_serviceType2ServiceFactory.Add(typeof(ITaskTypeValidationService),
				GetValidationService);
			_serviceType2ServiceFactory.Add(typeof(ITaskTypeDependencyService),
				GetDependencyService);
			_serviceType2ServiceFactory.Add(typeof(ITaskTypeAddOrTransitionItemInfoService),
				GetAddOrTransitionItemInfoService);
			_serviceType2ServiceFactory.Add(typeof(ITaskTypeImportExportService),
				GetImportExportService);
			_serviceType2ServiceFactory.Add(typeof(ITaskTypeImportExportXmlService),
				GetImportExportXmlService);
			_serviceType2ServiceFactory.Add(typeof(ITaskTypeContextService),
				GetContextService);
			_serviceType2ServiceFactory.Add(typeof(ITaskTypeConfigurationReportService),
				GetConfigurationReportService);
		}

		private ITaskTypeCategory[] GetTaskTypeCategories() {
			var result = new List<ITaskTypeCategory>();
			foreach (var attr in GetType().GetCustomAttributes<TaskTypeCategoryAttributeBase>()) {
				result.Add(attr.Category);
			}
			return result.ToArray();
		}

		private SupportedWorkItemType[] GetSupportedWorkItemTypes() {
			var result = new List<SupportedWorkItemType>();
			foreach (var attr in GetType().GetCustomAttributes<SupportsWorkItemContentTypeAttribute>()) {
				// An All attribute with an exclusion expands to one entry per concrete enum value,
				// skipping Any, All, Unknown and the excluded value, and does not use
				// ContentClassID. An All attribute without an exclusion stays a single All entry,
				// which SupportContentType treats as a wildcard.
				if (attr.WorkItemType == WorkItemType.All && attr.ExceptWorkItemType != WorkItemType.Unknown) {
					foreach (WorkItemType item in Enum.GetValues(typeof(WorkItemType))) {
						if (item != WorkItemType.Any && item != WorkItemType.All && item != WorkItemType.Unknown &&
						    attr.ExceptWorkItemType != item) {
							result.Add(SupportedWorkItemType.Create(item));
						}
					}
				} else {
					result.Add(SupportedWorkItemType.Create(attr.WorkItemType, attr.ContentClassID));
				}
			}

			return result.ToArray();
		}

		private SuspendedTaskType[] GetSupportedSuspendedTaskTypes() {
			var result = new List<SuspendedTaskType>();
			foreach (var attr in GetType().GetCustomAttributes<SuspendedTaskTypeAttribute>()) {
				result.Add(attr.SuspendedTaskType);
			}

			return result.ToArray();
		}

		/// <summary>
		/// Falls back to TaskTypeOwner.Software when the subclass declares no owner attribute.
		/// </summary>
		private TaskTypeOwner[] GetOwners() {
			var result = new List<TaskTypeOwner>();
			foreach (var attr in GetType().GetCustomAttributes<TaskTypeOwnerAttribute>()) {
				result.Add(attr.Owner);
			}

			if (result.Count == 0) {
				result.Add(TaskTypeOwner.Software);
			}

			return result.ToArray();
		}

		#region SupportedTypesUtils
		/// <summary>
		/// An entityTypeId of 0 has the folder meaning described in SupportContentType.
		/// </summary>
		public bool SupportsSourceContentType(WorkItemType contentType, long entityTypeId = 0) {
			return SupportContentType(SupportedWorkItemContentTypes, contentType, entityTypeId);
		}

		public bool SupportsRelatedContentType(WorkItemType contentType, long entityTypeId = 0) {
			return SupportContentType(SupportedRelatedWorkItemContentTypes, contentType, entityTypeId);
		}

		/// <summary>
		/// Throws for Unknown, All and Any, because only concrete types can be tested. Any All
		/// entry in the list matches everything. Otherwise a match needs both the content type and
		/// the entity ID to be equal, and only Folder gets further fallback rules.
		/// </summary>
		private static bool SupportContentType(IEnumerable<SupportedWorkItemType> supportedList, WorkItemType contentType, long entityTypeId = 0) {
			Guard.VerifyArgumentNotNull(supportedList, nameof(supportedList));
			if (contentType == WorkItemType.Unknown || contentType == WorkItemType.All ||
			    contentType == WorkItemType.Any) {
				throw new ArgumentException($"Invalid content type: {contentType}", nameof(contentType));
			}

			// An All entry matches every valid content type, whatever its entity ID.
			if (supportedList.Select(o => o.ContentType).Contains(WorkItemType.All)) {
				return true;
			}

			foreach (var item in supportedList) {
				if (item.ContentType == contentType && item.EntityTypeID == entityTypeId) {
					return true;
				}
			}

			// Non-folder types have no fallback once the exact match has failed.
			if (contentType != WorkItemType.Folder) {
				return false;
			}
			
			if (contentType == WorkItemType.Folder) {
				//
				// EntityTypeID == 0 means it supports *all* folders
				//
				if (entityTypeId == 0) {
					// Example: a list holding only (Folder, 5) returns true for (Folder, 0),
					// because a Folder entry exists.
					return supportedList.Select(o => o.ContentType).Contains(WorkItemType.Folder);
				}

				//
				// However, EntityTypeID == 0 can happen when
				// entityTypeId isn't known
				//
				foreach (var item in supportedList) {
					// A Folder entry with entity ID 0 covers every folder entity type. With only
					// (Folder, 5) in the list, a query for (Folder, 7) finds no such entry and
					// returns false.
					if (item.ContentType == WorkItemType.Folder && item.EntityTypeID == 0) {
						return true;
					}
				}
			}

			return false;
		}
		#endregion SupportedTypesUtils

		/// <summary>
		/// One shared empty array, returned by the default GetRelatedTaskTypes. RelatedTaskTypes
		/// still copies it with ToArray.
		/// </summary>
		private static readonly Guid[] EmptyGuidArray = new Guid[0];
	}
	
	/// <summary>
	/// Each string is looked up once, when the class's static fields are initialized, and stays
	/// fixed after that.
	/// </summary>
	internal static class StandardMetaKeywords {
		public static readonly string LoadBalancing = Localization.Strings.GetString("STR_OS_LOAD_BALANCING");
		public static readonly string Web = Localization.Strings.GetString("STR_OS_WEB");
		public static readonly string Unity = Localization.Strings.GetString("STR_OS_UNITY");
		public static readonly string Image = Localization.Strings.GetString("STR_OS_IMAGE");
		public static readonly string Form = Localization.Strings.GetString("STR_FORM");
	}
}
