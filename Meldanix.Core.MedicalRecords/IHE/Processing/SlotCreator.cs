/*
 * Adds single-valued slots for the repository unique ID, hash and size to a registry object. Each
 * public method passes a fixed slot name to createSlot, which builds one slot per call.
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
using System.Globalization;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    internal class SlotCreator : ISlotCreator
    {
        public void CreateRepositoryUniqueIdSlot(string repoID, IRegistryObject registryObj)
        {
            createSlot("repositoryUniqueId", repoID, registryObj);
        }

        public void CreateHashSlot(string hash, IRegistryObject registryObj)
        {
            createSlot("hash", hash, registryObj);
        }

        public void CreateSizeSlot(long size, IRegistryObject registryObj)
        {
            // Formatted with the invariant culture so the text does not depend on the server's
            // culture; for example, 2048 becomes "2048".
            createSlot("size", size.ToString(CultureInfo.InvariantCulture), registryObj);
        }

        /// <summary>
        /// Each call builds a new slot holding exactly one value and passes it to the registry
        /// object's AddSlot.
        /// </summary>
        private void createSlot(string slotName, string value, IRegistryObject registryObj)
        {
            var slot = new EbRIMSlotModel();
            slot.Name = slotName;
            slot.AddValue(value);
            registryObj.AddSlot(slot);
        }
    }
}
