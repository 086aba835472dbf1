/*
 * Exposes a resolved plan comment row, bound to a session, as element fields: comment ID, text,
 * date, page and revision come from the row, while Locked lives only on this object and is never
 * written to it.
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
	public class PlanResolvedComment : CoreDataObjectContainerSessionBased<eplanresolvedcomment>
	{
		/// <summary>
		/// Kept in memory only; it starts false on every new instance, including ones that wrap an
		/// existing row.
		/// </summary>
		private bool _locked = false;

		public PlanResolvedComment()
		{
		}

		public PlanResolvedComment(Session session, eplanresolvedcomment resolvedComment)
		{
			Session = session;
			base.dataObject = resolvedComment;
		}

		public PlanResolvedComment(Session session)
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
