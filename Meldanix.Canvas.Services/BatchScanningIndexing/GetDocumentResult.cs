/*
 * Carries one batch document with flags telling whether it is a PDF and whether it cannot be
 * split.
 */
using Meldanix.Common.Core.Model.Document;

namespace Meldanix.Canvas.Services.BatchScanningIndexing
{
  internal class GetDocumentResult
  {
    public bool IsPDF { get; internal set; }
    public bool CannotSplitPDF { get; internal set; }
    public BatchDocument Document { get; internal set; }
  }
}
