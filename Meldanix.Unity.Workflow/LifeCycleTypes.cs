namespace Meldanix.Unity.Workflow
{
    /// <summary>
    /// <para>
    /// Life Cycles Types
    /// </para>
    /// </summary>
    public enum LifeCycleTypes
    {
        /// <summary>
        /// <para>
        /// Basic Life Cycle
        /// </para>
        /// </summary>
        Basic,

        /// <summary>
        /// <para>
        /// Unity Life Cycle
        /// </para>
        /// </summary>
        Unity
    }
}
