/*
 * Links a patient's MPI number to a document item number and the date it was attached, wrapping
 * one mpixitemdata row. Instances persist themselves through MPIXItemDataDataAccess using their
 * Session, while the static Delete and FromDocumentID are keyed by document ID. Setters are
 * internal, so only this assembly can fill in the three values.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;

namespace Meldanix.Core.MedicalRecords
{
	public class MPIXItemData : CoreDataObjectContainerSessionBased<mpixitemdata>
	{
		public MPIXItemData()
		{
		}

		/// <summary>
		/// Save relies on Session, so the parameterless constructor leaves an instance unable to
		/// save until Session is set elsewhere.
		/// </summary>
		public MPIXItemData(Session session)
		{
			Session = session;
		}

		public long MPIID
		{
			get => dataObject.mpinum;
			internal set => dataObject.mpinum = value;
		}

		public long DocumentID
		{
			get => dataObject.itemnum;
			internal set => dataObject.itemnum = value;
		}

		public DateTime AttachedDate
		{
			get => dataObject.attacheddate;
			internal set => dataObject.attacheddate = value;
		}

		public void Save()
		{
			var dataAccess = new MPIXItemDataDataAccess(Session);
			dataAccess.Save(this);
		}

		internal static void Delete(Session session, long documentID)
		{
			var dataAccess = new MPIXItemDataDataAccess(session);
			dataAccess.Delete(documentID);
		}

		internal static MPIXItemData FromDocumentID(Session session, long documentID)
		{
			var dataAccess = new MPIXItemDataDataAccess(session);
			return dataAccess.FromDocumentID(documentID);
		}
	}
}
