/*
 * Supplies object headers and footers per WorkView class and picks the header to show for one
 * object. Per-class lists are rebuilt from a class-ID-to-header-ID map in the cache and stored in
 * an association map on first use. GetHeaderForObject walks that list in order and returns the
 * first header whose rule matches the object, either an attribute comparison or a filter evaluated
 * under the session. When no header matches, it falls back to a header built from an empty row.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.Providers
{
	/// <summary>
	/// Concrete implementation of the <c>IObjectHeaderFooterProvider</c> interface
	/// </summary>
	internal class ObjectHeaderFooterProvider : ProviderBase, IObjectHeaderFooterProvider
	{
		private readonly IHelperObjectFactory _helperObjectFactory;
		private readonly IObjectHeaderFooterDataAccess _objectHeaderFooterDataAccess;
		/// <summary>
		/// Creates a macro manager for one object, so that header values and filter constraints
		/// resolve macros against that object.
		/// </summary>
		private readonly IMacroStringManagerFactory _macroMgrFactory;
		private readonly IFilterProvider _filterProvider;

		public ObjectHeaderFooterProvider(IDataSourceCacheProvider dataSourceCacheProvider, 
			IObjectHeaderFooterDataAccess objectHeaderFooterDataAccess,
			IMacroStringManagerFactory macroMgrFactory, IFilterProvider filterProvider,
			IHelperObjectFactory helperObjectFactory)
			: base(dataSourceCacheProvider)
		{
			this._objectHeaderFooterDataAccess = objectHeaderFooterDataAccess;
			this._macroMgrFactory = macroMgrFactory;
			this._filterProvider = filterProvider;
			this._helperObjectFactory = helperObjectFactory;
		}

		#region IObjectHeaderFooterProvider Members

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return this.DataSourceCollectionCacheKey<IObjectHeaderFooter>();
			// This key must stay identical to the literal in GetHeaderFootersForClass for that
			// cached map to be among the keys cleared.
			yield return "ClassID2ObjectHeaderFooters";
			yield return "ObjectHeaderFootersByClassIDMapCacheKey";
		}

		/// <summary>
		/// Retrieves a collection of all <c>IObjectHeaderFooter</c>s within the system.
		/// </summary>
		/// <param name="dataSourceName">The data source name.</param>
		/// <returns><c>ICoreObjectList</c> containing all members of <c>IObjectHeaderFooter</c>s for the given data source.</returns>
		/// <exception cref="Meldanix.WorkView.WorkViewException">When WorkView encounters an underlying system error.</exception>
		public ICoreObjectList<IObjectHeaderFooter> GetHeaderFooters(string dataSourceName)
		{
			return GetDataSourceCache(dataSourceName).GetObjectHeaderFooters();
		}

		/// <summary>
		/// Retrieves a collection of all <c>IObjectHeaderFooter</c> objects for the given <c>IClass</c>.
		/// </summary>
		/// <param name="dataSourceName">The specified data source.</param>
		/// <param name="classId"><c>IClass</c> unique internal identifier.</param>
		/// <returns><c>ICoreObjectList</c> containing all <c>IObjectHeaderFooter</c> objects for the given <c>IClass</c> unique internal identifier.</returns>
		public ICoreObjectList<IObjectHeaderFooter> GetHeaderFootersForClass(string dataSourceName, long classId)
		{
			return GetPrivateDataSourceCacheInterface(dataSourceName).GetOrAddAssociationMap("ClassID2ObjectHeaderFooters", classId,
				() => GetObjectHeaderFootersForClass_NotCached(dataSourceName, classId));
		}

		public IObjectHeaderFooter GetHeaderForObject(Meldanix.ISession session, IObject wvObject)
		{
			// Callers get a header object instead of null: when no rule matches, one is built from
			// a blank row for the session's data source.
			var retVal = getHeaderForObject(session, wvObject);
			if (retVal == null)
			{
				retVal = this._helperObjectFactory.CreateObjectHeaderFooter(session.DataSourceName, new FenteLor.rmobjheadfoot());
			}
			return retVal;
		}

		private IObjectHeaderFooter getHeaderForObject(Meldanix.ISession session, IObject wvObject)
		{
			var macroMgr = this._macroMgrFactory.CreateMacroStringManager(wvObject);

			// The first match in the class's list wins, so list order decides between headers that
			// could both apply. Entries whose Type is not Header are passed over.
			foreach (ObjectHeaderFooter objectHeaderFooter in GetHeaderFootersForClass(session.DataSourceName, wvObject.Class.ID))
			{
				//Header
				if (objectHeaderFooter.Type == HeaderFooterType.Header)
				{
					if (objectHeaderFooter.RuleType == HeaderFooterRuleType.AttributeDrivenHeader)
					{

						// A missing attribute address throws, and the exception leaves
						// GetHeaderForObject. One misconfigured header reached before a match
						// therefore stops the search instead of being skipped.
						if (string.IsNullOrEmpty(objectHeaderFooter.DottedAddress))
						{
							throw new ApplicationException(string.Format("The header ({0}) is not configured with a valid rule; please define the attribute to compare.", objectHeaderFooter.Name));
						}

						//get NQLValue, resolve macros, and verify against it
						IAttributeValue attrVal = wvObject.GetAttributeValue(objectHeaderFooter.DottedAddress);
						// The header's Value may hold macros, which are resolved against this
						// object before being compared with the attribute's value using the
						// header's Operator.
						string macroResolvedHeaderValue = macroMgr.ResolveMacros(objectHeaderFooter.Value);

						if (!WorkViewUtility.CompareAttributeValue(attrVal,
																	objectHeaderFooter.Operator,
																	macroResolvedHeaderValue))
						{
							continue;
						}

						return objectHeaderFooter;
					}
					else
					{
						// Any rule type other than attribute-driven is handled as filter-driven
						// and judged by the filter behind FilterId.
						IFilter filter = this._filterProvider.FromID(session, objectHeaderFooter.FilterId, false);

						TruthTableResult ttr = AdvancedTruthTableEvaulator.EvaluateConstraintsForObject(session, filter, wvObject, macroMgr);
						switch (ttr)
						{
							case TruthTableResult.Passed:
								return objectHeaderFooter;
							case TruthTableResult.Failed:
								continue;
							case TruthTableResult.Error:

								// An evaluation error is logged with the header's name and the
								// loop moves on, so the header is treated as not matching.
								ErrorViewerWriter.WriteMessage("An unknown error occured while determining if the configured header ({0}) is valid.", objectHeaderFooter.Name);
								continue;
							default:
								continue;
						}
					}
				}

			}

			return null;
		}

		private ICoreObjectList<IObjectHeaderFooter> GetObjectHeaderFootersForClass_NotCached(string dataSourceName, long classID)
		{
			// A class absent from the map gets an empty list, and header IDs not found in the
			// collection are skipped, with the map's order kept. For example, class 3 mapped to
			// headers 20 and 21, with only 21 loaded, yields header 21.
			var headers = GetHeaderFooters(dataSourceName);
			var headerAssociationMap = getObjectHeaderFootersByClassIDMap(dataSourceName);
			List<long> headerIDs = null;
			if (!headerAssociationMap.TryGetValue(classID, out headerIDs))
			{
				headerIDs = new List<long>();
			}
			var retVal = new CoreObjectList<IObjectHeaderFooter>();
			foreach (var headerID in headerIDs)
			{
				var header = headers.Find(headerID);
				if (header != null) retVal.Add(header);
			}
			return retVal;
		}

		private IDictionary<long, List<long>> getObjectHeaderFootersByClassIDMap(string dataSourceName)
		{
			return GetPrivateDataSourceCacheInterface(dataSourceName).GetObjectHeaderFootersByClassIDMap();
		}
		#endregion
	}
}
