using Meldanix.Types;
using Meldanix.Unity.Extensions;
using ElementObject = Meldanix.Types.Element;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializes KeywordRecordType objects.
    /// </summary>
    internal class KeywordRecordTypeDeserializer : FullDeserializer<KeywordRecordType, KeywordRecordTypeList>
    {
        #region Constants
        /// <summary>
        /// The delimiter used in the keyword type list on a keyword record type
        /// </summary>
        private const char KeywordTypeDelimiter = ',';
        #endregion
        internal IElementListDeserializer<KeywordType, KeywordTypeList> KeywordTypeDeserializer { get; }

        #region Constructor

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="application">Application associated with the deserialized object.</param>
        internal KeywordRecordTypeDeserializer(Application application): base(application)
        {
            this.KeywordTypeDeserializer = new KeywordTypeDeserializer(application);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new, empty list of KeywordRecordType objects.
        /// </summary>
        /// <returns>New, empty KeywordRecordTypeList object.</returns>
        public override KeywordRecordTypeList CreateItemList()
        {
            return new KeywordRecordTypeList();
        }

        /// <summary>
        /// Deserializes the serialized form of an KeywordRecordType object into
        /// an KeywordRecordType object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized KeywordRecordType object.</param>
        /// <returns>New KeywordRecordType object.</returns>
        public override KeywordRecordType Deserialize(ElementObject element)
        {
            var result = new KeywordRecordType(Application)
            {
                ID = element.GetID("ID"),
                Name = element.GetString("Name"),
                RecordType = element.GetEnum<RecordType>("Type", RecordType.Invalid),
                TranslatedName = element.GetString("TranslatedName")
            };

            // The IDs are parsed from a comma-separated string. KeywordTypeDelimiter is not used
            // here; the literal "," is passed instead.
            var keywordTypeIds = element.GetDelimittedListOfIDs("KeywordTypeIDs", ",");
            // Each record type resolves its keyword types through its own service call.
            result.KeywordTypes.PopulateList<KeywordType, KeywordTypeList>(
                Application,
                keywordTypeIds,
                Application.CoreContext.CoreServiceAccess.GetKeywordTypesByIdsOrNames);

            return result;
        }
        #endregion
    }
}
