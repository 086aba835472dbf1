using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	internal interface IDocumentDataModelToDeficiencyPopDocumentAdapter
	{
		/// <summary>
		/// Pairs a document data model with its analyst deficiencies to form one review document.
		/// </summary>
		DeficiencyPopDocument ToDeficiencyPopDocument(DeficiencyPopDocumentDataModel document, IEnumerable<DeficiencyPopAnalystDeficiency> analystDeficiencyList);
	}
}
