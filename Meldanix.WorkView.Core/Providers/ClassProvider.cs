/*
 * Resolves WorkView classes for a data source from the per-data-source cache and derives memoised
 * relationship lists from them. These cover a class's component chain (itself, then its ancestors
 * through ExtendsClassID), its siblings under the same parent, an application's classes, and the
 * classes extending a given class. Session overloads pass results through the user security
 * service, which filters lists or gates single lookups. Name resolution searches an application
 * context, then the applications of an object's class, then all classes visible to the session, or
 * it uses an explicit application named before a dot. The association maps live in the data-source
 * cache under the keys CacheKeysToClear yields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.WorkView;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
	internal class ClassProvider : ProviderBase, IClassProvider
	{
		private readonly IApplicationProvider _applicationProvider;
		private readonly IClassDataAccess _classDataAccess;

		public ClassProvider(IDataSourceCacheProvider dataSourceCacheProvider,
		                           IApplicationProvider applicationProvider,
		                           IUserSecurityService userSecurityService,
		                           IClassDataAccess classDataAccess)
			: base(dataSourceCacheProvider, userSecurityService)
		{
			Guard.VerifyArgumentNotNull(applicationProvider, nameof(applicationProvider));

			_applicationProvider = applicationProvider;
			_classDataAccess = classDataAccess;
		}

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IClass>();
			yield return "ClassesByApplicationIDMap";
			yield return "ApplicationsByClassIDMapCacheKey";
			yield return "AttributesByClassIDMap";
			yield return "ClassFolderMap";
			yield return "ApplicationID2Classes";
			yield return "ClassID2ComponentClasses";
			yield return "ClassID2DirectlyExtendingClasses";
			yield return "ClassID2SiblingClasses";
		}

		#region IClassProvider

		public ICoreObjectList<IClass> GetClasses(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
			return GetDataSourceCache(dataSourceName).GetClasses();
		}

		public ICoreObjectList<IClass> GetClassesNonCache(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
			return _classDataAccess.GetClasses(dataSourceName);
		}

		public ICoreObjectList<IClass> GetComponentClasses(string dataSourceName, long classID)
		{
			return GetPrivateDataSourceCacheInterface(dataSourceName).
				GetOrAddAssociationMap<long, ICoreObjectList<IClass>>(
				                                                      "ClassID2ComponentClasses",
				                                                      classID,
				                                                      () => GetComponentClasses_NotCached(dataSourceName, classID));
		}

		private ICoreObjectList<IClass> GetComponentClasses_NotCached(string dataSourceName, long classID)
		{
			if ( classID <= 0 )
			{
				return new CoreObjectList<IClass>();
			}

			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			var componentClasses = new CoreObjectList<IClass>();
			// The chain is built recursively through GetComponentClasses, so each ancestor's chain
			// is memoised and reused. For C extends B extends A, where A's ExtendsClassID is 0,
			// C's chain is C followed by B's cached chain [B, A], giving [C, B, A]. Recursion ends
			// at an ExtendsClassID of zero or below, or at an ID with no class.
			var wvClass = FromID(dataSourceName, classID);
			if ( wvClass != null )
			{
				componentClasses.Add(wvClass);
				componentClasses.AddRange(GetComponentClasses(dataSourceName, wvClass.ExtendsClassID));
			}

			return componentClasses;
		}


		public ICoreObjectList<IClass> GetSiblingClasses(string dataSourceName, long classID, long extendsClassID)
		{
			// Cached under the (classID, extendsClassID) pair, so the same class asked about under
			// two different parents gets two entries.
			return GetPrivateDataSourceCacheInterface(dataSourceName).
				GetOrAddAssociationMap<(long, long), ICoreObjectList<IClass>>(
				                                                              "ClassID2SiblingClasses",
				                                                              (classID, extendsClassID),
				                                                              () => GetSiblingClasses_NotCached(dataSourceName, classID, extendsClassID));
		}

		private ICoreObjectList<IClass> GetSiblingClasses_NotCached(string dataSourceName, long classID, long extendsClassID)
		{
			var siblingClasses = new CoreObjectList<IClass>();
			if ( extendsClassID > 0 )
			{
				var extendedClass = GetClasses(dataSourceName).Find(extendsClassID);
				// Siblings are the parent's extension classes for ClassFlags.StandardClass, minus
				// the class itself. If parent P has X, Y and Z and classID is Y, the result is [X,
				// Z]. With extendsClassID of zero or below, the list stays empty.
				siblingClasses.AddRange(extendedClass.GetExtensionClasses(ClassFlags.StandardClass));
				siblingClasses = new CoreObjectList<IClass>(siblingClasses.Where(c => c.ID != classID));
			}

			return siblingClasses;
		}

		public ICoreObjectList<IClass> GetClasses(ISession session)
		{
			var applicationClasses = GetClasses(session.DataSourceName);
			return UserSecurityService.ExtractSecureCollection<IClass>(session, ObjectType.Class, applicationClasses);
		}

		public IClass FromID(string dataSourceName, long classID)
		{
			if( classID <= 0 )
			{
				return null;
			}

			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			var allClasses = GetClasses(dataSourceName);
			return allClasses.Find(classID);
		}

		public IClass FromID(ISession session, long classID)
		{
			if( classID <= 0 )
			{
				return null;
			}

			Guard.VerifyArgumentNotNull(session, nameof(session));

			// Access to the ID is checked before the cache is read, so a denied user gets null
			// without any lookup.
			if( UserSecurityService.AccessAllowedForUserAndTypeAndID(session, ObjectType.Class, classID) )
			{
				var applicationClasses = GetClasses(session.DataSourceName);
				return applicationClasses.Find(classID);
			}

			return null;
		}

		public ICoreObjectList<IClass> GetClassesForApplication(string dataSourceName, long applicationID)
		{
			return GetPrivateDataSourceCacheInterface(dataSourceName).
				GetOrAddAssociationMap<long, ICoreObjectList<IClass>>(
				                                                      "ApplicationID2Classes",
				                                                      applicationID,
				                                                      () => GetClassesForApplication_NotCached(dataSourceName, applicationID));
		}

		private ICoreObjectList<IClass> GetClassesForApplication_NotCached(string dataSourceName, long applicationID)
		{
			if( applicationID <= 0 )
			{
				return new CoreObjectList<IClass>();
			}

			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

				var dataSourceCache = GetDataSourceCache(dataSourceName);
				var allClasses = GetClasses(dataSourceName);
				var classesByApplicationID = getClassesByApplicationIDMap(dataSourceName);

				List<long> classIDs = null;

				// An application with no entry in the application-to-class-ID map yields an empty
				// list. Class IDs with no matching class are skipped below.
				if( !classesByApplicationID.TryGetValue(applicationID, out classIDs) )
				{
					classIDs = new List<long>();
				}

				var classesForApplication = new CoreObjectList<IClass>();

				foreach( var classID in classIDs )
				{
					var wvClass = allClasses.Find(classID);
					if( wvClass != null )
					{
						classesForApplication.Add(wvClass);
					}
				}

				return classesForApplication;
		}

		public ICoreObjectList<IClass> GetExtendedBy(string dataSourceName, long classID, long externalExtensionClassID)
		{
			var retval = new CoreObjectList<IClass>();
			// Each directly extending class is followed immediately by the contents of its
			// IsExtendedBy list.
			foreach( IClass cls in GetClassesDirectlyExtending(dataSourceName, classID, externalExtensionClassID) )
			{
				retval.Add(cls);
				var classes = cls.IsExtendedBy;
				retval.AddRange(classes);
			}

			return retval;
		}

		public ICoreObjectList<IClass> GetClassesForApplication(ISession session, long applicationID)
		{
			// This check comes before the session guard, so a null session with a non-positive ID
			// returns an empty list instead of failing the guard.
			if( applicationID <= 0 )
			{
				return new CoreObjectList<IClass>();
			}

			Guard.VerifyArgumentNotNull(session, nameof(session));

			var applicationClasses = GetClassesForApplication(session.DataSourceName, applicationID);
			return UserSecurityService.ExtractSecureCollection<IClass>(session, ObjectType.Class, applicationClasses);
		}

		// Should be used as a cache helper ONLY
		private IDictionary<long, List<long>> getClassesByApplicationIDMap(string dataSourceName)
		{
			return GetPrivateDataSourceCacheInterface(dataSourceName).GetClassesByApplicationIDMap();
		}

		private ICoreObjectList<IClass> GetClassesDirectlyExtending(string dataSourceName, long classId, long externalExtensionClassID)
		{
			// The cache key is classId alone. The list built on the first call, including whatever
			// external extension class that call named, is what later calls for the same classId
			// get, whatever externalExtensionClassID they pass.
			return GetPrivateDataSourceCacheInterface(dataSourceName).
				GetOrAddAssociationMap<long, ICoreObjectList<IClass>>(
				                                                      "ClassID2DirectlyExtendingClasses",
				                                                      classId,
				                                                      () => GetClassesDirectlyExtending_NotCached(dataSourceName, classId, externalExtensionClassID));
		}

		private ICoreObjectList<IClass> GetClassesDirectlyExtending_NotCached(string dataSourceName, long classId, long externalExtensionClassID)
		{
			var selectedClasses = new CoreObjectList<IClass>();
			foreach( IClass cls in GetClasses(dataSourceName) )
			{
				if( ( cls.ExtendsClassID == classId ) )
				{
					selectedClasses.Add(cls);
				}
			}

			// A nonzero external extension ID is appended after the classes whose ExtendsClassID
			// matches. If no class has that ID, a message goes to ErrorViewerWriter and the list
			// is returned without it instead of throwing.
			if( externalExtensionClassID != 0 )
			{
				var cls = FromID(dataSourceName, externalExtensionClassID);
				if( cls != null )
				{
					selectedClasses.Add(cls);
				}
				else
				{
					ErrorViewerWriter.WriteMessage($"The External Extension ClassID {externalExtensionClassID} does not exist");
				}
			}

			return selectedClasses;
		}

		public IClass FindClassByNameWithinSameApplication(string dataSourceName, IClass sourceClass, string className)
		{
			// Applications are tried in the order returned, and the first whose class list has a
			// class of that name wins. Each element must be the concrete Application type for the
			// foreach cast to succeed. Returns null when no sharing application has the name.
			var sharingApps = _applicationProvider.GetApplicationsThatShareClass(dataSourceName, sourceClass.ID);

			foreach(Application app in sharingApps)
			{
				var appClasses = GetClassesForApplication(dataSourceName, app.ID);
				var foundItem = appClasses.Find(className);
				if ( foundItem != null )
				{
					return foundItem;
				}
			}

			return null;
		}

		public IClass ResolveClassFromContextAndClassName(ISession session, string className, object objectContext = null, IApplication applicationContext = null)
		{
			IClass retVal = null;
			// Only the first dot splits the name: "Sales.Orders.Open" gives application spec
			// "Sales" and class spec "Orders.Open".
			int sep = className.IndexOf('.');

			if (sep == -1)
			{
				// use application context first, then context
				if ( applicationContext != null )
				{
					retVal = applicationContext.Classes.Find(className);
				}

				if ( retVal == null && objectContext != null )
				{
					IClass currentClass = null;
					// Only an IObject context contributes a class; any other context object leaves
					// the search to the global step.
					if (objectContext is IObject)
					{
						currentClass = (objectContext as IObject).Class;
					}

   					if ( currentClass != null )
					{
						foreach ( var app in currentClass.Applications )
						{
							retVal = ((Application)app).Classes.Find(className);
							if ( retVal != null )
							{
								break;
							}
						}
					}
				}

				// global search
				if ( retVal == null )
				{
					// The last resort is the session-filtered list of all classes in the data
					// source.
					retVal = GetClasses(session).Find(className);
				}
			}
			else
			{
				// try to find app
				string appSpec = className.Substring(0, sep);
				string clsSpec = className.Substring(sep + 1);

				IApplication app = null;
				// A spec whose first character is a digit is read as an application ID:
				// "12.Orders" looks up application 12 by ID, and "Sales.Orders" looks it up by
				// name. A spec like "1A" starts with a digit, so Convert.ToInt64 throws
				// FormatException. An empty spec, as in ".Orders", makes appSpec[0] throw
				// IndexOutOfRangeException.
				if (Char.IsDigit(appSpec[0]))
				{
					app = _applicationProvider.FromID(session, Convert.ToInt64(appSpec));
				}
				else
				{
					app = _applicationProvider.FromName(session, appSpec);
				}

				if (app != null)
				{
					retVal = app.Classes.Find(clsSpec);
				}
				else
				{
					// An unknown application throws, while a known application lacking the class
					// returns null.
					throw new Exception("Application not found: " + appSpec + " from specification: " + className);
				}
			}

			return retVal;
		}

		#endregion
	}
}
