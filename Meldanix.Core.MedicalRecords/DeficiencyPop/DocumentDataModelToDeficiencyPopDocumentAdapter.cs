/*
 * Copies one document data model and its converted deficiencies into the row that is returned and
 * sorted.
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

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    /// <summary>
    /// Stateless, so one instance can serve every document in the provider's loop.
    /// </summary>
    internal sealed class DocumentDataModelToDeficiencyPopDocumentAdapter : IDocumentDataModelToDeficiencyPopDocumentAdapter
    {
        /// <summary>
        /// Copies document fields and attaches the given deficiency list as is, without copying it.
        /// </summary>
        public DeficiencyPopDocument ToDeficiencyPopDocument(DeficiencyPopDocumentDataModel documentDataModel, IEnumerable<DeficiencyPopAnalystDeficiency> analystDeficiencyList)
        {
            // Derived values are read once here and stay fixed in the copy afterwards; for
            // example, a document with no clinical metadata row gets its item date as its relevant
            // date.
            return
                new DeficiencyPopDocument
                {
                    DocumentID = documentDataModel.ID,
                    DocumentTypeID = documentDataModel.DocumentTypeID,
                    DocumentTypeName = documentDataModel.DocumentTypeName,
                    ClinicallyRelevantDate = documentDataModel.ClinicallyRelevantDate,
                    CanCreateDeficiency = documentDataModel.CanCreateDeficiency,
                    Deficiencies = analystDeficiencyList
                };
        }
    }
}
