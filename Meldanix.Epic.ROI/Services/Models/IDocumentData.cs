/*
 * Describes a document's MIME types and gives a read-only collection of its stream data.
 */
using Meldanix.Core;
using Meldanix.Epic.ROI.Services;
using System.Collections.Generic;

namespace Meldanix.Epic.ROI.Services.Models
{
    internal interface IDocumentData
    {
        IEnumerable<string> MimeTypes { get; }

        IReadOnlyCollection<IStreamData> GetStreamData();
    }
}
