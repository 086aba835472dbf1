// Stand-in for Datalogics.PDFL.Content: the content stream of a page or form. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class Content : IDisposable
    {
        public int NumElements { get { return 0; } }
        public void AddElement(Element element) { }
        public void AddElement(Element element, int index) { }
        public void RemoveElement(int index) { }
        public virtual void Dispose() { }
        public Element GetElement(int index) { throw new IndexOutOfRangeException(); }
    }
}
