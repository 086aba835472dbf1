/*
 * Gives medical identifiers one ChartMetaDataType that names the kind of their primary identifier.
 */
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

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces
{
    /// <summary>
    /// IExternalMedicalIdentifier and IMedicalKeyset both extend this interface and so inherit its
    /// property.
    /// </summary>
    internal interface IMedicalIdentifier
    {
        ChartMetaDataType PrimaryIdentifierMetaDataType { get; }
    }
}
