namespace Meldanix.Core.HostedSigning.Models
{
    /// <summary>
    /// The possible reasons why a DocuSign export of an Envelope
    /// might fail.
    /// </summary>
    public enum DocuSignEnvelopeStatusCodes
    {
        /// <summary>
        /// Some API calls require an argument to filter
        /// by Status. "Any" has no meaning.
        /// </summary>
        Any = 0,
        /// <summary>
        /// Values are explicit so they stay stable when stored or compared as numbers; Purged sits
        /// apart at 999.
        /// </summary>
        Voided = 1,
        Created = 2,
        Deleted = 3,
        Sent = 4,
        Delivered = 5,
        Signed = 6,
        Completed = 7,
        Declined = 8,
        TimedOut = 9,
        Template = 10,
        Processing = 11,
        Purged = 999
    }
}
