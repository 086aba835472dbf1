/*
 * Serializes a close-object UI action as a "UIActionCloseObject" element with its class ID, object
 * ID and action type. UIActionSerializer calls it for CloseObject actions.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers
{
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class UIActionCloseObjectSerializer : 
        IElementSerializer<UIActionCloseObject>
    {
        public Element Serialize(UIActionCloseObject item)
        {
            Element serializedItem = new Element("UIActionCloseObject");
            serializedItem.SetProperty("ClassID", item.ClassID);
            serializedItem.SetProperty("ObjectID", item.ObjectID);
            serializedItem.SetProperty("UIActionType", item.UIActionType);
            return serializedItem;
        }
    }
}
