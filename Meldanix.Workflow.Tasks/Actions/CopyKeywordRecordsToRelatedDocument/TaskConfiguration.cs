using System.Runtime.Serialization;

using Meldanix.Workflow.Configuration;

namespace Meldanix.Workflow.Tasks.Actions.CopyKeywordRecordsToRelatedDocument
{
    /// <summary>
    /// The standard task configuration class.  This will be contained in TaskData object for the task and
    /// expose access to the copy keyword record setting specific to the server.
    /// </summary>
    [DataContract( Name = "CopyKeywordRecordsToRelatedDocumentTask", Namespace = "" )]
    public class TaskConfiguration : CopyKeywordRecordsToFromRelatedDocumentBase
    {
    }
}
