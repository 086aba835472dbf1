using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared
{
	/// <summary>
	/// Encapsulation of a Document column as a map design document.
	/// </summary>
	public class DocumentColumn : IDocumentColumn
	{
		/// <summary>
		/// The docid to represent the document column map, at 0, as well as sorting to the top of the
		/// exported package's doccolumns.json file.
		/// </summary>
		public static string DefaultDocumentId => "0";

		/// <summary>
		/// The column to place the document id in.
		/// </summary>
		public string ColumnName { get; }

		/// <summary>
		/// The DocID itself. For the DocumentColumn map though this is a plain integer value, as it
		/// will always be equal to "0".
		/// </summary>
		public long DocID { get; }

		/// <summary>
		/// Creates a new instance of the doccolumn object.
		/// </summary>
		public DocumentColumn(string column, long docid)
		{
			// Both values are stored unchecked; by the property comments, the map document uses
			// DefaultDocumentId, which is 0.
			ColumnName = column;
			DocID = docid;
		}
	}
}
