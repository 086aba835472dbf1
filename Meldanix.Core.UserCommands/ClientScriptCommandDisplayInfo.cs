/*
 * Carries a user command's display record plus the scripted operation it runs, built either from a
 * bare operation ID or from one joined row of display info, script link, user options and handler
 * category.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.UserCommands
{
    /// <summary>
    /// Maps the unityopernum column onto the private field that ScriptedOperationID exposes
    /// read-only.
    /// </summary>
    [VirtualColumn("unityopernum", DataType.Long, Property = "_unityopernum")]
    public class ClientScriptCommandDisplayInfo : UserCommandDisplayInfo
    {
        private long _unityopernum;

        public long ScriptedOperationID
        {
            get { return _unityopernum; }
        }

        public bool IsShortcut { get; private set; }
        public bool IsGlobal { get; private set; }

        public ClientScriptCommandDisplayInfo()
            : base()
        {
        }

        public ClientScriptCommandDisplayInfo(long scriptedOperationID)
        {
            this._unityopernum = scriptedOperationID;
        }

        public ClientScriptCommandDisplayInfo(Session session, usercmddisplayinfo displayInfo, usercmdxunityscript xref, usercmduseroptions options, unityhandlercat category)
        {
            this.Session = session;
            this.dataObject = displayInfo;
            this._unityopernum = xref.unityopernum;

            var userOptions = new UserCommandUserOptions(options);
            this.IsShortcut = userOptions.IsShortcut;
            // This is an exact, case-sensitive match on the category's interface name, so any
            // other handler category leaves IsGlobal false.
            this.IsGlobal = category.interfacename == "Meldanix.Unity.IGlobalClientScript";
        }
    }
}
