using Meldanix.Types;
using Meldanix.Unity.Extensions;
using ElementObject = Meldanix.Types.Element;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializes Keyset objects.
    /// </summary>
    internal class KeysetDeserializer : FullDeserializer<Keyset, KeysetList>
    {
        #region Constants
        private const KeywordTypeList DefaultKeywordTypes = null;
        #endregion

        internal IElementListDeserializer<KeywordType, KeywordTypeList> KeywordTypeDeserializer { get; }

        #region Constructor

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="application">Application associated with the deserialized object.</param>
        internal KeysetDeserializer(Application application) : base(application)
        {
            this.KeywordTypeDeserializer = new KeywordTypeDeserializer(application);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new, empty list of Keyset objects.
        /// </summary>
        /// <returns>New, empty KeyestList object.</returns>
        public override KeysetList CreateItemList()
        {
            return new KeysetList();
        }

        /// <summary>
        /// Deserializes the serialized form of an Keyset object into
        /// an Keyset object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized Keyset object.</param>
        /// <returns>New Keyset object.</returns>
        public override Keyset Deserialize(ElementObject element)
        {
            Keyset ret = new Keyset(Application)
            {
                ID = element.GetID("ID"),
                IsExternal = element.GetBool("isExternal"),
            };

            // KeywordTypes is null, not an empty list, when the element was not included in the
            // request.
            var keyTypesElement = element.GetRequestProperty("KeywordTypes", (ElementList)null);
            ret.KeywordTypes = keyTypesElement != null 
                ? KeywordTypeDeserializer.DeserializeList(keyTypesElement)
                : null;

            // Name and PrimaryKeywordTypeID are set after the keyword types, and neither depends
            // on them.
            ret.Name = element.GetString("Name");
            ret.PrimaryKeywordTypeID = element.GetID("PrimaryKeywordType");
            return ret;
        }
        #endregion
    }
}
