using System;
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
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces
{
	/// <summary>
	/// Represents a grouping of fields from a Template that can have repository field data assigned to it.
	/// </summary>
	public interface IRepositoryFieldGroup : IHE.Interfaces.IFieldGroup
	{
		/// <summary>
		/// A collection of Fields that have been marked as Match=true from the Database
		/// </summary>
		IEnumerable<IRepositoryField> MatchFields { get; }
		/// <summary>
		/// A collection of fields that are not disabled from the Database
		/// </summary>
		IEnumerable<IRepositoryField> RepositoryFields { get; }

		/// <summary>
		/// How this <see cref="IRepositoryFieldGroup"/> determines if an HL7 message belongs to it.
		/// </summary>
		/// <param name="componentData">The HL7 Values that came from the active message</param>
		bool IsMatch(IEnumerable<IComponentData> componentData);
	}
}
