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
        /// <summary>
        /// The names the assembly replacement uses: a stored assembly is Ok (active), and the one
        /// it replaces becomes Obsolete (hidden).
        /// </summary>
        Ok = Active,
        Obsolete = Hidden,
    }
}
