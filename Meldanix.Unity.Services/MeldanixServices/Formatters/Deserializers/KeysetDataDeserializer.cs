using Meldanix.Types;
using Meldanix.Unity.Extensions;
using ElementObject = Meldanix.Types.Element;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializes KeysetData objects.
    /// </summary>
    internal class KeysetDataDeserializer : FullDeserializer<KeysetData, KeysetDataList>
    {
        #region Constants
        /// <summary>
        /// These constants are not referenced in Deserialize, which writes its null fallbacks
        /// inline.
        /// </summary>
        private const Keyset DefaultKeyset = null;
        private const KeywordList DefaultKeywords = null;
        #endregion

        internal IElementDeserializer<Keyset> KeysetDeserializer { get; }
        internal IElementListDeserializer<Keyword, KeywordList> KeywordDeserializer { get; }

        #region Constructor
        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="application">Application associated with the deserialized object.</param>
        internal KeysetDataDeserializer(Application application) : base(application)
        {
            this.KeysetDeserializer = new KeysetDeserializer(application);
            this.KeywordDeserializer = new KeywordDeserializer(application);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Creates a new, empty list of KeysetData objects.
        /// </summary>
        /// <returns>New, empty KeysetDataList object.</returns>
        public override KeysetDataList CreateItemList()
        {
            return new KeysetDataList();
        }

        /// <summary>
        /// Deserializes the serialized form of a KeysetData object into
        /// a KeysetData object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized KeysetData object.</param>
        /// <returns>New KeysetData object.</returns>
        public override KeysetData Deserialize(ElementObject element)
        {
            var result = new KeysetData(Application) {ID = element.GetID("ID")};

            var keywordsElement = element.GetRequestProperty("KeysetValues", (ElementList)null);
            // Keywords and Keyset each stay null when their element is absent, so consumers must
            // null-check both.
            result.Keywords = keywordsElement != null 
                ? KeywordDeserializer.DeserializeList(keywordsElement) 
                : null;

            var keyset = element.GetRequestProperty("Keyset", (ElementObject)null);
            result.Keyset = keyset != null
                ? KeysetDeserializer.Deserialize(keyset)
                : null;

            return result;
        }
        #endregion
    }
}
