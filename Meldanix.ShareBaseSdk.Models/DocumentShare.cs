/*
 * Immutable document share read from JSON, with identity based on ShareId alone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace Meldanix.ShareBaseSdk.Models
{
	public class DocumentShare : IEquatable<DocumentShare>
	{

		public long ShareId { get; }
		public long DocumentId { get; }
		public DocumentShareLinks Links { get; }

		[JsonConstructor]
		public DocumentShare(long shareId, long documentId, DocumentShareLinks links)
		{
			this.ShareId = shareId;
			this.DocumentId = documentId;
			this.Links = links;
		}

		[ExcludeFromCodeCoverage]
		public override bool Equals(object obj)
		{
			return Equals(obj as DocumentShare);
		}

		[ExcludeFromCodeCoverage]
		public bool Equals(DocumentShare other)
		{
			// Two shares with the same ShareId are equal even if DocumentId or Links differ; a
			// null other is never equal.
			return other != null &&
							this.ShareId == other.ShareId;
		}

		[ExcludeFromCodeCoverage]
		public override int GetHashCode()
		{
			// The hash uses only ShareId, matching Equals, so equal shares hash alike.
			return -1738135763 + this.ShareId.GetHashCode();
		}

		[ExcludeFromCodeCoverage]
		public static bool operator ==(DocumentShare left, DocumentShare right)
		{
			// The default comparer handles null on either side, so two null references compare
			// equal and a single null compares unequal.
			return EqualityComparer<DocumentShare>.Default.Equals(left, right);
		}

		[ExcludeFromCodeCoverage]
		public static bool operator !=(DocumentShare left, DocumentShare right)
		{
			return !(left == right);
		}
	}
}
