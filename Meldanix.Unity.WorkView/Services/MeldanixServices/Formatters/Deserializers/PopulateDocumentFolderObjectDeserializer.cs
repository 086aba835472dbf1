/*
 * Reads an element as a plain Object through ObjectDeserializer and wraps it, with the
 * application, in a PopulateDocumentFolderObject; nothing else is read from the element, so the
 * result carries only what ObjectDeserializer extracted.
 */
using System;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Unity.Services.MeldanixServices.Formatters;

namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    internal class PopulateDocumentFolderObjectDeserializer : ItemDeserializer<PopulateDocumentFolderObject>
    {
        public PopulateDocumentFolderObjectDeserializer(Meldanix.Unity.Application application) : base(application){}

        public override PopulateDocumentFolderObject Deserialize(Element element)
        {
            Object updatedObject = new ObjectDeserializer(Application).Deserialize(element);
            return new PopulateDocumentFolderObject(Application, updatedObject);
        }
    }
}
