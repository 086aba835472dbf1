/*
 * Loads WorkView objects by numeric ID or by composite key. ID-based reads go through the object
 * cache service, which is handed the private getObject loader. That loader fetches through a
 * class-specific data access object, applies the institution check and stamps the GetMode.
 * Overloads that take only a class ID or no class first resolve the class and then reach the same
 * cached path. Related-object and dependent lookups query rows or data access objects and collect
 * the results into a CoreObjectList.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.WorkView.Core.DataAccess;
using Meldanix.WorkView.Core.DataAccess.Utils;
using Meldanix.WorkView.Core.Facades;
using Meldanix.WorkView.Core.Services;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Providers;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Providers
{
	internal class ObjectProvider : GenericDataAccess, IObjectProvider
	{
		private readonly IObjectFacade _objectFacade;
		private readonly IClassProvider _classProvider;
		private readonly ILegacyWorkView _legacyWorkView;
		private readonly IObjectCacheService _objectCacheService;
		private readonly ICoreAbsStrings _strings;
		private readonly IInstitutionService _institutionService;

		public ObjectProvider(IObjectFacade objectFacade, IClassProvider classProvider, ILegacyWorkView legacyWorkView, IObjectCacheService objectCacheService, ICoreAbsStrings strings, IInstitutionService institutionService)
		{
			Guard.VerifyArgumentNotNull(objectFacade, nameof(objectFacade));
			Guard.VerifyArgumentNotNull(classProvider, nameof(classProvider));
			Guard.VerifyArgumentNotNull(legacyWorkView, nameof(legacyWorkView));
			Guard.VerifyArgumentNotNull(objectCacheService, nameof(objectCacheService));
			Guard.VerifyArgumentNotNull(strings, nameof(strings));
			Guard.VerifyArgumentNotNull(institutionService, nameof(institutionService));

			_objectFacade = objectFacade;
			_classProvider = classProvider;
			_legacyWorkView = legacyWorkView;
			_objectCacheService = objectCacheService;
			_institutionService = institutionService;
			_strings = strings;
		}

		/// <summary>
		/// Resolved from the facade on every access rather than stored at construction.
		/// </summary>
		private IObjectServicePrivate ObjectService => _objectFacade.ObjectService;

		public IObject GetObject(ISession session, IClass wvClass, long objectID, GetObjectFlags getMode = GetObjectFlags.Full)
		{
			// The cache service gets getObject as the loader for this class, ID and mode, so every
			// ID-based overload shares one cache and one institution check.
			return _objectCacheService.GetOrAddObject(session, wvClass, objectID, getMode, () => getObject(session, wvClass, objectID, getMode));
		}

		public IObject GetObject(ISession session, long classID, long objectID, GetObjectFlags getObjectFlags = GetObjectFlags.Full)
		{
			// A null class from the provider is treated as lack of access, so this throws
			// InsufficientRightsException rather than a not-found error.
			var wvClass = _classProvider.FromID(session, classID);
			if (wvClass == null)
			{
				throw new InsufficientRightsException("Insufficient rights to access the specified Class");
			}

			return GetObject(session, wvClass, objectID, getObjectFlags);
		}

		public IObject GetObject(ISession session, IClass wvClass, string objectCompositeKey)
		{
			if (wvClass == null)
			{
				throw new InsufficientRightsException("Insufficient rights to access the specified Class");
			}

			// Only external classes with at least one composite key component can be read by key;
			// every other class must be read by numeric ID.
			if (!wvClass.IsExternal || wvClass.CompositeKeyComponents.Count == 0)
			{
				throw new NotSupportedException("Only external class objects with composite keys configured can be accessed with this form of the GetObject method.");
			}

			var wvObject = getObject(session, wvClass, objectCompositeKey);

			// Cache the object when enabled by class
			if (wvObject != null && wvClass.Flags.HasFlag(ClassFlags.AnyClassObjectCaching))
			{
				_objectCacheService.AddCacheObject(session, wvObject, wvClass.CacheDuration);
			}

			return wvObject;
		}

		public IObject GetObject(ISession session, long classID, string objectCompositeKey)
		{
			var wvClass = _classProvider.FromID(session, classID);
			// A null class from FromID falls through to the overload above, which throws
			// InsufficientRightsException.
			return GetObject(session, wvClass, objectCompositeKey);
		}

		public IObject GetObject(ISession session, long objectId, GetObjectFlags getObjectFlags = GetObjectFlags.Full)
		{
			// Verbose diagnostics note that the class lookup costs an extra query. The caller info
			// passed to the log points two and three frames up the stack.
			_legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.Database).WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Verbose, () => $"GetObject(long objectID) called with no class specified; 2 queries required (from {WorkViewUtility.GetCallerInfo(2)} then {WorkViewUtility.GetCallerInfo(3)})");
			// Zero and negative IDs are rejected before any class lookup is attempted.
			if (objectId <= 0)
			{
				throw new Exception("External Data Objects must specify the Class they" + " are associated to.");
			}

			var wvClass = ObjectService.GetClassForObjectId(session, objectId);
			return GetObject(session, wvClass, objectId, getObjectFlags);
		}

		/// <summary>
		/// Finds active objects of the class whose attribute column equals matchId. Each matching
		/// row is then loaded in full through the cached GetObject, which costs one query plus one
		/// object load per row.
		/// </summary>
		public ICoreObjectList<IObject> GetRelatedObjects(ISession session, IClass wvClass, IAttribute attr, long matchId)
		{
			var dynamicTableObject = new DynamicTableObject(ObjectService.GetTableDefinition(session, wvClass, true));
			var columns = new[]
			{
				DatabaseColumn.Create("objectid",  dynamicTableObject.TableDefinition), // 0
				DatabaseColumn.Create("activestatus", dynamicTableObject.TableDefinition), // 1
				DatabaseColumn.Create(attr.ColumnName, dynamicTableObject.TableDefinition), // 2
			};

			// The second comparison is a bound parameter, and it is filled from matchId when the
			// query is executed.
			IQuery query = Select.Columns(columns).From(dynamicTableObject)
				.Where.Column(columns[1]).Equals.ConstantValue(Convert.ToInt64(ObjectStatus.Active))
				.And.Column(columns[2]).Equals.Value
				.EndQuery;
			var localContext = GetNewDatabaseContext(session.DataSourceName);
			var result = new CoreObjectList<IObject>();

			using (var dt = localContext.ExecuteDataTable(query, matchId))
			{
				foreach (DataRow row in dt.Rows)
				{
					if (row.Table.Columns.Contains("objectid"))
					{
						IObject newObject = GetObject(session, wvClass, row.Field<long>("objectid"));
						result.Add(newObject);
					}
					else
					{
						IObject newObject = GetObject(session, wvClass, row.Field<long>("OBJECTID"));
						result.Add(newObject);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Each ID goes through the class-less overload, so each element costs a class lookup and a
		/// non-positive ID throws. The results keep the order of the input.
		/// </summary>
		public ICoreObjectList<IObject> GetObjectList(ISession session, IEnumerable<long> objectIds, GetObjectFlags mode = GetObjectFlags.Full)
		{
			var newObjectList = new CoreObjectList<IObject>();

			foreach (var objectId in objectIds)
			{
				newObjectList.Add(GetObject(session, objectId, mode));
			}

			return newObjectList;
		}

		private IObject getObject(ISession session, IClass wvClass, long id, GetObjectFlags getMode = GetObjectFlags.Full)
		{
			var objectDataAccess = _objectFacade.ObjectDataAccessFactory.CreateObjectDataAccess(wvClass);

			// The institution check runs before GetMode is stamped, so an object from another
			// institution throws and is never returned or cached.
			var wvObject = guardObjectForCorrectInstitution(session, objectDataAccess.GetObject(session, id, getMode));

			if (wvObject != null)
			{
				// Records the mode the object was loaded with.
				wvObject.GetMode = getMode;
			}

			return wvObject;
		}

		// This is used for external classes
		private IObject getObject(ISession session, IClass wvClass, string objectCompositeKey, GetObjectFlags getMode = GetObjectFlags.Full)
		{
			var objectDataAccess = _objectFacade.ObjectDataAccessFactory.CreateObjectDataAccess(wvClass);
			var wvObject = objectDataAccess.GetObject(session, objectCompositeKey, getMode);
			if (wvObject != null)
			{
				wvObject.GetMode = getMode;
			}

			return wvObject;
		}

		/// <summary>
		/// Collects, for each dependent class, the objects that point at source object id. An
		/// attribute counts only when it relates to the source class, or to a class the source can
		/// extend, and when its ParentMustExist is positive. The lists from each qualifying
		/// attribute are appended without removing duplicates.
		/// </summary>
		public ICoreObjectList<IObject> GetFirstLevelDependents(ISession session, IClass wvSourceClass, long id)
		{
			var result = new CoreObjectList<IObject>();

			var dependentClasses = wvSourceClass.GetDependentClasses(true);
			foreach (var currentClass in dependentClasses)
			{
				foreach (var depedentAttribute in currentClass.Attributes)
				{
					var objectDataAccess = _objectFacade.ObjectDataAccessFactory.CreateObjectDataAccess(currentClass);
					if (depedentAttribute.RelatedClassID != wvSourceClass.ID && !wvSourceClass.CanExtend(depedentAttribute.RelatedClassID))
					{
						continue;
					}

					if (depedentAttribute.ParentMustExist <= 0)
					{
						continue;
					}

					var tempObjectList = objectDataAccess.GetDependentObjects(session, id, depedentAttribute);

					if (tempObjectList.Count > 0)
					{
						result.AddRange(tempObjectList);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// A null object passes through unchanged. Otherwise the call throws only when all four
		/// conditions hold: the class supports institutions, the data source is at institutional
		/// level 3 for that class, the user is not an institutional super user, and the object's
		/// institution differs from the user's.
		/// </summary>
		private IObject guardObjectForCorrectInstitution(ISession session, IObject wvObject)
		{
			if (wvObject != null)
			{
				var wvClass = wvObject.Class;

				if (wvClass.SupportsInstitutions &&
					_institutionService.IsInstitutionalLevel3(session.DataSourceName, wvClass) &&
					!_institutionService.IsInstitutionalSuperUser(session) &&
					wvObject.Institution != session.User.InstitutionID)
				{
					if (!Thread.CurrentThread.CurrentUICulture.Name.StartsWith("en"))
					{
						Logging.ErrorViewerWriter.WriteMessage("Object " + wvObject.ID + " is not from user's institution and is not available.");
					}

					// The localized message is formatted with the object ID. For example, a user
					// in institution 2 reading object 40 from institution 5 gets the message with
					// 40 substituted.
					throw new Exception(string.Format(_strings.GetString("STR_RC_OBJECT_NOT_IN_USERS_INSTITUTION"), wvObject.ID));
				}
			}

			return wvObject;
		}
	}
}
