/*
 * Immutable links of a temporary file, holding its location as a Uri read from JSON; equality and
 * hash follow that Uri value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace Meldanix.ShareBaseSdk.Models
{
	class ShareBaseTempFileLinks : IShareBaseTempFileLinks, IEquatable<ShareBaseTempFileLinks>
	{
		public Uri Location { get; }

		[JsonConstructor]
		public ShareBaseTempFileLinks(Uri location)
		{
			Location = location;
		}

		[ExcludeFromCodeCoverage]
		public override bool Equals(object obj)
		{
			return Equals(obj as ShareBaseTempFileLinks);
		}

		[ExcludeFromCodeCoverage]
		public bool Equals(ShareBaseTempFileLinks other)
		{
			// The default Uri comparer treats two null locations as equal and compares non-null
			// ones by Uri.Equals, not by reference.
			return other != null 
			                     && EqualityComparer<Uri>.Default.Equals(Location, other.Location);
		}

		[ExcludeFromCodeCoverage]
		public override int GetHashCode()
		{
			// A null Location hashes as 0, so the result is then the seed alone.
			return 1369928374 + EqualityComparer<Uri>.Default.GetHashCode(Location);
		}

		[ExcludeFromCodeCoverage]
		public static bool operator ==(ShareBaseTempFileLinks left, ShareBaseTempFileLinks right)
		{
			return EqualityComparer<ShareBaseTempFileLinks>.Default.Equals(left, right);
		}

		[ExcludeFromCodeCoverage]
		public static bool operator !=(ShareBaseTempFileLinks left, ShareBaseTempFileLinks right)
		{
			return !(left == right);
		}
	}
}
