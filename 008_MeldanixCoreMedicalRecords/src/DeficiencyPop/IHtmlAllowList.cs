using System.IO;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	/// <summary>
	/// Contains functions pertaining to HTML allow list insertion and retrieval.
	/// </summary>
	public interface IHtmlAllowList
	{
		/// <summary>
		/// Stores the HTML tags and attributes said in a converted document's stream.
		/// </summary>
		/// <param name="convertedDocumentStream">The converted stream in memory.</param>
		void SaveHtmlToAllowList(Stream convertedDocumentStream);
	}
}
