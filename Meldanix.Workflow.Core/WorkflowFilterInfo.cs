using Meldanix.Core;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core
{
	/// <summary>
	/// Identifies a filter either by ID and content type or by a document query, which always
	/// implies the Document type.
	/// </summary>
	internal class WorkflowFilterInfo
	{
		#region Constructors

		public WorkflowFilterInfo( long filterID, WorkItemType filteredContentType )
		{
			Guard.DoNotVerify( filterID );
			this.FilterID = filterID;
			this.FilteredContentType = filteredContentType;
		}

		public WorkflowFilterInfo( DocumentQuery filterQuery )
		{
			Guard.DoNotVerify( filterQuery );
			this.FilterDocumentQuery = filterQuery;
			// Without a custom filter, FilterID stays 0.
			if (filterQuery != null && filterQuery.HasCustomFilter)
			{
				this.FilterID = filterQuery.CustomQuery.ID;
			}
			this.FilteredContentType = WorkItemType.Document;
		}

		#endregion //Constructors

		#region Properties

		/// <summary>
		/// Gets the FilterID
		/// </summary>
		public long FilterID { get; internal set; }

		/// <summary>
		/// Gets the type of the filtered content.
		/// </summary>
		public WorkItemType FilteredContentType { get; internal set; }

		/// <summary>
		/// Gets the filter documentquery.
		/// </summary>
		/// <value>
		/// The filter document query.
		/// </value>
		public DocumentQuery FilterDocumentQuery { get; private set; }

		#endregion //Properties
	}
}
