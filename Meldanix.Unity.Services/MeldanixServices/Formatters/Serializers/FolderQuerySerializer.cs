/*
 * Writes a folder query as an unnamed element. Folder types become a comma-joined ID string. Date
 * ranges and folder ID ranges become lists of unnamed From/To elements built inline. Keywords and
 * keyword records go through new serializer instances on each call.
 */
using Meldanix.Types;
using Meldanix.Unity;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
	internal class FolderQuerySerializer : ItemSerializer<FolderQuery>
	{
		public override Meldanix.Types.Element Serialize(FolderQuery item)
		{
			Meldanix.Types.Element element = new Meldanix.Types.Element();
			element.Properties.Add("FolderTypes", this.SerializeAsIDList(item.FolderTypes));
			ElementList elementLists = new ElementList();
			foreach (FolderQuery.DateRange dateRange in item.DateRanges)
			{
				Meldanix.Types.Element element1 = new Meldanix.Types.Element();
				// Dates are converted to epoch values, while ID range bounds below are stored
				// unchanged.
				element1.Properties.Add("From", Meldanix.Public.Utility.DateTimeToEpoch(dateRange.From));
				element1.Properties.Add("To", Meldanix.Public.Utility.DateTimeToEpoch(dateRange.To));
				elementLists.Add(element1);
			}
			element.Properties.Add("DateRanges", elementLists);
			ElementList elementLists1 = new ElementList();
			foreach (FolderQuery.IDRange dRange in item.IDRanges)
			{
				Meldanix.Types.Element element2 = new Meldanix.Types.Element();
				element2.Properties.Add("From", dRange.From);
				element2.Properties.Add("To", dRange.To);
				elementLists1.Add(element2);
			}
			// ID ranges are written under "FolderRanges", not "IDRanges".
			element.Properties.Add("FolderRanges", elementLists1);
			element.Properties.Add("QueryKeywords", (new QueryKeywordSerializer()).SerializeList(item.Keywords));
			element.Properties.Add("QueryRecords", (new QueryKeywordRecordSerializer()).SerializeList(item.KeywordRecords));
			return element;
		}
	}
}
