/*
 * Writes a query sort field as a SortField element holding its ascending flag, its attribute as a
 * long, and its keyword type ID. All three properties are written whichever attribute is set.
 */
using static Meldanix.Unity.DocumentQuery;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
    internal class SortFieldSerializer : FullSerializer<SortField>
    {
        protected override string ElementListName => "SortField";

        public override Meldanix.Types.Element Serialize(SortField item)
        {
            var retElement = new Meldanix.Types.Element("SortField");
            retElement.SetProperty("Ascending", item.Ascending);
            retElement.SetProperty("Attribute", (long)item.Attribute);
            retElement.SetProperty("KeywordType", item.KeywordTypeID);

            return retElement;
        }
    }
}
