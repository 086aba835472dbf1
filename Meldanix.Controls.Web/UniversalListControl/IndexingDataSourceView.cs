using System;

using Meldanix.Controls.Web.DataSources;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Types;

using Infragistics.Web.UI;

namespace Meldanix.Controls.Web.UniversalListControl
{
	/// <summary>
	/// View that maps paging and sorting onto named service parameters. The owning
	/// IndexingDataSource sets those names.
	/// </summary>
	public class IndexingDataSourceView : SoaDataSourceView, IPageableDataSourceView, 
                                            ISortableDataSourceView, IResultsCountDataSourceView
	{
        #region Private Member Variables
        private string __StartIndexParameterName;
        private string __MaximumRowsParameterName;
        private string __SortAscendingParameterName;
        private string __SortColumnParameterName;
        private string __ResultsCountParameterName;
        #endregion

		internal IndexingDataSourceView(SoaDataSource owner, 
										System.Web.HttpContext context, 
										string name)
			: base(owner, context, name)
		{
		}

        #region IPageableDataSourceView Members

        /// <summary>
        /// The column into which the start index should be placed in order to perform paging.
        /// </summary>
        public string StartIndexParameterName
        {
            get
            {
                return __StartIndexParameterName;
            }
            set
            {
                __StartIndexParameterName = value;
            }
        }

        /// <summary>
        /// The column into which the maximum number of rows to return should be placed.
        /// May be null.
        /// </summary>
        public string MaximumRowsParameterName
        {
            get
            {
                return __MaximumRowsParameterName;
            }
            set
            {
                __MaximumRowsParameterName = value;
            }
        }

        /// <summary>
        /// Parameterizes the request with the paging information specified.
        /// </summary>
        /// <param name="request">The request that calls this to parameterize it</param>
        /// <param name="startIndex">The start index, as expected by the datasource</param>
        /// <param name="maximumRows">The maximum number of records for this page</param>
        public void ParameterizePaging(Request request, int startIndex, int maximumRows)
        {
            // Once a sort column parameter is present, paging always restarts at the first row,
            // whatever page was requested.
            if (request.Parameters.Values[SortColumnParameterName] != null)
            {
                startIndex = 0;
            }
            // With a null parameter name the result depends on Request.AddParameter; the owning
            // data source always sets both names.
            request.AddParameter(StartIndexParameterName, startIndex);
            request.AddParameter(MaximumRowsParameterName, maximumRows);
        }

        #endregion 

        #region ISortableDataSourceView Members

        public string SortAscendingParameterName
        {
            get
            {
                return __SortAscendingParameterName;
            }
            set
            {
                __SortAscendingParameterName = value;
            }
        }

        public string SortColumnParameterName
        {
            get
            {
                return __SortColumnParameterName;
            }
            set
            {
                __SortColumnParameterName = value;
            }
        }

        public void ParameterizeSorting(Request request, string sortExpression, ColumnCollection columns)
        {
            // If sortExpression is not null or empty, then we need
            // to sort the results according to the column name in sortExpression.  The column
            // name may be wrapped in square brackets, with the order direction trailing after.
            // (If the column name has a suffix " DESC", the sort is descending; otherwise ascending.)
            if (!String.IsNullOrEmpty(sortExpression))
            {
                string s = sortExpression;
                bool asc = true;
                // Example: "[BatchName] DESC" becomes "[BatchName]" with asc false, then
                // "BatchName" once the brackets are trimmed.
                if (s.EndsWith(" DESC"))
                {
                    asc = false;
                    s = s.Replace(" DESC", "");
                }
                // Brackets are trimmed only when both are present, so "[Name" is passed through
                // unchanged.
                if (s.StartsWith("[") && s.EndsWith("]"))
                    s = s.TrimStart('[').TrimEnd(']');
                SetupSorting(s, asc);
            }
        }

        private void SetupSorting(string sortColumn, bool ascending)
        {
            // Sorting is silently ignored unless the owner is an IndexingDataSource.
            IndexingDataSource source = this.Owner as IndexingDataSource;

			if (source != null)
			{
				// Parsing here is case-sensitive, unlike ColumnTypeFromString. An unknown name
				// throws, and a valid one is normalised to the enum spelling.
				sortColumn = ((IndexingColumnType)Enum.Parse(typeof(IndexingColumnType), sortColumn)).ToString();

				source.SortColumnName = sortColumn;
				if (ascending == true)
				{
					source.SortDirection = SortDirection.Ascending;
				}
				else
				{
					source.SortDirection = SortDirection.Descending;
				}

				// Need to add or update the parameters
				if (source.Parameters.Items[SortAscendingParameterName] == null)
				{
					// bool.ToString gives "True" or "False", while AddSortParams sends lower-case
					// "true" or "false".
					source.Parameters.Add(SortAscendingParameterName, ascending.ToString());
				}
				else
				{
					source.Parameters.Items[SortAscendingParameterName].DefaultValue = ascending.ToString();
				}

				if(source.Parameters.Items[SortColumnParameterName] == null)
				{
					source.Parameters.Add(SortColumnParameterName, sortColumn);
				}
				else
				{
					source.Parameters[SortColumnParameterName].DefaultValue = sortColumn;
				}
			}
        }

        #endregion 

        #region IResultsCountDataSourceView Members

        /// <summary>
        /// The field into which the number of results should be placed.
        /// May be null.
        /// </summary>
        public string ResultsCountParameterName
        {
            get
            {
                return __ResultsCountParameterName;
            }
            set
            {
                __ResultsCountParameterName = value;
            }
        }

        /// <summary>
        /// Counting is not supported by this view, as in WorkflowSelectListDataSourceView; both
        /// accessors and ResultsCount throw.
        /// </summary>
        [Obsolete]
        public string CountMethod
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        [Obsolete]
        public long ResultsCount(string queryXml)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
