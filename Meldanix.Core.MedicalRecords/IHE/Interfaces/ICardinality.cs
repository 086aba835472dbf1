/*
 * Exposes a CardinalityType value together with five boolean shortcuts named for the common cases:
 * prohibited, optional single, optional any, required single and required at least one.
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
using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    public interface ICardinality
    {
        /// <summary>
        /// IRuleData carries a CardinalityType too, but as a plain property without these
        /// shortcuts.
        /// </summary>
        CardinalityType Cardinality { get; }
        bool IsProhibited { get; }
        bool IsOptionalSingular { get; }
        bool IsOptionalAny { get; }
        bool IsRequiredSingle { get; }
        bool IsRequiredAtLeastOne { get; }
    }
}
