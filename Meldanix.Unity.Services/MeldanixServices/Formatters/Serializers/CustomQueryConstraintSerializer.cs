/*
 * Writes each custom query constraint as a "CustomQuery" element that carries only its ID, and
 * gives the list the same name.
 */
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
	internal class CustomQueryConstraintSerializer : FullSerializer<DocumentQuery.CustomQueryConstraint>
	{
    protected override string ElementListName
		{
      get
      {
				return "CustomQuery";
			}
		}

    public override Meldanix.Types.Element Serialize(DocumentQuery.CustomQueryConstraint item)
    {
      Meldanix.Types.Element element = new Meldanix.Types.Element("CustomQuery");
      element.SetProperty("ID", item.ID);
      return element;
    }
	}
}
