namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager
{
    /// <summary>
    /// The Agenda Manager item types whose work items the Agenda Manager task types support
    /// (the content class ID of a SupportsWorkItemContentType attribute). No file or data of the
    /// product gives their numbers; they start at 1 because a content class ID of 0 means "no
    /// content class" to the attribute.
    /// </summary>
    public enum ItemTypes : long
    {
        AgendaManagerCaseTypeTemplate = 1,
        AgendaManagerTaskTypeTemplate,
        AgendaManagerCaseType,
        AgendaManagerCaseAttachmentTypeTemplate,
        AgendaManagerTaskTypeSubtaskTemplate,
        AgendaManagerCaseActiveNoteType,
    }
}
