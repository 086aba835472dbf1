/*
 * Immutable tag-search result read from JSON: a total count and a map of embedded lists, of which
 * equality reads only the "Documents" entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Newtonsoft.Json;

namespace Meldanix.ShareBaseSdk.Models
{
	class TagSearchResponse : ITagSearchResponse, IEquatable<TagSearchResponse>
	{
		public long TotalCount { get; }

		public Dictionary<string, List<IShareBaseDocument>> Embedded { get; }

		[JsonConstructor]
		public TagSearchResponse(long totalCount, Dictionary<string, List<IShareBaseDocument>> embedded)
		{
			TotalCount = totalCount;
			Embedded = embedded;
		}

		[ExcludeFromCodeCoverage]
		public override bool Equals(object obj)
		{
			return Equals(obj as TagSearchResponse);
		}

		[ExcludeFromCodeCoverage]
		public bool Equals(TagSearchResponse other)
		{
			// Both objects must have a "Documents" key or the indexer throws KeyNotFoundException;
			// the lists must match in order, item by item, with documents compared by their own
			// Equals, for example by DocumentId for ShareBaseDocument.
			return other != null &&
			       TotalCount == other.TotalCount &&
			       Embedded["Documents"].SequenceEqual(other.Embedded["Documents"]);
		}

		[ExcludeFromCodeCoverage]
		public override int GetHashCode()
		{
			var hashCode = 1037539035;
			hashCode = hashCode * -1521134295 + TotalCount.GetHashCode();
			// The dictionary adds its own default hash, not a hash of its contents.
			hashCode = hashCode * -1521134295 + EqualityComparer<Dictionary<string, List<IShareBaseDocument>>>.Default.GetHashCode(Embedded);
			return hashCode;
		}

		[ExcludeFromCodeCoverage]
		public static bool operator ==(TagSearchResponse left, TagSearchResponse right)
		{
			return EqualityComparer<TagSearchResponse>.Default.Equals(left, right);
		}

		[ExcludeFromCodeCoverage]
		public static bool operator !=(TagSearchResponse left, TagSearchResponse right)
		{
			return !(left == right);
		}
	}
}
