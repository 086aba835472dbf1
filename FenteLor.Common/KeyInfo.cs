namespace FenteLor.Common
{
	/// <summary>
	/// Values for the MaxNumKey of a column definition.
	/// </summary>
	internal static class KeyInfo
	{
		/// <summary>
		/// The column draws no number from a maxnumkeys counter: MaxNumKey 0, as every other table
		/// object writes for such columns.
		/// </summary>
		internal const int NOT_MAXNUMKEY = 0;
	}
}
