
/*
 * Writes a KeywordRecordType as a KeywordRecordType element holding its ID, keyword type IDs,
 * name, translated name and record type. Lists of these elements use the
 * KeywordRecordTypeCollection name.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
    internal class KeywordRecordTypeSerializer : FullSerializer<KeywordRecordType>
    {
        protected override string ElementListName => "KeywordRecordTypeCollection";

        public override Meldanix.Types.Element Serialize(KeywordRecordType item)
        {
            var retVal = new Meldanix.Types.Element("KeywordRecordType");
            retVal.Properties.Add("ID", item.ID);
            retVal.Properties.Add("KeywordTypeIDs", item.KeywordTypeIDs);
            retVal.Properties.Add("Name", item.Name);
            retVal.Properties.Add("TranslatedName", item.TranslatedName);
            // The record type enum is stored as its numeric long value.
            retVal.Properties.Add("Type", (long)item.RecordType);

            return retVal;
        }
    }
}
