/*
 * Writes a display field as a "DisplayField" element holding its attribute cast to long and its
 * keyword type ID under "KeywordType". The list is named "DisplayField" as well.
 */
using Meldanix.Types;
using System;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
	internal class DisplayFieldSerializer : FullSerializer<DocumentQuery.DisplayField>
	{
    protected override string ElementListName
		{
      get
      {
				return "DisplayField";
			}
		}

    public override Meldanix.Types.Element Serialize(DocumentQuery.DisplayField item)
    {
      Meldanix.Types.Element element = new Meldanix.Types.Element("DisplayField");
      element.SetProperty("Attribute", (long)item.Attribute);
      element.SetProperty("KeywordType", item.KeywordTypeID);
      return element;
    }
	}
}
