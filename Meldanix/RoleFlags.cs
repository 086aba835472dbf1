namespace Meldanix
{
    /// <summary>
    /// Role flags.
    /// </summary>
    public enum RoleFlags
    {
        /// <summary>
        /// This enum has no Flags attribute, so Member (0) is also the value of any role field left
        /// unset.
        /// </summary>
        Member = 0,
        CalendarChange = 1,
        None = 2,
    }
}
