/*
 * Writes an institution as an unnamed element with its ID and Name, set through SetProperty.
 */
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
	internal class InstitutionSerializer : IElementSerializer<Institution>
	{
		public Meldanix.Types.Element Serialize(Institution item)
		{
			Meldanix.Types.Element element = new Meldanix.Types.Element();
			element.SetProperty("ID", item.ID);
			element.SetProperty("Name", item.Name);
			return element;
		}
	}
}
