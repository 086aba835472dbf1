// Stand-in for Datalogics.PDFL.Bookmark: a document outline entry. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class Bookmark : IDisposable
    {
        public string Title { get; set; }
        public Action Action { get; set; }
        public Bookmark CreateNewChild(string title) { return new Bookmark { Title = title }; }
        public virtual void Dispose() { }
        public Bookmark FirstChild { get { return null; } }
        public Bookmark Next { get { return null; } }
        public bool HasChildren() { return false; }
        public ViewDestination ViewDestination { get; set; }
    }
}
