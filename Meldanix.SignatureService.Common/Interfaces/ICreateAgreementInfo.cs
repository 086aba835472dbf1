/*
 * Inputs for creating an agreement: document IDs, recipients, a name and message, and the user it
 * is sent on behalf of.
 */
using System.Collections.Generic;

namespace Meldanix.SignatureService.Common.Interfaces
{
    public interface ICreateAgreementInfo
    {
        List<string> DocIDs { get; set; }
        List<string> Recipients { get; set; }
        string AgreementName { get; set; }
        string AgreementMessage { get; set; }
        string SendOnBehalfOfUser { get; set; }
    }
}
