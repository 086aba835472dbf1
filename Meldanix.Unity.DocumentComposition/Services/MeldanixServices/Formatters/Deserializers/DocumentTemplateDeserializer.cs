/*
 * Maps template elements from Config\GetTemplate and Config\GetTemplates responses into
 * DocumentTemplate objects, filling only ID and Name. ConfigServiceAccess uses Deserialize for a
 * single template and DeserializeList for a list.
 */
using System;

using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;

namespace Meldanix.Unity.DocumentComposition.Services.MeldanixServices.Formatters.Deserializers
{
    internal class DocumentTemplateDeserializer : FullDeserializer<DocumentTemplate, DocumentTemplateList>
    {
        #region Constructors

        public DocumentTemplateDeserializer(Application application)
            : base(application)
        {
        }

        #endregion

        #region FullDeserializer<DocumentTemplate, DocumentTemplateList> Members

        public override DocumentTemplateList CreateItemList()
        {
            return new DocumentTemplateList();
        }

        public override DocumentTemplate Deserialize(Element element)
        {
            // Name is read with String.Empty as GetName's second argument, the same way as for
            // categories and placeholders.
            return new DocumentTemplate(Application)
            {
                ID = element.GetID("ID"),
                Name = element.GetName("Name", String.Empty),
            };
        }
        #endregion
    }
}
