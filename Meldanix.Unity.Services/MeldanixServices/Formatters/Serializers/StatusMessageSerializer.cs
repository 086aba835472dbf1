/*
 * Turns a workflow status message into a StatusWindow element holding whether the window is
 * enabled and the message text.
 */
using Meldanix.Types;
using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
    internal class StatusMessageSerializer : IElementSerializer<StatusMessage>
    {
        public Element Serialize(StatusMessage item)
        {
            var retVal = new Meldanix.Types.Element("StatusWindow");
            retVal.SetProperty("EnableWindow", item.Enabled);
            retVal.SetProperty("MessageText", item.Message);

            return retVal;
        }
    }
}
