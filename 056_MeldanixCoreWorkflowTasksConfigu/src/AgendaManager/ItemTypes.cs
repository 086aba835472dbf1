namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager
{
    /// <summary>
    /// The Agenda Manager item types whose work items the Agenda Manager task types support
    /// (the content class ID of a SupportsWorkItemContentType attribute). No file or data of the
    /// product gives their numbers.
    /// </summary>
    public enum ItemTypes : long
    {
        AgendaManagerCaseTypeTemplate,
        AgendaManagerTaskTypeTemplate,
        AgendaManagerCaseType,
        AgendaManagerCaseAttachmentTypeTemplate,
        AgendaManagerTaskTypeSubtaskTemplate,
        AgendaManagerCaseActiveNoteType,
    }
}
