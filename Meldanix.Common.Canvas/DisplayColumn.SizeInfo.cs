using System;
using Meldanix.Types;

namespace Meldanix.Common.Canvas
{
    public partial class DisplayColumn
    {
        /// <summary>
        /// How the client sizes a column: to a fixed width, to its content (no narrower than a
        /// width), or as a share (stars) of the room left over. Sent as the column's "sizeInfo".
        /// </summary>
        public class SizeInfo : Element
        {
            private SizeInfo(bool isFixedWidth, bool isAutoSized, bool isStarSized, long width, long stars)
                : base("sizeInfo")
            {
                this["isfixedwidth"] = isFixedWidth;
                this["isautosized"] = isAutoSized;
                this["isstarsized"] = isStarSized;
                this["width"] = width;
                this["stars"] = stars;
            }

            /// <summary>
            /// The fixed width, or the least width of an auto or star sized column; zero when none.
            /// </summary>
            public long Width
            {
                get { return Convert.ToInt64(this["width"]); }
            }

            public static SizeInfo FixedColumnsWidth(long width)
            {
                return new SizeInfo(true, false, false, width, 0L);
            }

            public static SizeInfo AutoSizedColumn()
            {
                return AutoSizedColumn(0L);
            }

            public static SizeInfo AutoSizedColumn(long minWidth)
            {
                return new SizeInfo(false, true, false, minWidth, 0L);
            }

            public static SizeInfo StarSizedColumn(long stars)
            {
                return StarSizedColumn(stars, 0L);
            }

            public static SizeInfo StarSizedColumn(long stars, long minWidth)
            {
                return new SizeInfo(false, false, true, minWidth, stars);
            }
        }
    }
}
