/*
 * Builds one combined list of Deficiency wrappers from a document deficiency list and a chart
 * deficiency list.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;

using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Security;
using Meldanix.Core.MedicalRecords.Data;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    ///  Returns a  List of deficiency objects that are either a document deficiency or a chart deficiency
    /// </summary>
    public class DeficiencyList : Meldanix.Data.Legacy.DataObjectList<Deficiency>
    {
        public DeficiencyList(DocumentDeficiencyList documentDeficiencies, ChartDeficiencyList chartDeficiencies)
        {
            // Document deficiencies are added first and chart deficiencies after them, so an
            // unsorted list keeps that grouping. Each source item gets a new Deficiency wrapper.
            this.AddRange(Meldanix.EnumerableUtils.Convert(documentDeficiencies, (docDef) => new Deficiency(docDef)));
            this.AddRange(Meldanix.EnumerableUtils.Convert(chartDeficiencies, (chartDef) => new Deficiency(chartDef)));
        }
    }
}
