using System.Collections.Generic;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;

namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI {
    /// <summary>
    /// Result of handling one response. MappedFields is keyed by the schema field that received
    /// each value.
    /// </summary>
    public class ProcessResponseResult {
        public ProcessResponseResultType Type { get; set; }

        /// <summary>
        /// Fields that are mapped to a schema object or property
        /// </summary>
        public IReadOnlyDictionary<ISchemaField, object> MappedFields { get; set; }
    }
}
