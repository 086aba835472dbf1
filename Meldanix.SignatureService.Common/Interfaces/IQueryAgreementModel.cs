/*
 * Internal contract for an agreement ID and a send-on-behalf-of user.
 */
namespace Meldanix.SignatureService.Common.Interfaces
{
    internal interface IQueryAgreementModel
    {
        string ID { get; set; }
        string SendOnBehalfOfUser { get; set; }
    }
}
