using System.Collections.Generic;
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// An <see cref="IStoreResultsHandler"/> represents an object that forms
    /// the connection between the conversion process and storing the conversion
    /// results in OnBase.
    /// </summary>
    internal interface IStoreResultsHandler
    {
        /// <summary>
        /// Stores the conversion results for the given primary and auxiliary documents.
        /// </summary>
        /// <remarks>
        /// This assumes that the current user is impersonated before being called.
        /// </remarks>
        void StoreResults(
            Diskgroup diskgroup,
            IStoreResultsConversionDocumentAdapter conversionDocumentAdapter,
            ITPCFLogger logger,
            IResultDocument primaryDocument,
            IReadOnlyList<IAuxDocument> auxDocuments);

        /// <summary>
        /// Creates an auxiliary document using the given information.
        /// </summary>
        void CreateAuxiliaryDocument(
            Diskgroup diskgroup,
            IStoreResultsConversionDocumentAdapter conversionDocumentAdapter,
            IAuxDocument newDocInfo,
            int newDocIndex,
            ITPCFLogger logger);
    }
}
