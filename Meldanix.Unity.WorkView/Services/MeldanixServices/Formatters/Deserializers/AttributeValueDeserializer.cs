/*
 * Reads one attribute value from an Element into an AttributeValue, with a separate nullable field
 * for each data kind: string, decimal, boolean, currency, date-time, date, document, floating
 * point, integer and relationship. Every kind is read in the same call, along with the attribute
 * ID, name and class ID. CreateItemList supplies an empty AttributeValueList for collecting
 * several values.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class AttributeValueDeserializer : FullDeserializer<AttributeValue, AttributeValueList>
    {
        public AttributeValueDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override AttributeValueList CreateItemList()
        {
            return new AttributeValueList();
        }

        public override AttributeValue Deserialize(Element element)
        {
            // The ?.Date on DateValue keeps only the calendar day, so a value with a 14:30 time
            // part becomes midnight of that same day. A null value stays null.
            var deserialization = new AttributeValue(Application)
            {
                AttributeID = element.GetID("AttributeID"),
                Name = element.GetName("Name"),
                ClassID = element.GetID("ClassID"),
                InternalStringValue = element.GetString("StringValue"),
                InternalDecimalValue = element.GetNullableDecimal("DecimalValue"),
                InternalBoolValue = element.GetNullableBool("BooleanValue"),
                InternalCurrencyValue = element.GetNullableDecimal("CurrencyValue"),
                InternalDateTimeValue = element.GetNullableDateTime("DateTimeValue"),
                InternalDateValue = element.GetNullableDateTime("DateValue")?.Date,
                InternalDocumentValue = element.GetNullableLong("DocumentValue"),
                InternalFloatValue = element.GetNullableDouble("FloatingPointValue"),
                InternalIntegerValue = element.GetNullableLong("IntegerValue"),
                InternalRelationshipValue = element.GetNullableLong("RelationshipValue"),
            };

            return deserialization;
        }
    }
}
