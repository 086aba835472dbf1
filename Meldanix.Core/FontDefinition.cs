namespace Meldanix.Core
{
	/// <summary>
	/// A theme font: its family and its size.
	/// </summary>
	public class FontDefinition
	{
		public FontDefinition(FontFamilyDefinition fontFamilyDefinition, FontSizeDefinition fontSizeDefinition)
		{
			FontFamilyDefinition = fontFamilyDefinition;
			FontSizeDefinition = fontSizeDefinition;
		}

		public FontFamilyDefinition FontFamilyDefinition { get; private set; }

		public FontSizeDefinition FontSizeDefinition { get; private set; }
	}
}
