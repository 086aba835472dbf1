/*
 * Turns an AttributeValue into an "AttributeValue" element that carries its name, class ID and
 * attribute ID, plus at most one typed value property chosen by the attribute's type. When the
 * value has no Attribute, only the three identifying properties are written. When the matching
 * internal value is null, its property is left out. Dates become epoch numbers through the shared
 * utility and booleans become integers, so the element carries only plain numbers or strings.
 * ExternalObjectSerializer uses the inherited list support, under the name given by
 * ElementListName, to write an object's values.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers
{
    using System;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class AttributeValueSerializer :
        FullSerializer<AttributeValue>
    {
        /// <summary>
        /// Builds a new element on each call and only reads the item, never changing it.
        /// </summary>
        public override Element Serialize(AttributeValue item)
        {
            Element serializedItem = new Element("AttributeValue");
            serializedItem.SetProperty("Name", item.Name);
            serializedItem.SetProperty("ClassID", item.ClassID);
            serializedItem.SetProperty("AttributeID", item.AttributeID);

            // Without an Attribute the type is unknown, so no value property is written and no
            // exception is thrown.
            if (item.Attribute != null)
            {
                AttributeType attributeType = item.Attribute.AttributeType;

                switch (attributeType)
                {
                    case AttributeType.Integer:
                        if (item.InternalIntegerValue.HasValue)
                        {
                            serializedItem.SetProperty("IntegerValue", item.InternalIntegerValue);
                        }
                        break;
                    case AttributeType.Currency:
                        if (item.InternalCurrencyValue.HasValue)
                        {
                            serializedItem.SetProperty("CurrencyValue", item.InternalCurrencyValue);
                        }
                        break;
                    case AttributeType.Float:
                        if (item.InternalFloatValue.HasValue)
                        {
                            serializedItem.SetProperty("FloatingPointValue", item.InternalFloatValue);
                        }
                        break;
                    case AttributeType.Date:
                        if (item.InternalDateValue.HasValue)
                        {
                            // Date values lose their time part through .Date before conversion, so
                            // 15:45 on a given day is sent as that day's midnight. DateTime values
                            // below keep their time.
                            serializedItem.SetProperty("DateValue", Meldanix.Public.Utility.DateTimeToEpoch(item.InternalDateValue.Value.Date));
                        }
                        break;
                    case AttributeType.DateTime:
                        if (item.InternalDateTimeValue.HasValue)
                        {
                            serializedItem.SetProperty("DateTimeValue", Meldanix.Public.Utility.DateTimeToEpoch(item.InternalDateTimeValue.Value));
                        }
                        break;
                    case AttributeType.Alphanumeric:
                    case AttributeType.EncryptedAlphanumeric:
                    case AttributeType.FormattedText:
                    // All four text-like types share the single StringValue property.
                    case AttributeType.Text:
                        if (item.InternalStringValue != null)
                        {
                            serializedItem.SetProperty("StringValue", item.InternalStringValue);
                        }
                        break;
                    case AttributeType.Relation:
                        if (item.InternalRelationshipValue.HasValue)
                        {
                            serializedItem.SetProperty("RelationshipValue", item.InternalRelationshipValue);
                        }
                        break;
                    case AttributeType.Boolean:
                        if (item.InternalBoolValue.HasValue)
                        {
                            // Sent as 1 for true and 0 for false rather than as a bool.
                            serializedItem.SetProperty("BooleanValue", Convert.ToInt32(item.InternalBoolValue));
                        }
                        break;
                    case AttributeType.Document:
                        if (item.InternalDocumentValue.HasValue)
                        {
                            serializedItem.SetProperty("DocumentValue", item.InternalDocumentValue);
                        }
                        break;
                    case AttributeType.Decimal:
                        if (item.InternalDecimalValue.HasValue)
                        {
                            serializedItem.SetProperty("DecimalValue", item.InternalDecimalValue);
                        }
                        break;
                    default:
                        // Any attribute type not listed above makes the whole serialization fail,
                        // and the offending type is named in the message.
                        throw new ArgumentOutOfRangeException("item", string.Format("Attribute.AttributeType not supported: {0}", attributeType));
                }
            }
            return serializedItem;
        }

        protected override string ElementListName
        {
            get
            {
                // Name handed to the FullSerializer base for lists of these elements.
                return "AttributeValueList";
            }
        }
    }
}
