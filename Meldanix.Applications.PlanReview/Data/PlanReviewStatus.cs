/*
 * Wraps a per-user review status row for a plan document in a review cycle, and offers methods
 * that mark, clear or read the reviewed state of plan documents. Each method resolves the
 * project's current review cycle first, uses cycle ID 0 when there is none, and then hands the
 * write or query to PlanReviewDataAccess.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.PlanReview.Data
{
	public class PlanReviewStatus : DataObjectContainer<eplanreviewstatus>
	{
		public PlanReviewStatus()
		{
		}

		public PlanReviewStatus(eplanreviewstatus reviewStatus)
		{
			dataObject = reviewStatus;
		}

		public long PlanDocID
		{
			get { return dataObject.eplandocnum; }
			set { dataObject.eplandocnum = value; }
		}

		public long ReviewCycleNum
		{
			get { return dataObject.epreviewcyclenum; }
			set { dataObject.epreviewcyclenum = value; }
		}

		public long UserNum
		{
			get { return dataObject.usernum; }
			set { dataObject.usernum = value; }
		}

		public long Status
		{
			get { return dataObject.status; }
			set { dataObject.status = value; }
		}

		public void SetReviewStatusPlanDocs(Session session, long projectID, IEnumerable<long> planDocIDs)
		{
			PlanDocumentDataAccess planDataAccess = new PlanDocumentDataAccess(session);
			PlanDocList planDocs = planDataAccess.GetListOfPlanDocumentsByPlanDocIDs(projectID, planDocIDs);

			PlanReviewDataAccess ra = new PlanReviewDataAccess(session);
			PlanReviewCycle rc = ra.GetCurrentReviewCycleForProject(projectID);
			long rcID = rc != null ? rc.ID : 0;

			ra.SetReviewStatusPlanDocs(planDocs, rcID);
		}

		public void ClearReviewStatusPlanDocs(Session session, long projectID, IEnumerable<long> planDocIDs)
		{
			PlanDocumentDataAccess planDataAccess = new PlanDocumentDataAccess(session);
			PlanDocList planDocs = planDataAccess.GetListOfPlanDocumentsByPlanDocIDs(projectID, planDocIDs);

			PlanReviewDataAccess ra = new PlanReviewDataAccess(session);
			PlanReviewCycle rc = ra.GetCurrentReviewCycleForProject(projectID);
			long rcID = rc != null ? rc.ID : 0;

			ra.ClearReviewStatusPlanDocs(planDocs, rcID);
		}

		public void SetReviewedInDocList(Session session, PlanDocumentList docs, long projectID)
		{
			// Nothing changes for a list without items; otherwise every document is first reset to
			// not reviewed, so only the IDs returned for the current cycle end up true.
			if (docs.HasItems())
			{
				PlanReviewDataAccess ra = new PlanReviewDataAccess(session);

				IEnumerable<long> docIDs = docs.Convert(d => d.ID);

				Dictionary<long, PlanDocument> planDocMap = new Dictionary<long, PlanDocument>();
				docs.Action(d =>
				{
					d.IsReviewed = false;
					// Document IDs must be unique, since Dictionary.Add throws on a repeated key;
					// each returned ID must also be in docs, or the indexer below throws.
					planDocMap.Add(d.ID, d);
				});

				PlanReviewCycle rc = ra.GetCurrentReviewCycleForProject(projectID);
				long rcID = rc != null ? rc.ID : 0;

				foreach (long id in ra.GetReviewStatusDocs(docIDs, rcID, true))
				{
					planDocMap[id].IsReviewed = true;
				}
			}
		}
	}

	public class PlanReviewStatusList : System.Collections.Generic.List<PlanReviewStatus>
	{
	}
}
