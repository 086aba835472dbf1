// Stand-in for Datalogics.PDFL.WordFinder: the word finder of a document. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class WordFinder : IDisposable
    {
        public WordFinder(Document document, WordFinderVersion version, WordFinderConfig config) { }
        public WordList GetWordList(int pageNumber) { return new WordList(); }
        public void Dispose() { }
    }
}
