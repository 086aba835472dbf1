using Meldanix.Types;
using Meldanix.Unity.Extensions;
using ElementObject = Meldanix.Types.Element;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializes KeywordRecord objects.
    /// </summary>
    internal class KeywordRecordDeserializer : FullDeserializer<KeywordRecord, KeywordRecordList>
    {
        #region Privates
        
        /// <summary>
        /// Keyword Deserializer
        /// </summary>
        internal IElementListDeserializer<Keyword, KeywordList> KeywordDeserializer { get; }
        #endregion

        #region Constructor
        /// <summary>
        /// Public constructor that requires passing in
        /// an Application object.
        /// </summary>
        /// <param name="application">Application object</param>
        public KeywordRecordDeserializer(Application application)
            : base(application)
        {
            // The keyword deserializer shares this record's Application.
            KeywordDeserializer = new KeywordDeserializer(this.Application);
        }
        #endregion

        #region Core
        /// <summary>
        /// Does not actually create anything. Simply exists
        /// to initialize a new FullDeserializer.
        /// </summary>
        /// <returns>KeywordRecordList</returns>
        public override KeywordRecordList CreateItemList()
        {
            return new KeywordRecordList();
        }

        /// <summary>
        /// Deserializes the serialized form of a KeywordRecord object into
        /// a KeywordRecord object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized KeywordType object.</param>
        /// <returns>New KeywordRecord object.</returns>
        public override KeywordRecord Deserialize(ElementObject element)
        {            
            var result = new KeywordRecord(Application)
            {
                ID = element.GetID("ID"),
                TypeID = element.GetID("KeywordRecordType")
            };

            // The fallback passed here is an empty ElementList, so a missing "Keywords" element
            // yields an empty list; the null branch guards only a null returned from the accessor.
            var keywordsElement = element.GetRequestProperty("Keywords", new Meldanix.Types.ElementList());
            result.Keywords = keywordsElement != null 
                ? KeywordDeserializer.DeserializeList(keywordsElement)
                : new KeywordList();

            return result;
        }
        #endregion
    }
}
