/*
 * Runs the configured scripts at WorkView lifecycle points and applies their results. These points
 * are object create, before delete, before save, before open, before and after filter execution,
 * application load (global and session) and document-folder population. Each runner finds or
 * receives an IUnityScript and needs a positive operation id. It fills a hook-specific descriptor
 * with the application from GetApplication and a UnityScriptPropertyBag that wraps the reloaded
 * session property bag for the run only. The private ExecuteUnityScript then runs it with timing
 * logs, and the runner reads back cancel flags, messages and edits. The service also checks
 * whether a script exists, through cached or non-cached lookups, and creates script records.
 */
using Schema = FenteLor;
using System;
using Guard = Meldanix.Common.Guard;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.WorkView.Models;
using Meldanix.Providers;
using Meldanix.Types;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Unity;
using Meldanix.WorkView;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Core.Unity.ScriptDescriptors;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.ResultObjects;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;
using Meldanix.WorkView.Unity;
using Meldanix.WorkView.Unity.ElementWrappers;
using Meldanix.WorkView.Unity.ScriptDescriptor;
using ModelBuilder = Meldanix.WorkView.Core.ModelBuilder;

namespace Meldanix.WorkView.Core.Services
{
	/// <summary>
	/// Has no state of its own beyond the injected collaborators, so each call builds its own
	/// descriptor and property bag and nothing carries over between hook runs.
	/// </summary>
	internal class UnityScriptService : IUnityScriptService
	{
		/// <summary>
		/// The providers and data-access objects used below are reached through _providerAccess,
		/// _dataAccessFacade and _dataObjectHelper by the private properties, not held in fields of
		/// their own.
		/// </summary>
		private readonly IDataAccessFacade _dataAccessFacade;
		private readonly IDataObjectHelper _dataObjectHelper;
		private readonly IProviderAccess _providerAccess;
		private readonly IComponentManager _componentManager;
		private readonly ILegacyWorkView _legacyWorkView;
		private readonly IObjectDocumentService _objectDocumentService;
		private readonly IDocumentQueryProvider _documentQueryProvider;
		private readonly ICoreAbsStrings _coreAbsStrings;
		private readonly IKeyGenerator _keyGenerator;

