using Meldanix.Data.Legacy;

using System.Collections.Generic;

namespace Meldanix.FullText.Models
{
	/// <summary>
	/// A list of <see cref="FtIndexDocument"/>s.
	/// </summary>
	public class FtIndexDocumentList : DataObjectList<FtIndexDocument>
	{
		/// <summary>
		/// An empty list.
		/// </summary>
		public static readonly FtIndexDocumentList Empty = new FtIndexDocumentList();

		#region Constructors

		/// <summary>
		/// Constructs a new empty list.
		/// </summary>
		public FtIndexDocumentList() : base() { }

		/// <summary>
		/// Constructs a new list with the provided documents
		/// </summary>
		public FtIndexDocumentList(IEnumerable<FtIndexDocument> docs) : base(docs) { }

		#endregion
	}
}
