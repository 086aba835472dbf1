/*
 * Holds a client-side action's type and script, plus a display name for the type that is worked
 * out once when the action is built; all three values are read-only afterwards.
 */
using Meldanix.Configuration.Repository.Enums;
using Meldanix.Common.Core;
namespace Meldanix.Configuration.Repository.Items
{
    public class ClientSideAction
    {
        private string _localizedClientSideActionName;		
        protected ClientSideActionType _clientSideActionType;
        protected string _script;

        public ClientSideAction(ClientSideActionType scriptableActionName, string script)
        {
            // The converter resolves the display name only at construction, so an existing
            // instance keeps the name it got then.
            SimpleEnumToStringConverter converter = new SimpleEnumToStringConverter(typeof(ClientSideActionType));
            _localizedClientSideActionName = converter.GetDisplayString(scriptableActionName);
            _clientSideActionType = scriptableActionName;
            _script = script;
        }


        public string LocalizedClientSideActionName
        {
            get { return _localizedClientSideActionName; }
        }

        public ClientSideActionType ClientSideActionType
        {
            get { return _clientSideActionType; }
        }
		
        public string Script
        {
            get { return _script; }
        }
    }
}
