/*
 * Holds the parsed content of a submission: the registry object list, the streamed documents, the
 * document entries, one submission set and the associations.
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
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    public interface IIHETransactionData
    {
        IRegistryObjectList RegistryObjects { get; }
        IEnumerable<IIHEStreamedDocument> IHEDocuments { get; }
        IEnumerable<IHEDocumentEntry> DocumentEntries { get; }
        IHESubmissionSet SubmissionSet { get; }
        IEnumerable<IHEAssociation> Associations { get; }
        /// <summary>
        /// Unlike the properties, this method needs a data access root, because it checks stored
        /// data for a document that matches the given relationship.
        /// </summary>
        bool HasMatchingDocument(IDataAccessRoot root, IDocumentRelationship documentRelationship);
    }
}
