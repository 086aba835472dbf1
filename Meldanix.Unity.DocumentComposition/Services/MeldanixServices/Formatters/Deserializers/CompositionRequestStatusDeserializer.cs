/*
 * Maps composition request status elements into CompositionRequestStatus objects and supplies
 * their list type. Each status holds the document, document type, template and object IDs it
 * concerns. It also holds the request time, the error message and count, and an XML payload.
 */
using System.Text;

using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;

namespace Meldanix.Unity.DocumentComposition.Services.MeldanixServices.Formatters.Deserializers
{
    internal class CompositionRequestStatusDeserializer : FullDeserializer<CompositionRequestStatus, CompositionRequestStatusList>
    {
        #region Constructors

        public CompositionRequestStatusDeserializer(Application application)
            : base(application)
        {
        }

        #endregion

        #region FullDeserializer<CompositionRequestStatus, CompositionRequestStatusList> Members

        public override CompositionRequestStatusList CreateItemList()
        {
            return new CompositionRequestStatusList();
        }

        public override CompositionRequestStatus Deserialize(Element element)
        {
            // Some element names differ from the property names: "DocID" fills DocumentID and
            // "TemplateID" fills DocumentTemplateID. A rename on either side must be matched here.
            return new CompositionRequestStatus(Application)
            {
                ID = element.GetID("ID"),
                DocumentID = element.GetID("DocID"),
                DocTypeID = element.GetID("DocTypeID"),
                DocumentTemplateID = element.GetID("TemplateID"),
                ObjectID = element.GetID("ObjectID"),
                RequestTime = element.GetDateTime("RequestTime"),
                ErrorMessage = element.GetString("ErrorMessage"),
                ErrorCount = element.GetLong("ErrorCount"),
                Xml = element.GetString("Xml"),
            };
        }
        #endregion
    }
}
