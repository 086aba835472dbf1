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
        FilterCreateObject,
        // The display property contexts the configuration repository (017) reads; no caller or data
        // shows their numbers, so they take unused ones.
        Class = 101,
        Filter = 102,
        FilterBar = 103,
        FilterBarNavigator = 104,
    }
}
