/*
 * Writes a document query ID range as an "IDRange" element with FromID and ToID stored under
 * "From" and "To". Lists are also named "IDRange".
 */
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
	internal class IDRangeSerializer : FullSerializer<DocumentQuery.IDRange>
	{
    protected override string ElementListName
		{
      get
      {
				return "IDRange";
			}
		}

    public override Meldanix.Types.Element Serialize(DocumentQuery.IDRange item)
    {
      Meldanix.Types.Element element = new Meldanix.Types.Element("IDRange");
      element.SetProperty("From", item.FromID);
      element.SetProperty("To", item.ToID);
      return element;
    }
	}
}
