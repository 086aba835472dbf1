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
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Internal class to contain an <see cref="IRegistryObjectList"/> and an optional <see cref="IDocumentRelationship"/>. 
    /// Needed internally for PRPA_IN201306UV02 in order to have the IHE override attachments.
    /// </summary>
    internal sealed class RegistryObjectListContainer : IRegistryObjectListContainer
    {
        /// <summary>
        /// The collection of submitted objects and associations in ebRIM format.
        /// </summary>
        public IRegistryObjectList RegistryObjectList { get; set; }
        /// <summary>
        /// An optional document relationship.
        /// </summary>
        public IDocumentRelationship DocumentRelationship { get; set; }
    }
}
