/*
 * Declares three slot writers that add hash, size and repository unique ID values to a registry
 * object.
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

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    ///     Creates the default hash and size slots for ExtrinsicObjects / documents
    /// </summary>
    internal interface ISlotCreator
    {
        /// <summary>
        /// Each method takes the target object last and returns void, so a caller sees the result
        /// only as a change to that object.
        /// </summary>
        void CreateHashSlot(string hash, IRegistryObject regObj);
        /// <summary>
        /// The size arrives as a long, while the hash and repository ID are strings.
        /// </summary>
        void CreateSizeSlot(long size, IRegistryObject regObj);
        void CreateRepositoryUniqueIdSlot(string repoID, IRegistryObject regObj);
    }
}
