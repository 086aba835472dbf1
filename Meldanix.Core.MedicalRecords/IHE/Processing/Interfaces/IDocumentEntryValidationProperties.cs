/*
 * Read-only inputs passed to IDocumentEntryMetaDataValidation.UpdateInvalidMetaData alongside the
 * rules, giving the validator the slot creator, hash and size, registry object and repository
 * unique ID it works with.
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
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    /// Inputs needed to validate a document entry's metadata.
    /// </summary>
    internal interface IDocumentEntryValidationProperties 
    {
        ISlotCreator SlotCreator { get; }
        IHashSize HashSize { get; }
        IRegistryObject RegistryObject { get; }
        /// <summary>
        /// The repository unique ID is a plain string, the same type IDocumentEntry uses for its
        /// own.
        /// </summary>
        string RepositoryUniqueId { get; }
    }
}
