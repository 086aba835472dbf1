/*
 * Handles administration of chart access requests for a session: it lists pending requests through
 * the confidentiality filter, loads a single request, and approves or rejects one with notes.
 * Approval also takes the length of time access is granted for. Both decisions return the isGrant
 * flag that ChartAccessRequest reports through its out parameter, so this module does no decision
 * logic of its own.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Canvas;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.Workflow;
using Meldanix.Core;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Core.Scheduler;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Drawing;
using Meldanix.Services;
using Meldanix.Services.Common;
using Meldanix.Types;
using Meldanix.Localization;

namespace Meldanix.Core.MedicalRecords.Facade
{
	internal class GrantChartAccessAdminModule : MRMModuleBase
	{
		internal GrantChartAccessAdminModule(Session session)
			: base(session, MedicalRecordsContextType.GrantChartAccess)
		{
		}

		internal DisplayColumnList GetDisplayColumnsForGrantChartAccess()
		{
			return DisplayColumns.GetGrantChartAccessColumns(Session);
		}

		internal bool ApproveChartAccessRequest(long requestID, TimeSpan accessTime, string notes)
		{
			ChartAccessRequest.ApproveChartAccessRequest(Session, requestID, accessTime, notes, out var isGrant);
			// The result is the out value from ChartAccessRequest.ApproveChartAccessRequest, not
			// something computed here.
			return isGrant;
		}

		internal ChartAccessRequest GetChartAccessRequest(long requestID)
		{
			return ChartAccessRequest.FromID(Session, requestID);
		}

		internal SearchResultsWrapper<ChartAccessRequestList> GetChartAccessRequests()
		{
			ChartAccessRequestList chartAccessRequests = ChartAccessRequest.GetChartAccessRequests(Session);
			// Counts before and after filtering go into the two-count wrapper; 12 requests with 4
			// filtered out gives (12, 8).
			long count = chartAccessRequests.Count;
			MRMConfidentialityHelper.FilterChartAccessRequests(Session, chartAccessRequests);
			return new SearchResultsWrapper<ChartAccessRequestList>(count, chartAccessRequests.Count, chartAccessRequests);
		}

		internal bool RejectChartAccessRequest(long requestID, string notes)
		{
			ChartAccessRequest.RejectChartAccessRequest(Session, requestID, notes, out var isGrant);
			// Rejection reports the same isGrant out value, through the same path as approval.
			return isGrant;
		}
	}
}
