/*
 * Resolves a data source's class triggers: the full list from the data source cache, one trigger
 * by id or by name, and per-class lists that add triggers inherited from an extended class.
 * Per-class lists and their validation subsets sit in two association maps, each filled on a miss
 * by the matching _NotCached method, and both map names are returned for clearing. A class's list
 * reads its parent's list through the cached method, so a chain of extended classes resolves one
 * level at a time.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Core.Providers {
	internal class ClassTriggerProvider : ProviderBase, IClassTriggerProvider {
		public ClassTriggerProvider(IDataSourceCacheProvider dataSourceCacheProvider, Meldanix.WorkView.Internal.IUserSecurityService userSecurityService, IProviderAccess providerAccess)
			: base(dataSourceCacheProvider, userSecurityService) {
			Guard.VerifyArgumentNotNull(providerAccess, "providerAccess");
			_providerAccess = providerAccess;
		}

		private IApplicationProvider ApplicationProvider { get { return _providerAccess.ApplicationProvider; } }
		private IClassProvider ClassProvider { get { return _providerAccess.ClassProvider; } }

		/// <summary>
		/// Bucket lists are cleared along with the triggers as well.
		/// </summary>
		protected override IEnumerable<string> CacheKeysToClear() {
			yield return DataSourceCollectionCacheKey<IClassTrigger>();
			yield return DataSourceCollectionCacheKey<IClassTriggerBucket>();
			yield return "ClassID2ClassTriggers";
			yield return "ClassID2ValidationClassTriggers";
		}

		#region IClassTriggerProvider Members

		public IClassTrigger FromID(ISession session, long ClassTriggerID) {
			Guard.VerifyArgumentNotNull(session, "session");
			return this.FromID(session.DataSourceName, ClassTriggerID);
		}

		public IClassTrigger FromID(string dataSourceName, long ClassTriggerID) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			return GetClassTriggers(dataSourceName).Find(ClassTriggerID);
		}

		public ICoreObjectList<IClassTrigger> GetClassTriggers(ISession session) {
			Guard.VerifyArgumentNotNull(session, "session");
			return this.GetClassTriggers(session.DataSourceName);
		}

		public ICoreObjectList<IClassTrigger> GetClassTriggers(string dataSourceName) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			return GetDataSourceCache(dataSourceName).GetClassTriggers();
		}

		public ICoreObjectList<IClassTrigger> GetClassTriggersByClassID(string dataSourceName, long classID) {
			return GetPrivateDataSourceCacheInterface(dataSourceName).GetOrAddAssociationMap<long, ICoreObjectList<IClassTrigger>>("ClassID2ClassTriggers", classID, delegate() { return this.GetClassTriggersByClassID_NotCached(dataSourceName, classID); });
		}

		private ICoreObjectList<IClassTrigger> GetClassTriggersByClassID_NotCached(string dataSourceName, long classID) {

			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			// Unlike the other lookups here, a non-positive class id throws instead of giving an
			// empty list.
			Guard.VerifyArgumentGreaterThanZero(classID, "classID");

			CoreObjectList<IClassTrigger> triggers = new CoreObjectList<IClassTrigger>();

			// Add inherited triggers
			IClass Class = ClassProvider.FromID(dataSourceName, classID);

			// Inherited triggers are added before the class's own, so parent entries come first;
			// the parent list already holds the grandparent's triggers when the parent also has
			// this flag.
			if (Class.ExtendsClassID != 0 && FlagUtility.IsFlagSet(Class.Flags, ClassFlags.ExtendTriggers)) {
				IClass classExtends = ClassProvider.FromID(dataSourceName, Class.ExtendsClassID);
				ICoreObjectList<IClassTrigger> parentTriggers = GetClassTriggersByClassID(dataSourceName, Class.ExtendsClassID);
				// Triggers flagged as template aggregates stay with the parent and are left out of
				// the child's list.
				triggers.AddRange(parentTriggers.Where(x => !FlagUtility.IsFlagSet(x.Flags, AggregateFlags.TemplateAggregate)));
			}

			triggers.AddRange(this.GetClassTriggers(dataSourceName).Where(ca => ca.ClassID == classID));

			return triggers;
		}

		public ICoreObjectList<IClassTrigger> GetValidationClassTriggersByClassID(string dataSourceName, long classID) {
			return GetPrivateDataSourceCacheInterface(dataSourceName).GetOrAddAssociationMap<long, ICoreObjectList<IClassTrigger>>("ClassID2ValidationClassTriggers", classID, delegate() { return GetValidationClassTriggersByClassID_NotCached(dataSourceName, classID); });
		}

		private ICoreObjectList<IClassTrigger> GetValidationClassTriggersByClassID_NotCached(string dataSourceName, long classID) {
			CoreObjectList<IClassTrigger> results = new CoreObjectList<IClassTrigger>();
			foreach (IClassTrigger curTrigger in GetClassTriggersByClassID(dataSourceName, classID)) {
				// Any trigger whose event bits include OnValidateFields is kept, inherited
				// triggers included.
				if (FlagUtility.IsFlagSet(curTrigger.EventTypes, ObjectEventType.OnValidateFields)) {
					results.Add(curTrigger);
				}
			}
			return results;
		}

		public IClassTrigger GetClassTriggerByName(string dataSourceName, string aggregateName, bool throwNotFound = true) {
			IClassTrigger retval = null;

			// A name that opens with a parenthesis is read as "(App.Class)Trigger". For
			// "(Sales.Order)Check", the text between the parentheses is "Sales.Order", which is
			// split at the first dot into application "Sales" and class "Order", and the trigger
			// name becomes "Check".
			if (aggregateName[0] == '(') {
				int index = aggregateName.IndexOf(')');
				if (index != -1) {
					string appAndClassName = aggregateName.Substring(1, index - 1);
					aggregateName = aggregateName.Substring(index + 1);
					index = appAndClassName.IndexOf('.');
					if (index != -1) {
						string appName = appAndClassName.Substring(0, index);
						string className = appAndClassName.Substring(index + 1);

						IApplication app = this.ApplicationProvider.FromName(dataSourceName, appName);
						if (app != null) {
							IClass cls = app.Classes.Find(className);
							if (cls != null) {
								retval = cls.Aggregates.Find(aggregateName);
								// throwNotFound applies only to a missing trigger; a missing
								// application, class, dot or closing parenthesis always throws.
								if ((retval == null) && throwNotFound) {
									throwAggregateByNameError(aggregateName, "trigger");
								}
							} else {
								throwAggregateByNameError(aggregateName, "class");
							}
						} else {
							throwAggregateByNameError(aggregateName, "application");
						}
					} else {
						throwAggregateByNameError(aggregateName, "app.class dotted qualifier");
					}
				} else {
					throwAggregateByNameError(aggregateName, "closing parenthesis");
				}

			} else {
				// Unqualified names are searched across every trigger of the data source, and
				// throwNotFound is not consulted on this path.
				ICoreObjectList<IClassTrigger> triggers = GetClassTriggers(dataSourceName);
				retval = triggers.FindByNameNotActuallyIndexed(aggregateName);
			}

			return retval;
		}

		/// <summary>
		/// Names the part that failed to resolve. Except in the missing-parenthesis case, the name
		/// shown has already lost its parenthesized prefix.
		/// </summary>
		private static void throwAggregateByNameError(string aggregateName, string errorLit) {
			throw new Exception("Error resolving " + errorLit + " for trigger name: " + aggregateName);
		}

		#endregion

		private readonly IProviderAccess _providerAccess;
	}
}
