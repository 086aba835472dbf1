/*
 * Loads and deletes IHE associations, found by their own ID, by a target ID or by the document
 * entry ID they involve.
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
	/// Loads and deletes associations, including lookups by source or target.
	/// </summary>
	public interface IAssociationDataAccess
	{
		IHE.Interfaces.IAssociation FromID(long ID);
		/// <summary>
		/// Returns an IMetadataRelationship object, not a long.
		/// </summary>
		IHE.Interfaces.IMetadataRelationship GetReplacedTargetID(long targetID);
		void Delete(long ID);
		/// <summary>
		/// Both lookups take a document entry ID and return one association rather than a sequence.
		/// </summary>
		IHE.Interfaces.IAssociation GetDocumentEntryHasMember(long documentEntryID);
		IHE.Interfaces.IAssociation GetDocumentRelationshipBySourceID(long documentEntryID);
	}
}
