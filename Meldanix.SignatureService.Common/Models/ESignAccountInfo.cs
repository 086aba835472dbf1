/*
 * Settable implementation of IESignAccountInfo. AccountLinked defaults to false, and the strings
 * stay null until set.
 */
using Meldanix.SignatureService.Common.Interfaces;

namespace Meldanix.SignatureService.Common.Models
{
    public class ESignAccountInfo : IESignAccountInfo
    {
        public string ClientID { get; set; }
        public bool AccountLinked { get; set; }
        public string UserEmailAddress { get; set; }
    }
}
