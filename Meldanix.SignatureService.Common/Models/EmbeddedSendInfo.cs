/*
 * Settable implementation of IEmbeddedSendInfo, holding an ID and a URL.
 */
using Meldanix.SignatureService.Common.Interfaces;

namespace Meldanix.SignatureService.Common.Models
{
    public class EmbeddedSendInfo : IEmbeddedSendInfo
    {
        public string ID { get; set; }
        public string Url { get; set; }
    }
}
