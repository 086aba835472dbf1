using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier
{
    /// <summary>
    /// Provides the data elements for an external identifier which are unique and identifyable
    /// </summary>
    internal interface IExternalIDProvider
    {
        /// <summary>
        /// The Primary external ID which is searchable
        /// </summary>
        string PrimaryID { get; }

        /// <summary>
        ///     The assigning authority to which the identifier reports.
        ///     If the field is left blank, the the assigning authority to use 
        ///     is the facility associated to the document.
        /// </summary>
        string AssigningAuthority { get; }

        /// <summary>
        /// The primary ID type of the external identifier provider
        /// </summary>
        IChartMetaData IdentifierType { get; }
    }
}
