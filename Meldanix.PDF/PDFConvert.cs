using System;
using Datalogics.PDFL;

namespace Meldanix.PDF
{
    /// <summary>
    /// Converts this product's values to the PDF library's: image pixel positions (origin at the
    /// top left, at a resolution in dots per inch) to PDF points on a page (origin at the bottom
    /// left of its crop box, 72 to the inch), colours, dates and strings.
    /// </summary>
    public static class PDFConvert
    {
        private const double POINTS_PER_INCH = 72.0;

        /// <summary>
        /// The page rectangle, in points, of the pixel rectangle at <paramref name="x"/>,
        /// <paramref name="y"/> with the given size.
        /// </summary>
        public static Rect ToPDFCoordinates(Rect cropBox, double x, double y, double width, double height, double dpi)
        {
            double scale = POINTS_PER_INCH / dpi;
            double left = cropBox.LLx + x * scale;
            double top = cropBox.URy - y * scale;
            return new Rect(left, top - height * scale, left + width * scale, top);
        }

        /// <summary>
        /// The page point, in points, of the pixel at <paramref name="x"/>, <paramref name="y"/>.
        /// </summary>
        public static Point ToDatalogicsPoint(Rect cropBox, double x, double y, double dpi)
        {
            double scale = POINTS_PER_INCH / dpi;
            return new Point(cropBox.LLx + x * scale, cropBox.URy - y * scale);
        }

        /// <summary>
        /// The RGB colour with components from 0 to 1.
        /// </summary>
        public static Color ToDatalogicsColor(System.Drawing.Color color)
        {
            return new Color(color.R / 255.0, color.G / 255.0, color.B / 255.0);
        }

        /// <summary>
        /// The PDF date string (D:YYYYMMDDHHmmSS+HH'mm') of a local or universal time.
        /// </summary>
        public static string ToDataLogicsDateTimeString(DateTime dateTime)
        {
            TimeSpan offset = dateTime.Kind == DateTimeKind.Utc ? TimeSpan.Zero : TimeZoneInfo.Local.GetUtcOffset(dateTime);
            string sign = offset < TimeSpan.Zero ? "-" : "+";
            offset = offset.Duration();
            return string.Format("D:{0:yyyyMMddHHmmss}{1}{2:00}'{3:00}'", dateTime, sign, offset.Hours, offset.Minutes);
        }

        public static PDFString ToDatalogicsString(Document document, string value, bool indirect, bool hex)
        {
            return new PDFString(value, document, indirect, hex);
        }
    }
}
