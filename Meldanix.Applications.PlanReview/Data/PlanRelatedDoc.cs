/*
 * Wraps a plan-document relation row so that one plan document can point at another, with the
 * relation type, flags and creation date read and written straight through to the row, and a list
 * type that looks relations up by their document pair.
 */
namespace Meldanix.Applications.PlanReview.Data
{
	public class PlanRelatedDoc : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.eplanreldoc>
	{
		public enum PlanDocRelationType : long
		{
			ApprovalCopy = 1
		}

		public PlanRelatedDoc()
		{
		}

		public PlanRelatedDoc(FenteLor.eplanreldoc relation)
		{
			dataObject = relation;
		}

		public long PlanDocID
		{
			get { return dataObject.eplandocnum; }
			set { dataObject.eplandocnum = value; }
		}

		public long RelatedPlanDocID
		{
			get { return dataObject.eplanreldocnum; }
			set { dataObject.eplanreldocnum = value; }
		}

		public PlanRelatedDoc.PlanDocRelationType Type
		{
			get { return (PlanDocRelationType)dataObject.epreltype; }
			set { dataObject.epreltype = (long)value; }
		}

		public long Flags
		{
			get { return dataObject.flags; }
			set { dataObject.flags = value; }
		}

		public System.DateTime DateCreated
		{
			get { return dataObject.datecreated; }
			set { dataObject.datecreated = value; }
		}
	}

	public class PlanRelatedDocList : Meldanix.Data.Legacy.DataObjectList<Meldanix.Applications.PlanReview.Data.PlanRelatedDoc>
	{
		/// <summary>
		/// Returns the first entry whose plan and related document IDs both match the argument,
		/// ignoring Type and Flags; returns null when none matches, including on an empty list.
		/// </summary>
		public PlanRelatedDoc Find(PlanRelatedDoc relDoc)
		{
			foreach (PlanRelatedDoc r in this)
			{
				if (r.PlanDocID == relDoc.PlanDocID && r.RelatedPlanDocID == relDoc.RelatedPlanDocID)
				{
					return r;
				}
			}
			return null;
		}

		public void TryRemove(PlanRelatedDoc relDoc)
		{
			PlanRelatedDoc doc = Find(relDoc);
			if (doc != null)
				Remove(doc);
		}
	}
}
