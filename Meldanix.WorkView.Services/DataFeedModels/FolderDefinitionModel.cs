/*
 * Serializable folder description: a name, an empty-folder message and operations keyed by string.
 * Each member is left out of the output while it is null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class FolderDefinitionModel
    {
        [DataMember(EmitDefaultValue = false, Name = "name")]
        public string Name { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "emptyMessage")]
        public string EmptyMessage { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "operations")]
        public IDictionary<string, OperationDefinitionModel> Operations { get; set; }
    }
}