		/// <summary>
		/// Every dependency goes through Guard.VerifyArgumentNotNull before any field is assigned.
		/// </summary>
		public UnityScriptService(IDataAccessFacade dataAccessFacade, IDataObjectHelper dataObjectHelper,
			IProviderAccess providerAccess, IObjectDocumentService objectDocumentService,
			IDocumentQueryProvider documentQueryProvider, IComponentManager componentManager,
			IKeyGenerator keyGenerator, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
		{
			Guard.VerifyArgumentNotNull(dataAccessFacade, paramName: nameof(dataAccessFacade));
			Guard.VerifyArgumentNotNull(dataObjectHelper, paramName: nameof(dataObjectHelper));
			Guard.VerifyArgumentNotNull(providerAccess, paramName: nameof(providerAccess));
			Guard.VerifyArgumentNotNull(objectDocumentService, paramName: nameof(objectDocumentService));
			Guard.VerifyArgumentNotNull(documentQueryProvider, paramName: nameof(documentQueryProvider));
			Guard.VerifyArgumentNotNull(componentManager, paramName: nameof(componentManager));
			Guard.VerifyArgumentNotNull(keyGenerator, paramName: nameof(keyGenerator));
			Guard.VerifyArgumentNotNull(coreAbsStrings, paramName: nameof(coreAbsStrings));
			Guard.VerifyArgumentNotNull(legacyWorkView, paramName: nameof(legacyWorkView));

			_dataAccessFacade = dataAccessFacade;
			_dataObjectHelper = dataObjectHelper;
			_providerAccess = providerAccess;
			_objectDocumentService = objectDocumentService;
			_documentQueryProvider = documentQueryProvider;
			_componentManager = componentManager;
			_legacyWorkView = legacyWorkView;
			_coreAbsStrings = coreAbsStrings;
			_keyGenerator = keyGenerator;
		}

		/// <summary>
		/// These expression-bodied properties read the underlying provider again on every access
		/// instead of caching it in this class.
		/// </summary>
		private IApplicationProvider ApplicationProvider => _providerAccess.ApplicationProvider;
		private IUnityScriptProvider UnityScriptProvider => _providerAccess.UnityScriptProvider;
		private IFilterProvider FilterProvider => _providerAccess.FilterProvider;
		private IClassProvider ClassProvider => _providerAccess.ClassProvider;
		private IObjectProvider ObjectProvider => _providerAccess.ObjectProvider;
		private IUnityScriptDataAccess UnityScriptDataAccess => _dataAccessFacade.UnityScriptDataAccess;
		private IClassDataAccess ClassDataAccess => _dataAccessFacade.ClassDataAccess;
		private ILegacyWorkView LegacyWorkView => _legacyWorkView;
		private IComponentManager ComponentManager => _componentManager;
		/// <summary>
		/// Comes from the workflow provider access on _dataObjectHelper, not from _providerAccess
		/// like most of the other providers.
		/// </summary>
		private Meldanix.Workflow.PropertyBags.IPropertyBagProvider PropertyBagProvider => _dataObjectHelper.WorkflowProviderAccess.PropertyBagProvider;
		private IObjectDocumentService ObjectDocumentService => _objectDocumentService;
		private IDocumentQueryProvider DocumentQueryProvider => _documentQueryProvider;
		private IDataSetProvider DataSetProvider => _providerAccess.DataSetProvider;
		private IAttributeService AttributeService => _dataObjectHelper.ServiceAccess.AttributeService;
		private IAttributeMaskProvider AttributeMaskProvider => _providerAccess.AttributeMaskProvider;
		private ICompositeKeyService CompositeKeyService => _dataObjectHelper.ServiceAccess.CompositeKeyService;
		private ICoreAbsStrings CoreAbsStrings => _coreAbsStrings;

		/// <summary>
		/// The result is built before any lookup, so the caller gets it back unchanged when the
		/// class has no OnCreateClassObject script or the operation id is not positive. Success is
		/// only set later, by AddAttributeValuesToResultForCreate.
		/// </summary>
		public IUnityScriptOnCreateResult ExecuteOnCreateObject(ISession session, IClass wvClass, IObject wvObject,
			long contextClassId, long contextObjectId)
		{
			UnityScriptOnCreateResult result = new UnityScriptOnCreateResult(session, wvClass, _legacyWorkView);

			IUnityScript unityScript = UnityScriptProvider.GetUnityScript(session.DataSourceName, ObjectType.Class,
				wvClass.ID, UnityScriptType.OnCreateClassObject);

			if (unityScript != null)
			{
				// A zero or negative operation id means the script is skipped entirely: no
				// descriptor fields are set and no attribute values are merged.
				long unityOperationId = unityScript.GetUnityOperationID(session.DataSourceName);
				if (unityOperationId > 0)
				{
					IApplication application = GetApplication(session, wvClass);
					// A new list is built, but it holds the same IAttributeValue instances as
					// wvObject.AttributeValues, so the script sees the object's current values as
					// its defaults.
					CoreObjectList<IAttributeValue> defaultValues = new CoreObjectList<IAttributeValue>();
					foreach(IAttributeValue attributeValue in wvObject.AttributeValues)
					{
						defaultValues.Add(attributeValue);
					}

					// The wrapper is disposed when the block ends, which happens after the script
					// has run and before the descriptor's results are read.
					using (UnityScriptPropertyBag propertyBag = new UnityScriptPropertyBag(PropertyBagProvider.GetSessionPropertyBag(session, PropertyBagCachePolicy.ReloadIfCaching)))
					{
						result.Descriptor.Application = application;
						result.Descriptor.Object = wvObject;
						// The context object is only loaded when both ids are non-zero. For
						// example, class 12 with object 0 gives a null ContextObject and no
						// provider call.
						result.Descriptor.ContextObject = (contextClassId == 0 || contextObjectId == 0)
							? null
							: ObjectProvider.GetObject(session, contextClassId, contextObjectId, GetObjectFlags.DuringImport);
						result.Descriptor.DefaultValues = defaultValues;
						result.Descriptor.SessionPropertyBag = propertyBag;
						ExecuteUnityScript(session, unityOperationId, result.Descriptor, UnityScriptType.OnCreateClassObject);
					}

					// Runs outside the using block, so the results it reads come from the
					// descriptor alone and not from the property bag.
					AddAttributeValuesToResultForCreate(session, wvClass, result);
				}
			}
			return result;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "To withstand outside code anywhere in WorkView.")]
		private void AddAttributeValuesToResultForCreate(ISession session, IClass wvClass, IUnityScriptOnCreateResult result)
		{
			if (!result.Descriptor.CancelAction)
			{
				// The result takes the descriptor's list itself, so the cleared entries added
				// below go into that same list.
				result.AttributeValues = result.Descriptor.ModifiedAttributeValues;

				// Each cleared attribute id becomes an attribute value with an empty string. For
				// example, clearing id 40 appends a value for the class attribute found under 40.
				foreach (KeyValuePair<long, string> item in result.Descriptor.ClearedAttributeValues)
				{
					long attributeID = item.Key;
					IAttribute attribute = wvClass.Attributes.Find(attributeID);
					result.AttributeValues.Add(AttributeValue.CreateAttributeValue(session, attribute, string.Empty, 0, null));
				}
				result.Success = true;
			}
		}

