// Stand-in for Datalogics.PDFL.Bookmark: a document outline entry. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class Bookmark
    {
        public string Title { get; set; }
        public Action Action { get; set; }
        public Bookmark CreateNewChild(string title) { return new Bookmark { Title = title }; }
    }
}
