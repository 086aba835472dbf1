using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Meldanix.Common.Core;
using Meldanix.Logging;

namespace Meldanix.Core.ParsingFrameworks
{
    /// <summary>
    /// PDFPageText Object is used to store the word and the position of that word (as a collection of rectangles). In
    /// the event of a hyphenated word will have two rectangles for each word.  The definition of the BoundingBox is as
    /// such:
    /// 
    /// Given the word: Hy*phen-ated with the ssame plus sign indicating the page break.  The Bounding boxes would be:
    ///    hy* -- first page
    ///    ated -- second page
    ///    hy  -- top half of hyphen
    ///    phen -- second half of hyphen
    ///    ated -- word
    /// </summary>
    public class PDFPageText : IDisposable
    {
        #region Member Variables

        private bool _disposedValue;
        private List<Tuple<string, List<Rectangle>>> _wordlist = new List<Tuple<string, List<Rectangle>>>();
        private List<string> _pdfImages = new List<string>();

        #endregion

        #region Public Member Functions

        /// <summary>
        /// Method is used to add a given word to the internal wordlist utilized by this object.  
        /// </summary>
        /// <param name="word">The 'word' which needs to be added to the object.</param>
        /// <param name="coords">The rectangular coordinates of where the word was found.  If rectangle.Empty is indicated
        /// then this is OCR text (or control text) and should not influence the precision/recall.</param>
        public void AddWord(string word, List<Rectangle> coords)
        {
            _wordlist.Add(new Tuple<string, List<Rectangle>>(word, coords));
        }

        /// <summary>
        /// Method is used to add a given word to the internal wordlist utilized by this object.  
        /// </summary>
        /// <param name="word">The 'word' which needs to be added to the object.</param>
        /// <param name="rect">The rectangular coordinates of where the word was found.  If rectangle.Empty is indicated
        /// then this is OCR text (or control text) and should not influence the precision/recall.</param>
        public void AddWord(string word, Rectangle rect)
        {
            // A single rectangle is stored with a trailing Rectangle.Empty, so every word carries
            // at least two rectangles.
            AddWord(word, new List<Rectangle>() { rect, Rectangle.Empty });
        }
        #endregion

        #region Properties

        /// <summary>
        /// Property is used to return the entire list of words located on this particular page of the current active
        /// PDF document.
        /// </summary>
        public List<Tuple<string, List<Rectangle>>> Words
        {
            get { return _wordlist; }
        }

        public List<string> PDFImages
        {
            get { return _pdfImages; }
        }

        /// <summary>
        /// True when at least one word has been added, whatever the words are.
        /// </summary>
        public bool ContainsTextualData
        {
            get { return _wordlist.Count > 0; }
        }
        /// <summary>
        /// Property is used to return the page number of the current PDF document that this is associated with
        /// </summary>
        public Int64 PageNumber
        {
            get; internal set;
        }
        /// <summary>
        /// Property is used to return the PageType of the PDF document that this is associated with
        /// </summary>
        public PageType PDFPageType
        {
            get; internal set;
        }
        #endregion

        #region Protected Member Functions
        /// <summary>
        /// Image files are deleted whether disposal is explicit or comes from the finalizer,
        /// because only file paths are held.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                foreach (string file in _pdfImages)
                {
                    try
                    {
                        // A failed delete is logged as a warning and the loop goes on, so one
                        // locked file does not stop the others from being removed.
                        File.Delete(file);
                    }
                    catch (Exception ex)
                    {
                        WarningLogWriter.Write("Unable to cleanup temporary file '{0}' due to exception '{1}'", file, ex.ToString());
                    }
                }
                // Marked only after the loop, so a second Dispose call does nothing.
                _disposedValue = true;
            }
        }
        ~PDFPageText()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
