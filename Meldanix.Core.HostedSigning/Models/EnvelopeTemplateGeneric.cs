/*
 * Wraps DocuSign envelope templates as plain objects, keeping the template ID and an
 * EnvelopeGeneric built from the template's recipients and documents.
 */
using System.Collections.Generic;
using System.Linq;

using DS = DocuSignService.DocuSignWS;

namespace Meldanix.Core.HostedSigning.Models
{
    public class EnvelopeTemplateGeneric
    {
        public string TemplateID { get; set; }
        public EnvelopeGeneric Envelope { get; set; }
        public List<EnvelopeTemplateRoleGeneric> EnvelopeTemplateRoleGenericList { get; set; }
        public TemplateLocationCodeGeneric TemplateLocation { get; set; }
        public string Sequence { get; set; }
        public DS.Document DocuSignDocument { get; set; }

        /// <summary>
        /// Only this constructor creates the role list.
        /// </summary>
        public EnvelopeTemplateGeneric()
        {
            this.EnvelopeTemplateRoleGenericList = new List<EnvelopeTemplateRoleGeneric>();
        }

        /// <summary>
        /// Leaves EnvelopeTemplateRoleGenericList null and TemplateLocation, Sequence and
        /// DocuSignDocument unset, so callers must set the list before adding roles.
        /// </summary>
        public EnvelopeTemplateGeneric(DS.EnvelopeTemplate envelopeTemplate)
        {
            this.Envelope = new EnvelopeGeneric(envelopeTemplate.Envelope.Recipients, envelopeTemplate.Envelope.Documents);
            this.TemplateID = envelopeTemplate.EnvelopeTemplateDefinition.TemplateID;
        }
    }

    public class EnvelopeTemplateGenericList : List<EnvelopeTemplateGeneric>
    {
        public EnvelopeTemplateGenericList(DS.EnvelopeTemplate[] envelopeTemplates)
        {
            // One wrapper per template, in array order; a null array throws from ToList.
            foreach (DS.EnvelopeTemplate envelopeTemplate in envelopeTemplates.ToList())
            {
                this.Add(new EnvelopeTemplateGeneric(envelopeTemplate));
            }
        }
    }
}
