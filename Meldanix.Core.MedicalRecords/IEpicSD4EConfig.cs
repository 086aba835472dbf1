/*
 * Read-only settings for the Epic signature-deficiency integration. Every member is a getter, so
 * consumers can read this configuration but cannot change it through the interface.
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
namespace Meldanix.Core.MedicalRecords {
    /// <summary>
    /// Configuration for the Epic signature deficiency integration.
    /// </summary>
    public interface IEpicSD4EConfig {
        string ChartAssigningAuthority { get; }
        bool IsFilterPhysiciansByFacility { get; }
        bool IsServerSidePhysicianSearchEnabled { get; }
        /// <summary>
        /// A plain int; the interface itself puts no range on it.
        /// </summary>
        int MaxSearchResults { get; }
        /// <summary>
        /// EpicSD4ESortType declares None first with no explicit value, so None is its zero
        /// default.
        /// </summary>
        EpicSD4ESortType Sort { get; }
    }
}
