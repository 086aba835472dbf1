namespace Meldanix.BarCodes.Recognition
{
	/// <summary>
	/// A barcode and the field that matched it.
	/// </summary>
	public sealed class BarCodeFieldMatch
	{
		/// <summary>
		/// Constructs the <see cref="BarCodeFieldMatch"/> type.
		/// </summary>
		/// <param name="barCode">The barcode.</param>
		/// <param name="field">The matched field.</param>
		public BarCodeFieldMatch(BarCode barCode, IBarCodeField field)
		{
			// Both references are stored as given, without null checks.
			BarCode = barCode;
			Field = field;
		}

		/// <summary>
		/// The barcode.
		/// </summary>
		public BarCode BarCode { get; }

		/// <summary>
		/// The matched field.
		/// </summary>
		public IBarCodeField Field { get; }
	}
}
