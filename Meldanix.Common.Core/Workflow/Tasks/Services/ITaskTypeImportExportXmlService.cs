using System.Collections.Generic;
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Common.Core.Workflow.Tasks.Services
{
    /// <summary>
    /// Exports and imports the items that a task's XML configuration refers to.
    /// </summary>
    public interface ITaskTypeImportExportXmlService
    {
        /// <summary>Gets the items the XML refers to.</summary>
        IEnumerable<ItemID> GetDependenciesFromXml(string xml, string dataAddress, long xmlItemID);

        /// <summary>Returns the XML with the imported items' IDs.</summary>
        string UpdateXmlDependencies(IDictionary<ImportId, long> mappings, string xml, string dataAddress, IEnumerable<ImportRow> importRows, ImportRow xmlItem);
    }
}
