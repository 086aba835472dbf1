/*
 * Reads and deletes attribute rows linked to an association.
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
	/// Attribute rows belonging to an association.
	/// </summary>
	public interface IAssociationXAttributeDataAccess
	{
		/// <summary>
		/// Yields a sequence, so one ID can match zero or more attribute rows; Delete takes a
		/// single long ID.
		/// </summary>
		System.Collections.Generic.IEnumerable<IHEAssociationXAttribute> FromID(long ID);
		void Delete(long ID);
	}
}
