/*
 * Declares an internal adapter that turns one DeficiencyPopDocumentDataModel and its analyst
 * deficiencies into a DeficiencyPopDocument. Its second parameter has the type that the
 * core-deficiency adapter produces, so the two can run in sequence.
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

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	internal interface IDocumentDataModelToDeficiencyPopDocumentAdapter
	{
		DeficiencyPopDocument ToDeficiencyPopDocument(DeficiencyPopDocumentDataModel document, IEnumerable<DeficiencyPopAnalystDeficiency> analystDeficiencyList);
	}
}
