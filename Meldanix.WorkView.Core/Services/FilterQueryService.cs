/*
 * Chooses and builds the concrete filter query object for a request. The public overloads wrap
 * their arguments in a props object and all meet in the one method that takes props. That method
 * tests the props' runtime type in a fixed order: sub-query, filter, saved filter data set,
 * document type association, then class. For filter, saved-filter and class requests it then reads
 * the class flags to pick a script-sourced, LOB, WCF or plain class query. Filter requests with
 * full-text search enabled can also get a full-text query. A props type that matches none of these
 * yields null.
 */
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.XmlDataMapping;

namespace Meldanix.WorkView.Core.Services
{
	internal class FilterQueryService : IFilterQueryService
	{
		private readonly IDataObjectHelperPrivate _dataObjectHelper;
		private readonly ICoreAbsStrings _coreAbsStrings;
		private readonly ILegacyWorkView _legacyWorkView;
		private readonly ILobDataManagerFactory _lobDataManagerFactory;
		private readonly IWcfDataManagerFactory _wcfDataManagerFactory;

		/// <summary>
		/// All five collaborators are required; they are handed on to the query objects built
		/// below.
		/// </summary>
		public FilterQueryService(
			IDataObjectHelperPrivate dataObjectHelper,
			ICoreAbsStrings coreAbsStrings,
			ILegacyWorkView legacyWorkView,
			ILobDataManagerFactory lobDataManagerFactory,
			IWcfDataManagerFactory wcfDataManagerFactory)
		{
			Common.Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
			Common.Guard.VerifyArgumentNotNull(coreAbsStrings, nameof(coreAbsStrings));
			Common.Guard.VerifyArgumentNotNull(legacyWorkView, nameof(legacyWorkView));
			Common.Guard.VerifyArgumentNotNull(lobDataManagerFactory, nameof(lobDataManagerFactory));
			Common.Guard.VerifyArgumentNotNull(wcfDataManagerFactory, nameof(wcfDataManagerFactory));

			_dataObjectHelper = dataObjectHelper;
			_coreAbsStrings = coreAbsStrings;
			_legacyWorkView = legacyWorkView;
			_lobDataManagerFactory = lobDataManagerFactory;
			_wcfDataManagerFactory = wcfDataManagerFactory;
		}

		/// <summary>
		/// Builds filter-based props, passing the sort flag and false for the last argument.
		/// </summary>
		public IFilterQuery CreateFilterQuery(ISession session, IFilter filter, bool suppressDefaultSort = false)
		{
			var props = new FilterQuery.CreateFilterQueryProps(session, filter, suppressDefaultSort, false);
			return CreateFilterQuery(props);
		}

		/// <summary>
		/// Scopes the filter query to a base class and object, and sets which object status rows
		/// must match, which is active by default.
		/// </summary>
		public IFilterQuery CreateFilterQuery(ISession session, IFilter filter, long baseClaseId, long baseObjectId, ObjectStatus objectStatus = ObjectStatus.Active, bool enableFullTextSearchConstraints = false)
		{
			var props = new FilterQuery.CreateFilterQueryProps(session, filter, baseClaseId, baseObjectId, false, enableFullTextSearchConstraints)
			{
				ActiveStatusMatch = objectStatus
			};

			return CreateFilterQuery(props);
		}

		/// <summary>
		/// Same class-based path as the props overload, with UseDistinct set on the returned query
		/// after it has been built.
		/// </summary>
		public IFilterQuery CreateFilterQuery(ISession session, IClass wvClass, long baseClassId = 0L, long baseObjectId = 0L, bool suppressDefaultSort = false, bool useDistinct = false, ObjectStatus objectStatus = ObjectStatus.Active)
		{
			var props = new FilterQuery.CreateClassFilterQueryProps(session, wvClass, suppressDefaultSort)
			{
				BaseClassId = baseClassId,
				BaseObjectId = baseObjectId,
				ActiveStatusMatch = objectStatus
			};

			var filterQuery = CreateFilterQuery(props);
			filterQuery.UseDistinct = useDistinct;
			return filterQuery;
		}

		/// <summary>
		/// Restricts the class query to the given data addresses.
		/// </summary>
		public IFilterQuery CreateFilterQuery(ISession session, IClass wvClass, System.Collections.Generic.IEnumerable<string> dataAddresses, ObjectStatus objectStatus = ObjectStatus.Active, bool includeFullFormattedText = false)
		{
			IQueryConstructionProps queryConstructionProps = null;
			// Extra construction props are created only when full formatted text is asked for;
			// otherwise null is passed on.
			if (includeFullFormattedText is true)
			{
				queryConstructionProps = new Meldanix.WorkView.Core.FilterQuery.QueryConstructionProps(FormattedTextQueryMode.IncludeFullText);
			}

			var props = new Meldanix.WorkView.Core.FilterQuery.CreateClassFilterQueryProps(session, wvClass, dataAddresses, objectStatus, queryConstructionProps);
			return CreateFilterQuery(props);
		}

