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
namespace Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval
{
    using Common.Core.MedicalRecords.IHE.Model.Interfaces;
    using CoreWrappers.Interfaces;
    using Interfaces;

    /// <summary>
    /// This is the <see cref="DocumentUIDRetrievalProperties"/> implemenation of the <see cref="IDocumentUIDRetrievalProperties"/>
    /// interface.
    /// </summary>
    internal sealed class DocumentUIDRetrievalProperties : IDocumentUIDRetrievalProperties
    {
        #region Implementation of IDocumentUIDRetrievalProperties

        /// <summary>
        /// Gets or sets the unique ID of the document.
        /// </summary>
        /// <value>The unique ID.</value>
        public string UniqueId
        {
            // Used in the error messages and responses of a retrieval by unique ID.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the <see cref="ICommunity" />.
        /// </summary>
        /// <value>The <see cref="ICommunity" />.</value>
        public ICommunity Community
        {
            // A retrieval rejects a null community when it is constructed.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the <see cref="IDocumentEntryLoader" />.
        /// </summary>
        /// <value>The <see cref="IDocumentEntryLoader" />.</value>
        public IDocumentEntryLoader DocumentEntryLoader
        {
            // Read in the retrieval's base call, before any null check on these properties.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the <see cref="IResponseCreator" />.
        /// </summary>
        /// <value>The <see cref="IResponseCreator" />.</value>
        public IResponseCreator ResponseCreator
        {
            // Builds both the success and the error responses.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the <see cref="IStreamingProvider" />.
        /// </summary>
        /// <value>The <see cref="IStreamingProvider" />.</value>
        public IStreamingProvider StreamingProvider
        {
            // Prepares the download and hashes the streamed file.
            get;
            set;
        }

        #endregion
    }
}