		/// <summary>
		/// When no script is found, or the operation id is not positive, the delete goes ahead with
		/// Success. Only a cancel from the script turns the result into Error.
		/// </summary>
		public IDeleteObjectResult ExecuteOnBeforeDeleteObject(ISession session, IClass wvClass, IObject wvObject)
		{
			IUnityScript unityScript = UnityScriptProvider.GetUnityScript(session.DataSourceName, ObjectType.Class,
				wvClass.ID, UnityScriptType.OnBeforeObjectDelete);

			if (unityScript != null)
			{
				WorkViewBeforeDeleteObjectScriptDescriptor descriptor = new WorkViewBeforeDeleteObjectScriptDescriptor(session, _legacyWorkView);
				long unityOperationId = unityScript.GetUnityOperationID(session.DataSourceName);
				if (unityOperationId > 0)
				{
					IApplication application = GetApplication(session, wvClass);
					using (UnityScriptPropertyBag propertyBag = new UnityScriptPropertyBag(PropertyBagProvider.GetSessionPropertyBag(session, PropertyBagCachePolicy.ReloadIfCaching)))
					{
						descriptor.Application = application;
						descriptor.Object = wvObject;
						descriptor.SessionPropertyBag = propertyBag;
						ExecuteUnityScript(session, unityOperationId, descriptor, UnityScriptType.OnBeforeObjectDelete);
					}
				}

				// The script's ReturnMessage is passed back with the Error code so the caller can
				// show why the delete was refused.
				if (descriptor.CancelAction)
				{
					return new DeleteObjectResult(wvObject, DeleteObjectReturnCode.Error, descriptor.ReturnMessage);
				}
			}

			return new DeleteObjectResult(wvObject, DeleteObjectReturnCode.Success);
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "To prevent non Core Object types from propogating.")]
		public IUpdateObjectResult ExecuteOnBeforeSaveObject(ISession session, IClass wvClass, IObject wvObject, ref IAttributeValueList attributeValues)
		{
			IUnityScript unityScript = UnityScriptProvider.GetUnityScript(session.DataSourceName, ObjectType.Class,
				wvClass.ID, UnityScriptType.OnBeforeObjectUpdate);

			if (unityScript != null)
			{
				long unityOperationId = unityScript.GetUnityOperationID(session.DataSourceName);
				if (unityOperationId > 0)
				{
					IApplication application = GetApplication(session, wvClass);
					ISessionPropertyBag sessionPropertyBag = PropertyBagProvider.GetSessionPropertyBag(session, PropertyBagCachePolicy.ReloadIfCaching);
					WorkViewBeforeSaveObjectScriptDescriptor descriptor = new WorkViewBeforeSaveObjectScriptDescriptor(session, wvClass, _legacyWorkView);

					using (UnityScriptPropertyBag propertyBag = new UnityScriptPropertyBag(sessionPropertyBag))
					{
						descriptor.Application = application;
						descriptor.SaveObject = wvObject;
						// The script sees two views of the object: the stored values from wvObject
						// and the pending values the caller wants to write.
						descriptor.StoredAttributeValues = wvObject.AttributeValues;
						descriptor.ModifiedAttributeValues = attributeValues;
						descriptor.SessionPropertyBag = propertyBag;
						ExecuteUnityScript(session, unityOperationId, descriptor, UnityScriptType.OnBeforeObjectUpdate);
					}

					// On cancel the method returns before merging, so the caller's pending values
					// keep whatever the script left in them directly.
					if (descriptor.CancelAction)
					{
						return new UpdateObjectResult(wvObject, UpdateObjectReturnCode.Error, descriptor.ReturnMessage);
					}

					// Merging happens only after a script run that was not cancelled.
					AddAttributeValuesForSave(session, wvClass, descriptor, ref attributeValues);
				}
			}
			
			return new UpdateObjectResult(wvObject, UpdateObjectReturnCode.Success);

		}

		/// <summary>
		/// Matches script edits to pending values by attribute alias. A new alias is appended, and
		/// an existing entry is overwritten only when the text differs. For example, pending Status
		/// "Open" and script Status "Closed" leave the pending entry at "Closed".
		/// </summary>
		private void AddAttributeValuesForSave(ISession session, IClass wvClass, IWorkViewBeforeSaveObjectScriptDescriptor descriptor, ref IAttributeValueList attributeValues)
		{
			foreach(IAttributeValue av in descriptor.ModifiedAttributeValues)
			{
				string value = av.Value;
				IAttributeValue scriptValue = attributeValues.FindBy(av.Attribute.Alias);
				if (scriptValue == null)
				{
					attributeValues.Add(av);
				}
				else if (String.Compare(scriptValue.Value, value) != 0)
				{
					scriptValue.Value = value;
				}
			}

			// Cleared attributes are handled in two ways. An alias with no pending entry gets a
			// new empty-string value appended, while an existing pending entry has its Value set
			// to null.
			foreach(var item in descriptor.ClearedAttributeValues)
			{
				long attributeID = item.Key;
				IAttribute attribute = wvClass.Attributes.Find(attributeID);
				IAttributeValue scriptValue = attributeValues.FindBy(attribute.Alias);
				if (scriptValue == null)
				{
					attributeValues.Add(AttributeValue.CreateAttributeValue(session, attribute, string.Empty, 0, null));
				}
				else
				{
					scriptValue.Value = null;
				}
			}
		}