		/// <summary>
		/// Type tests run top to bottom and the first match decides the query type, so reordering
		/// them can change which query a given props object gets.
		/// </summary>
		public IFilterQuery CreateFilterQuery(Meldanix.WorkView.FilterQuery.ICreateFilterQueryPropsBase props)
		{
			if (props is Meldanix.WorkView.Core.FilterQuery.CreateSubFilterQueryProps)
			{
				var subqueryProps = props as Meldanix.WorkView.Core.FilterQuery.CreateSubFilterQueryProps;
				return new Meldanix.WorkView.Core.FilterQuery.ClassFilterQuery(_dataObjectHelper, subqueryProps, _coreAbsStrings, _legacyWorkView);
			}

			if (props is Meldanix.WorkView.Core.FilterQuery.CreateFilterQueryProps)
			{
				var filterProps = props as Meldanix.WorkView.Core.FilterQuery.CreateFilterQueryProps;
				var filterClass = filterProps.Filter.Class;

				// Flag checks run in order, UnityScriptSourced, then LOBableClass, then
				// WCFExternal. A class with several of these flags set gets the first one matched,
				// for example a class that has both LOBableClass and WCFExternal set becomes a LOB
				// query.
				if (filterClass.IsAnyFlagSet(ClassFlags.UnityScriptSourced) is true)
				{
					return new Meldanix.WorkView.Core.FilterQuery.UnityScriptFilterQuery(_dataObjectHelper, filterProps, _coreAbsStrings, _legacyWorkView);
				}
				else if (filterClass.IsAnyFlagSet(ClassFlags.LOBableClass) is true)
				{
					return new Meldanix.WorkView.Core.FilterQuery.LobFilterQuery(_dataObjectHelper, filterProps, _lobDataManagerFactory, _coreAbsStrings, _legacyWorkView);
				}
				else if (filterClass.IsAnyFlagSet(ClassFlags.WCFExternal) is true)
				{
					return new Meldanix.WorkView.Core.FilterQuery.WCFFilterQuery(_dataObjectHelper, filterProps, _wcfDataManagerFactory, _coreAbsStrings, _legacyWorkView);
				}
				else if (filterProps.IsFullTextSearchEnabled is true)
				{
					return new Meldanix.WorkView.Core.FilterQuery.FullTextFilterQuery(_dataObjectHelper, filterProps, _coreAbsStrings, _legacyWorkView);
				}

				// A filter whose class has none of the flags and has full-text search off gets a
				// plain class query.
				return new Meldanix.WorkView.Core.FilterQuery.ClassFilterQuery(_dataObjectHelper, filterProps, _coreAbsStrings, _legacyWorkView);
			}

			// Saved filter data set requests follow the same flag order as filter requests but
			// read the class from the saved filter, and have no full-text branch.
			if (props is Meldanix.WorkView.Core.FilterQuery.CreateFilterDataSetFilterQueryProps)
			{
				var filterDsfProps = props as Meldanix.WorkView.Core.FilterQuery.CreateFilterDataSetFilterQueryProps;
				var filterDsfClass = filterDsfProps.SavedFilter.Class;
				if (filterDsfClass.IsAnyFlagSet(ClassFlags.UnityScriptSourced) is true)
				{
					return new Meldanix.WorkView.Core.FilterQuery.UnityScriptFilterQuery(_dataObjectHelper, filterDsfProps, _coreAbsStrings, _legacyWorkView);
				}
				else if (filterDsfClass.IsAnyFlagSet(ClassFlags.LOBableClass) is true)
				{
					return new Meldanix.WorkView.Core.FilterQuery.LobFilterQuery(_dataObjectHelper, filterDsfProps, _lobDataManagerFactory, _coreAbsStrings, _legacyWorkView);
				}
				else if (filterDsfClass.IsAnyFlagSet(ClassFlags.WCFExternal) is true)
				{
					return new Meldanix.WorkView.Core.FilterQuery.WCFFilterQuery(_dataObjectHelper, filterDsfProps, _wcfDataManagerFactory, _coreAbsStrings, _legacyWorkView);
				}

				return new Meldanix.WorkView.Core.FilterQuery.ClassFilterQuery(_dataObjectHelper, filterDsfProps, _coreAbsStrings, _legacyWorkView);
			}

			if (props is Meldanix.WorkView.Core.FilterQuery.CreateDocTypeAssocFilterQueryProps)
			{
				var docTypeAssocProps = props as Meldanix.WorkView.Core.FilterQuery.CreateDocTypeAssocFilterQueryProps;
				var filterQuery = new Meldanix.WorkView.Core.FilterQuery.ClassFilterQuery(_dataObjectHelper, docTypeAssocProps, _coreAbsStrings, _legacyWorkView);
				// For classes with a composite key, an objectID view attribute is added to the
				// document type association query.
				if (filterQuery.Class.HasCompositeKey is true)
				{
					filterQuery.AddViewAttribute("1", "objectID", true);
				}

				return filterQuery;
			}

			// Class props use the same flag order as filter props; any class without the three
			// flags gets a plain class query.
			if (props is Meldanix.WorkView.Core.FilterQuery.CreateClassFilterQueryProps)
			{
				var classProps = props as Meldanix.WorkView.Core.FilterQuery.CreateClassFilterQueryProps;
				IClass classInfo = classProps.Class;

				if (classInfo.IsAnyFlagSet(ClassFlags.UnityScriptSourced) is true)
				{
					return new Meldanix.WorkView.Core.FilterQuery.UnityScriptFilterQuery(_dataObjectHelper, classProps, _coreAbsStrings, _legacyWorkView);
				}
				else if (classInfo.IsAnyFlagSet(ClassFlags.LOBableClass) is true)
				{
					return new Meldanix.WorkView.Core.FilterQuery.LobFilterQuery(_dataObjectHelper, classProps, _lobDataManagerFactory, _coreAbsStrings, _legacyWorkView);
				}
				else if (classInfo.IsAnyFlagSet(ClassFlags.WCFExternal) is true)
				{
					return new Meldanix.WorkView.Core.FilterQuery.WCFFilterQuery(_dataObjectHelper, classProps, _wcfDataManagerFactory, _coreAbsStrings, _legacyWorkView);
				}

				return new Meldanix.WorkView.Core.FilterQuery.ClassFilterQuery(_dataObjectHelper, classProps, _coreAbsStrings, _legacyWorkView);
			}

			// Reached for any props type not matched above, so callers of this overload may
			// receive null.
			return null;
		}
	}
}
