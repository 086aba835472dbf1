using System;
using System.Globalization;

namespace Meldanix.FullText
{
	/// <summary>
	/// Names one piece of indexed content: what kind of content it is, its document type and
	/// document, and the revision, file type and version it was taken from. Its text form is
	/// "{type}-{typeID}:{ID},{revisionID},{fileTypeID}" (the type as its number), e.g. "1-21:456,0,2";
	/// a trailing ",{versionID}" is read as well, and missing parts read as 0.
	/// </summary>
	[Serializable]
	public class ContentIndexIdentifier
	{
		/// <summary>
		/// The kinds of indexed content.
		/// </summary>
		public enum ContentIndexIdentifierType
		{
			ID = 0,
			Content = 1,
			Pagination = 2,
			PaginatedFile = 3,
			ImageFolder = 4,
			Document = 5,
			UseringIndex = 6,
			// The names the indexing manager uses for paginated and plain content.
			Tiff = Pagination,
			Transient = Content
		}

		public ContentIndexIdentifier(ContentIndexIdentifierType identifierType, long id, long typeID)
		{
			IdentifierType = identifierType;
			ID = id;
			TypeID = typeID;
		}

		public ContentIndexIdentifierType IdentifierType { get; set; }

		/// <summary>
		/// The document (or other object) ID.
		/// </summary>
		public long ID { get; set; }

		/// <summary>
		/// The document type ID.
		/// </summary>
		public long TypeID { get; set; }

		public long RevisionID { get; set; }

		public long FileTypeID { get; set; }

		public long VersionID { get; set; }

		/// <summary>
		/// The identifier without its type: "{typeID}:{ID},{revisionID},{fileTypeID}".
		/// </summary>
		internal string Key
		{
			get { return string.Format(CultureInfo.InvariantCulture, "{0}:{1},{2},{3}", TypeID, ID, RevisionID, FileTypeID); }
		}

		public override string ToString()
		{
			return string.Concat((int)IdentifierType, "-", Key);
		}

		/// <summary>
		/// The name the content is indexed under: the key, then '>' and the kind of content. A search
		/// hit rebuilds the identifier from the part before '>' and the stored Flags field.
		/// </summary>
		public string ToFriendlyName()
		{
			return string.Concat(Key, ">", IdentifierType);
		}

		/// <summary>
		/// Reads the text form; throws FormatException when it is not one.
		/// </summary>
		public static ContentIndexIdentifier Parse(string value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}
			int dash = value.IndexOf('-');
			int colon = value.IndexOf(':', dash + 1);
			if (dash <= 0 || colon < 0)
			{
				throw new FormatException($"'{value}' is not a content index identifier.");
			}
			var type = (ContentIndexIdentifierType)int.Parse(value.Substring(0, dash), CultureInfo.InvariantCulture);
			long typeID = long.Parse(value.Substring(dash + 1, colon - dash - 1), CultureInfo.InvariantCulture);
			string[] parts = value.Substring(colon + 1).Split(',');
			var identifier = new ContentIndexIdentifier(type, part(parts, 0), typeID)
			{
				RevisionID = part(parts, 1),
				FileTypeID = part(parts, 2),
				VersionID = part(parts, 3)
			};
			return identifier;
		}

		private static long part(string[] parts, int i)
		{
			return i < parts.Length && parts[i].Length > 0 ? long.Parse(parts[i], CultureInfo.InvariantCulture) : 0;
		}
	}

	/// <summary>
	/// Conversions of full-text unique identifiers.
	/// </summary>
	public static class ContentIndexIdentifierExtensions
	{
		/// <summary>
		/// Reads a full-text unique identifier such as "1-21:456,0,2".
		/// </summary>
		public static ContentIndexIdentifier ToIdentifier(this string uid)
		{
			return ContentIndexIdentifier.Parse(uid);
		}
	}
}
