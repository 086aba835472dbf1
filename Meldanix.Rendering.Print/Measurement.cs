/*
 * Represents a length that is always stored in points, whatever unit it was created in, and
 * converts it to picas, inches, centimetres, millimetres or pixels on request. It can be built
 * from a number and a unit, through the static factory helpers, or from text such as "2.5cm". It
 * also remembers the unit it came from, so ToString gives the value back in that unit. The
 * comparison operators and the conversion to double all work on the stored point value.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace Meldanix.Rendering.Print
{
    /// <summary>
    ///     Measurement class
    /// </summary>
    public sealed class Measurement
    {
        /// <summary>
        ///     Units of measurements
        /// </summary>
        public enum Unit
        {
            /// <summary>
            ///     Point
            /// </summary>
            Point,

            /// <summary>
            ///     Pica
            /// </summary>
            Pica,

            /// <summary>
            ///     Inch
            /// </summary>
            Inch,

            /// <summary>
            ///     Centimeter
            /// </summary>
            Centimeter,

            /// <summary>
            ///     Millimeter
            /// </summary>
            Millimeter,

            /// <summary>
            ///     Pixels
            /// </summary>
            Pixel
        }

        /// <summary>
        /// Length in points (72 per inch); every conversion method starts from this value.
        /// </summary>
        private double _value;
        private Unit _originalUnits;
        /// <summary>
        /// DPI used by the parameterless ToPixel; it is 96 unless Set supplies another value.
        /// </summary>
        private double _dpi = 96;

        /// <summary>
        ///     Measurement of inches
        /// </summary>
        public static Measurement Inch(double value)
        {
            return new Measurement(value, Unit.Inch);
        }

        /// <summary>
        ///     Measurement of points
        /// </summary>
        public static Measurement Point(double value)
        {
            return new Measurement(value, Unit.Point);
        }

        /// <summary>
        ///     Measurement of centimeters
        /// </summary>
        public static Measurement Centimeter(double value)
        {
            return new Measurement(value, Unit.Centimeter);
        }

        /// <summary>
        ///     Measurement of millimeters
        /// </summary>
        public static Measurement Millimeter(double value)
        {
            return new Measurement(value, Unit.Millimeter);
        }

        /// <summary>
        ///     Measurement of pixels
        /// </summary>
        public static Measurement Pixel(double value, double dpi)
        {
            return new Measurement(value, Unit.Pixel, dpi);
        }

        public Measurement()
        {
        }

        public Measurement(double value, Unit unit, double dpi=96)
        {
            Set(value, unit, dpi);
        }

        public Measurement(string value)
        {
            Set(value);
        }

        /// <summary>
        /// Gives the length in points, not in the unit it was created with.
        /// </summary>
        public static implicit operator double(Measurement v)
        {
            return v._value;
        }

        public double ToPoint()
        {
            return _value;
        }

        public double ToPica()
        {
            return _value / 12;
        }

        public double ToInch()
        {
            return _value / 72;
        }

        public double ToCentimeter()
        {
            return ToMillimeter() / 10;
        }

        public double ToMillimeter()
        {
            return ToInch() * 25.4;
        }

        /// <summary>
        /// Uses the DPI stored when the value was set, e.g. Pixel(96, 96) gives 96 back while
        /// ToPixel(300) on the same value gives 300.
        /// </summary>
        public double ToPixel()
        {
            return ToPixel(_dpi);
        }

        public double ToPixel(double dpi)
        {
            return ToInch() * dpi;
        }

        /// <summary>
        /// Converts the input to points: for example, Millimeter(25.4) gives 25.4 / 25.4 * 72 = 72
        /// points, and Centimeter(2.54) gives the same.
        /// </summary>
        public void Set(double value, Unit unit, double dpi)
        {
            switch (unit)
            {
                case Unit.Point:
                    _value = value;
                    break;
                case Unit.Pica:
                    _value = value * 12;
                    break;
                case Unit.Inch:
                    _value = value * 72;
                    break;
                case Unit.Millimeter:
                    _value = value / 25.4 * 72;
                    break;
                case Unit.Centimeter:
                    _value = value / 2.54 * 72;
                    break;
                case Unit.Pixel:
                    // Pixels become inches at the given DPI, then points: 96 px at 96 DPI is 72
                    // points, 1 inch.
                    _value = value / dpi * 72;
                    break;
            }

            // The DPI and original unit are stored so that ToString and ToPixel() can later report
            // the value in the same terms.
            _dpi = dpi;
            _originalUnits = unit;
        }

        public void Set(string value)
        {
            // Blank text leaves the measurement unchanged, so it stays at 0 points unless it was
            // set before.
            if (string.IsNullOrWhiteSpace(value))
            {
                return;
            }

            var unit = Unit.Point;
            // Both groups are optional, so the pattern matches any string: group 1 is the leading
            // digits and dots, group 2 is the rest after any whitespace.
            var r = new Regex(@"^([0-9\.]*)\s*(.*)");
            var m = r.Match(value);
            if (m.Groups.Count == 3)
            {
                // Suffixes are matched without regard to case; any other suffix, including none,
                // leaves the unit as points.
                switch (m.Groups[2].Value.ToLower())
                {
                    case "pt":
                        unit = Unit.Point;
                        break;

                    case "pc":
                        unit = Unit.Pica;
                        break;

                    case "mm":
                        unit = Unit.Millimeter;
                        break;

                    case "cm":
                        unit = Unit.Centimeter;
                        break;

                    case "in":
                    case "inch":
                    case "\"":
                        unit = Unit.Inch;
                        break;
                }

                // Text always goes through the 96 DPI path, and the number is read with invariant
                // culture, so "1.5in" uses a dot as the decimal separator and gives 108 points.
                Set(double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), unit, 96);
            }
        }
          
        /// <summary>
        /// A Measurement made by the parameterless constructor has unit Point and value 0, so it
        /// prints as "0pt".
        /// </summary>
        public override string ToString()
        {
            switch (_originalUnits)
            {
                case Unit.Point:
                    return ToPoint().ToString(CultureInfo.InvariantCulture) + "pt";
                case Unit.Pica:
                    return ToPica().ToString(CultureInfo.InvariantCulture) + "pc";
                case Unit.Inch:
                    return ToInch().ToString(CultureInfo.InvariantCulture) + "in";
                case Unit.Centimeter:
                    return ToCentimeter().ToString(CultureInfo.InvariantCulture) + "cm";
                case Unit.Millimeter:
                    return ToMillimeter().ToString(CultureInfo.InvariantCulture) + "mm";
                case Unit.Pixel:
                    return ToPixel().ToString(CultureInfo.InvariantCulture) + "px";
                default:
                    return ToPoint().ToString(CultureInfo.InvariantCulture) + "pt";
            }
        }

        /// <summary>
        /// These operators compare the stored point values, so Inch(1) and Point(72) count as equal
        /// in size.
        /// </summary>
        public static bool operator >(Measurement l, Measurement r)
        {
            return l._value > r._value;
        }

        public static bool operator <(Measurement l, Measurement r)
        {
            return l._value < r._value;
        }

        public static bool operator >=(Measurement l, Measurement r)
        {
            return l._value >= r._value;
        }

        public static bool operator <=(Measurement l, Measurement r)
        {
            return l._value <= r._value;
        }
    }
}
