#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// Defines types of context supported by the server
    /// </summary>
    public enum ContextType
    {
        /// <summary>
        /// DirectCreation starts at 1 and the next values count up, giving 2 and 3; zero has no
        /// name.
        /// </summary>
        DirectCreation = 1,
        FilterOpenObject,
        FilterCreateObject
    }
}
