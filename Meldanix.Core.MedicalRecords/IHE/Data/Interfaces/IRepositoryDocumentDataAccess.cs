/*
 * Reads, checks and deletes repository document rows, either by the row's own ID or by a document
 * ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Repository document rows, found by their own ID or by document ID.
	/// </summary>
	public interface IRepositoryDocumentDataAccess
	{
		/// <summary>
		/// FromID returns one row, while FromDocumentID returns a sequence, so one document ID can
		/// match several repository rows.
		/// </summary>
		Meldanix.Core.MedicalRecords.IHE.Interfaces.IRepositoryDocument FromID(long ID);
		void Delete(long ID);
		/// <summary>
		/// Removes by document ID, unlike Delete, which takes the repository row's own ID.
		/// </summary>
		void DeleteByDocumentID(long documentID);
		bool DocumentExists(long documentID);
		System.Collections.Generic.IEnumerable<Meldanix.Core.MedicalRecords.IHE.Interfaces.IRepositoryDocument> FromDocumentID(long itemNum);
	}
}
