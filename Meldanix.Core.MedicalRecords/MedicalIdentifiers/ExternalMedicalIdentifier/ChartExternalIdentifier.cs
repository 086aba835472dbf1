/*
 * Narrows an external identifier to chart IDs only. The base constructor runs first and rejects
 * anything but chart ID, CSN or MRN types. This class's own check then also rejects CSN and MRN,
 * so a provider must pass both checks.
 */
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
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
using System;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier
{
    /// <summary>
    /// Represents The Public Facing, External ID related to Chart IDs
    /// </summary>
    internal sealed class ChartExternalIdentifier : ExternalMedicalIdentifier, IChartExternalID
    {
        /// <summary>
        /// Example: a provider whose type is CSN passes the base check, then throws
        /// IDTypeNotAllowedException here with the type's display name in the message.
        /// </summary>
        internal ChartExternalIdentifier(IExternalIDProvider provider) : base(provider)
        {
            ValidateIdentiferType(provider.IdentifierType);
        }


        private void ValidateIdentiferType(IChartMetaData identifierType)
        {
            if (identifierType.Type != ChartMetaDataType.ChartID)
            {
                throw new IDTypeNotAllowedException($"{identifierType.DisplayName} is not an allowed identifier type.");
            }
        }
    }
}
