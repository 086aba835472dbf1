/*
 * Declares a public, read-only entry of a translation table that pairs HL7Value with the value it
 * maps to, under a table name. IValueTranslation exposes one of these as its TableMapValue.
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
	public interface IHL7TableMapValue
	{
		long ID { get; }
		string HL7Value { get; }
		string OnBaseValue { get; }
		string TableName { get; }
	}
}
