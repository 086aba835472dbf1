/*
 * Holds the configured external chart deficiency type entries and finds the entry for a given
 * deficiency type. The lookup walks the list in order and returns the first entry whose Type
 * matches, or null when none does; a later entry with the same type is never returned.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Data.Legacy;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Core.MedicalRecords
{
    public class ExternalChartDeficiencyTypeList : DataObjectList<ExternalChartDeficiencyType>
    {
        #region Public Methods
        public ExternalChartDeficiencyType FindFromType(DeficiencyType type)
        {
            ExternalChartDeficiencyType result = null;
            foreach (ExternalChartDeficiencyType externalChartDeficiencyType in this)
            {
                if (type == externalChartDeficiencyType.Type)
                {
                    result = externalChartDeficiencyType;
                    break;
                }
            }
            return result;
        }
        #endregion
    }
}
