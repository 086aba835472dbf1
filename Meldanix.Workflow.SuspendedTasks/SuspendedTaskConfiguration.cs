namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Values that a suspended task returns from the client.
    /// </summary>
    public static class SuspendedTaskConfiguration
    {
        /// <summary>
        /// The page a note goes on, as the user chose it; the numbers are those of
        /// <see cref="Meldanix.Workflow.Tasks.Actions.CreateNote.TaskConfiguration.NotePageOptionEnum"/>.
        /// </summary>
        public enum NotePageOption : long
        {
            FirstPage = 0,
            FirstNonBlankPage = 1,
            CurrentPage = 2,
            LastPage = 3,
            Prompt = 4,
            SpecifiedPage = 5,
        }
    }
}
