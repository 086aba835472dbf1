namespace Meldanix.ChangeControl.Shared.Tags
{
    /// <summary>
    /// Says whether a table is copied when a test system is made.
    /// </summary>
    public enum TestSystemTableOption
    {
        /// <summary>
        /// This Table will not normally be copied to a Test system.
        /// </summary>
        DoNotCopyTable,

        /// <summary>
        /// This table will normally be copied to a Test System.
        /// </summary>
        CopyTable
    }
}
