/*
 * Typed list of Specialty objects with no members of its own; SpecialtyDataAccess returns it and
 * Specialty.FromID searches it.
 */
using System;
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
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <preliminary>This component is preliminary, and is subject to change. </preliminary>
    public class SpecialtyList : DataObjectList<Specialty>
    {
        public SpecialtyList()
        { }

    }
}
