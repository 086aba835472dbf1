namespace Meldanix.Core
{
	/// <summary>
	/// A font size of a theme, kept as the text stored in the theme part.
	/// </summary>
	public class FontSizeDefinition
	{
		public FontSizeDefinition(string fontSize)
		{
			FontSize = fontSize;
		}

		public string FontSize { get; private set; }
	}
}
