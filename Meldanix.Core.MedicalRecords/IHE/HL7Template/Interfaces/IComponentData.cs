/*
 * Declares public contracts for locating a value in an HL7 message. IFieldIdentifier gives field,
 * component and subcomponent IDs, and IComponentData adds the value found there.
 * IRepositoryFieldGroup.IsMatch takes a sequence of IComponentData.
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
namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces
{
	public interface IComponentData : IFieldIdentifier
	{
		/// <summary>
		/// The Value from the incoming HL7 message
		/// </summary>
		string Value { get; }
	}

	public interface IFieldIdentifier
	{
		long FieldId { get; }
		long ComponentId { get; }
		long SubcomponentId { get; }
	}
}
