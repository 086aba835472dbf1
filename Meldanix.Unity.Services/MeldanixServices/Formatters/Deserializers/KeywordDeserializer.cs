using Meldanix.Types;
using Meldanix.Unity.Extensions;
using ElementObject = Meldanix.Types.Element;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializes Keyword objects.
    /// </summary>
    internal class KeywordDeserializer : FullDeserializer<Keyword, KeywordList>
    {
        #region Constructor
        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="application">Application associated with the deserialized object.</param>
        internal KeywordDeserializer(Application application) : base(application)
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Creates a new, empty list of Keyword objects.
        /// </summary>
        /// <returns>New, empty KeywordList object.</returns>
        public override KeywordList CreateItemList()
        {
            return new KeywordList();
        }

        /// <summary>
        /// Deserializes the serialized form of a Keyword object into
        /// a Keyword object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized Keyword object.</param>
        /// <returns>New Keyword object.</returns>
        public override Keyword Deserialize(ElementObject element)
        {
            var result = new Keyword(Application);

            // The keyword type ID is stored before any value, and the value fields that follow are
            // each optional.
            var keywordTypeID = element.GetID("KeywordType");
            result.KeywordTypeID = keywordTypeID;

            result.AlphaNumericValue = element.GetString("AlphaNumValue");

            // The nullable reads below are assigned only when they have a value, so a missing
            // field does not overwrite the Keyword's defaults with zero.
            var currencyKey = element.GetNullableLong("CurrencyFormat");
            if (currencyKey.HasValue)
            {
                result.CurrencyFormatID = currencyKey.Value;
            }

            // The date/time value is assigned even when it is null, unlike the other optional
            // values.
            result.InternalDateTimeValue = element.GetNullableDateTime("DateTimeValue");

            var floatingPointValue = element.GetNullableDouble("FloatValue");
            if (floatingPointValue.HasValue)
            {
                result.FloatingPointValue = floatingPointValue.Value;
            }
            
            result.IsBlank = element.GetBool("IsBlank");
            result.LocalizedStringEquivalent = element.GetString("LzdStr");
            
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
