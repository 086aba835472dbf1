using Meldanix.Types;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializes KeywordDataSetItem objects.
    /// </summary>
    internal class KeywordDatasetDeserializer : FullDeserializer<KeywordDataSetItem, KeywordDataSet>
    {
        #region Constructor

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="application">Application associated with the deserialized object.</param>
        public KeywordDatasetDeserializer(Application application) : base(application)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new, empty list of KeywordDataset objects.
        /// </summary>
        /// <returns>New, empty KeywordDatasetList object.</returns>
        public override KeywordDataSet CreateItemList()
        {
            return new KeywordDataSet();
        }

        /// <summary>
        /// Deserializes the serialized form of an KeywordDataSetItem object into
        /// an KeywordDataSetItem object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized KeywordDataSetItem object.</param>
        /// <returns>New KeywordDataSetItem object.</returns>
        public override KeywordDataSetItem Deserialize(Element element)
        {
            var result = new KeywordDataSetItem(Application);

            result.KeywordTypeID = element.GetID("KeywordType");
            result.AlphaNumericValue = element.GetString("AlphaNumValue");
            // Numeric values are assigned only when they are present, so an absent value leaves
            // the item's own default untouched rather than writing zero.
            var decimalValue = element.GetNullableDecimal("DecimalValue");
            if (decimalValue.HasValue)
            {
                result.Numeric20Value = decimalValue.Value;
            }
            var smallNumValue = element.GetNullableLong("SmallNumValue");
            if (smallNumValue.HasValue)
            {
                result.Numeric9Value = smallNumValue.Value;
            }

            return result;
        }
        #endregion
    }
}
