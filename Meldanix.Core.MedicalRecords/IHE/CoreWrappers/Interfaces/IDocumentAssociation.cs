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
namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces
{
	/// <summary>
	/// Relates an Association to a Repository Document via the Source IDs
	/// </summary>
	internal interface IDocumentAssociation
	{
		/// <summary>
		/// The document and the association it is linked to.
		/// </summary>
		CoreWrappers.Interfaces.ICoreDocumentWrapper Document { get; }
		IHE.Interfaces.IAssociation Association { get; }
	}
}
