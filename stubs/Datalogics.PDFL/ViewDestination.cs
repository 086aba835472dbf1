// Stand-in for Datalogics.PDFL.ViewDestination: a view destination. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class ViewDestination : IDisposable
    {
        public ViewDestination(Document document, int pageNumber, string fitType, Rect destRect, double zoom) { PageNumber = pageNumber; }
        public virtual void Dispose() { }
        public int PageNumber { get; set; }
    }
}
