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
namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    using System;
    using System.Collections.Generic;
    using Common;
    using Common.Core.MedicalRecords.IHE;
    using Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
    using Common.Core.MedicalRecords.IHE.Model.Interfaces;
    using IHE.Interfaces;
    using Interfaces;

    /// <summary>
    /// This is the <see cref="SystemMetadataProcessor"/> class.
    /// It is intended to be a standardized processor to do any work pertaining to the regrid
    /// and maintenance of the system metadata (RIMObjects).
    /// </summary>
    internal class SystemMetadataProcessor
    {
        /// <summary>
        /// The documents are held as given and enumerated again by each method, so a lazily built
        /// sequence is rebuilt on every call.
        /// </summary>
        private readonly IEnumerable<IIHEStreamedDocument> _streamedDocuments;
        private readonly ICommunity _community;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemMetadataProcessor" /> class.
        /// </summary>
        /// <param name="streamedDocuments">List of <see cref="IIHEStreamedDocument"/>.</param>
        /// <param name="community">The <see cref="ICommunity"/> used.</param>
        public SystemMetadataProcessor(IEnumerable<IIHEStreamedDocument> streamedDocuments, ICommunity community)
        {
            // Both guards run before any field is set, so a half-built processor is never left
            // behind.
            Guard.VerifyArgumentNotNull(streamedDocuments, nameof(streamedDocuments));
            Guard.VerifyArgumentNotNull(community, nameof(community));
            _streamedDocuments = streamedDocuments;
            _community = community;
        }

        /// <summary>
        /// Used to do any work related to validating the document byte data.
        /// </summary>
        public void ValidateDocumentByteData()
        {
            // Each streamed document checks its own bytes; the first one that throws stops the
            // rest from being checked.
            _streamedDocuments.Action(s => { s.ValidateByteData(); });
        }

        /// <summary>
        /// Used to setup or update the registry object context using the given parser and the given search algorithm.
        /// </summary>
        /// <param name="registryObjects">The <see cref="IEnumerable{IRegistryObject}"/>.</param>
        /// <param name="parser">The <see cref="IRegistryObjectParser"/>.</param>
        /// <param name="search">The <see cref="IAttributeSearch"/>.</param>
        /// <returns>
        /// An <see cref="IEnumerable{IRegistryObject}"/> that contains the updated back links to the parent object on
        /// the child object for the current list of <see cref="IRegistryObject"/>.
        /// </returns>
        public IEnumerable<IRegistryObject> UpdateRegistryObjectContext(IEnumerable<IRegistryObject> registryObjects, IRegistryObjectParser parser, IAttributeSearch search)
        {
            // The returned sequence, not the one passed in, carries the parent back links, so
            // callers must use the result.
            return parser.SetupContext(registryObjects, search);
        }

        /// <summary>
        /// Used to get the transaction data from the streamed documents and the registry object list contained in the Envelope body.
        /// </summary>
        /// <param name="root">The <see cref="TransactionRoot"/>.</param>
        /// <param name="parser">The <see cref="IRegistryObjectParser"/> to use.</param>
        /// <param name="registryObjectList">The <see cref="IRegistryObjectList"/>.</param>
        /// <returns>An <see cref="IIHETransactionData"/> containing the associated document and relationship data.</returns>
        public IIHETransactionData GetTransactionData(TransactionRoot root, IRegistryObjectParser parser, IRegistryObjectList registryObjectList)
        {
            // The processor's own documents and community are passed along, so the data always
            // reflects what was given at construction.
            return IHETransaction.ProcessTransactionData(root, _streamedDocuments, registryObjectList, parser, _community);
        }

        /// <summary>
        /// Used to update all of the symbolic IDs contained in the transaction data.
        /// </summary>
        /// <param name="parser">The <see cref="IRegistryObjectParser"/> to use.</param>
        /// <param name="registryObjects">The <see cref="IEnumerable{IRegistryObject}"/>.</param>
        /// <param name="transactionData">The <see cref="IIHETransactionData"/>.</param>
        public void UpdateSymbolicIds(IRegistryObjectParser parser, IEnumerable<IRegistryObject> registryObjects, IIHETransactionData transactionData)
        {
            // Symbolic IDs are rewritten inside the given transaction data, so this should follow
            // GetTransactionData for the same list.
            IHETransaction.UpdateAllSymbolicIds(parser, registryObjects, transactionData);
        }
    }
}
