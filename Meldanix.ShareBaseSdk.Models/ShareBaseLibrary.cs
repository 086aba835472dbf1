/*
 * Sealed library record read from JSON whose setters are internal, so only this assembly can
 * change it after construction; identity rests on LibraryId.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace Meldanix.ShareBaseSdk.Models
{
	[DebuggerDisplay("{SelfUri}", Name = "({LibraryId}) {LibraryName}")]
	public sealed class ShareBaseLibrary : IShareBaseLibrary, IEquatable<ShareBaseLibrary>
	{
		public long LibraryId { get; internal set; }
		public string LibraryName { get; internal set; }
		public Dictionary<string, string> Links { get; internal set; }
		/// <summary>
		/// Unlike the folder helpers, these index Links directly: a missing "Folders" or "Self" key
		/// throws KeyNotFoundException instead of returning null, and each read builds a new Uri.
		/// </summary>
		public Uri FoldersUri => new Uri(Links["Folders"]);
		public Uri SelfUri => new Uri(Links["Self"]);

		[JsonConstructor]
		public ShareBaseLibrary(long libraryId, string libraryName, Dictionary<string, string> links)
		{
			LibraryId = libraryId;
			LibraryName = libraryName;
			Links = links;
		}

		[ExcludeFromCodeCoverage]
		public override bool Equals(object obj)
		{
			return Equals(obj as ShareBaseLibrary);
		}

		[ExcludeFromCodeCoverage]
		public bool Equals(ShareBaseLibrary other)
		{
			// Equality and hash use only LibraryId; changing it through the internal setter while
			// the object is a hash set member or dictionary key would strand it.
			return other != null &&
			       LibraryId == other.LibraryId;
		}

		[ExcludeFromCodeCoverage]
		public override int GetHashCode()
		{
			return 1613537045 + LibraryId.GetHashCode();
		}

		[ExcludeFromCodeCoverage]
		public static bool operator ==(ShareBaseLibrary left, ShareBaseLibrary right)
		{
			return EqualityComparer<ShareBaseLibrary>.Default.Equals(left, right);
		}

		[ExcludeFromCodeCoverage]
		public static bool operator !=(ShareBaseLibrary left, ShareBaseLibrary right)
		{
			return !(left == right);
		}
	}
}
