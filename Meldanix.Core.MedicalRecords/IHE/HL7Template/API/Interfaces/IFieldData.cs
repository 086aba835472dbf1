/*
 * Declares a public, read-only description of one HL7 template field: its ID, owning template and
 * group, full field identifier, table, static value and keyword type. It also carries flags for a
 * translation table and for patient ID content.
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
	public interface IFieldData
	{
		long ID { get; }
		long TemplateID { get; }
		long GroupId { get; }
		string FullFieldIdentifier { get; }
		long TableID { get; }
		string StaticValue { get; }
		long KeywordTypeID { get; }
		bool HasTranslationTable { get; }
		bool ContainsPatientIdValue { get; }
	}
}
