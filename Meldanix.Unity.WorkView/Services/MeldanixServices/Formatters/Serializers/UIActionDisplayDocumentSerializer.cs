/*
 * Serializes a display-document UI action as a "UIActionDisplayDocument" element with its document
 * ID and action type. UIActionSerializer calls it for DisplayDocument actions.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers
{
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class UIActionDisplayDocumentSerializer : 
        IElementSerializer<UIActionDisplayDocument>
    {
        public Element Serialize(UIActionDisplayDocument item)
        {
            Element serializedItem = new Element("UIActionDisplayDocument");
            serializedItem.SetProperty("DocumentID", item.DocumentID);
            serializedItem.SetProperty("UIActionType", item.UIActionType);
            return serializedItem;
        }
    }
}
