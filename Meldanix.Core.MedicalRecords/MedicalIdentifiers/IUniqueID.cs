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
namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    /// <summary>
    ///     An interface which denotes a given concrete object exposes/provides a unique ID
    /// </summary>
    public interface IUniqueID
    {
        /// <summary>
        /// Internal database ID; unique per concrete type, not across types.
        /// </summary>
        long ID { get; }
    }
}
