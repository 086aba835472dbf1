using System;
using System.Collections.Generic;

namespace Meldanix.Integrations.Fax.Interfaces
{
    /// <summary>
    /// A fax server the fax connector polls: its users and groups, its faxes, and the run of the
    /// connector's rules over them.
    /// </summary>
    public interface IFaxServer : IDisposable
    {
        /// <summary>Whether the server can be reached with the configured credentials.</summary>
        ServerStatus Ping();

        /// <summary>The names of the fax properties rules can test.</summary>
        List<string> FaxPropertiesList { get; }

        /// <summary>The server's users (with their group as parent) and groups (with no parent).</summary>
        HashSet<PermissionObject> PermissionObjects { get; }

        /// <summary>The IDs of the server's users.</summary>
        List<string> UserList { get; }

        IFax GetFax(object ID);

        /// <summary>The connector configuration the server connects with; setting it reconnects.</summary>
        FaxConnectorServiceConfiguration Configuration { get; set; }

        /// <summary>Marks (or unmarks) the faxes of a user, a group or all users received in a time range; returns how many changed.</summary>
        int MarkFaxes(bool markFax, PermissionObject permissionObject, DateTime startTime, DateTime endTime);

        /// <summary>Marks (or unmarks) the faxes of the given handles; returns how many changed.</summary>
        int MarkFaxesByHandles(bool markFax, List<object> faxHandles);

        /// <summary>Drops the connection and connects again from the configuration.</summary>
        void NewConnection();

        FaxServerType FaxServerType { get; }

        /// <summary>Runs the engine's rules over the unmarked faxes of the permitted users; returns the faxes handed to the pending archive.</summary>
        List<IFax> ExecuteRules(RulesEngine engine);
    }
}
