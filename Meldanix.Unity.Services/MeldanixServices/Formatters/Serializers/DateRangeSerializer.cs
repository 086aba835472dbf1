/*
 * Writes a document query date range as a "DateRange" element whose From and To are epoch values
 * from DateTimeToEpoch, not DateTime objects. Lists share the "DateRange" name.
 */
using Meldanix.Types;
using Meldanix.Unity;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
	internal class DateRangeSerializer : FullSerializer<DocumentQuery.DateRange>
	{
    protected override string ElementListName
		{
      get
      {
				return "DateRange";
			}
		}

    public override Meldanix.Types.Element Serialize(DocumentQuery.DateRange item)
    {
      Meldanix.Types.Element element = new Meldanix.Types.Element("DateRange");
      element.SetProperty("From", Meldanix.Public.Utility.DateTimeToEpoch(item.From));
      element.SetProperty("To", Meldanix.Public.Utility.DateTimeToEpoch(item.To));
      return element;
    }
	}
}
