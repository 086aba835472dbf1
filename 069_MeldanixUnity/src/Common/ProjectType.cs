namespace Meldanix.Unity.Common
{
    /// <summary>
    /// An enum for project types.
    /// </summary>
    public enum ProjectType
    {
        /// <summary>
        /// Unity Script library Project.
        /// </summary>
        Library = 1,
        /// <summary>
        /// Scripted operation project.
        /// </summary>
        ScriptedOperation = 2,
    }
}
