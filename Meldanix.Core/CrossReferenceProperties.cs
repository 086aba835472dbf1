/*
 * Plain holder for a font and page layout values (lines, characters, margins, resolution, image
 * size, offsets, page number) that callers fill and read.
 */
using System.Drawing;

namespace Meldanix.Core
{
    public class CrossReferenceProperties 
    {
        public Font Font;
        public long LinesPerPage;
        public long CharsPerLine;
        public long LeftMargin;
        public long TopMargin;
        public long BottomMargin;
        public long RightMargin;
        public long XDPI;
        public long YDPI;
        public long ImageWidth;
        public long ImageHeight;
        public long XOffset;
        public long YOffset;
        public long PageNumber;
        /// <summary>
        /// Starts at -1, unlike every other field, which starts at its type's default.
        /// </summary>
        public long TargetDocumentTypeID = -1;
    }
}
