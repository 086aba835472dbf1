/*
 * Reports whether a viewer document was destroyed by records management, reading the flag from the
 * core Document after a null check and a cast.
 */
using Meldanix.Common;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Core;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class RecordsManagementProvider : IRecordsManagementProvider
    {
        public bool IsDestoryedByRecordsManagement(IDocument document)
        {
            Guard.VerifyArgumentNotNull(document, nameof(document));

            return ((Document)document).IsDestroyedByRecordsManagement;
        }
    }
}
