/*
 * Source-side view of a template field, combining IFieldData settings with field-value
 * relationship and cardinality members; ISourceFieldGroup exposes these through GroupItems and
 * RequiredItems.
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
	/// Source-side field settings; ValueRequiredToBuild marks a field that must have a value.
	/// </summary>
	public interface ISourceField : IFieldValueRelationship, IHE.Interfaces.ICardinality, IFieldData
	{
		bool SourceFieldDisabled { get; }
		/// <summary>
		/// These two flags sit beside the KeywordTypeID and StaticValue inherited from IFieldData.
		/// </summary>
		bool SourceUseKeyword { get; }
		bool SourceUseStaticValue { get; }
		/// <summary>
		/// The field counterpart of the RequiredItems set on ISourceFieldGroup.
		/// </summary>
		bool ValueRequiredToBuild { get; }
	}
}
