using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	/// <summary>
	/// Orders documents; SetDocumentTypeOrder supplies the document type order the comparison uses.
	/// </summary>
	public interface IDeficiencyPopDocumentComparer : IComparer<DeficiencyPopDocument>
	{
		void SetDocumentTypeOrder(List<long> docTypeIdList);
	}
}
