/*
 * Finds coding charts for the session through two searches. The assigned search queries each slice
 * of the user's authorized facilities and joins the results. The unassigned search takes one of
 * two paths. Under a workflow coding system it runs two load-balanced passes, oldest discharge
 * date first and oldest admit date second, and both passes share a single MaximumResults budget.
 * Otherwise it reads a total count and then a list. Either way the list then goes through
 * confidentiality filtering before its count and truncation flag are set. GetNextUnassignedChart
 * builds a one-field queue search on top of SearchUnassigned.
 */
using System.Linq;
using Meldanix;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Types;
using Meldanix.Workflow;
using System;
using System.Collections.Generic;
namespace Meldanix.Core.MedicalRecords
{
	internal class CodingChartSearch : UnitySearchBase<Chart, ChartList>
	{
		/// <summary>
		/// Read on every access, not cached, and chooses which path SearchUnassigned takes.
		/// </summary>
		private bool IsWorkflowCodingSystem
		{
			get
			{
				return WorkflowUtility.IsWorkflowCodingSystem(base.Session);
			}
		}

		internal CodingChartSearch(Session session)
			: base(session)
		{
		}

		internal override ChartList SearchAssigned(IEnumerable<SearchField> fields, out long actualResultsCount)
		{
			MedicalFacilityList authorizedFacilities = MedicalFacility.GetAuthorizedFacilities(base.Session);
			CodingChartSearchDataAccess dataAccess = new CodingChartSearchDataAccess(base.Session);
			ChartList chartList = new ChartList();
			// Each facility slice is a separate query, and its charts are appended in slice order.
			// Nothing here caps or de-duplicates the list, so the reported count is simply how
			// many charts were gathered.
			foreach (IEnumerable<MedicalFacility> item in authorizedFacilities.Slice())
			{
				chartList.AddRange(dataAccess.GetAssignedCharts(fields, item));
			}
			actualResultsCount = chartList.Count;
			return chartList;
		}

		internal override ChartList SearchUnassigned(IEnumerable<SearchField> fields)
		{
			CodingChartSearchDataAccess dataAccess = new CodingChartSearchDataAccess(base.Session);
			// The cap is set on the data access before either path runs.
			dataAccess.MaxResultsAllowed = base.MaximumResults;
			ChartList chartList = null;
			long resultCount = 0;
			if (IsWorkflowCodingSystem)
			{
				bool maxCountExceeded = false;
				using (ChartResults chartResults = dataAccess.GetOldestDischargeDateUnassignedChartResults(fields))
				{
					// The first OptionField with a value for DataSourceObjectId supplies the ID
					// passed to ApplyLoadBalanceRules. Without that field, this pass adds no
					// charts and resultCount stays 0.
					if (fields.GetSubsetHasValue<OptionField>(ChartMetaDataType.DataSourceObjectId).TryGetFirstItem(out var item))
					{
						chartList = WorkflowUtility.ApplyLoadBalanceRules(base.Session, chartResults, item.Value.Value, base.MaximumResults, out maxCountExceeded);
						if (chartList != null)
						{
							if (maxCountExceeded)
							{
								// -1 is a sentinel for more matches than the cap. It forces
								// IsTruncated below and stops the second pass.
								resultCount = -1;
							}
							else
							{
								resultCount = chartList.Count;
							}
						}
					}
				}
				// The second pass runs only when the first was not cut short. If the first pass
				// found no data source field or returned no list, chartList starts empty here.
				if (chartList == null)
				{
					chartList = new ChartList();
				}
				if (!maxCountExceeded)
				{
					using (ChartResults oldestAdmitResults = dataAccess.GetOldestAdmitDateUnassignedChartResults(fields))
					{
						if (fields.GetSubsetHasValue<OptionField>(ChartMetaDataType.DataSourceObjectId).TryGetFirstItem(out var item2))
						{
							// The admit-date pass only gets what the first pass left. For example,
							// with MaximumResults 50 and 30 discharge-date charts, 20 remain here.
							// If the first pass produced nothing, the full 50 remain.
							long remainingCount = base.MaximumResults - resultCount;
							// maxCountExceeded is overwritten here, so only the second pass
							// decides whether resultCount becomes -1.
							ChartList oldestAdmitCharts = WorkflowUtility.ApplyLoadBalanceRules(base.Session, oldestAdmitResults, item2.Value.Value, remainingCount, out maxCountExceeded);
							if (oldestAdmitCharts != null)
							{
								chartList.AddRange(oldestAdmitCharts);
								if (maxCountExceeded)
								{
									resultCount = -1;
								}
								else
								{
									resultCount += oldestAdmitCharts.Count;
								}
							}
						}
					}
				}
			}
			else
			{
				// The total comes from a separate count query, so it can exceed the size of the
				// list fetched next.
				resultCount = GetUnassignedChartsTotalCount(fields);
				chartList = dataAccess.GetUnassignedCharts(fields);
			}
			// The count is taken before filtering, so the truncation test compares the total
			// against what the search returned rather than what survives filtering.
			int count = chartList.Count;
			// Filtering can drop charts the user may not see. ConfidentialItemsFiltered is read
			// after this call, both here and in GetNextUnassignedChart.
			MRMConfidentialityHelper.FilterCharts(base.Session, chartList);
			chartList.SearchResultsCount = resultCount;
			// For example, a total of 120 against 100 fetched charts marks the list truncated, and
			// so does the -1 sentinel.
			if (resultCount > count || resultCount == -1)
			{
				chartList.IsTruncated = true;
			}
			// When confidential charts were removed and the list is complete, the reported total
			// drops to the visible count so hidden charts aren't counted.
			if (chartList.ConfidentialItemsFiltered > 0 && !chartList.IsTruncated)
			{
				chartList.SearchResultsCount = chartList.Count;
			}
			return chartList;
		}

