using Meldanix.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace Meldanix.Core.FHIR.DocumentReference
{
	/// <inheritdoc />
	public sealed class DocumentReferenceStoreProperties : IDocumentReferenceStoreProperties
	{
		/// <inheritdoc />
		public bool IsUpdate { get; }

		/// <inheritdoc />
		public Stream Stream { get; }

		/// <inheritdoc />
		public string DocumentType { get; }

		/// <inheritdoc />
		public string MimeType { get; }

		/// <inheritdoc />
		public long Size { get; }

		/// <inheritdoc />
		public string Hash { get; }

		/// <inheritdoc />
		public IEnumerable<IKeywordValueMapping> Keywords { get; }

		/// <inheritdoc />
		public IOptionalProperties Optional { get; }

		/// <inheritdoc />
		public bool RequiresUniqueIdentifier { get; }

		/// <param name="stream">Document byte stream.</param>
		/// <param name="documentType">Name of the document type to assign.</param>
		/// <param name="mimeType">Mime type of the document.</param>
		/// <param name="keywords">Keyword associations depending on type.</param>
		/// <param name="optionalProperties">definition for supported optional resources properties</param>
		/// <param name="update">Flag to determine IsValid, depending whether it is an update or not</param>
		/// <param name="requiresUniqueIdentifier">whether or not the 
		///                                        <see cref="DocumentReferenceStoreProperties.OptionalProperties.UniqueIdentifier"/> must be specified</param>
		public DocumentReferenceStoreProperties(Stream stream, string documentType, string mimeType,
			IEnumerable<IKeywordValueMapping> keywords, IOptionalProperties optionalProperties, bool update, bool requiresUniqueIdentifier)
		{
			// Seek and read are required because the constructor reads the whole stream to hash it
			// and then restores the position.
			Guard.VerifyArgumentNotNull(stream, nameof(stream));
			Guard.VerifyArgumentNotFalse(stream.CanSeek, "stream.CanSeek");
			Guard.VerifyArgumentNotFalse(stream.CanRead, "stream.CanRead");
			Guard.VerifyArgumentNotNull(keywords, nameof(keywords));

			IsUpdate = update;
			Stream = stream;
			DocumentType = documentType;
			MimeType = mimeType;
			// Size and Hash are taken once here, so later changes to the stream are not reflected
			// in them.
			Size = stream.Length;
			Hash = calculateHash(stream);
			Keywords = keywords;
			// A null argument becomes an empty set of optional properties, so validators can read
			// Optional without null checks.
			Optional = optionalProperties ?? new OptionalProperties();
			RequiresUniqueIdentifier = requiresUniqueIdentifier;
		}

		// Internal implementation, but can be used to build up list easily across services, not intended for API consumers
		internal sealed class OptionalProperties : IOptionalProperties
		{
			/// <inheritdoc />
			public long? ExpectedSize { get; set; }

			/// <inheritdoc />
			public string ExpectedHash { get; set; }

			/// <inheritdoc />
			public IIdentifier UniqueIdentifier { get; set; } = new UniqueIdentifier();

			/// <inheritdoc />
			public ISet<IIdentifier> Identifiers { get; } = new HashSet<IIdentifier>();
		}

		/// <summary>
		/// Equality and hashing both use System, Value and IsMasterIdentifier with ordinal
		/// comparison, so the HashSet in OptionalProperties drops exact duplicates only.
		/// </summary>
		internal class Identifier : IIdentifier, IEquatable<IIdentifier>
		{
			/// <inheritdoc />
			public string System { get; set; }

			/// <inheritdoc />
			public string Value { get; set; }

			/// <inheritdoc />
			public bool IsMasterIdentifier { get; set; }

			/// <inheritdoc />
			public virtual bool IsValidIdentifier()
			{
				// Either part alone is enough here, unlike UniqueIdentifier, which needs both.
				return !string.IsNullOrWhiteSpace(System)
					   || !string.IsNullOrWhiteSpace(Value);
			}

			/// <summary>
			/// A hashing function that respects the definition of equals.
			/// https://msdn.microsoft.com/en-us/library/system.object.gethashcode(v=vs.110).aspx
			/// </summary>
			public override int GetHashCode()
			{
				// Null is hashed as empty while Equals treats null and empty as different, which
				// still keeps equal objects on equal hashes.
				var system = System ?? string.Empty;
				var value = Value ?? string.Empty;

				// For example System "a", Value "b", not master gives
				// ((13*7+h(a))*7+h(b))*7+h(false), with overflow wrapping in the default unchecked
				// context.
				int hash = 13;
				hash = (hash * 7) + system.GetHashCode();
				hash = (hash * 7) + value.GetHashCode();
				hash = (hash * 7) + IsMasterIdentifier.GetHashCode();
				return hash;
			}

			public override bool Equals(object obj)
			{
				return obj is IIdentifier && Equals((IIdentifier)obj);
			}

			public bool Equals(IIdentifier id)
			{
				return id != null
					   && string.Equals(id.System, System, StringComparison.Ordinal)
					   && string.Equals(id.Value, Value, StringComparison.Ordinal)
					   && id.IsMasterIdentifier == IsMasterIdentifier;
			}
		}

		internal sealed class UniqueIdentifier : Identifier
		{
			/// <inheritdoc />
			public override bool IsValidIdentifier()
			{
				return !string.IsNullOrWhiteSpace(System)
					   && !string.IsNullOrWhiteSpace(Value);
			}
		}

		/// <summary>
		/// The hash covers the bytes from the current position to the end, and the position is
		/// restored afterwards so the stream can be stored from the same point.
		/// </summary>
		private static string calculateHash(Stream stream)
		{
			using (var sha1 = new SHA1Cng())
			{
				long currentPosition = stream.Position;
				var hashBytes = sha1.ComputeHash(stream);
				// Base64 of the 20-byte SHA-1 digest gives a 28-character string, which
				// HashValidator compares case-insensitively.
				string hashString = Convert.ToBase64String(hashBytes);
				stream.Seek(currentPosition, SeekOrigin.Begin);
				return hashString;
			}
		}
	}
}
