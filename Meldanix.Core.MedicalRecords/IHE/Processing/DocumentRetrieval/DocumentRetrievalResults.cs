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
    using CoreWrappers.Interfaces;
    using IHE.Interfaces;
    using Interfaces;

    /// <summary>
    /// This is the <see cref="DocumentRetrievalResults"/> class which represents the results of a
    /// <see cref="IDocumentRetrievalStrategy{TResult}"/>.
    /// </summary>
    internal sealed class DocumentRetrievalResults : IDocumentRetrievalResults
    {
        #region Implementation of IDocumentRetrievalResults

        /// <summary>
        /// Gets or sets the <see cref="IDocumentEntry" />.
        /// </summary>
        /// <value>The <see cref="IDocumentEntry" />.</value>
        public IDocumentEntry DocumentEntry
        {
            // Each property stays null until its step of the retrieval fills it.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the <see cref="IRepositoryDocument" />.
        /// </summary>
        /// <value>The <see cref="IRepositoryDocument" />.</value>
        public IRepositoryDocument RepositoryDocument
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the <see cref="ICoreDocumentWrapper" />.
        /// </summary>
        /// <value>The <see cref="ICoreDocumentWrapper" />.</value>
        public ICoreDocumentWrapper Document
        {
            get;
            set;
        }

        #endregion
    }
}
