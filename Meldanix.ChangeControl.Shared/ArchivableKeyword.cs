namespace Meldanix.ChangeControl.Shared
{
	/// <summary>
	/// Contains information on a single archivable keyword.
	/// </summary>
	public class ArchivableKeyword
	{
		/// <summary>
		/// The object type ID of the keyword type to archive.
		/// </summary>
		public long TypeId { get; }
		/// <summary>
		/// The name of the keyword to archive.
		/// </summary>
		public string Name { get; }
		/// <summary>
		/// The value of the keyword to archive.
		/// </summary>
		public string Value { get; }
		/// <summary>
		/// The data type of the keyword to archive.
		/// </summary>
		public string DataType { get; }

		/// <summary>
		/// Creates a new instance of the class "ArchivableKeyword"
		/// </summary>
		public ArchivableKeyword(long keywordTypeId, string name, string value, string dataType)
		{
			// All four values are stored unchecked; Value and DataType stay strings, and any
			// conversion happens where the keyword is archived.
			TypeId = keywordTypeId;
			Name = name;
			Value = value;
			DataType = dataType;
		}
	}
}
