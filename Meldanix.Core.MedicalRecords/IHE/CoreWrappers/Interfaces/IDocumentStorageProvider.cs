/*
 * Declares an internal store for IHE streamed documents. StoreNewDocument creates a document from
 * a streamed document, and StoreRevision adds a revision to an existing ICoreDocumentWrapper. Both
 * run under a caller-supplied IDataAccessRoot and return a document wrapper.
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
namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces
{
	/// <summary>
	/// Provides a mechanism to store IHE documents
	/// </summary>
	internal interface IDocumentStorageProvider
	{
		Interfaces.ICoreDocumentWrapper StoreNewDocument(Data.Interfaces.IDataAccessRoot root, IHE.Interfaces.IIHEStreamedDocument streamedDocument);
		/// <summary>
		/// StoreRevision requires an existing document wrapper, such as one returned by
		/// StoreNewDocument or ICoreWrapper.LoadDocument.
		/// </summary>
		Interfaces.ICoreDocumentWrapper StoreRevision(Data.Interfaces.IDataAccessRoot root, Interfaces.ICoreDocumentWrapper coreDocument, IHE.Interfaces.IIHEStreamedDocument streamedDocument);
	}
}
