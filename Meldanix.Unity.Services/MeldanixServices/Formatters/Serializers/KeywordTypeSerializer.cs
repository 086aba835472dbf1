
/*
 * Turns a KeywordType into an element named "KeywordType" with one property per setting. The
 * currency format is nested as a child element only when it is set, so a keyword type without one
 * has no CurrencyFormat property at all. ElementListName supplies the collection name to the base
 * class.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
    /// <summary>
    /// Writes a keyword type, nesting its currency format as a child element when one is set.
    /// </summary>
    internal class KeywordTypeSerializer : FullSerializer<KeywordType>
    {
        /// <summary>
        /// Null until a keyword type with a currency format is serialized. After that it holds the
        /// serializer from the most recent such call.
        /// </summary>
        private CurrencyFormatSerializer currencyFormatSerializer;

        protected override string ElementListName => "KeywordTypeCollection";


        /// <summary>
        /// Reads only the item and creates a fresh element. Apart from replacing the currency
        /// format serializer, it changes no state.
        /// </summary>
        public override Meldanix.Types.Element Serialize(KeywordType item)
        {
            var keywordTypeElement = new Meldanix.Types.Element("KeywordType");
            keywordTypeElement.Properties.Add("CaseSensitive", item.CaseSensitive);
            // A null currency format skips both the serializer and the property.
            if (item.CurrencyFormat != null)
            {
                // A new currency format serializer is created on each call that needs one and kept
                // in the field.
                currencyFormatSerializer = new CurrencyFormatSerializer();
                keywordTypeElement.Properties.Add("CurrencyFormat", currencyFormatSerializer.Serialize(item.CurrencyFormat));
            }
            keywordTypeElement.Properties.Add("DataLength", item.DataLength);
            keywordTypeElement.Properties.Add("DataType", item.DataType);
            keywordTypeElement.Properties.Add("FullFieldRequired", item.FullFieldRequired);
            keywordTypeElement.Properties.Add("ID", item.ID);
            keywordTypeElement.Properties.Add("KeysetID", item.KeysetID);
            keywordTypeElement.Properties.Add("KeywordMustExistInDataSet", item.KeywordMustExistInDataSet);
            // The mask is written from MaskedString under the shorter name "Mask".
            keywordTypeElement.Properties.Add("Mask", item.MaskedString);
            keywordTypeElement.Properties.Add("Name", item.Name);
            keywordTypeElement.Properties.Add("Static", item.Static);
            keywordTypeElement.Properties.Add("TranslatedName", item.TranslatedName);
            keywordTypeElement.Properties.Add("UseDataSet", item.UseDataSet);
            keywordTypeElement.Properties.Add("AllowsDropDownList", item.AllowsDropDownList);

            // The element goes back to the caller; this method does not add it to any collection.
            return keywordTypeElement;
        }
    }
}
