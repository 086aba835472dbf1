using Meldanix.Types;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializes EFormTemplate objects.
    /// </summary>
    internal class EFormTemplateDeserializer : FullDeserializer<EFormTemplate, EFormTemplateList>
    {
        #region Constructor

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="application">Application associated with the deserialized object.</param>
        public EFormTemplateDeserializer(Application application) : base(application)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new, empty list of EFormTemplate objects.
        /// </summary>
        /// <returns>New, empty EFormTemplateList object.</returns>
        public override EFormTemplateList CreateItemList()
        {
            return new EFormTemplateList();
        }

        /// <summary>
        /// Deserializes the serialized form of an EFormTemplate object into
        /// an EFormTemplate object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized EFormTemplate object.</param>
        /// <returns>New EFormTemplate object.</returns>
        public override EFormTemplate Deserialize(Element element)
        {
            // This reads only the document, document type and revision IDs, using abbreviated
            // keys.
            return new EFormTemplate(Application) 
            { 
                DocumentID = element.GetID("docID"),
                DocumentTypeID = element.GetID("dtID"), 
                RevisionID = element.GetID("revID")
            };
        }
        #endregion
    }
}
