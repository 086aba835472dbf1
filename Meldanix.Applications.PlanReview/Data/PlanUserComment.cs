/*
 * Exposes a plan user comment row, bound to a session, as element fields; it has the same shape as
 * the resolved comment, with Locked held only on the object.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.PlanReview.Data
{
	[ElementClass]
	public class PlanUserComment : CoreDataObjectContainerSessionBased<eplanusercomment>
	{
		/// <summary>
		/// Starts false and is not stored in the row, so a new wrapper over the same row reads
		/// false again.
		/// </summary>
		private bool _locked = false;

		/// <summary>
		/// There is no parameterless constructor, so every instance gets a session; this one also
		/// adopts an existing row.
		/// </summary>
		public PlanUserComment(Session session, eplanusercomment userComment)
		{
			Session = session;
			base.dataObject = userComment;
		}

		public PlanUserComment(Session session)
		{
			Session = session;
		}

		[ElementField]
		public long CommentID
		{
			get { return base.dataObject.eplancommentnum; }
			set { base.dataObject.eplancommentnum = value; }
		}

		[ElementField]
		public string Text
		{
			get { return base.dataObject.eptext; }
			set { base.dataObject.eptext = value; }
		}

		[ElementField]
		public DateTime TextDate
		{
			get { return base.dataObject.eptextdate; }
			set { base.dataObject.eptextdate = value; }
		}

		[ElementField]
		public long PageNumber
		{
			get { return base.dataObject.pagenum; }
			set { base.dataObject.pagenum = value; }
		}

		[ElementField]
		public long RevisionID
		{
			get { return base.dataObject.docrevnum; }
			set { base.dataObject.docrevnum = value; }
		}

		[ElementField]
		public bool Locked
		{
			get { return _locked; }
			set { _locked = value; }
		}
	}
}
