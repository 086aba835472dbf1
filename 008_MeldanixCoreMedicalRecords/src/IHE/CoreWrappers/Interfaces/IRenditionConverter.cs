using Meldanix.Common.Core.Documents;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.RenditionConversion;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces
{
	/// <summary>
	/// Provides methods to convert documents and manage revisions
	/// </summary>
	public interface IRenditionConverter
	{
		/// <summary>
		/// Produces a conversion result that the caller must dispose.
		/// </summary>
		IConversionResult ConvertImagesToMultiPageTiff(Data.Interfaces.IDataAccessRoot root);
		/// <summary>
		/// OverwriteRendition replaces the current rendition; StoreConversionAsRevision keeps it
		/// and stores a new revision instead.
		/// </summary>
		ICoreRenditionWrapper OverwriteRendition(Data.Interfaces.IDataAccessRoot root, IConversionResult conversionResult);
		ICoreRenditionWrapper StoreConversionAsRevision(Data.Interfaces.IDataAccessRoot root, IConversionResult conversionResult);
	}
}
