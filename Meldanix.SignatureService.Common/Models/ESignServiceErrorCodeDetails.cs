/*
 * One error entry holding a message, stack trace text and a numeric code, which defaults to zero.
 */
namespace Meldanix.SignatureService.Common.Models
{
    public class ESignServiceErrorCodeDetails
    {
        public string ErrorMessage { get; set; }
        public string StackTrace { get; set; }
        public long ErrorCode { get; set; }
    }
}