		/// <summary>
		/// Answers from freshly loaded objects: FromIDNonCache for applications, the class data
		/// access for classes, and FilterProvider.FromID with true for filters. Any other object
		/// type returns false.
		/// </summary>
		public bool CheckIfUnityScriptExistsNonCache(ISession session, ObjectType objectType, long objectKey, UnityScriptType scriptType)
		{
			bool existsUnityScript = false;
			switch (objectType)
			{
				case ObjectType.Application:
					// The object key is cast to int for this call.
					IApplication application = ApplicationProvider.FromIDNonCache(session.DataSourceName, (int)objectKey);
					if (application.UnityScripts.FirstOrDefault((IUnityScript a) => a.ScriptType == scriptType) != null)
					{
						existsUnityScript = true;
					}
					break;
				case ObjectType.Class:
					IClass wvClass = ClassDataAccess.GetClassByID(session.DataSourceName, objectKey);
					if (wvClass.UnityScripts.FirstOrDefault((IUnityScript a) => a.ScriptType == scriptType) != null)
					{
						existsUnityScript = true;
					}
					break;
				case ObjectType.Filter:
					IFilter filter = FilterProvider.FromID(session.DataSourceName, objectKey, true);
					if (filter.UnityScripts.FirstOrDefault((IUnityScript a) => a.ScriptType == scriptType) != null)
					{
						existsUnityScript = true;
					}
					break;
				// For Global, the scriptType argument is ignored and the lookup always asks for a
				// ReportExport script under objectKey.
				case ObjectType.Global:
					IUnityScript unityScript = UnityScriptProvider.GetUnityScript(session.DataSourceName, ObjectType.Global, objectKey, UnityScriptType.ReportExport);
					if (unityScript != null)
					{
						existsUnityScript = true;
					}
					break;
				// These object types never report a script and fall through to false.
				case ObjectType.ActionCardSet:
				case ObjectType.Group:
				case ObjectType.Project:
				case ObjectType.User:
				default:
					break;
			}
			return existsUnityScript;
		}

		/// <summary>
		/// Follows the same decision table as CheckIfUnityScriptExistsNonCache. The difference is
		/// that objects come from the session-based provider calls and the filter is fetched with
		/// false in place of true.
		/// </summary>
		public bool CheckIfUnityScriptExists(
			ISession session, ObjectType objectType, long objectKey, UnityScriptType scriptType)
		{
			bool existsUnityScript = false;

			switch (objectType)
			{
				case ObjectType.Application:
					IApplication application = ApplicationProvider.FromID(session, objectKey);
					if (application.UnityScripts.FirstOrDefault(o => o.ScriptType == scriptType) != null)
					{
						existsUnityScript = true;
					}

					break;
				case ObjectType.Class:
					IClass wvClass = ClassProvider.FromID(session, objectKey);
					if (wvClass.UnityScripts.FirstOrDefault(a => a.ScriptType == scriptType) != null)
					{
						existsUnityScript = true;
					}

					break;
				case ObjectType.Filter:
					IFilter filter = FilterProvider.FromID(session, objectKey, false);
					if (filter.UnityScripts.FirstOrDefault(a => a.ScriptType == scriptType) != null)
					{
						existsUnityScript = true;
					}

					break;
				case ObjectType.Global:
					IUnityScript unityScript = UnityScriptProvider.GetUnityScript(session.DataSourceName,
						ObjectType.Global, objectKey, UnityScriptType.ReportExport);
					if (unityScript != null)
					{
						existsUnityScript = true;
					}

					break;
				case ObjectType.ActionCardSet:
				case ObjectType.Group:
				case ObjectType.Project:
				case ObjectType.User:
				default:
					break;
			}
			return existsUnityScript;
		}

