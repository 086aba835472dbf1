/*
 * Serializes a filter constraint into an unnamed element. It holds the named and numeric dotted
 * addresses, the operator, grouping and connector enums as longs, and the filter ID, followed by
 * at most one typed value picked by the attribute type and a string copy of Value. Property names
 * and date handling match AttributeValueSerializer. Unlike it, this serializer stores unwrapped
 * nullable values, writes booleans as bool, reads integers from InternalLargeIntValue and ignores
 * unknown types instead of throwing.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers
{
    using System;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class FilterConstraintSerializer : 
        FullSerializer<FilterConstraint>
    {
        public override Element Serialize(FilterConstraint item)
        {
            Element serializedItem = new Element();
            serializedItem.Properties.Add("NamedDottedAddress", item.DottedAddress);
            serializedItem.Properties.Add("NumericDottedAddress", item.NumericDottedAddress);
            // Enums are cast to long so the element carries their numeric values, not their names.
            serializedItem.Properties.Add("Operator", (long)item.Operator);
            serializedItem.Properties.Add("Grouping", (long)item.Grouping);
            serializedItem.Properties.Add("Connector", (long)item.Connector);
            serializedItem.Properties.Add("FilterId", item.FilterID);

            // Attribute is read without a null check, so each constraint passed in must have its
            // Attribute set.
            AttributeType attributeType = item.Attribute.AttributeType;

            switch (attributeType)
            {
                case AttributeType.Integer:
                    if (item.InternalLargeIntValue.HasValue)
                    {
                        serializedItem.Properties.Add("IntegerValue", item.InternalLargeIntValue.Value);
                    }
                    break;
                case AttributeType.Currency:
                    if (item.InternalCurrencyValue.HasValue)
                    {
                        serializedItem.Properties.Add("CurrencyValue", item.InternalCurrencyValue.Value);
                    }
                    break;
                case AttributeType.Float:
                    if (item.InternalFloatValue.HasValue)
                    {
                        serializedItem.Properties.Add("FloatingPointValue", item.InternalFloatValue.Value);
                    }
                    break;
                case AttributeType.Date:
                    if (item.InternalDateValue.HasValue)
                    {
                        // .Date strips the time of day before the epoch conversion, while DateTime
                        // values keep it.
                        serializedItem.Properties.Add("DateValue", Meldanix.Public.Utility.DateTimeToEpoch(item.InternalDateValue.Value.Date));
                    }
                    break;
                case AttributeType.DateTime:
                    if (item.InternalDateTimeValue.HasValue)
                    {
                        serializedItem.Properties.Add("DateTimeValue", Meldanix.Public.Utility.DateTimeToEpoch(item.InternalDateTimeValue.Value));
                    }
                    break;
                case AttributeType.Alphanumeric:
                case AttributeType.EncryptedAlphanumeric:
                case AttributeType.FormattedText:
                // The four text types share StringValue.
                case AttributeType.Text:
                    if (item.InternalStringValue != null)
                    {
                        serializedItem.Properties.Add("StringValue", item.InternalStringValue);
                    }
                    break;
                case AttributeType.Relation:
                    if (item.InternalRelationshipValue.HasValue)
                    {
                        serializedItem.Properties.Add("RelationshipValue", item.InternalRelationshipValue.Value);
                    }
                    break;
                case AttributeType.Boolean:
                    if (item.InternalBooleanValue.HasValue)
                    {
                        // Kept as a bool here, where AttributeValueSerializer converts it to 1 or
                        // 0.
                        serializedItem.Properties.Add("BooleanValue", item.InternalBooleanValue.Value);
                    }
                    break;
                case AttributeType.Document:
                    if (item.InternalDocumentValue.HasValue)
                    {
                        serializedItem.Properties.Add("DocumentValue", item.InternalDocumentValue.Value);
                    }
                    break;
                case AttributeType.Decimal:
                    if (item.InternalDecimalValue.HasValue)
                    {
                        serializedItem.Properties.Add("DecimalValue", item.InternalDecimalValue.Value);
                    }
                    break;
                // Unlisted types add no typed property, and serialization continues.
                default:
                    break;
            }

            // Value is always added as text, whatever the attribute type, next to any typed
            // property written above.
            serializedItem.Properties.Add("Value", System.Convert.ToString(item.Value));

            return serializedItem;
        }

        protected override string ElementListName
        {
            get
            {
                // List name handed to the FullSerializer base.
                return "FilterConstraint";
            }
        }
    }
}
