/*
 * Immutable document record read from JSON, with its link map turned into URIs on demand and
 * identity based on DocumentId.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace Meldanix.ShareBaseSdk.Models
{
	[DebuggerDisplay("{ContentUri}", Name = "{DocumentId} - {DocumentName}")]
	public class ShareBaseDocument : IShareBaseDocument, IEquatable<ShareBaseDocument>
	{
		public long DocumentId { get; }
		public string DocumentName { get; }
		public long FolderId { get; }
		public DateTime DateModified { get; }
		public Dictionary<string, string> Links { get; }
		/// <summary>
		/// Each read builds a new Uri from Links["Content"]; a missing key throws
		/// KeyNotFoundException, and a relative string throws UriFormatException.
		/// </summary>
		public Uri ContentUri => new Uri(Links["Content"]);
		/// <summary>
		/// Same rules for the "Self" key.
		/// </summary>
		public Uri Self => new Uri(Links["Self"]);

		[JsonConstructor]
		public ShareBaseDocument(long documentId, string documentName, long folderId, DateTime dateModified,
			Dictionary<string, string> links)
		{
			DocumentId = documentId;
			DocumentName = documentName;
			FolderId = folderId;
			DateModified = dateModified;
			Links = links;
		}

		[ExcludeFromCodeCoverage]
		public override bool Equals(object obj)
		{
			return Equals(obj as ShareBaseDocument);
		}

		[ExcludeFromCodeCoverage]
		public bool Equals(ShareBaseDocument other)
		{
			// Name, folder, date and links are ignored: two records with one DocumentId are equal.
			return other != null &&
			       DocumentId == other.DocumentId;
		}

		[ExcludeFromCodeCoverage]
		public override int GetHashCode()
		{
			// Hash from DocumentId only, so equal records hash alike.
			return 36316481 + DocumentId.GetHashCode();
		}

		[ExcludeFromCodeCoverage]
		public static bool operator ==(ShareBaseDocument left, ShareBaseDocument right)
		{
			return EqualityComparer<ShareBaseDocument>.Default.Equals(left, right);
		}

		[ExcludeFromCodeCoverage]
		public static bool operator !=(ShareBaseDocument left, ShareBaseDocument right)
		{
			return !(left == right);
		}
	}
}
