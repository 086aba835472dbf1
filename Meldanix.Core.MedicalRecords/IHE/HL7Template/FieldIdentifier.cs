/*
 * Holds the field, component and subcomponent numbers for one HL7 value, given directly or parsed
 * from a dotted string; any part not supplied defaults to 1.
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
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template
{
	internal class FieldIdentifier : IFieldIdentifier
	{
		public FieldIdentifier(string fullFieldIdentifier)
			: this()
		{
			// "5.2" yields FieldId 5, ComponentId 2 and the SubcomponentId of 1 set by the chained
			// constructor. long.Parse throws on any part that is not a whole number, including an
			// empty string.
			string[] identifiers = fullFieldIdentifier.Split('.');
			if(identifiers.Length >= 1)
			{
				FieldId = long.Parse(identifiers[0]);
			}
			if(identifiers.Length >= 2)
			{
				ComponentId = long.Parse(identifiers[1]);
			}
			if(identifiers.Length == 3)
			{
				SubcomponentId = long.Parse(identifiers[2]);
			}
		}

		public FieldIdentifier(long fieldId = 1L, long componentId = 1L, long subcomponentId = 1L)
		{
			FieldId = fieldId;
			ComponentId = componentId;
			SubcomponentId = subcomponentId;
		}

		public long FieldId { get; set; }
		public long ComponentId { get; set; }
		public long SubcomponentId { get; set; }
	}
}
