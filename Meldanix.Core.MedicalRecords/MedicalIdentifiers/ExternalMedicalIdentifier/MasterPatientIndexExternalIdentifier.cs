/*
 * Narrows an external identifier to the MRN metadata type. The base constructor first allows chart
 * ID, CSN or MRN. This class's check then rejects the first two, throwing
 * IDTypeNotAllowedException with the type's display name.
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
    /// Represents The Public Facing, External ID related MPIs
    /// </summary>
    internal sealed class MasterPatientIndexExternalIdentifier : ExternalMedicalIdentifier, IMasterPatientIndexExternalID
    {
        /// <summary>
        /// Both checks run on every construction, base first, so a chart ID type gets past the base
        /// and fails here.
        /// </summary>
        internal MasterPatientIndexExternalIdentifier(IExternalIDProvider provider) : base(provider)
        {
            ValidateIdentiferType(provider.IdentifierType);
        }


        private void ValidateIdentiferType(IChartMetaData identifierType)
        {
            if (identifierType.Type != ChartMetaDataType.MRN)
            {
                throw new IDTypeNotAllowedException($"{identifierType.DisplayName} is not an allowed identifier type.");
            }
        }
    }
}
