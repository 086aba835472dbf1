/*
 * Immutable folder share read from JSON, adding a reference string to the share id, folder id and
 * links; identity rests on ShareId alone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace Meldanix.ShareBaseSdk.Models
{
	public class FolderShare : IEquatable<FolderShare>
	{
		public long ShareId { get; }
		public long FolderId { get; }
		public string ReferenceString { get; }
		public FolderShareLinks Links { get; }

		[JsonConstructor]
		public FolderShare(long shareId, long folderId, string referenceString, FolderShareLinks links)
		{
			this.ShareId = shareId;
			this.FolderId = folderId;
			this.ReferenceString = referenceString;
			this.Links = links;
		}

		[ExcludeFromCodeCoverage]
		public override bool Equals(object obj)
		{
			return Equals(obj as FolderShare);
		}

		[ExcludeFromCodeCoverage]
		public bool Equals(FolderShare other)
		{
			// Folder, reference string and links are ignored, so two shares with one ShareId are
			// equal; a null other is never equal.
			return other != null &&
							this.ShareId == other.ShareId;
		}

		[ExcludeFromCodeCoverage]
		public override int GetHashCode()
		{
			// Hash from ShareId only, in step with Equals.
			return -1738135763 + this.ShareId.GetHashCode();
		}

		[ExcludeFromCodeCoverage]
		public static bool operator ==(FolderShare left, FolderShare right)
		{
			// Null-aware through the default comparer: two nulls are equal.
			return EqualityComparer<FolderShare>.Default.Equals(left, right);
		}

		[ExcludeFromCodeCoverage]
		public static bool operator !=(FolderShare left, FolderShare right)
		{
			return !(left == right);
		}
	}
}