		internal long GetUnassignedChartsTotalCount(IEnumerable<SearchField> fields)
		{
			CodingChartSearchDataAccess codingChartSearchDataAccess = new CodingChartSearchDataAccess(base.Session);
			return codingChartSearchDataAccess.GetUnassignedChartsTotalCount(fields);
		}

		internal long GetUnassignedChartsTotalCount(long codingQueueID)
		{
			CodingChartSearchDataAccess codingChartSearchDataAccess = new CodingChartSearchDataAccess(base.Session);
			return codingChartSearchDataAccess.GetUnassignedChartsTotalCount(codingQueueID);
		}

		/// <summary>
		/// With confidentiality security off, this sets MaximumResults to 1. With it on, the
		/// current maximum is kept so that some charts can survive filtering. Either change
		/// persists on this instance for later searches.
		/// </summary>
		internal ChartList GetNextUnassignedChart(IQueue workflowQueue, CodingQueue codingQueue)
		{
			MedicalSystemSettings medicalSystemSettings = MedicalSystemSettings.GetMedicalSystemSettings(base.Session.DataSourceName);
			if (!medicalSystemSettings.EnableConfidentialityCodesSecurity)
			{
				MaximumResults = 1L;
			}
			List<SearchField> list = new List<SearchField>();
			SearchField searchField = SearchField.CreateSearchField(ChartMetaData.GetChartMetaData(base.Session.DataSourceName).Find(89L));
			// A workflow queue wins when both queues are given. Its ID becomes the value of the
			// search field built above.
			if (workflowQueue != null)
			{
				searchField.SetValue(workflowQueue.ID.ToString());
			}
			else
			{
				// When neither queue is supplied, an ArgumentException is thrown before any search
				// runs.
				if (!(codingQueue != null))
				{
					throw new ArgumentException("Either a Workflow or Coding Queue must be supplied");
				}
				searchField.SetValue(codingQueue.ID.ToString());
			}
			list.Add(searchField);
			ChartList chartList = SearchUnassigned(list);
			// Retries when every fetched chart was filtered out. For example, with MaximumResults
			// 5, if all 5 hits were confidential then Count is 0 and ConfidentialItemsFiltered is
			// 5, so the search runs again with MaximumResults set to 0.
			if (medicalSystemSettings.EnableConfidentialityCodesSecurity && chartList.Count == 0 && MaximumResults > 0 && MaximumResults == chartList.ConfidentialItemsFiltered)
			{
				MaximumResults = 0L;
				chartList = SearchUnassigned(list);
			}
			// Only the first chart is returned, even when the search brought back several.
			if (chartList.Count > 1)
			{
				ChartList firstChart = new ChartList();
				firstChart.Add(chartList[0]);
				return firstChart;
			}
			return chartList;
		}
	}
}
