using System;

using Meldanix.Drawing;
using Meldanix.Core.Media;

namespace Meldanix.Core
{
    /// <summary>
    /// Any general properties that are needed for getting a page or a report from H.I.P. or ERM.
    /// </summary>
    public class GPPGeneralProperties : IGPPGeneralProperties
    {
        /// <summary>
        /// Constructs a GPPGeneralProperties.
        /// </summary>
        internal GPPGeneralProperties()
        {
            // Content type starts at AutoDetect so the format is chosen from the rendition unless
            // the caller sets one.
            DocumentPage = null;
            ContentType = ContentType.AutoDetect;
            // Both generator property objects are created eagerly so callers can set nested
            // options without a null check.
            PDFProperties = new PDFGeneratorProperties();
            MediaStreamGeneratorProperties = new MediaStreamGeneratorProperties();
        }

        /// <summary>
        /// The DocumentPage for this call.
        /// </summary>
        public DocumentPage DocumentPage { get; set; }
        /// <summary>
        /// The page number for this call.
        /// </summary>
        public long? PageNumber { get; set; }

        /// <summary>
        /// Gets or sets the type of content to return
        /// </summary>
        public ContentType ContentType { get; set; }

        /// <summary>
        /// Gets or sets whether to return the file contents backed by a FileStream class regardless if 
        /// Document Focus Server is installed or not.  The FileStream can then be cast to a FileStreamBacked class 
        /// to retrieve information about the temporary file it is backed by.
        /// </summary>
        /// <remarks>
        /// If Document Focus Server is installed, the file contents are streamed directly from the server into the temporary 
        /// file and the backing FileStream is opened but not locked allowing for reading of the file as it is being returned.
        /// On the other hand, if the file is returned over the HTTP channel the returned temporary file Stream is backed by a 
        /// FileStream but is locked.
        /// </remarks>
        public Boolean ForceToBackingFileStream { get; set; }

        /// <summary>
        /// Gets or sets whether to take ownership of the file contents returned backed by a FileStream class. If true, the
        /// caller's stream to the file contents can be closed and the file contents will be deleted as well.  Otherwise, the 
        /// caller's stream to the file contents should be closed which will delete the file contents as well.
        /// It is important to properly cast to a FileStreamBacked class to call Close(bool takeOwnershipOfBackedFile) to
        /// properly close the backing FileStream (if any).  Otherwise, if the stream is cast to a FileStream the backing 
        /// FileStream will not be closed  if takeOwnershipOfBackingFileStream is true.
        /// </summary>
        public bool TakeOwnershipOfBackingFileStream { get; set; }

        /// <summary>
        /// Gets or sets the PDF properties.
        /// </summary>
        public PDFGeneratorProperties PDFProperties { get; set; }


        /// <summary>
        /// Gets or sets the media stream generator properties for rendering snippets.
        /// </summary>
        public MediaStreamGeneratorProperties MediaStreamGeneratorProperties { get; set; }

        /// <summary>
        /// Gets or sets the extent of the page being generated.
        /// </summary>
        public PageSectionExtent PageSectionExtent { get; set; }

        /// <summary>
        /// Gets or sets whether or not this rendition is being rendered for printing purposes.
        /// </summary>
        public bool ForPrinting { get; set; }

        /// <summary>
        /// set/Get an external URL to retrieve. Used when requesting a rendition that represents
        /// a link to an external source.
        /// </summary>
        public string ExternalUrl { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets whether to return notes as text in HTML.
        /// </summary>
        public bool RenderNoteText { get; set; }

        /// <summary>
        /// Gets or sets whether to render notes as annotations in HTML.
        /// </summary>
        public bool RenderNoteAnnotations { get; set; }
    }
}
