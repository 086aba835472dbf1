/*
 * Pairs an ID with a URL for embedded sending.
 */
namespace Meldanix.SignatureService.Common.Interfaces
{
    public interface IEmbeddedSendInfo
    {
        string ID { get; set; }
        string Url { get; set; }
    }
}
