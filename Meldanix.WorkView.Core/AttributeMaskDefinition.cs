using FenteLor;
using Meldanix.WorkView.Attributes;

namespace Meldanix.WorkView.Core;

/// <summary>
/// Class AttributeMaskDefinition.
/// </summary>
public class AttributeMaskDefinition : BasicDataObjectContainer<rmmaskdef>, IAttributeMaskDefinition {

	internal AttributeMaskDefinition(rmmaskdef dataObject)
		: base(dataObject) {
	}

	/// <summary>
	/// Gets the identifier.
	/// </summary>
	[DatabaseColumn("maskdefid")]
	public long ID {
		get { return DataObject.maskdefid; }
	}

	/// <summary>
	/// Gets the name.
	/// </summary>
	[DatabaseColumn("maskdefname")]
	public string Name {
		get { return DataObject.maskdefname; }
	}

	/// <summary>
	/// Gets the description.
	/// </summary>
	[DatabaseColumn("description")]
	public string Description {
		get { return DataObject.description; }
	}

	/// <summary>
	/// Gets the placeholder.
	/// </summary>
	[DatabaseColumn("maskdefplaceholder")]
	public string Placeholder {
		// Mask code compares only the first character of this value with pattern characters, so it
		// must be non-empty.
		get { return DataObject.maskdefplaceholder; }
	}

	/// <summary>
	/// Gets the match.
	/// </summary>
	[DatabaseColumn("maskdefmatch")]
	public string Match {
		// This is a regex. Mask code either uses it whole on a single character or strips one pair
		// of outer brackets and escapes the rest.
		get { return DataObject.maskdefmatch; }
	}

	/// <summary>
	/// Gets the flags.
	/// </summary>
	[DatabaseColumn("flags")]
	public long Flags {
		get { return DataObject.flags; }
	}

}
