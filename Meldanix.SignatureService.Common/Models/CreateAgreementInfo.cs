/*
 * Settable implementation of ICreateAgreementInfo. Both lists stay null until assigned, so callers
 * must create DocIDs and Recipients before adding to them.
 */
using System.Collections.Generic;
using Meldanix.SignatureService.Common.Interfaces;

namespace Meldanix.SignatureService.Common.Models
{
    public class CreateAgreementInfo : ICreateAgreementInfo
    {
        public List<string> DocIDs { get; set; }
        public List<string> Recipients { get; set; }
        public string AgreementName { get; set; }
        public string AgreementMessage { get; set; }
        public string SendOnBehalfOfUser { get; set; }
    }
}
