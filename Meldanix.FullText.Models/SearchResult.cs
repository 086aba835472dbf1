using Meldanix.Common.Core.IDOL;
using Meldanix.Core;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.FullText.Models
{
	/// <summary>
	/// The result of a search.
	/// </summary>
	[Serializable]
	public class SearchResult : ISerializable
	{
		#region Constructors

		/// <summary>
		/// Gets a <see cref="SearchResult"/> with the UID set.
		/// </summary>
		public SearchResult(string uid)
		{
			UID = uid;
			// UID must be non-null, since it is dereferenced by the identifier conversion.
			Identifier = uid.ToIdentifier();
			PagesWithHits = new List<int>();
		}

		/// <summary>
		/// Gets a <see cref="SearchResult"/> from serialized data.
		/// </summary>
		public SearchResult(SerializationInfo info, StreamingContext context)
		{
			UID = info.GetString("uid");
			// Identifier is not serialized; it is rebuilt from the UID on load.
			Identifier = UID.ToIdentifier();
			Score = info.GetDouble("score");
			Summary = info.GetString("summary");
			Name = info.GetString("name");
			DisplayItems = info.GetValue("displayColumns", typeof(DocumentDisplayItemList)) as DocumentDisplayItemList;
			PagesWithHits = info.GetValue("pagesWithHits", typeof(List<int>)) as List<int>;
			// Score and hit data beyond these keys, HitCount, Document and the internal index
			// fields, are not serialized; HitCount comes back as zero.
			HitCount = 0;
		}

		#endregion Constructors

		#region Fields

		/// <summary>
		/// The unique identifier of the result.
		/// </summary>
		public string UID;

		/// <summary>
		/// A value representing the quality of the matching document to the query - a higher score indicates a greater degree of similarity between the document and query, but cannot be interpreted on an absolute scale.
		/// </summary>
		public double Score;

		/// <summary>
		/// A summary of the context of the Hits.
		/// </summary>
		public string Summary;

		/// <summary>
		/// The number of HitCounts.
		/// </summary>
		public int HitCount;

		/// <summary>
		/// The name of the rendition.
		/// </summary>
		public string Name;

		/// <summary>
		/// Gets the identifier associated with this result.
		/// </summary>
		public ContentIndexIdentifier Identifier;

		/// <summary>
		/// Gets the containers of requested display item information.
		/// </summary>
		public DocumentDisplayItemList DisplayItems;

		/// <summary>
		/// Gets the document.
		/// </summary>
		public IDocument Document;

		/// <summary>
		/// Gets the pages with hits.
		/// </summary>
		public List<int> PagesWithHits;

		/// <summary>
		/// The document index id that this result belongs with.
		/// </summary>
		internal int DocumentIndexID;

		/// <summary>
		/// The relative path to the document index file
		/// </summary>
		internal string IndexPath;

		#endregion Fields

		#region ISerializable implementation

		/// <inheritdoc/>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("uid", UID);
			info.AddValue("score", Score);
			info.AddValue("summary", Summary);
			info.AddValue("name", Name);
			// The key names here must match the deserialization constructor exactly.
			info.AddValue("displayColumns", DisplayItems, typeof(DocumentDisplayItemList));
			info.AddValue("pagesWithHits", PagesWithHits, typeof(List<int>));
		}

		#endregion
	}
}
