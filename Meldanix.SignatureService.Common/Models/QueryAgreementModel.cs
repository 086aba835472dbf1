/*
 * Carries an agreement ID and a send-on-behalf-of user value.
 */
namespace Meldanix.SignatureService.Common.Models
{
    public class QueryAgreementModel
    {
        public string ID { get; set; }
        public string SendOnBehalfOfUser { get; set; }
    }
}
