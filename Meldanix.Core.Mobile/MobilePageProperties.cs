using System;

namespace Meldanix.Core.Mobile
{
    /// <summary>
    /// The list of pagedata properties needed for mobile display
    /// </summary>
    public sealed class MobilePageProperties
    {
        private readonly Guid _streamGuid;
        private readonly System.Drawing.Size _actualSize;
        private readonly System.Drawing.Size _originalSize;
        private readonly bool _shouldRespectNoteCoords;
        private readonly int _bitDepth;
        private readonly bool _isText;
        private readonly bool _isOverlay;

        /// <summary>
        /// Accessor for the stream GUID.
        /// </summary>
        public Guid StreamGuid { get { return _streamGuid; } }

        /// <summary>
        /// Accessor for the actual image size.
        /// </summary>
        public System.Drawing.Size ActualSize { get { return _actualSize; } }

        /// <summary>
        /// Accessor for the original image size.
        /// </summary>
        public System.Drawing.Size OriginalSize { get { return _originalSize; } }

        /// <summary>
        /// Accessor for the flag detailing whether or not note coords should be respected when
        /// rendering this page.
        /// </summary>
        public bool ShouldRespectNoteCoords { get { return _shouldRespectNoteCoords; } }

        /// <summary>
        /// Accessor for the image's bit depth.
        /// </summary>
        public int BitDepth { get { return _bitDepth; } }

        /// <summary>
        /// Indicates whether or not this is a text page.
        /// </summary>
        public bool IsText { get { return _isText; } }

        /// <summary>
        /// Whether or not this is a page overlay.
        /// </summary>
        public bool HasOverlay { get { return _isOverlay; } }

        /// <summary>
        /// Creates a new MobilePageProperties.
        /// </summary>
        /// <param name="streamedFileGuid">The GUID of the streamed image.</param>
        /// <param name="originalWidth">The original image width.</param>
        /// <param name="originalHeight">The original image height.</param>
        /// <param name="actualWidth">The actual image width.</param>
        /// <param name="actualHeight">The actual image height.</param>
        /// <param name="bitDepth">The image's bit depth.</param>
        /// <param name="isText">Whether or not this is text.</param>
        /// <param name="hasOverlay">Whether or not there's an overlay.</param>
        /// <param name="shouldRespectNoteCoords">Whether or not the note coordinates should be respected.</param>
        public MobilePageProperties(Guid streamedFileGuid, long originalWidth, long originalHeight, long actualWidth, long actualHeight, int bitDepth, bool isText, bool hasOverlay, bool shouldRespectNoteCoords)
        {
            _bitDepth = bitDepth;
            _isText = isText;
            // The stored flag is named for an overlay page, but it is filled from hasOverlay and
            // exposed through HasOverlay.
            _isOverlay = hasOverlay;
            _streamGuid = streamedFileGuid;
            // Widths and heights arrive as long and are cast to int without a range check, so
            // values above int.MaxValue wrap instead of failing.
            _actualSize = new System.Drawing.Size((int)actualWidth, (int)actualHeight);
            _originalSize = new System.Drawing.Size((int)originalWidth, (int)originalHeight);
            _shouldRespectNoteCoords = shouldRespectNoteCoords;
        }
    }
}
