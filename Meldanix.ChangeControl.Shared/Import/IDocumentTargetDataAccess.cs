/*
 * Fetches the document map targets linked to a given document type ID.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.Import
{
    public interface IDocumentTargetDataAccess
    {
        IEnumerable<DocumentMapTarget> GetDocumentTargets(long docTypeID);
    }
}