		/// <summary>
		/// Builds a script record on a new row object, assigns it a key generated for the script
		/// table, fills in the owner, type, project and status, and inserts it. The returned
		/// instance is the one that was inserted.
		/// </summary>
		public IUnityScript Create(ISession session, ObjectType objectType, long objectKey, UnityScriptType scriptType, long unityProjectId, WVUnityScriptStatus status)
		{
			Core.UnityScript unityScript = new Core.UnityScript(session.DataSourceName, new Schema.rmunityscript(), UnityScriptDataAccess);
			unityScript.ID = _keyGenerator.GenerateKey<Schema.rmkey>(session.DataSourceName, Schema.rmunityscript.TableName);
			unityScript.ObjectType = objectType;
			unityScript.ObjectKey = objectKey;
			unityScript.ScriptType = scriptType;
			unityScript.ProjectID = unityProjectId;
			unityScript.Status = status;
			UnityScriptDataAccess.InsertUnityScript(unityScript);
			return unityScript;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "To prevent non Core Object types from propogating.")]
		public OpenObjectScriptResult ExecuteBeforeOpenObjectScript(ISession session, IUnityScript script, IObject wvObject, IScreen screen)
		{
			OpenObjectScriptResult result = new OpenObjectScriptResult();
			Dictionary<long, List<long>> viewIDToRemovedActionIDs = new Dictionary<long, List<long>> { };

			if (script != null)
			{
				long unityOperationId = script.GetUnityOperationID(session.DataSourceName);
				if (unityOperationId > 0)
				{
					IApplication application = GetApplication(session, wvObject.Class);
					// The views on the given screen are handed to the script so it can act on
					// their actions.
					IReadOnlyList<IView> views = ComponentManager.GetViewsForScreen(session, screen.ID);
					ISessionPropertyBag sessionPropertyBag = PropertyBagProvider.GetSessionPropertyBag(session, PropertyBagCachePolicy.ReloadIfCaching);
					var descriptor = new WorkViewBeforeOpenObjectScriptDescriptor(session, _legacyWorkView);

					using (UnityScriptPropertyBag propertyBag = new UnityScriptPropertyBag(sessionPropertyBag))
					{
						descriptor.Application = application;
						descriptor.Object = wvObject;
						descriptor.Screen = screen;
						descriptor.Views = views;
						descriptor.SessionPropertyBag = propertyBag;
						ExecuteUnityScript(session, unityOperationId, descriptor, UnityScriptType.OnBeforeObjectOpen);
					}

					// Cancel and message are copied to the result. The method does not act on a
					// cancel itself; that is left to the caller.
					result.CancelAction = descriptor.CancelAction;
					result.ReturnMessage = descriptor.ReturnMessage;

					// For each view in ResultViews, every action id still listed on that view is
					// recorded under the view id. For example, view 7 with actions 3 and 9 gives
					// {7: [3, 9]}. Each view id must appear only once, since Dictionary.Add throws
					// on a repeated key.
					foreach(var view in descriptor.ResultViews)
					{
						long viewID = view.Id;
						IList<IViewActionElementWrapper> viewActions = view.Actions;
						List<long> removedActionIDs = new List<long>();
						foreach(var viewAction in viewActions)
						{
							long viewActionID = viewAction.Id;
							removedActionIDs.Add(viewActionID);
						}
						viewIDToRemovedActionIDs.Add(viewID, removedActionIDs);
					}
					result.ViewIDToRemovedActionIDs = viewIDToRemovedActionIDs;
				}
			}
			return result;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "To prevent non Core Object types from propogating.")]
		public BeforeExecuteFilterScriptResult BeforeExecuteFilterQuery(
			ISession session,
			IUnityScript script,
			IFilterQuery filterQuery,
			IEnumerable<IFilterConstraint> dynamicConstraints)
		{
			BeforeExecuteFilterScriptResult result = new BeforeExecuteFilterScriptResult();
			if (script != null)
			{
				long unityOperationId = script.GetUnityOperationID(session.DataSourceName);
				if (unityOperationId > 0)
				{
					// The application is found from the class of the filter behind the query.
					IApplication application = GetApplication(session, filterQuery.Filter.Class);
					ISessionPropertyBag sessionPropertyBag = PropertyBagProvider.GetSessionPropertyBag(session, PropertyBagCachePolicy.ReloadIfCaching);

					WorkViewBeforeExecuteFilterScriptDescriptor descriptor = new WorkViewBeforeExecuteFilterScriptDescriptor(session, _legacyWorkView);
					using (UnityScriptPropertyBag propertyBag = new UnityScriptPropertyBag(sessionPropertyBag))
					{
						descriptor.Application = application;
						descriptor.FilterQuery = filterQuery;
						descriptor.DynamicConstraints = dynamicConstraints;
						descriptor.SessionPropertyBag = propertyBag;
						ExecuteUnityScript(session, unityOperationId, descriptor, UnityScriptType.OnBeforeFilterExecute);
					}

					result.CancelAction = descriptor.CancelAction;
					result.ReturnMessage = descriptor.ReturnMessage;

					// Cancelling is rejected: the cancel flag and message are copied into the
					// result first, and then an exception is thrown, so no constraint or sort
					// changes are applied.
					if (result.CancelAction)
					{
						throw new Exception("Using args.ScriptResult.CancelEvent to cancel the execution of an IWorkViewBeforeExecuteFilterScript interface is not supported");
					}

					// When the script asks for it, each caller-supplied dynamic constraint is
					// removed from the query, going from the last element to the first by index.
					if (descriptor.DynamicConstraintsCleared)
					{
						for (int i = dynamicConstraints.Count() - 1; i >= 0; i--)
						{
							IFilterConstraint dynamicConstraint = dynamicConstraints.ElementAt(i);
							filterQuery.RemoveConstraint(dynamicConstraint);
						}
					}

					var unityScriptConstraints = descriptor.Constraints;

					// Each script constraint is turned into a properties object, with its value
					// converted by ToString, and the whole set is added in one AddConstraints
					// call.
					var allConstraintProperties = new List<IFilterQueryConstraintProps>();
					foreach (var constraint in unityScriptConstraints)
					{
						allConstraintProperties.Add(new FilterQueryConstraintProps(
							constraint.NamedDottedAddress,
							constraint.Operator,
							constraint.Value.ToString(),
							constraint.Connector,
							constraint.Grouping
						));
					}
					filterQuery.AddConstraints(allConstraintProperties);

					// Sorts are added after the constraints, in the order the script listed them.
					foreach(IFilterSortElementWrapper sort in descriptor.Sorts)
					{
						filterQuery.AddSort(sort.NamedDottedAddress, sort.SortType);
					}
				}
			}
			return result;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "To prevent non Core Object types from propogating.")]
		public void AfterExecuteFilterQuery(ISession session, IUnityScript script, IQueryResults queryResults)
		{
			if (script != null)
			{
				long unityOperationId = script.GetUnityOperationID(session.DataSourceName);
				if (unityOperationId > 0)
				{
					// The 2000 and the JSON serializer type are passed straight through to
					// ModelBuilder.Build. The cast with as yields null if the built model is not a
					// FilterModel.
					FilterModel filterModel = ModelBuilder.Build(
						DataSetProvider,
						AttributeService,
						AttributeMaskProvider,
						CompositeKeyService,
						CoreAbsStrings,
						queryResults, FilterExecutionContext.List,
						2000,
						SerializerType.JSON) as FilterModel;
					// The model's class id is used to load the class, which in turn gives the
					// application for the descriptor.
					long classID = filterModel.ClassID;
					IClass mistatedClass = ClassProvider.FromID(session, classID);
					IApplication application = GetApplication(session, mistatedClass);
					ISessionPropertyBag sessionPropertyBag = PropertyBagProvider.GetSessionPropertyBag(
						session, PropertyBagCachePolicy.ReloadIfCaching);
					WorkViewAfterExecuteFilterScriptDescriptor descriptor
						= new WorkViewAfterExecuteFilterScriptDescriptor(session, _legacyWorkView);
					using (UnityScriptPropertyBag propertyBag = new UnityScriptPropertyBag(sessionPropertyBag))
					{
						descriptor.FilterResults = filterModel;
						descriptor.Application = application;
						descriptor.SessionPropertyBag = propertyBag;
						ExecuteUnityScript(
							session, unityOperationId, descriptor, UnityScriptType.OnAfterFilterExecute);
					}

					List<IAddedColumnElementWrapper> addedColumns = descriptor.AddedColumns;
					List<IModifiedCellElementWrapper> modifiedCells = descriptor.ModifiedCells;
					Dictionary<string, AttributeType> displayNameToType
						= new Dictionary<string, AttributeType>();
					// Each added column is created on the results, and its type is recorded under
					// its display name. If a display name repeats, the later type wins in the map.
					foreach(IAddedColumnElementWrapper addColumn in addedColumns)
					{
						string displayName = addColumn.DisplayName;
						AttributeType type = addColumn.Type;
						queryResults.AddColumn(addColumn.DisplayName, addColumn.Type);
						displayNameToType[displayName] = type;
					}

					// Cell edits are applied after all columns exist, so a cell may target a
					// column added in this same run.
					foreach (IModifiedCellElementWrapper modifiedCell in modifiedCells)
					{
						int row = modifiedCell.Row;
						string column = modifiedCell.ColumnName;
						object value = modifiedCell.ColumnValue;

						object convertedValue = null;
						// Only columns added by this script run are in the map. A cell edit naming
						// any other column makes the indexer throw KeyNotFoundException.
						AttributeType type = displayNameToType[column];
						if (type == AttributeType.Date || type == AttributeType.DateTime)
						{
							// For date columns the value must be a boxed long. It is turned into a
							// DateTime, and a Date column keeps only the date part, at midnight,
							// while a DateTime column keeps the full time.
							DateTime dateValue = LegacyWorkView.GetEpochToDateTime((long)value);
							convertedValue = type == AttributeType.DateTime ? dateValue : dateValue.Date;
						}
						else
						{
							convertedValue = value;
						}

						queryResults.UpdateColumnValue(
							row,
							column,
							convertedValue
							);
					}
				}
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "To prevent non Core Object types from propogating.")]
		public void ExecuteOnLoadApplicationGlobal(ISession session, IUnityScript script, IApplication application)
		{
			if (script != null)
			{
				long unityOperationId = script.GetUnityOperationID(session.DataSourceName);
				if (unityOperationId > 0)
				{
					ISessionPropertyBag sessionPropertyBag = PropertyBagProvider.GetSessionPropertyBag(session, PropertyBagCachePolicy.ReloadIfCaching);
					WorkViewLoadApplicationGlobalScriptDescriptor descriptor = new WorkViewLoadApplicationGlobalScriptDescriptor(session, _legacyWorkView);
					using (UnityScriptPropertyBag propertyBag = new UnityScriptPropertyBag(sessionPropertyBag))
					{
						descriptor.Application = application;
						descriptor.SessionPropertyBag = propertyBag;
						ExecuteUnityScript(session, unityOperationId, descriptor, UnityScriptType.OnLoadApplicationGlobal);
					}

					if (descriptor.CancelAction)
					{
						throw new Exception("Using args.ScriptResult.CancelEvent to cancel the execution of an IWorkViewLoadApplicationGlobalScript interface is not supported.");
					}
				}
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "To prevent non Core Object types from propogating.")]
		public void ExecuteOnLoadApplicationSession(ISession session, IUnityScript script, IApplication application)
		{
			if (script != null)
			{
				long unityOperationId = script.GetUnityOperationID(session.DataSourceName);
				if (unityOperationId > 0 && script.Status == WVUnityScriptStatus.Active)
				{
					ISessionPropertyBag sessionPropertyBag = PropertyBagProvider.GetSessionPropertyBag(session, PropertyBagCachePolicy.ReloadIfCaching);
					WorkViewLoadApplicationSessionScriptDescriptor descriptor = new WorkViewLoadApplicationSessionScriptDescriptor(session, _legacyWorkView);
					using (UnityScriptPropertyBag propertyBag = new UnityScriptPropertyBag(sessionPropertyBag))
					{
						descriptor.Application = application;
						descriptor.SessionPropertyBag = propertyBag;
						ExecuteUnityScript(session, unityOperationId, descriptor, UnityScriptType.OnLoadApplicationSession);
					}

					if (descriptor.CancelAction)
					{
						throw new Exception("Using args.ScriptResult.CancelEvent to cancel the execution of an IWorkViewLoadApplicationSessionScript interface is not supported.");
					}
				}
			}
		}

		/// <summary>
		/// Never returns null. When the context cannot resolve the class's application, a
		/// placeholder is built from a row with id -1 and a warning name, so descriptors always get
		/// an application object.
		/// </summary>
		public IApplication GetApplication(ISession session, IClass wvClass)
		{
			IApplication application = _dataObjectHelper.WorkViewContext.GetApplication(session, wvClass, false);
			if (application == null)
			{
				var invalidApplicationRow = new Schema.rmapplication();
				invalidApplicationRow.rmapplicationid = -1;
				invalidApplicationRow.rmapplicationname
					= "Invalid Application: DO NOT USE!";
				application = new Core.Application(session.DataSourceName, invalidApplicationRow, _dataObjectHelper);
				return application;
			}
			return application;
		}

		/// <summary>
		/// Runs the script through the legacy engine. When session diagnostics are available, it
		/// logs a start entry at level 1 and a completion entry at level 2 with the elapsed
		/// milliseconds, measured with DateTime.Now.
		/// </summary>
		private void ExecuteUnityScript(ISession session, long operationId, CoreScriptDescriptor descriptor, UnityScriptType loggingMessageType)
		{
			string loggingMessage = loggingMessageType.ToString();
			ISessionDiagnosticsHelper sessionDiagnostics = LegacyWorkView.GetSessionDiagnosticsHelper(
				session, SessionLoggingType.ScriptSessionDiagnostics);
			// The null-conditional call skips logging when no diagnostics helper exists, but the
			// script still runs.
			sessionDiagnostics?.WriteToLog(1L, () => string.Format($"{loggingMessage} script starting."));
			DateTime startTime = DateTime.Now;

			LegacyWorkView.UnityScriptServices_LegacyExecuteScript(session, operationId, descriptor);

			if (sessionDiagnostics == null)
			{
				return; // Avoid the time cost of the lambda
			}
			sessionDiagnostics.WriteToLog(2L, () => string.Format($"{loggingMessage}" +
				$" script completed ({(DateTime.Now - startTime).TotalMilliseconds} ms)"));
		}

		/// <summary>
		/// Public entry for callers holding an untyped descriptor. A descriptor that is not a
		/// CoreScriptDescriptor reaches the legacy engine as null, because of the as conversion.
		/// </summary>
		public void ExecuteUnityScript(ISession session, long operationId, object descriptor,
			UnityScriptType loggingMessageType)
		{
			ExecuteUnityScript(session, operationId, descriptor as CoreScriptDescriptor, loggingMessageType);
		}

		/// <summary>
		/// Counting runs the class's OnDocFolderPopulate script in full and returns the number of
		/// ids it produced. It is 0 when there is no script, the operation id is not positive, the
		/// script cancels or it sets no ids.
		/// </summary>
		public long GetDocFolderDocumentCount(ISession session, IDocFolder folder, IObject wvObject, ISessionDiagnosticsHelper loggingHelper = null)
		{
			if (loggingHelper == null)
			{
				loggingHelper = LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.UnityScriptServices);
			}
			return getDocFolderDocIDs(session, folder, wvObject, loggingHelper).Count;
		}

		/// <summary>
		/// Runs the populate script and then loads the listed documents in a single query by id.
		/// Each document is wrapped as an object document tied to wvObject.ID.
		/// </summary>
		public ICoreObjectList<IObjectDocument> GetDocFolderDocuments(ISession session, IDocFolder folder,
			IObject wvObject, ISessionDiagnosticsHelper loggingHelper = null)
		{
			if (loggingHelper == null)
			{
				loggingHelper = LegacyWorkView.GetSessionDiagnosticsHelper(session,
					SessionLoggingType.UnityScriptServices);
			}

			CoreObjectList<IObjectDocument> result = new CoreObjectList<IObjectDocument>();

			List<long> docIDs = getDocFolderDocIDs(session, folder, wvObject, loggingHelper);
			if (docIDs.Count > 0)
			{
				IDocumentQuery query = DocumentQueryProvider.Create(session);
				query.AddIDList(docIDs);
				IDocumentResults searchResult = query.Execute();

				// Null entries from the search are skipped. A document id returned twice would
				// make Dictionary.Add throw.
				Dictionary<long, IDocument> docDictionary = new Dictionary<long, IDocument>();
				foreach (IDocument doc in searchResult)
				{
					if (doc != null)
					{
						docDictionary.Add(doc.ID, doc);
					}
				}

				// Output follows the script's id order, not the search order, and ids the search
				// did not return are dropped. For example, ids [5, 2, 9] with only 2 and 5 found
				// give documents 5 then 2.
				foreach (long docID in docIDs)
				{
					if (docDictionary.TryGetValue(docID, out IDocument doc2))
					{
						result.Add(ObjectDocumentService.CreateObjectDocument(session.DataSourceName, doc2, wvObject.ID));
					}
				}
			}

			return result;
		}

		/// <summary>
		/// The script is looked up by the folder's ClassID, while the application comes from
		/// wvObject's class. The method returns an empty list unless a script with a positive
		/// operation id runs without cancelling and sets DocumentIDs.
		/// </summary>
		private List<long> getDocFolderDocIDs(ISession session, IDocFolder folder, IObject wvObject, ISessionDiagnosticsHelper loggingHelper)
		{
			List<long> docIDs = new List<long>();

			IUnityScript unityScript = UnityScriptProvider.GetUnityScript(session.DataSourceName,
				ObjectType.Class, folder.ClassID, UnityScriptType.OnDocFolderPopulate);

			if (unityScript != null)
			{
				long unityOperationId = unityScript.GetUnityOperationID(session.DataSourceName);
				if (unityOperationId > 0)
				{
					loggingHelper.WriteToLog(2L,
						() => String.Format($"Counting via script filled doc folder - starting"));

					IApplication application = GetApplication(session, wvObject.Class);
					ISessionPropertyBag sessionPropertyBag = PropertyBagProvider.GetSessionPropertyBag(session, PropertyBagCachePolicy.ReloadIfCaching);

					WorkViewPopulateDocumentFolderScriptDescriptor descriptor = new WorkViewPopulateDocumentFolderScriptDescriptor(session, _legacyWorkView);
					using (UnityScriptPropertyBag propertyBag = new UnityScriptPropertyBag(sessionPropertyBag))
					{
						descriptor.Application = application;
						descriptor.Object = wvObject;
						descriptor.DocFolder = folder;
						descriptor.SessionPropertyBag = propertyBag;
						ExecuteUnityScript(session, unityOperationId, descriptor, UnityScriptType.OnDocFolderPopulate);
					}

					if (descriptor.CancelAction)
					{
						loggingHelper.WriteToLog(2L,
							() => String.Format($"Script filled doc folder - CANCELLED by script"));
					}
					else if (descriptor.DocumentIDs != null)
					{
						// The descriptor's list is returned as it is, so the callers read exactly
						// the ids the script set.
						docIDs = descriptor.DocumentIDs;
					}
				}
			}

			return docIDs;
		}
	}
}
