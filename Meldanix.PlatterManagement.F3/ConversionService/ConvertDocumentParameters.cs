namespace Meldanix.PlatterManagement.F3.ConversionService
{
	/// <summary>
	/// Contains parameters used to convert an individual document.
	/// </summary>
	public class ConvertDocumentParameters
	{
		/// <summary>
		/// The <see cref="Meldanix.Core.Data.Item"/> shared id of the selected document.
		/// </summary>
		public long DocumentId { get; set; }

		/// <summary>
		/// The disk group to convert the document to.
		/// </summary>
		public long ConversionDiskGroupNum { get; set; }

		/// <summary>
		/// Boolean value for whether conversion only needs to return files from AppUtilities,
		/// or if it also needs to return the ItemID from PlatterManagement.
		/// </summary>
		public bool OnlyNeedFiles { get; set; }

		/// <summary>
		/// Optional Field to allow the conversion task id to passed in.
		/// </summary>
		public long? TaskId { get; set; }

		/// <summary>
		/// Class used for optional inputs, can be null if these inputs are not needed.
		/// </summary>
		public ConversionOptionalInfo OptionalInfo { get; set; }
	}
}
