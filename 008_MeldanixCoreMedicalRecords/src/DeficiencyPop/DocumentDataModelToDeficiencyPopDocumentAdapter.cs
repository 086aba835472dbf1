using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal sealed class DocumentDataModelToDeficiencyPopDocumentAdapter : IDocumentDataModelToDeficiencyPopDocumentAdapter
    {
        /// <summary>
        /// Copies document fields and attaches the given deficiency list as is, without copying it.
        /// </summary>
        public DeficiencyPopDocument ToDeficiencyPopDocument(DeficiencyPopDocumentDataModel documentDataModel, IEnumerable<DeficiencyPopAnalystDeficiency> analystDeficiencyList)
        {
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
