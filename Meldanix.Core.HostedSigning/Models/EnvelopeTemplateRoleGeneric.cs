/*
 * Plain pair of a template role name and a recipient ID.
 */
namespace Meldanix.Core.HostedSigning.Models
{
    public class EnvelopeTemplateRoleGeneric
    {
        public string RoleName { get; set; }
        public string RecipientID { get; set; }
    }
}
