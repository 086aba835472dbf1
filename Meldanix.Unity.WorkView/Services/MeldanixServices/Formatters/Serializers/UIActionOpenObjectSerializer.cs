/*
 * Serializes an open-object UI action as a "UIActionOpenObject" element with its class ID, object
 * ID and action type. UIActionSerializer calls it for OpenObject actions.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers
{
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class UIActionOpenObjectSerializer : 
        IElementSerializer<UIActionOpenObject>
    {
        public Element Serialize(UIActionOpenObject item)
        {
            Element serializedItem = new Element("UIActionOpenObject");
            serializedItem.SetProperty("ClassID", item.ClassID);
            serializedItem.SetProperty("ObjectID", item.ObjectID);
            serializedItem.SetProperty("UIActionType", item.UIActionType);
            return serializedItem;
        }
    }
}
