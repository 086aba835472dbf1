/*
 * Immutable folder record read from JSON, with nested content in Embedded and helper properties
 * that turn link-map entries into URIs. Identity rests on FolderId alone, and the helpers return
 * null rather than throwing when their key is absent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace Meldanix.ShareBaseSdk.Models
{
	[DebuggerDisplay("{SelfUri}", Name = "ShareBaseFolder ({FolderId}) '{FolderName}'")]
	public class ShareBaseFolder : IShareBaseFolder, IEquatable<ShareBaseFolder>
	{
		public long FolderId { get; }

		public string FolderName { get; }
		public long LibraryId { get; }

		public Dictionary<string, string> Links { get; }

		public IEmbedded Embedded { get; }

		//Each folder holds references to its own related uris, this props are just helpers for convenience
		public Uri FoldersUri
		{
			get
			{
				// TryGetValue makes a missing "Folders" key yield null; a present value must still
				// be an absolute URI string or the Uri constructor throws.
				if (!Links.TryGetValue("Folders", out var folderUri))
				{
					return null;
				}

				return new Uri(folderUri);
			}
		}

		public Uri SelfUri
		{
			get
			{
				// The Self, Documents and Shares helpers follow the same rule with their own keys.
				if (!Links.TryGetValue("Self", out var folderUri))
				{
					return null;
				}

				return new Uri(folderUri);
			}
		}

		public Uri DocumentsUri
		{
			get
			{
				if (!Links.TryGetValue("Documents", out var documents))
				{
					return null;
				}

				return new Uri(documents);
			}
		}

		public Uri SharesUri
		{
			get
			{
				if (!Links.TryGetValue("Shares", out var shares))
				{
					return null;
				}

				return new Uri(shares);
			}
		}

		/// <summary>
		/// Leaves an empty Links map, so every helper returns null; FolderId and LibraryId are 0,
		/// and FolderName and Embedded are null.
		/// </summary>
		public ShareBaseFolder()
		{
			Links = new Dictionary<string, string>();
		}

		[JsonConstructor]
		public ShareBaseFolder(long folderId, string folderName, long libraryId, Dictionary<string, string> links,
			IEmbedded embedded)
		{
			FolderId = folderId;
			FolderName = folderName;
			LibraryId = libraryId;
			Links = links;
			Embedded = embedded;
		}

		[ExcludeFromCodeCoverage]
		public override bool Equals(object obj)
		{
			return Equals(obj as ShareBaseFolder);
		}

		[ExcludeFromCodeCoverage]
		public bool Equals(ShareBaseFolder other)
		{
			// Name, library, links and embedded content are ignored in equality.
			return other != null &&
			       FolderId == other.FolderId;
		}

		[ExcludeFromCodeCoverage]
		public override int GetHashCode()
		{
			// Hash from FolderId only, matching Equals.
			return -366433944 + FolderId.GetHashCode();
		}

		[ExcludeFromCodeCoverage]
		public static bool operator ==(ShareBaseFolder left, ShareBaseFolder right)
		{
			return EqualityComparer<ShareBaseFolder>.Default.Equals(left, right);
		}

		[ExcludeFromCodeCoverage]
		public static bool operator !=(ShareBaseFolder left, ShareBaseFolder right)
		{
			return !(left == right);
		}
	}
}
