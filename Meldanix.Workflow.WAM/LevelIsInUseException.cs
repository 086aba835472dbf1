namespace Meldanix.Workflow.WAM
{
    /// <summary>
    /// Raised when a level is being used and cannot be deleted.
    /// </summary>
    /// <remarks>This should only be used in relation to Level deletion.</remarks> 
    public class LevelIsInUseException : WorkflowException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LevelIsInUseException" /> class.
        /// </summary>
        public LevelIsInUseException()
            : base("The level is in use by a document", "LEVEL_IN_USE")
        {
        }
    }
}
