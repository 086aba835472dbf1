/*
 * Fetches the filtered documents of one reading group through
 * KnowledgeTransfer\GetReadingGroupDocumentsFiltered, with the same view and paging parameter
 * setup as the approval group source. On each load it reads posted form fields: the reading group
 * ID, a single document ID when coming from the status view, and the ASP.NET postback target and
 * argument. The postback fields set the search text, the full-text search text or the filter tab.
 * These values persist in ControlState, so a request that does not change one keeps the earlier
 * value or its default. After that, sorting and five query parameters are added to Parameters.
 */
namespace Meldanix.Controls.Web.UniversalListControl
{
    using Meldanix.Common;
    using Meldanix.Controls.Web.DataSources;
    using System;
    using System.Runtime.CompilerServices;
    using System.Web.UI;

    public class ReadingGroupDataSource : SoaDataSource
    {
        public ReadingGroupDataSource()
        {
            base.Provider = "ONBASE\\WEB";
            base.Method = "KnowledgeTransfer\\GetReadingGroupDocumentsFiltered";
            // The view has to exist before its parameter names can be assigned below.
            this.EnsureView();
            if (base.__View != null)
            {
                DKTDataSourceView view = base.__View as DKTDataSourceView;
                view.ResultsXmlParameterName = "FilteredDocuments";
                view.ResultsCountParameterName = "DocumentCount";
                view.StartIndexParameterName = "ResultIndex";
                view.MaximumRowsParameterName = "PageSize";
                view.SortAscendingParameterName = "SortAscending";
                view.SortColumnParameterName = "SortingColumnName";
            }
        }

        /// <summary>
        /// A DKTDataSourceView is created only when none exists yet, so the configured parameter
        /// names survive later calls.
        /// </summary>
        protected override void EnsureView()
        {
            if (base.__View == null)
            {
                base.__View = new DKTDataSourceView(this, this.Context, string.Empty);
            }
            base.EnsureView();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // A posted ReadingGroupId wins over the stored one. Otherwise the stored ID is kept,
            // or "0" is used when nothing is stored.
            if (base.Context.Request.Form["ReadingGroupId"] != null)
            {
                this.ReadingGroupID = base.Context.Request.Form["ReadingGroupId"];
            }
            else if (this.ReadingGroupID == null)
            {
                this.ReadingGroupID = "0";
            }
            // Both fields must be posted. Without them SingleDocumentID keeps its stored value, or
            // "-1" when none is stored.
            if ((base.Context.Request.Form["fromStatusView"] != null) && (base.Context.Request.Form["ktDocumentID"] != null))
            {
                this.SingleDocumentID = base.Context.Request.Form["ktDocumentID"];
            }
            // These are the standard ASP.NET postback fields naming the control that posted and
            // its argument. Both must be present for any of the branches below to run.
            string strA = base.Context.Request.Form["__EVENTTARGET"];
            string strB = base.Context.Request.Form["__EVENTARGUMENT"];
            if ((strA != null) && (strB != null))
            {
                // The target comparisons are ordinal and case-sensitive. For the two search boxes
                // the whole argument becomes the search text.
                if (strA.Equals("searchBox"))
                {
                    this.SearchString = strB;
                }
                else if (strA.Equals("fullTextSearchBox"))
                {
                    this.FullTextSearchString = strB;
                }
                else
                {
                    try
                    {
                        // The argument is expected as "activeTabChanged:<number>", and any
                        // segments after the second are ignored. For example, "activeTabChanged:2"
                        // casts 2 to ReadingGroupFilterType and stores that member's name as
                        // Filter. A number with no named member is stored as its digits. A
                        // non-numeric value throws FormatException and too large a value throws
                        // OverflowException. Both are caught and logged here, and Filter keeps its
                        // previous value.
                        string[] strArray = strB.Split(new char[] { ':' });
                        if ((strArray.Length > 1) && strArray[0].Equals("activeTabChanged", StringComparison.OrdinalIgnoreCase))
                        {
                            ReadingGroupFilterType type = (ReadingGroupFilterType) ((int) Convert.ToInt64(strArray[1]));
                            this.Filter = type.ToString();
                        }
                    }
                    catch (Exception exception)
                    {
                        Meldanix.Logging.ErrorViewerWriter.Write(exception, null, Microsoft.Extensions.Logging.LogLevel.Error);
                    }
                }
            }
            // Sorting parameters are added only when a sort column is stored and neither sort
            // parameter is present yet.
            this.AddSortingParameters();
            // All five parameters are added on every load, falling back to their defaults: "0" for
            // the group ID, NotViewed for the filter, empty search strings, and "-1" for the
            // single document.
            base.Parameters.Add("ReadingGroupID", this.ReadingGroupID);
            base.Parameters.Add("Filter", this.Filter);
            base.Parameters.Add("SearchString", this.SearchString);
            base.Parameters.Add("FullTextSearchString", this.FullTextSearchString);
            base.Parameters.Add("SingleDocumentID", this.SingleDocumentID);
        }

