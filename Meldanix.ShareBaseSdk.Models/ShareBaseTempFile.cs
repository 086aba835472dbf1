/*
 * Immutable description of a temporary file read from JSON, implementing the interface that the
 * create-temp-file endpoints return and that is sent back as a JSON header when making a document
 * from it. Unlike the other models here, equality and hash use every member, including the links.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace Meldanix.ShareBaseSdk.Models
{
	class ShareBaseTempFile : IShareBaseTempFile, IEquatable<ShareBaseTempFile>
	{
		public string Identifier { get; }

		public string FileName { get; }

		public long CurrentSize { get; }

		public long VolumeId { get; }

		public IShareBaseTempFileLinks Links { get; }

		[JsonConstructor]
		public ShareBaseTempFile(string identifier, string fileName, long currentSize, long volumeId, IShareBaseTempFileLinks links)
		{
			Identifier = identifier;
			FileName = fileName;
			CurrentSize = currentSize;
			VolumeId = volumeId;
			Links = links;
		}

		[ExcludeFromCodeCoverage]
		public override bool Equals(object obj)
		{
			return Equals(obj as ShareBaseTempFile);
		}

		[ExcludeFromCodeCoverage]
		public bool Equals(ShareBaseTempFile other)
		{
			// Links are compared through the default comparer, which calls the links object's own
			// Equals, so two ShareBaseTempFileLinks with the same Location count as equal; null on
			// both sides also matches.
			return other != null 
										&& Identifier == other.Identifier
										&& FileName == other.FileName 
										&& CurrentSize == other.CurrentSize
										&& VolumeId == other.VolumeId 
										&& EqualityComparer<IShareBaseTempFileLinks>.Default.Equals(Links, other.Links);
		}

		[ExcludeFromCodeCoverage]
		public override int GetHashCode()
		{
			// Each step multiplies the running hash and adds the next member's hash; overflow
			// wraps in the default unchecked context, and null strings or links add 0.
			var hashCode = -2086956551;
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Identifier);
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(FileName);
			hashCode = hashCode * -1521134295 + CurrentSize.GetHashCode();
			hashCode = hashCode * -1521134295 + VolumeId.GetHashCode();
			hashCode = hashCode * -1521134295 + EqualityComparer<IShareBaseTempFileLinks>.Default.GetHashCode(Links);
			return hashCode;
		}

		[ExcludeFromCodeCoverage]
		public static bool operator ==(ShareBaseTempFile left, ShareBaseTempFile right)
		{
			return EqualityComparer<ShareBaseTempFile>.Default.Equals(left, right);
		}

		[ExcludeFromCodeCoverage]
		public static bool operator !=(ShareBaseTempFile left, ShareBaseTempFile right)
		{
			return !(left == right);
		}
	}
}
