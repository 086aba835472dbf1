namespace Meldanix.Unity.Common
{
    /// <summary>
    /// Assembly status.
    /// </summary>
    public enum AssemblyStatus
    {
        /// <summary>
        /// Active is zero, so it is the default value.
        /// </summary>
        Active = 0,
        Hidden = 1,
    }
}
