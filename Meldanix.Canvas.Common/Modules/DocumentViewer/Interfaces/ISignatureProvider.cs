/*
 * Answers signature questions for a document: which signature definitions it has, and for each
 * definition its image locations, an expanded string and an item number.
 */
using System.Collections.Generic;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface ISignatureProvider
    {
        IEnumerable<ISignatureDefinition> GetSignatureDefintitions(IDocument document);

        IEnumerable<ISignatureImageLocation> GetSignatureLocationsForSignatureDefinition(IDocument document, ISignatureDefinition signatureDefiniton);

        string GetExpandedString(IDocument document, ISignatureDefinition signatureDefintion);

        long GetSignatureItemNum(IDocument document, ISignatureDefinition signatureDefintion);
    }
}
