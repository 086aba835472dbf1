/*
 * Contract for creating resources in a data source from raw bytes, either brand new or from
 * existing data, and for producing unique file names.
 */
namespace Meldanix.WorkView.Services {
	/// <summary>
	/// Defines an interface for a service that acts on resources.
	/// </summary>
	public interface IResourceService
	{
		Meldanix.WorkView.Solutions.IResource CreateBrandNew(
			string dataSourceName, 
			string resourceName, 
			string contentType,
			string resourceFileName, 
			byte[] resourceData, 
			WorkViewFolderOption folderToSaveTo, 
			DatabaseEncodingOption encoding,
			StockResource stockResourceType = StockResource.None);

		/// <summary>
		/// Takes exactly the same parameters as CreateBrandNew, so only the method chosen separates
		/// the two paths.
		/// </summary>
		Meldanix.WorkView.Solutions.IResource CreateFromExisting(
			string dataSourceName,
			string resourceName,
			string contentType,
			string resourceFileName,
			byte[] resourceData,
			WorkViewFolderOption folderToSaveTo,
			DatabaseEncodingOption encoding,
			StockResource stockResourceType = StockResource.None);

		string GenerateUniqueFileName(string dataSourceName);
	}
}
