/*
 * Tag-type models: a mutable input for defining a tag type, an immutable tag type read from JSON,
 * an association of a tag type id with constraints, the constraints themselves and a tag value
 * pair. The input carries constraints as an object, while the read model holds them as a plain
 * string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace Meldanix.ShareBaseSdk.Models
{
	[DebuggerDisplay("{TagTypeName}")]
	public class ShareBaseTagTypeInput
	{
		public string TagTypeName { get; set; }
		public TagTypeDataType DataType { get; set; }
		public bool Inherits { get; set; }
		public TagTypeConstraints Constraints { get; set; }

		/// <summary>
		/// Leaves every property at its default: null name and constraints, false Inherits and the
		/// zero value of TagTypeDataType.
		/// </summary>
		public ShareBaseTagTypeInput()
		{
		}

		public ShareBaseTagTypeInput(string tagTypeName, TagTypeDataType dataType, bool inherits, TagTypeConstraints constraints)
		{
			TagTypeName = tagTypeName;
			DataType = dataType;
			Inherits = inherits;
			Constraints = constraints;
		}
	}

	[DebuggerDisplay("{TagValuesUri}", Name = "({TagTypeId}) {TagTypeName}")]
	public class ShareBaseTagType : IEquatable<ShareBaseTagType>
	{
		public long TagTypeId { get; }

		public string TagTypeName { get; }

		public string DataTypeName { get; }

		public string Constraints { get; }

		public bool Inherits { get; }

		public Dictionary<string, string> Links { get; }

		public Uri TagValuesUri
		{
			get
			{
				// A missing "TagValuesUri" key yields null; a present value must be an absolute
				// URI string.
				if (!Links.TryGetValue("TagValuesUri", out var tagValuesUri))
				{
					return null;
				}

				return new Uri(tagValuesUri);
			}
		}

		[JsonConstructor]
		public ShareBaseTagType(long tagTypeId, string tagTypeName, string dataTypeName, string constraints, bool inherits,
			Dictionary<string, string> links)
		{
			TagTypeId = tagTypeId;
			TagTypeName = tagTypeName;
			DataTypeName = dataTypeName;
			Constraints = constraints;
			Inherits = inherits;
			Links = links;
		}

		[ExcludeFromCodeCoverage]
		public override bool Equals(object obj)
		{
			return Equals(obj as ShareBaseTagType);
		}

		[ExcludeFromCodeCoverage]
		public bool Equals(ShareBaseTagType other)
		{
			// Equality and hash use only TagTypeId, so name, data type, constraints and links are
			// ignored.
			return other != null &&
			       TagTypeId == other.TagTypeId;
		}

		[ExcludeFromCodeCoverage]
		public override int GetHashCode()
		{
			return 1016445494 + TagTypeId.GetHashCode();
		}

		[ExcludeFromCodeCoverage]
		public static bool operator ==(ShareBaseTagType left, ShareBaseTagType right)
		{
			return EqualityComparer<ShareBaseTagType>.Default.Equals(left, right);
		}

		[ExcludeFromCodeCoverage]
		public static bool operator !=(ShareBaseTagType left, ShareBaseTagType right)
		{
			return !(left == right);
		}
	}

	public class TagTypeAssociation
	{
		public long TagTypeId { get; set; }
		public TagTypeConstraints Constraints { get; set; }

		public TagTypeAssociation()
		{
			// Constraints starts non-null so callers can set DefaultValue or DataSetValues
			// directly on a new association.
			Constraints = new TagTypeConstraints();
		}
	}

	public class TagTypeConstraints
	{
		public string DefaultValue { get; set; }
		public string[] DataSetValues { get; set; }
	}

	/// <summary>
	/// Pairs a tag type id with its value, held as text whatever the tag type's data type.
	/// </summary>
	public class ShareBaseTagTypeValue
	{
		public long TagTypeId { get; set; }
		public string Value { get; set; }
	}
}
