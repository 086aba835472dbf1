/*
 * Bundles registry objects with a document relationship so both travel together;
 * IPendingItem.GetTransactionData returns one after taking the relationship as input.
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
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// Registry objects together with the document relationship used to build them.
    /// </summary>
    public interface IRegistryObjectListContainer
    {
        IRegistryObjectList RegistryObjectList { get; }
        /// <summary>
        /// Read-only, like the list above; the container gives no way to swap either part after it
        /// is built.
        /// </summary>
        IDocumentRelationship DocumentRelationship { get; }
    }
}
