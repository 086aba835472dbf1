/*
 * Supplies scanned batches from the OnBase Indexing service's GetScannedBatches method and keeps
 * the batch status, filter and sort choices in control state so that they survive postbacks. The
 * constructor installs an IndexingDataSourceView and names its request parameters. On each load,
 * the form fields are copied into Parameters and the stored sort settings are added once.
 */
using System;

using Meldanix.Applications.Web;
using Meldanix.Controls.Web.DataSources;

using Infragistics.Web.UI;

namespace Meldanix.Controls.Web.UniversalListControl
{
	public class IndexingDataSource : SoaDataSource
	{
		public string BatchStatus
		{
			get 
			{ 
				return ControlState["BatchStatus"] as string; 
			}
			set 
			{ 
				ControlState["BatchStatus"] = value; 
			}
		}

		public string FilterType
		{
			get 
			{
				return ControlState["FilterType"] as string;
			}
			set 
			{
				ControlState["FilterType"] = value; 
			}
		}
		public string FilterValue
		{
			get 
			{
				return ControlState["FilterValue"] as string;
			}
			set 
			{
				ControlState["FilterValue"] = value; 
			}
		}

		public string SortColumnName
		{
			// Unset state reads as an empty string, which AddSortParams treats as no sorting.
			get 
			{ 
				string colName = String.Empty;

				if (ControlState["SortColumnName"] != null)
				{
					colName = Convert.ToString(ControlState["SortColumnName"]);
				}

				return colName;
			}
			set 
			{ 
				ControlState["SortColumnName"] = value; 
			}
		}

		public SortDirection SortDirection
		{
			get 
			{ 
				// Ascending is the default when nothing has been stored.
				SortDirection direction = SortDirection.Ascending;

				if (ControlState["SortDirection"] != null)
				{
					direction = (SortDirection)ControlState["SortDirection"];
				}

				return direction;
			}
			set 
			{ 
				ControlState["SortDirection"] = value; 
			}
		}

		public IndexingDataSource() : base()
		{
			Provider = "OnBase\\Indexing";
			Method = "Indexing\\GetScannedBatches";

			// EnsureView must run before __View is read, so that the parameter names are set on
			// the indexing view.
			EnsureView();

			if (__View != null)
			{
				IndexingDataSourceView view = __View as IndexingDataSourceView;
				view.ResultsXmlParameterName = "ScannedBatches";
				view.ResultsCountParameterName = "BatchCount";
				view.StartIndexParameterName = "ResultIndex";
				view.MaximumRowsParameterName = "PageSize";
				view.SortAscendingParameterName = "SortAscending";
				view.SortColumnParameterName = "SortingColumnName";
			}
		}

		protected override void EnsureView()
		{
			if (__View == null)
			{
				__View = new IndexingDataSourceView(this, Context, String.Empty);
			}

			// This calls it's base class EnsureView(), which will create the default
			// view if we didn't create one above.
			base.EnsureView();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// tell the view what gets passed back
			BatchStatus = Context.Request.Form["batchstatus"];
			// BatchStatus is added on every load; when the form field is absent its value is null.
			Parameters.Add("BatchStatus", BatchStatus);

			AddFilterParams();
			
			// Add the sorting params we need for the UI experience
			AddSortParams();
		}

		private void AddFilterParams()
		{
			FilterType = Context.Request.Form["filterType"];
			FilterValue = Context.Request.Form["txtFilter"];

			// Filter parameters are sent only when a filter type was posted; FilterValue may still
			// be null or empty.
			if (!String.IsNullOrEmpty(FilterType))
			{
				Parameters.Add("FilterType", FilterType);
				Parameters.Add("FilterValue", FilterValue);
			}
		}

		private void AddSortParams()
		{
			// Stored sort settings are added only when a column is set and neither sort parameter
			// exists yet. For example, SortColumnName "BatchName" with Descending adds
			// SortingColumnName=BatchName and SortAscending=false.
			if (SortColumnName.Length > 0)
			{
				IndexingDataSourceView view = __View as IndexingDataSourceView;

				// Make sure we haven't already added our sorting parameters
				if (Parameters.Items[view.SortColumnParameterName] == null && 
					Parameters.Items[view.SortAscendingParameterName] == null)
				{
					// make sure we are only adding the column once
					Parameters.Add(view.SortColumnParameterName, SortColumnName);

					if (SortDirection == SortDirection.Ascending)
					{
						Parameters.Add(view.SortAscendingParameterName, "true");
					}
					else
					{
						Parameters.Add(view.SortAscendingParameterName, "false");
					}
				}
			}
		}
    }
}
