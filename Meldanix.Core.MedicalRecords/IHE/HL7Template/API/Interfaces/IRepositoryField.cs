/*
 * Repository-side view of a template field, combining IFieldData settings with field-value
 * relationship and cardinality members; IRepositoryFieldGroup exposes these through MatchFields
 * and RepositoryFields.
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
namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces
{
	/// <summary>
	/// Repository-side field settings.
	/// </summary>
	public interface IRepositoryField : IFieldValueRelationship, IHE.Interfaces.ICardinality, IFieldData
	{
		bool RepositoryFieldDisabled { get; }
		/// <summary>
		/// Sits beside the KeywordTypeID and StaticValue inherited from IFieldData.
		/// </summary>
		bool RepositoryUseKeyword { get; }
		bool SearchUsingStaticValue { get; }
	}
}
