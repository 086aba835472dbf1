namespace Meldanix.Core
{
	/// <summary>
	/// A font family of a theme: the family list written to the form's style and the name shown
	/// for it.
	/// </summary>
	public class FontFamilyDefinition
	{
		public FontFamilyDefinition(string family, string displayName)
		{
			Family = family;
			DisplayName = displayName;
		}

		/// <summary>
		/// The font family value, as stored in the theme part.
		/// </summary>
		public string Family { get; private set; }

		public string DisplayName { get; private set; }
	}
}
