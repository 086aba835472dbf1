using Schema = FenteLor;
using Meldanix;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Shared;
using Meldanix.Core;

namespace Meldanix.Workflow.Core
{
	/// <summary>
	/// A Workflow Persistent Filter determines which tasks appear on a user's custom queue.
	/// </summary>
	public class PersistentFilter : WFCoreDataObjectContainer<Schema.wfpersistfilter>, IPersistentFilter
	{
		/// <summary>
		/// Stays empty when the referenced custom query is not found, so FilterName never returns
		/// null.
		/// </summary>
		private string _filterName = string.Empty;

		/// <summary>
		/// Construct a Persistent Filter for the specified dataObject.
		/// </summary>
		/// <param name="dataObject"></param>
		public PersistentFilter(string dataSourceName, Schema.wfpersistfilter dataObject) : base(dataSourceName, dataObject)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(dataObject, "dataObject");

			//Need to load in the localized name of the referenced custom query.
			CustomQueryList customQueries = CustomQuery.GetCustomQueries(dataSourceName);
			CustomQuery customquery = customQueries.Find(this.FilterID);
			if (customquery != null)
			{
				_filterName = customquery.NameLocalized;
			}
		}

		/// <summary>
		/// The unique ID of the CustomQuery referenced by this Persistent Filter.
		/// </summary>
		public long FilterID
		{
			get { return dataObject.filterid; }
		}

		/// <summary>
		/// The name of the CustomQuery referenced by this Persistent Filter.
		/// </summary>
		public string FilterName
		{
			get { return _filterName; }
		}

		/// <summary>
		/// The UserID that this Persistent Filter applies to.
		/// </summary>
		public long UserID
		{
			get { return dataObject.usernum; }
		}

		/// <summary>
		/// The LifeCycleID that this Persistent Filter applies to.
		/// </summary>
		public long LifeCycleID
		{
			get { return dataObject.lcnum; }
		}

		/// <summary>
		/// The QueueID that this Persistent Filter applies to.
		/// </summary>
		public long QueueID
		{
			get { return dataObject.statenum; }
		}

		/// <summary>
		/// The FolderTypeID that this Persistent Filter applies to.
		/// </summary>
		public long FolderTypeID
		{
			get { return dataObject.foldertypenum; }
		}

		/// <summary>
		/// The PortfolioRelationID that this Persistent Filter applies to.
		/// </summary>
		public long PortfolioRelationID
		{
			get { return dataObject.portfoliorelnum; }
		}

		/// <summary>
		/// Not backed by the data object, so this value exists only on this instance.
		/// </summary>
		public string FilterPostData { get; set; }

		/// <summary>
		/// The location where this Persistent Filter was created.
		/// </summary>
		public PersistenfFilterContext ContextFrom
		{
			// Direct cast with no range check: a stored value outside the enum passes through as
			// an unnamed enum value.
			get { return (PersistenfFilterContext)dataObject.context; }
		}

		/// <summary>
		/// The type of content this Persistent Filter applies to.
		/// </summary>
		public WorkItemType WorkItemType
		{
			// Same unchecked cast as ContextFrom.
			get { return (WorkItemType)dataObject.wfcontenttype; }
		}

	}

}
