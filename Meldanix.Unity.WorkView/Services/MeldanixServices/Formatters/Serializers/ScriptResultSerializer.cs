/*
 * Serializes a script result as a "ScriptResult" element with two properties, CancelEvent and
 * ReturnMessage, copied from the item unchanged.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers
{
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class ScriptResultSerializer : IElementSerializer<ScriptResult>
    {
        public Element Serialize(ScriptResult item)
        {
            Element serializedScriptResult = new Element("ScriptResult");
            serializedScriptResult.SetProperty("CancelEvent", item.CancelEvent);
            serializedScriptResult.SetProperty("ReturnMessage", item.ReturnMessage);
            return serializedScriptResult;
        }
    }
}
