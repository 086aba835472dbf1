/*
 * Internal typed list of RelationshipType objects, which GetConfiguredRelationshipTypes returns.
 * It adds nothing to DataObjectList except a parameterless constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI
{
    internal class RelationshipTypeList : DataObjectList<RelationshipType>
    {
        public RelationshipTypeList()
        {
        }
    }
}
