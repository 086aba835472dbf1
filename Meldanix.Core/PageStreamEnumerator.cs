using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using Meldanix.Core.PlatterManagement;
using Meldanix.PlatterManagement;
using IRetrieval = Meldanix.Core.PlatterManagement.IRetrieval;

namespace Meldanix.Core
{
    /// <summary>
    /// Enumerate over pages (and their streams) in a document.  Call
    /// Dispose() when done to release open file handles.
    /// </summary>
    public class PageStreamEnumerator : IEnumerator<Tuple<DocumentPage, Stream>>
    {
        /// <summary>
        /// The pages list is enumerated once, from the start. retrieval may be null only if no page
        /// is ever read, as with an empty list.
        /// </summary>
        public PageStreamEnumerator(DocumentPageList pages, IRetrieval retrieval, Predicate<DocumentPage> pred, bool skipPastFailedReads)
        {
            _pages = pages.GetEnumerator();
            _retrieval = retrieval;
            _skip = skipPastFailedReads;
            _pred = pred;
        }

        /// <summary>
        /// The number of pages dropped because of a PlatterManagementException while skipping is
        /// enabled.
        /// </summary>
        public int SkipCount { get; private set; }

        public Tuple<DocumentPage, Stream> Current
        {
            get { return _current; }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                if (isDisposing)
                {
                    // Disposes the stream handed out as Current, so callers must not use it after
                    // Dispose.
                    if (_current != null)
                    {
                        if (_current.Item2 != null)
                            _current.Item2.Dispose();
                        _current = null;
                    }
                    _pages.Dispose();
                    _pages = null;
                }
            }
            _isDisposed = true;
        }

        Object IEnumerator.Current
        {
            get { return _current; }
        }

        public bool MoveNext()
        {
            Stream stream;
            while (true)
            {
                if (!_pages.MoveNext())
                    return false;

                // The previous page's stream is disposed as soon as the enumerator advances, so
                // each stream is valid only until the next MoveNext.
                if (_current != null)
                {
                    if (_current.Item2 != null)
                        _current.Item2.Dispose();
                    _current = null;
                }

                stream = null;
                try
                {
                    DocumentPage page = _pages.Current;
                    // Pages the predicate rejects are still yielded, but with a null stream.
                    if (_pred == null || _pred(page))
                    {
                        // Evidently, retrieval.GetDoc returns null if the
                        // current page isn't retrievable.  This could throw
                        // if the page didn't exist, but the page should be
                        // retrievable because it just got returned from a
                        // query.
                        stream = _retrieval.GetDocStream(page);
                    }
                }
                catch (PlatterManagementException)
                {
                    if (stream != null)
                    {
                        stream.Dispose();
                    }
                    _current = null;
                    // Without skipping, the exception propagates after Current has been cleared.
                    if (!_skip)
                    {
                        throw;
                    }
                    ++SkipCount;
                    continue; // skip this broken page and keep enumerating
                }
                break;
            }
            // Either current has not been initialized yet or we are on the
            // next page.  Either way, we will do a fresh allocation so clients
            // can hold onto this.  The alternative is to reuse the same Tuple,
            // but that seems less friendly.
            _current = new Tuple<DocumentPage, Stream>(_pages.Current, stream);
            return true;
        }

        public void Reset()
        {
            throw new NotImplementedException("Can not reset the PageStreamEnumerator");
        }

        private IEnumerator<DocumentPage> _pages;
        private IRetrieval _retrieval;
        private Tuple<DocumentPage, Stream> _current;
        private bool _skip;
        private bool _isDisposed;
        private Predicate<DocumentPage> _pred;
    }

    /// <summary>
    /// These helpers are essentially convenience methods that allow us to code
    /// up routines as ideas occur, and then refine them as needed later on.
    /// </summary>
    public static class DocumentPageExt
    {
        public static PageStreamEnumerator GetStreamEnumerator(this DocumentPageList pages, Predicate<DocumentPage> pred, bool skipFailedReads)
        {
            IRetrieval retrieval = null;
            // With no pages there is no session to get a retrieval from. A null retrieval is
            // harmless because MoveNext never calls it.
            if (pages.Count > 0) // the underlying enumerator won't work on an empty list
            {
                retrieval = Factory.GetRetrieval(pages[0].Session);
            }
            return new PageStreamEnumerator(pages, retrieval, pred, skipFailedReads);
        }

        public static PageStreamEnumerator GetStreamEnumerator(this DocumentPageList pages, bool skipFailedReads)
        {
            return GetStreamEnumerator(pages, null, skipFailedReads);
        }
    }
}
