/*
 * Serializes any UI action by dispatching on its UIActionType to the matching type-specific
 * serializer, so a list of mixed actions can be written under "UIActions".
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers
{
    using System;
    using System.Globalization;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class UIActionSerializer : FullSerializer<UIAction>
    {
        protected override string ElementListName
        {
            get
            {
                return "UIActions";
            }
        }

        public override Element Serialize(UIAction item)
        {
            // The type field, not the runtime class, picks the serializer, so an item whose type
            // says OpenObject must really be a UIActionOpenObject or the cast throws.
            UIActionType uIActionType = item.UIActionType;

            switch (uIActionType)
            {
                case UIActionType.OpenObject:
                    return new UIActionOpenObjectSerializer().Serialize((UIActionOpenObject)item);
                case UIActionType.MessageBox:
                    return new UIActionMessageBoxSerializer().Serialize((UIActionMessageBox)item);
                case UIActionType.CloseObject:
                    return new UIActionCloseObjectSerializer().Serialize((UIActionCloseObject)item);
                case UIActionType.DisplayDocument:
                    return new UIActionDisplayDocumentSerializer().Serialize((UIActionDisplayDocument)item);
                default:
                    break;
            }

            // Types with no case above end here and fail with NotSupportedException.
            throw new NotSupportedException(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Unsupported UIActionType: {0}", item.UIActionType.ToString()));
        }
    }
}
