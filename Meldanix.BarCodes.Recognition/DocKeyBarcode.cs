namespace Meldanix.BarCodes.Recognition
{
	/// <summary>
	/// Flag indicating the type of keyword in the barcode.
	/// </summary>
	public enum DocKeyBarcode
	{
		/// <summary>
		/// An invalid keyword type.
		/// </summary>
		None = 0,

		/// <summary>
		/// If this is used, indicates the barcode mapping will map to the document type.
		/// </summary>
		DocumentTypeBarcode = 1,

		/// <summary>
		/// If this is used, indicates the barcode mapping will map to a keyword type.
		/// </summary>
		KeywordBarcode = 2,
		DocTypeId = 3,
		KeywordData = 4,
	}
}
