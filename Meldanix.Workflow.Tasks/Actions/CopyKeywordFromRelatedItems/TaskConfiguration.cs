using System.Runtime.Serialization;

using Meldanix.Workflow.Configuration;

namespace Meldanix.Workflow.Tasks.Actions.CopyKeywordFromRelatedItems
{
    /// <summary>
    /// Standard Task Configuration Methods.
    /// </summary>
    [DataContract(Name = "CopyKeywordFromRelatedItemsTask", Namespace = "")]
    public class TaskConfiguration : CopyKeywordConfigurationBase
    {
    }
}
