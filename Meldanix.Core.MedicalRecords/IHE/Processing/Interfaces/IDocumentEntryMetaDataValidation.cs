/*
 * Validates a document entry's metadata through a set of attribute validators and reports into an
 * IValidationResult.
 */
using System;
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
using System.Collections.Generic;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    internal interface IDocumentEntryMetaDataValidation 
    {
        IValidationResult Result { get; }
        IEnumerable<DocumentEntryValidationProperties.IDocumentEntryAttributeValidator> AttributeValidators { get; }
        /// <summary>
        /// Returns the same interface type, so a caller can chain this call with ValidateAll on the
        /// returned object.
        /// </summary>
        IDocumentEntryMetaDataValidation UpdateInvalidMetaData(IEnumerable<IRule> rules, IDocumentEntryValidationProperties properties);
        void ValidateAll();
    }
}
