/*
 * Translates list paging and sorting requests into named request parameters and into sort settings
 * on the owning data source. ParameterizePaging writes the start index and page size into a
 * Request, restarting at row 0 when the request already carries a sort-column value.
 * ParameterizeSorting splits a sort expression into a bare column name and a direction. It then
 * checks that name against the column enum of the owner type, either ReadingGroupDataSource or
 * ApprovalGroupDataSource, and stores it on the owner. The parameter-name properties are plain
 * strings that these methods read at call time, so they need to be set before either method runs.
 */
using System;
using System.Web;
using System.Web.UI;

using Meldanix.Types;
using Meldanix.Controls.Web.DataSources;

namespace Meldanix.Controls.Web.UniversalListControl
{
    public class DKTDataSourceView : SoaDataSourceView, IPageableDataSourceView, ISortableDataSourceView, IResultsCountDataSourceView
    {
        /// <summary>
        /// The constructor is internal; owner, context and name go unchanged to the
        /// SoaDataSourceView base.
        /// </summary>
        internal DKTDataSourceView(SoaDataSource owner, HttpContext context, string name)
            : base(owner, context, name)
        {
        }

       
        /// <summary>
        /// Key under which ParameterizePaging adds the start index; the name is used as given, with
        /// no check for null or empty.
        /// </summary>
        private string __StartIndexParameterName;

        public string StartIndexParameterName
        {
            get { return __StartIndexParameterName; }
            set { __StartIndexParameterName = value; }
        }

        /// <summary>
        /// Key under which ParameterizePaging adds maximumRows, the page size.
        /// </summary>
        private string __MaximumRowsParameterName;

        public string MaximumRowsParameterName
        {
            get { return __MaximumRowsParameterName; }
            set { __MaximumRowsParameterName = value; }
        }

        public void ParameterizePaging(Request request, int startIndex, int maximumRows)
        {
            // When the request already holds a value under SortColumnParameterName, the start
            // index is forced to 0 so a sorted result is read from its first row: startIndex 100
            // with a sort column present sends 0, while maximumRows passes through unchanged.
            if (request.Parameters.Values[SortColumnParameterName] != null)
                startIndex = 0;

            request.AddParameter(StartIndexParameterName, startIndex);
            request.AddParameter(MaximumRowsParameterName, maximumRows);
        }

        /// <summary>
        /// Key for the direction parameter that the Setup*Sorting methods add to or update on the
        /// owner; the stored value is bool.ToString(), so "True" or "False".
        /// </summary>
        private string __SortAscendingParameterName;

        public string SortAscendingParameterName
        {
            get { return __SortAscendingParameterName; }
            set { __SortAscendingParameterName = value; }
        }

        /// <summary>
        /// Key for the sort column, written to the owner's Parameters and also looked up in the
        /// Request by ParameterizePaging.
        /// </summary>
        private string __SortColumnParameterName;

        public string SortColumnParameterName
        {
            get { return __SortColumnParameterName; }
            set { __SortColumnParameterName = value; }
        }

        public void ParameterizeSorting(Request request, string sortExpression, Controls.Web.UniversalListControl.Columns.ColumnCollection columns)
        {
            if (!string.IsNullOrEmpty(sortExpression))
            {
                string strSortColumn = sortExpression;
                bool bolSortAscending = true;
                // Trace: "[DocumentName] DESC" ends with " DESC", so the direction becomes
                // descending and the text becomes "[DocumentName]"; the bracket step then yields
                // "DocumentName". Replace removes every occurrence of " DESC", not only the
                // trailing one, and the match is case-sensitive, so " desc" stays ascending and
                // unstripped.
                if (strSortColumn.EndsWith(" DESC"))
                {
                    bolSortAscending = false;
                    strSortColumn = strSortColumn.Replace(" DESC", "");
                }

                // Brackets are stripped only when both are present; TrimStart and TrimEnd remove
                // repeated characters too, so "[[Name]]" also becomes "Name".
                if (strSortColumn.StartsWith("[") &&
                    strSortColumn.EndsWith("]"))
                {
                    strSortColumn = strSortColumn.TrimStart('[').TrimEnd(']');
                }

                // The owner type decides which column enum the name must belong to; any other
                // owner type leaves the sort settings unchanged.
                if (this.Owner is ReadingGroupDataSource)
                    SetupReadingGroupSorting(strSortColumn, bolSortAscending);
                else if (this.Owner is ApprovalGroupDataSource)
                    SetupApprovalGroupSorting(strSortColumn, bolSortAscending);



            }
        }

        private void SetupReadingGroupSorting(string sortColumn, bool ascending)
        {
            ReadingGroupDataSource rds = this.Owner as ReadingGroupDataSource;
            if (rds != null)
            {
                // Round-tripping through Enum.Parse, which is case-sensitive here, makes a name
                // outside ReadingDocumentColumnType throw ArgumentException. It also turns a
                // numeric string of a defined value into the member name.
                sortColumn = ((ReadingDocumentColumnType)Enum.Parse(typeof(ReadingDocumentColumnType), sortColumn)).ToString();


                rds.SortColumnName = sortColumn;
                rds.SortDirection = ascending ? Infragistics.Web.UI.SortDirection.Ascending : Infragistics.Web.UI.SortDirection.Descending;

                // Each parameter is added the first time and afterwards only its DefaultValue is
                // replaced, so repeated sorts do not create duplicate entries.
                if (rds.Parameters.Items[SortAscendingParameterName] == null)
                {
                    rds.Parameters.Add(SortAscendingParameterName, ascending.ToString());
                }
                else
                {
                    rds.Parameters.Items[SortAscendingParameterName].DefaultValue = ascending.ToString();
                }

                if (rds.Parameters.Items[SortColumnParameterName] == null)
                {
                    rds.Parameters.Add(SortColumnParameterName, sortColumn);
                }
                else
                {
                    rds.Parameters[SortColumnParameterName].DefaultValue = sortColumn;
                }
            }
        }
        /// <summary>
        /// Same steps as SetupReadingGroupSorting, but the name must be a member of
        /// ApprovalDocumentColumnType and the settings go to the ApprovalGroupDataSource owner.
        /// </summary>
        private void SetupApprovalGroupSorting(string sortColumn, bool ascending)
        {
            ApprovalGroupDataSource rds = this.Owner as ApprovalGroupDataSource;
            if (rds != null)
            {
                sortColumn = ((ApprovalDocumentColumnType)Enum.Parse(typeof(ApprovalDocumentColumnType), sortColumn)).ToString();


                rds.SortColumnName = sortColumn;
                rds.SortDirection = ascending ? Infragistics.Web.UI.SortDirection.Ascending : Infragistics.Web.UI.SortDirection.Descending;

                if (rds.Parameters.Items[SortAscendingParameterName] == null)
                {
                    rds.Parameters.Add(SortAscendingParameterName, ascending.ToString());
                }
                else
                {
                    rds.Parameters.Items[SortAscendingParameterName].DefaultValue = ascending.ToString();
                }

                if (rds.Parameters.Items[SortColumnParameterName] == null)
                {
                    rds.Parameters.Add(SortColumnParameterName, sortColumn);
                }
                else
                {
                    rds.Parameters[SortColumnParameterName].DefaultValue = sortColumn;
                }
            }
        }


        private string __ResultsCountParameterName;

        public string ResultsCountParameterName
        {
            get { return __ResultsCountParameterName; }
            set { __ResultsCountParameterName = value; }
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
    }
}
