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
        Api = 3,
        Form = 4,
        Script = 5,
        Scripting = 6,
        Task = 7,
        /// <summary>
        /// Client script project (its handler runs in the client); the next unused number.
        /// </summary>
        ClientScript = 8,
    }
}
