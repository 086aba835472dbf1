namespace Meldanix
{
    /// <summary>
    /// The kind of system.
    /// </summary>
    public enum SystemType : long
    {
        /// <summary>
        /// Unknown is 0, so a system type field that was never set reads as Unknown.
        /// </summary>
        Unknown = 0L,
        Production = 1L,
        Dealer = 2L,
        Pilot = 3L,
        DisasterRecover = 4L,
        Demo = 5L,
        Development = 6L,
        BackUpActive = 7,
        BackedUp = 8,
        Live = 9,
        Test = 10,
        Trial = 11,
        // The configuration repository's (017) name for a production system.
        Product = Production,
    }
}
