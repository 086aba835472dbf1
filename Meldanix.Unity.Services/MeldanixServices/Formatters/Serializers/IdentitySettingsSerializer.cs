/*
 * Writes identity settings as an "Identity" element carrying only the Name property.
 */
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
	internal class IdentitySettingsSerializer : IElementSerializer<IdentitySettings>
	{
		public Meldanix.Types.Element Serialize(IdentitySettings item)
		{
			Meldanix.Types.Element element = new Meldanix.Types.Element("Identity");
			element.Properties.Add("Name", item.Name);
			return element;
		}
	}
}
