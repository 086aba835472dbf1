using System;
using System.Text.RegularExpressions;

namespace Meldanix.Core
{
    /// <summary>
    /// The extent, or boundaries, of a section of a page rendition, as defined by a page series.
    /// </summary>
    public class PageSectionExtent
    {
        /// <summary>
        /// A section string must have exactly this many numbers: x, y, width and height.
        /// </summary>
        private static readonly int EXTENT_COUNT = 4;

        /// <summary>
        /// Constructs a PageSectionExtent.
        /// </summary>
        public PageSectionExtent(
            long x,
            long y,
            long width,
            long height)
            : this(x, y, width, height, Type.Block, 0, 0)
        {
        }

        /// <summary>
        /// Constructs a PageSectionExtent.
        /// </summary>
        public PageSectionExtent(
            long x,
            long y,
            long width,
            long height,
            Type type)
            : this(x, y, width, height, type, 0, 0)
        {
        }

        /// <summary>
        /// Constructs a PageSectionExtent.
        /// </summary>
        public PageSectionExtent(
            long x,
            long y,
            long width,
            long height,
            long currentSection,
            long totalSections)
            : this(x, y, width, height, Type.Block, currentSection, totalSections)
        {
        }

        /// <summary>
        /// Constructs a PageSectionExtent.
        /// </summary>
        public PageSectionExtent(
            long x,
            long y,
            long width,
            long height,
            Type type,
            long currentSection,
            long totalSections)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
            this.CurrentSection = currentSection;
            this.TotalSections = totalSections;
            this.ExtentType = type;
        }

        /// <summary>
        /// The x coordinate of the rectangular region.
        /// </summary>
        public long X { get; private set; }
        /// <summary>
        /// The y coordinate of the rectangular region.
        /// </summary>
        public long Y { get; private set; }
        /// <summary>
        /// The width of the rectangular region.
        /// </summary>
        public long Width { get; private set; }
        /// <summary>
        /// The height of the rectangular region.
        /// </summary>
        public long Height { get; private set; }
        /// <summary>
        /// Gets the current section 1-based index for a multiple column section. 
        /// Always 0 for a single column section.
        /// </summary>
        public long CurrentSection { get; private set; }
        /// <summary>
        /// Gets the total number of columns defined for the section.
        /// Always 0 for a single column section.
        /// </summary>
        public long TotalSections { get; private set; }
        /// <summary>
        /// The type of section. Determines how the sections will be layed out.
        /// Only works with Document Management Services 7.5 or later.
        /// </summary>
        public Type ExtentType { get; private set; }

        /// <summary>
        /// Returns the PageSectionExtent from the string given.
        /// </summary>
        /// <param name="pageSection"></param>
        /// <returns></returns>
        public static PageSectionExtent GetPageSectionExtent( string pageSection )
        {
            // A null or empty string gives null, not an exception.
            if ( ! String.IsNullOrEmpty( pageSection ) )
            {
                string pattern = "([0-9]+)";
                // Only runs of digits are taken, so separators, and minus signs in particular, are
                // dropped. The input "-5,10,20,30" reads as 5, 10, 20, 30.
                MatchCollection matches = Regex.Matches( pageSection, pattern );

                // Three or five numbers give null; nothing is read from a partial match.
                if ( matches.Count == EXTENT_COUNT )
                {
                    // A parsed extent is always a Block with sections 0 of 0. A digit run longer
                    // than a long can hold makes Convert.ToInt64 throw OverflowException.
                    return new PageSectionExtent( Convert.ToInt64( matches[0].Value ), Convert.ToInt64( matches[1].Value ),
                        Convert.ToInt64( matches[2].Value ), Convert.ToInt64( matches[3].Value ), 0, 0 );
                }
            }

            return null;
        }

        /// <summary>
        /// Defines the layout of the section extent.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// The section is a single block structure.
            /// </summary>
            Block,

            /// <summary>
            /// The section contains columns stacked in the direction of the first 
            /// column.
            /// </summary>
            Column,

            /// <summary>
            /// The section contains columns stacked perpendicularly to the first 
            /// column.
            /// </summary>
            Row
        }
    }
}
