using System.Runtime.Serialization;

using Meldanix.Workflow.Configuration;

namespace Meldanix.Workflow.Tasks.Actions.CopyKeyword
{
    /// <summary>
    /// Standard Task Configuration Methods.
    /// </summary>
    [DataContract(Name = "CopyKeywordTask", Namespace = "")]
    public class TaskConfiguration : CopyKeywordConfigurationBase
    {
    }
}
