using Meldanix.Types;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializes KeywordType objects.
    /// </summary>
    internal class KeywordTypeDeserializer : FullDeserializer<KeywordType, KeywordTypeList>
    {
        #region Constants
        /// <summary>
        /// Default Name
        /// </summary>
        private static readonly string DefaultName = string.Empty;
        /// <summary>
        /// Default TranslatedName
        /// </summary>
        private const string DefaultTranslatedName = null;
        /// <summary>
        /// Default CaseSensitive
        /// </summary>
        private const bool DefaultCaseSenitive = false;
        /// <summary>
        /// Default InternalDataType
        /// </summary>
        private const OnBaseKeywordDataType DefaultInternalDataType = OnBaseKeywordDataType.Undefined;
        /// <summary>
        /// Default KeysetID
        /// </summary>
        private const long DefaultKeysetID = 0;
        /// <summary>
        /// Default DataLength
        /// </summary>
        private const long DefaultDataLength = 0;
        /// <summary>
        /// Default CurrencyFormatID
        /// </summary>
        private const long DefaultCurrencyFormatID = 0;
        /// <summary>
        /// Default UseDataSet
        /// </summary>
        private const bool DefaultUseDataSet = false;
        /// <summary>
        /// Default MaskedString
        /// </summary>
        private const string DefaultMaskedString = null;
        /// <summary>
        /// Default KeywordMustExistInDataset
        /// </summary>
        private const bool DefaultKeywordMustExistInDataset = false;
        /// <summary>
        /// Default Static
        /// </summary>
        private const string DefaultStatic = null;
        /// <summary>
        /// Default FullFieldRequired
        /// </summary>
        private const bool DefaultFullFieldRequired = false;
        #endregion

        /// <summary>
        /// The Default* constants above are not used by Deserialize, which passes its fallbacks
        /// inline or relies on the defaults of the accessors.
        /// </summary>
        private const long DefaultID = 0L;
        #region Constructor

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="application">Standard constructor.</param>
        internal KeywordTypeDeserializer(Application application) : base(application)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new, empty list of KeywordType objects.
        /// </summary>
        /// <returns>New, empty KeywordTypeList object.</returns>
        public override KeywordTypeList CreateItemList()
        {
            return new KeywordTypeList(Application);
        }

        /// <summary>
        /// Deserializes the serialized form of a KeywordType object into
        /// a KeywordType object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized KeywordType object.</param>
        /// <returns>New KeywordType object.</returns>
        public override KeywordType Deserialize(Element element)
        {

            // Every field comes straight from its key. Absent booleans are read as false, and an
            // absent DataType becomes Undefined.
            return new KeywordType(Application) 
            { 
                    ID = element.GetID("ID"),
                    Name = element.GetName("Name"),
                    TranslatedName = element.GetString("TranslatedName"),
                    CaseSensitive = element.GetBool("CaseSensitive"),
                    InternalDataType = element.GetEnum("DataType", OnBaseKeywordDataType.Undefined),
                    KeysetID = element.GetID("KeysetID"),
                    DataLength = element.GetLong("DataLength"),
                    CurrencyFormatID = element.GetID("CurrencyFormat"),
                    UseDataSet = element.GetBool("UseDataSet"),
                    MaskedString = element.GetString("Mask"),
                    KeywordMustExistInDataSet = element.GetBool("KeywordMustExistInDataSet"),
                    Static = element.GetString("Static"),
                    FullFieldRequired = element.GetBool("FullFieldRequired"),
                    AllowsDropDownList = element.GetBool("AllowsDropDownList")
            };
        }
        #endregion
    }
}
