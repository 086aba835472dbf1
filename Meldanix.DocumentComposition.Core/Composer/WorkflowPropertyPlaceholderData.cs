/*
 * Resolves a text placeholder in document composition to a value read from a workflow property
 * bag. Each of the three constructors fixes the bag kind: session, scoped (rebuilt from a
 * serialized string) or persistent (tied to a life cycle and a work item). getValue checks the
 * permission, the property service and the property name, then obtains the bag for that kind. It
 * then reads either one string or a string array, depending on IsList. Most failures log an error
 * and yield an empty string, but a table placeholder throws; a successful read also records a
 * comment naming the property.
 */
using System;
using System.Linq;
using System.Text;
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Shared.Composer;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer
{
	class WorkflowPropertyPlaceholderData : PlaceholderData, IWorkflowPropertyPlaceholderData
	{
		/// <summary>
		/// Used directly for a session bag; the other two constructors chain here with a fixed
		/// PropertyBagType and then set their extra fields.
		/// </summary>
		public WorkflowPropertyPlaceholderData(ISession session,
			IPermissionService permissionService,
			IPropertyBagProvider propertyBagProvider,
			IPropertyBagService propertyBagService,
			PropertyBagType propertyBagType,
			string propertyName)
		{
			Session = session;
			PermissionService = permissionService;
			PropertyBagProvider = propertyBagProvider;
			PropertyBagService = propertyBagService;
			PropertyBagType = propertyBagType;
			PropertyName = propertyName;
		}

		/// <summary>
		/// scopedPropertyBag is the serialized bag content; it is only decoded later, by
		/// XmlPropertyBagTransform.TransformBack inside getValue.
		/// </summary>
		public WorkflowPropertyPlaceholderData(ISession session,
			IPermissionService permissionService,
			IPropertyBagProvider propertyBagProvider,
			IPropertyBagService propertyBagService,
			string propertyName,
			string scopedPropertyBag,
			IXmlPropertyBagTransform xmlPropertyBagTransform)
			: this(session, permissionService, propertyBagProvider, propertyBagService, PropertyBagType.ScopedPropertyBag, propertyName)
		{
			ScopedPropertyBag = scopedPropertyBag;
			XmlPropertyBagTransform = xmlPropertyBagTransform;
		}

		/// <summary>
		/// No argument is validated here; the life cycle, work item type and id are checked only
		/// when getValue runs.
		/// </summary>
		public WorkflowPropertyPlaceholderData(ISession session,
			IPermissionService permissionService,
			IPropertyBagProvider propertyBagProvider,
			IPropertyBagService propertyBagService,
			IWorkItemMetaService workItemMetaService,
			string propertyName,
			long lifeCycleId,
			WorkItemType workItemType,
			long workItemId)
			: this(session, permissionService, propertyBagProvider, propertyBagService, PropertyBagType.PersistentPropertyBag, propertyName)
		{
			WorkItemMetaService = workItemMetaService;
			LifeCycleId = lifeCycleId;
			WorkItemType = workItemType;
			WorkItemId = workItemId;
		}

		#region Constructor Properties
		private IPermissionService PermissionService { get; }
		private IPropertyBagProvider PropertyBagProvider { get; }
		private IPropertyBagService PropertyBagService { get; }
		private string ScopedPropertyBag { get; }
		private IXmlPropertyBagTransform XmlPropertyBagTransform { get; }
		private IWorkItemMetaService WorkItemMetaService { get; }
		#endregion Constructor Properties

		#region Properties
		public PropertyBagType PropertyBagType { get; }
		public string PropertyName { get; }

		public long LifeCycleId { get; }
		public WorkItemType WorkItemType { get; }
		public long WorkItemId { get; }
		#endregion Properties

		/// <summary>
		/// Always text, even for lists, because GetListValue joins the elements into one
		/// newline-separated string.
		/// </summary>
		public override PlaceholderContents PlaceholderContents => PlaceholderContents.Text;

		protected override object getValue()
		{
			// The permission check comes first, so an unauthorised session never reaches the
			// provider and no bag is fetched or created.
			if (!PermissionService.CanAccessWorkflowInClient(Session))
			{
				Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error,
					"Document Composition",
					"Placeholder '{FieldName}': Session does not have permission to access Workflow or Workflow is not licensed.",
					Field.Name);
				return string.Empty;
			}
			// Both GetSingleValue and GetListValue read through PropertyBagService, so without it
			// there is no way to get a value.
			if (PropertyBagService == null)
			{
				Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error,
					"Document Composition",
					"Placeholder '{FieldName}': Unable to retrieve Property Bag value.",
					Field.Name);
				return string.Empty;
			}
			if (string.IsNullOrEmpty(PropertyName))
			{
				Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error,
					"Document Composition",
					"Placeholder '{FieldName}': Unable to search Property Bag.",
					Field.Name);
				return string.Empty;
			}
			IPropertyBag propertyBag;
			// Each branch either assigns propertyBag or returns early, so propertyBag is
			// definitely assigned after the switch.
			switch (PropertyBagType)
			{
				case PropertyBagType.SessionPropertyBag:
					Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Debug,
						"Document Composition",
						"Placeholder '{FieldName}': Using Session Property Bag.",
						Field.Name);
					propertyBag = PropertyBagProvider.GetSessionPropertyBag(Session, PropertyBagCachePolicy.CreateIfMissing);
					break;
				case PropertyBagType.ScopedPropertyBag:
					Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Debug,
						"Document Composition",
						"Placeholder '{FieldName}': Using Scoped Property Bag.",
						Field.Name);
					// A new scoped bag is created on every getValue call, so its contents come
					// only from the pairs decoded out of ScopedPropertyBag.
					propertyBag = PropertyBagProvider.CreateScopedPropertyBag(Session, PropertyBagCachePolicy.CreateIfMissing);
					foreach (var kvp in
						XmlPropertyBagTransform.TransformBack(ScopedPropertyBag))
					{
						propertyBag.Set(kvp.Key, kvp.Value);
					}
					break;
				case PropertyBagType.PersistentPropertyBag:
					{
						Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Debug,
							"Document Composition",
							"Placeholder '{FieldName}': Using Persistent Property Bag.",
							Field.Name);
						// The checks run in order and the first failure returns; for example,
						// LifeCycleId 0 logs the life cycle error and the work item is never
						// looked up.
						if (LifeCycleId <= 0)
						{
							Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error,
								"Document Composition",
								"Placeholder '{FieldName}': Specified Life Cycle does not exist.",
								Field.Name);
							return string.Empty;
						}
						// Undefined and MaxValue are both rejected as work item types, along with
						// any id of zero or below checked next.
						if (WorkItemType == WorkItemType.Undefined || WorkItemType == WorkItemType.MaxValue)
						{
							Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error,
								"Document Composition",
								"Placeholder '{FieldName}': Specified Work Item is invalid.",
								Field.Name);
							return string.Empty;
						}
						if (WorkItemId <= 0)
						{
							Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error,
								"Document Composition",
								"Placeholder '{FieldName}': Specified Work Item does not exist.",
								Field.Name);
							return string.Empty;
						}
						var workItem = WorkItemMetaService.FindWorkItem(Session,
							WorkItemType,
							WorkItemId,
							0);
						// A valid-looking type and id can still fail to match a stored work item,
						// and this is reported separately from the range checks above.
						if (workItem == null)
						{
							Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error,
								"Document Composition",
								"Placeholder '{FieldName}': Could not find specified Work Item.",
								Field.Name);
							return string.Empty;
						}
						propertyBag = PropertyBagProvider
							.GetWorkItemPersistentPropertyBag(Session,
								LifeCycleId,
								workItem,
								PropertyBagCachePolicy.CreateIfMissing);
						break;
					}
				default:
					Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error,
						"Document Composition",
						"Placeholder '{FieldName}': Unknown Property Bag type specified.",
						Field.Name);
					return string.Empty;
			}

			// Any of the three provider calls may return null; this one check covers all of them.
			if (propertyBag == null)
			{
				Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error,
					"Document Composition",
					"Placeholder '{FieldName}': Failed to find specified Property Bag.",
					Field.Name);
				return string.Empty;
			}

			// IsList is tested before IsTable, so a placeholder flagged as both is read as a list.
			if (IsList)
			{
				return GetListValue(propertyBag);
			}
			if (IsTable)
			{
				// Unlike the other failures, a table is not turned into an empty string; the
				// exception reaches the caller.
				throw new NotImplementedException(
					"Property Bag does not support arrays of arrays.");
			}
			return GetSingleValue(propertyBag);
		}

		/// <summary>
		/// Reads PropertyName as a string through TryGetProperty, with null as the second argument.
		/// On success it logs the value, adds a comment with the localized label and the property
		/// name, and returns the value; otherwise it logs an error and returns empty.
		/// </summary>
		private string GetSingleValue(IPropertyBag propertyBag)
		{
			if (PropertyBagService.TryGetProperty<string>(propertyBag,
				null,
				PropertyName,
				out var value))
			{
				Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Debug,
					"Document Composition",
					"Placeholder '{FieldName}': Found Property '{PropertyName}' Value: '{PropertyValue}.",
					Field.Name,
					PropertyName,
					value);
				Comments.Add(new DocCompComments(Localization.Strings.GetString("STR_RC_WF_PROPERTY"),
					PropertyName));
				return value;
			}
			Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error,
				"Document Composition",
				"Placeholder '{FieldName}': Failed to find value of Property '{PropertyName}'.",
				Field.Name,
				PropertyName);
			return string.Empty;
		}

		/// <summary>
		/// Reads PropertyName as a string array and writes each element on its own line. For
		/// example, ["a","b"] becomes "a", newline, "b", newline, including a trailing line break,
		/// while the debug log shows "a,b".
		/// </summary>
		private string GetListValue(IPropertyBag propertyBag)
		{
			var sb = new StringBuilder();
			if (PropertyBagService.TryGetPropertyArray<string>(
				propertyBag,
				null,
				PropertyName,
				out string[] valueArr))
			{
				//Populate placeholder
				foreach (var val in valueArr)
				{
					sb.AppendLine(val);
				}

				Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Debug,
					"Document Composition",
					"Placeholder '{FieldName}': Found Property '{PropertyName}' Value: '{PropertyValue}.",
					Field.Name,
					PropertyName,
					string.Join(",", valueArr));
				Comments.Add(new DocCompComments(Localization.Strings.GetString("STR_RC_WF_PROPERTY"),
					PropertyName));
				return sb.ToString();
			}

			// Unlike GetSingleValue, a failed array read returns empty here without logging an
			// error.
			return string.Empty;
		}
	}
}
