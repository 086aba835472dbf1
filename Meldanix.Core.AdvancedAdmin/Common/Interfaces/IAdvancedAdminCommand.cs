/*
 * Describes a command by its CommandId and two string maps of parameters, one taken from a
 * template and one added on top.
 */
using System.Collections.Generic;
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;

namespace Meldanix.Core.AdvancedAdmin.Common.Interfaces
{
    public interface IAdvancedAdminCommand
    {
        CommandId Id { get; }

        /// <summary>
        /// Indexing either map with an absent key throws KeyNotFoundException, while TryGetValue
        /// returns false instead.
        /// </summary>
        Dictionary<string, string> ParamsFromTemplate { get; }

        Dictionary<string, string> AdditionalParams { get; }
    }
}
