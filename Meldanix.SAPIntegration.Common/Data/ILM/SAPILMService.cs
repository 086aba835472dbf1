/*
 * Declares the ILM service interface and the ILMConstraint codes that
 * CheckConstraintBeforeDeletion returns as ints.
 */
using System.Collections.Generic;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Common.SAPTypes;
using Meldanix.Logging;

using Meldanix.Services;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.SAPIntegration.Common.Data.ILM
{
    public interface IArchiveLinkILMService
    {
        ArchiveLinkILMReference GetArchiveLinkReference(string emptyBinResourceName);
        int ProcessArchiveLinkReference(in ArchiveLinkILMReference alinkReference);

        int CheckConstraintBeforeDeletion(string sapdocid, out string responseMsg);
        Dictionary<string, string> CompulsoryDestructionOfObject();
    }

    /// <summary>
    /// Returned as int, so EXPIRATIONDATE is 0, LEGALHOLD is 1 and NONE is 2; ALLOW_DELETION shares
    /// the value 2.
    /// </summary>
    public enum ILMConstraint
    {
      EXPIRATIONDATE = 0,
      LEGALHOLD = 1,
      NONE = 2,
      // The content server's (136) name for no constraint: the document may be deleted.
      ALLOW_DELETION = NONE
    };

}
