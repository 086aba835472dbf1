namespace Meldanix.BarCodes.Recognition
{
	/// <summary>
	/// Represents a field value read from a barcode directly.  Allows for separating the parsing of the field from the data.
	/// </summary>
	public interface IBarCodeField
	{
		/// <summary>
		/// Gets the mapping ID for the barcode field.
		/// </summary>
		long ID { get; }

		/// <summary>
		/// Gets the minimum occurrences of the barcode field, based on the OBBARCODEITEM.
		/// </summary>
		long MinOccurrences { get; }

		/// <summary>
		/// Gets the decimal place configurations.
		/// </summary>
		long DecimalPlaces { get; }

		/// <summary>
		/// Gets the decimal symbols.
		/// </summary>
		string DecimalSymbol { get; }

		/// <summary>
		/// Gets the group symbol.
		/// </summary>
		string GroupSymbol { get; }

		/// <summary>
		/// Gets the currency masks.
		/// </summary>
		long CurrencyMask { get; }

		/// <summary>
		/// Gets the date separator character.
		/// </summary>
		char DateSeparator { get; }

		/// <summary>
		/// Gets the date formats which may be present.
		/// </summary>
		DateFormatting DateFormat { get; }

		/// <summary>
		/// Gets whether these fields are barcoded or document type that map to this barcode item.
		/// </summary>
		DocKeyBarcode KeywordFlag { get; }

		/// <summary>
		/// Gets whether unique combination of barcodes should be representing a unique document,
		/// allowing for multiple pages barcoded having the same barcode values.  When false, each
		/// page must be uniquely barcoded with unique index values in order to be successfully imported.
		/// </summary>
		bool IsUnique { get; }

		/// <summary>
		/// Gets the data match configuration.
		/// </summary>
		string DataMatch { get; }

		/// <summary>
		/// Gets the top x configuration.
		/// </summary>
		long TopX { get; }

		/// <summary>
		/// Gets the delta x configuration.
		/// </summary>
		long DeltaX { get; }

		/// <summary>
		/// Gets the top y configuration.
		/// </summary>
		long TopY { get; }

		/// <summary>
		/// Gets the delta y configuration.
		/// </summary>
		long DeltaY { get; }

		/// <summary>
		/// Gets the numeric key type ID for which this barcode item maps.
		/// </summary>
		long KeyTypeID { get; }

		/// <summary>
		/// Gets the numeric document type ID for which this barcode item maps.
		/// </summary>
		long DocumentTypeID { get; }

		/// <summary>
		/// Gets the operation ID.
		/// </summary>
		long UnityOperationID { get; }
	}
}
