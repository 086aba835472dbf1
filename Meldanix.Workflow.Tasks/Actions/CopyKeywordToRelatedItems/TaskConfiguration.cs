using System.Runtime.Serialization;

using Meldanix.Workflow.Configuration;

namespace Meldanix.Workflow.Tasks.Actions.CopyKeywordToRelatedItems
{
    /// <summary>
    /// Standard Task Configuration Methods.
    /// </summary>
    [DataContract(Name = "CopyKeywordToRelatedItemsTask", Namespace = "")]
    public class TaskConfiguration : CopyKeywordConfigurationBase
    {
    }
}
