/*
 * Serializes a message-box UI action as a "UIActionMessageBox" element with its message text and
 * action type. UIActionSerializer calls it for MessageBox actions.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers
{
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class UIActionMessageBoxSerializer : 
        IElementSerializer<UIActionMessageBox>
    {
        public Element Serialize(UIActionMessageBox item)
        {
            Element serializedItem = new Element("UIActionMessageBox");
            serializedItem.SetProperty("Message", item.Message);
            serializedItem.SetProperty("UIActionType", item.UIActionType);
            return serializedItem;
        }
    }
}
