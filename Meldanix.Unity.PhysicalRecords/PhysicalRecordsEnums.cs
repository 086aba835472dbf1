namespace Meldanix.Unity.PhysicalRecords
{
    //*** BEGIN GENERATED CODE - ENUMS ***

    /// <summary>
    /// A property that represents the way that custody works on this repository.
    /// </summary>
    public enum CustodyType : long
    {
        /// <summary>
        /// Me
        /// </summary>
        Self = 1,

        /// <summary>
        /// 2nd party
        /// </summary>
        SecondParty = 2,
    }

    /// <summary>
    /// Check-out status of a locator; CheckedIn is 0, so it is the default value.
    /// </summary>
    public enum LocatorCheckOutStatus : long
    {
        /// <summary>
        /// They're casted in
        /// </summary>
        CheckedIn = 0,

        /// <summary>
        /// Not checked in
        /// </summary>
        CheckedOut = 1,
    }

    /// <summary>
    /// Status of a physical-record request; values start at 1, so 0 is not a member.
    /// </summary>
    public enum RequestStatus : long
    {
        Pending = 1,

        ReadyForCheckout = 2,
    }

    /// <summary>
    /// Kind of request, original or copy; values start at 1, so 0 is not a member.
    /// </summary>
    public enum RequestType : long
    {
        Original = 1,

        Copy = 2,
    }
    //*** END GENERATED CODE - ENUMS ***
}