        /// <summary>
        /// The direction is sent as "true" for Ascending and "false" for anything else.
        /// </summary>
        private void AddSortingParameters()
        {
            if (this.SortColumnName.Length > 0)
            {
                DKTDataSourceView view = base.__View as DKTDataSourceView;
                if ((base.Parameters.Items[view.SortColumnParameterName] == null) && (base.Parameters.Items[view.SortAscendingParameterName] == null))
                {
                    base.Parameters.Add(view.SortColumnParameterName, this.SortColumnName);
                    if (this.SortDirection == Infragistics.Web.UI.SortDirection.Ascending)
                    {
                        base.Parameters.Add(view.SortAscendingParameterName, "true");
                    }
                    else
                    {
                        base.Parameters.Add(view.SortAscendingParameterName, "false");
                    }
                }
            }
        }

        public string ReadingGroupID
        {
            get
            {
                return (base.ControlState["ReadingGroupId"] as string);
            }
            set
            {
                base.ControlState["ReadingGroupId"] = value;
            }
        }

        public string SingleDocumentID
        {
            get
            {
                // Defaults to "-1" when no single document has been chosen.
                string str = "-1";
                if (base.ControlState["SingleDocumentID"] != null)
                {
                    str = Convert.ToString(base.ControlState["SingleDocumentID"]);
                }
                return str;
            }
            set
            {
                base.ControlState["SingleDocumentID"] = value;
            }
        }

        public string Filter
        {
            get
            {
                if (base.ControlState["Filter"] != null)
                {
                    return (base.ControlState["Filter"] as string);
                }
                // The default filter is the name of the NotViewed member.
                return ReadingGroupFilterType.NotViewed.ToString();
            }
            set
            {
                base.ControlState["Filter"] = value;
            }
        }

        public string SearchString
        {
            get
            {
                // Defaults to an empty string when no search has been posted.
                string strA = string.Empty;
                if (base.ControlState["SearchString"] != null)
                {
                    strA = Convert.ToString(base.ControlState["SearchString"]);
                }
                return strA;
            }
            set
            {
                base.ControlState["SearchString"] = value;
            }
        }

        public string FullTextSearchString
        {
            get
            {
                // Defaults to an empty string when no full-text search has been posted.
                string strA = string.Empty;
                if (base.ControlState["FullTextSearchString"] != null)
                {
                    strA = Convert.ToString(base.ControlState["FullTextSearchString"]);
                }
                return strA;
            }
            set
            {
                base.ControlState["FullTextSearchString"] = value;
            }
        }

        public string SortColumnName
        {
            get
            {
                // Defaults to an empty string, which AddSortingParameters reads as "no sorting".
                string strA = string.Empty;
                if (base.ControlState["SortColumnName"] != null)
                {
                    strA = Convert.ToString(base.ControlState["SortColumnName"]);
                }
                return strA;
            }
            set
            {
                base.ControlState["SortColumnName"] = value;
            }
        }

        public Infragistics.Web.UI.SortDirection SortDirection
        {
            get
            {
                // Defaults to Ascending when nothing is stored.
                Infragistics.Web.UI.SortDirection ascending = Infragistics.Web.UI.SortDirection.Ascending;
                if (base.ControlState["SortDirection"] != null)
                {
                    ascending = (Infragistics.Web.UI.SortDirection) base.ControlState["SortDirection"];
                }
                return ascending;
            }
            set
            {
                base.ControlState["SortDirection"] = value;
            }
        }
    }
}
