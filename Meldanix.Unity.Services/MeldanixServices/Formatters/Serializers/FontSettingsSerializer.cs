/*
 * Writes font settings as an unnamed element with the bold, italic, strikeout and underline flags,
 * the face name and size, and ColorRgb stored under "Color".
 */
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
	internal class FontSettingsSerializer : IElementSerializer<FontSettings>
	{
		public Meldanix.Types.Element Serialize(FontSettings item)
		{
			Meldanix.Types.Element element = new Meldanix.Types.Element();
			element.Properties.Add("Bold", item.Bold);
			element.Properties.Add("Color", item.ColorRgb);
			element.Properties.Add("Italic", item.Italic);
			element.Properties.Add("Name", item.Name);
			element.Properties.Add("Size", item.Size);
			element.Properties.Add("Strikeout", item.Strikeout);
			element.Properties.Add("Underline", item.Underline);
			return element;
		}
	}
}
