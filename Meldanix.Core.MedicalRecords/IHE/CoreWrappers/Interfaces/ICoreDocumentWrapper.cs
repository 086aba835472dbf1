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
using System;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces
{
	/// <summary>
	/// Wraps a stored core document for IHE exchange, covering storage, download, keywords,
	/// renditions, transaction logging and purge.
	/// </summary>
	public interface ICoreDocumentWrapper
	{
		long ID { get; }
		long DocumentTypeID { get; }
		long LatestRevisionID { get; }
		DateTime DocumentDate { get; }
		DateTime DateStored { get; }
		bool IsDocumentTypeRevisable { get; }

		void SetupStoragePropertiesForRevision(DocumentStorageProperties properties);
		/// <summary>
		/// Returns a string identifying the prepared download for the given revision and file type.
		/// </summary>
		string SetupDocumentDownload(Data.Interfaces.IDataAccessRoot root, IStreamingProvider streamProvider, long revisionID, long fileTypeID);
		IEnumerable<string> GetKeywordValues(Data.Interfaces.IDataAccessRoot root, long keywordTypeID);
		ICoreRenditionWrapper GetDocumentRendition(long revisionID, long fileTypeID);
		/// <summary>
		/// Logs a transaction item against the community for the document entry.
		/// </summary>
		void LogDocumentRetrievalTransactionItem(
			Data.Interfaces.IDataAccessRoot root,
			Common.Core.MedicalRecords.IHE.Model.Interfaces.ICommunity community,
			IHE.Interfaces.IDocumentEntry documentEntry);
		/// <summary>
		/// Logs a transaction item for an XDR document received under ITI-41.
		/// </summary>
		void LogDocumentReceiveXDRTransactionItem_ITI41(
			Data.Interfaces.IDataAccessRoot root,
			Common.Core.MedicalRecords.IHE.Model.Interfaces.ICommunity community,
			IHE.Interfaces.IDocumentEntry documentEntry);

		/// <summary>
		/// Documents are stored in the repository before being sent to the endpoints, so the document transaction item
		/// must reference the repository as the source endpoint. This will log an entry for each endpoint the document was sent to.
		/// </summary>
		/// <param name="endpointDisplayName">The name displayed to the user for the endpoint the document is getting sent to.</param>
		void LogDocumentSourceXDRTransactionItem_ITI41(
			Data.Interfaces.IDataAccessRoot root,
			Common.Core.MedicalRecords.IHE.Model.Interfaces.ICommunity community,
			IHE.Interfaces.IDocumentEntry documentEntry,
			string endpointDisplayName);
		/// <summary>
		/// Logs registration of the document entry with the community.
		/// </summary>
		void LogRegistrationTransactionItem(
			Data.Interfaces.IDataAccessRoot root,
			Common.Core.MedicalRecords.IHE.Model.Interfaces.ICommunity community,
			IHE.Interfaces.IDocumentEntry documentEntry);
		/// <summary>
		/// Removes the document through the given data access root.
		/// </summary>
		void Purge(Data.Interfaces.IDataAccessRoot root);
	}
}
