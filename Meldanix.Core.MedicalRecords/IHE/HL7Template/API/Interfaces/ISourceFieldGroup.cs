/*
 * Declares a public field group extending IHE.Interfaces.IFieldGroup. It exposes its source fields
 * as GroupItems and, as a separate sequence, its RequiredItems.
 */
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
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces
{
	public interface ISourceFieldGroup : IHE.Interfaces.IFieldGroup
	{
		IEnumerable<ISourceField> GroupItems { get; }
		IEnumerable<ISourceField> RequiredItems { get; }
	}
}
