using Meldanix.Types;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializes DocumentTypeGroup objects.
    /// </summary>
    internal class DocumentTypeGroupDeserializer : FullDeserializer<DocumentTypeGroup, DocumentTypeGroupList>
    {
        #region Constructor

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="application">Application associated with the deserialized object.</param>
        public DocumentTypeGroupDeserializer(Application application) : base(application)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new, empty list of DocumentTypeGroup objects.
        /// </summary>
        /// <returns>New, empty DocumentTypeGroupList object.</returns>
        public override DocumentTypeGroupList CreateItemList()
        {
            return new DocumentTypeGroupList(Application);
        }

        /// <summary>
        /// Deserializes the serialized form of an DocumentTypeGroup object into
        /// an DocumentTypeGroup object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized DocumentTypeGroup object.</param>
        /// <returns>New DocumentTypeGroup object.</returns>
        public override DocumentTypeGroup Deserialize(Element element)
        {
            // The two ID lists arrive as comma-delimited strings, not as element lists.
            return new DocumentTypeGroup(Application)
            {
                ID = element.GetID("ID"),
                Name = element.GetName("Name"),
                TranslatedName = element.GetName("TranslatedName"),
                QueryWarningLevel = element.GetEnum("QueryWarningLevel", QueryWarningLevel.WarnNone),
                GroupSearch = element.GetBool("GroupSearch"),
                DocumentTypesIDs = element.GetDelimittedListOfIDs("DocumentTypeIDs", ","),
                KeywordRecordTypesIDs = element.GetDelimittedListOfIDs("KeywordRecordTypeIDs", ",")
            };
        }
        #endregion
    }
}
