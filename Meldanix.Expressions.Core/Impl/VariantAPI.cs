/*
 * Evaluates variant-style arithmetic, comparison, negation, bitwise not and truth conversion over
 * boxed values. Each public operation calls a nested static handler. That handler's static
 * constructor fills a dictionary from the operands' runtime TypeCodes to a delegate. A null
 * operand looks up as TypeCode.Empty, and a missing entry throws NotSupportedException. Binary
 * handlers register a mixed pair under both orders with one delegate, so the delegates test each
 * argument's runtime type to tell the sides apart. True counts as -1 and false as 0, except that
 * true counts as 255 when compared with a byte. DateTime values take part as OLE Automation day
 * numbers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;

namespace Meldanix.Expressions.Core.Impl
{
    internal class VariantAPI : IVariantAPI
    {
    #region Private Constants

        /// <summary>
        /// Numeric value a true Boolean takes in arithmetic and comparison; for example true + 5
        /// (Int32) goes through AddBoolean as -1 + 5 and yields the Int32 4.
        /// </summary>
        private const double TRUE_NUM = -1;
        /// <summary>
        /// Value a true Boolean takes only when CompareBooleanAndByte compares it with a Byte, so
        /// true compares equal to (byte)255 and greater than every other byte value.
        /// </summary>
        private const double TRUE_NUM_BYTE = 255;
        /// <summary>
        /// Numeric value of false; being a double constant, returning it boxed, as
        /// MultiplyNullAndString does, yields a Double 0.0 rather than an integer.
        /// </summary>
        private const double FALSE_NUM = 0;
        /// <summary>
        /// Absolute difference under which the final branch of CompareDoubleAndSingle treats two
        /// doubles as equal.
        /// </summary>
        private const double DOUBLE_TOLERANCE = 1e-15;
        /// <summary>
        /// Absolute difference under which a Single and a Double compare as equal in
        /// CompareDoubleAndSingle, so 0.1f, which widens to about 0.1000000015, compares Equal to
        /// the Double 0.1.
        /// </summary>
        private const double SINGLE_TOLERANCE = 1e-7;

    #endregion

    /// <summary>
    /// Builds the lookup key shared by every binary handler; Tuple compares by value, so a freshly
    /// built key finds the entry registered with the same two codes in the same order.
    /// </summary>
    private static Tuple<TypeCode, TypeCode> GenerateDataTypesKey( TypeCode left_typecode, TypeCode right_typecode )
    {
        return new Tuple<TypeCode, TypeCode>( left_typecode, right_typecode );
    }

    #region Public API

    /// <summary>
    /// Reports only whether the exact pair is registered, without evaluating anything; because
    /// registration adds both orders, CanAdd(Int32, Byte) is true through the Byte/Int32 entry.
    /// Pass TypeCode.Empty for a null operand, since that is how Add looks one up.
    /// </summary>
    public bool CanAdd( TypeCode left, TypeCode right )
    {
        return AddHandler.CanAdd( left, right );
    }

    /// <summary>
    /// The result type depends on the operands and on overflow: two Byte values give a Byte or
    /// widen to Int16, two strings concatenate, and a DBNull operand with any registered partner
    /// gives DBNull.
    /// </summary>
    public object Add( object left, object right )
    {
        return AddHandler.Add( left, right );
    }

    public bool CanSubtract( TypeCode left, TypeCode right )
    {
        return SubtractHandler.CanSubtract( left, right );
    }

    /// <summary>
    /// Strings are parsed rather than concatenated here, and a DateTime minus a DateTime yields a
    /// Double day count instead of a date.
    /// </summary>
    public object Subtract( object left, object right )
    {
        return SubtractHandler.Subtract( left, right );
    }

    public bool CanMultiply( TypeCode left, TypeCode right )
    {
        return MultiplyHandler.CanMultiply( left, right );
    }

    /// <summary>
    /// Integer products come back as the narrowest of the chosen routine's candidate types that
    /// holds them, falling back to Double past Int32 or Int64 range; strings are parsed as numbers,
    /// never repeated.
    /// </summary>
    public object Multiply( object left, object right )
    {
        return MultiplyHandler.Multiply( left, right );
    }

    public bool CanDivide( TypeCode left, TypeCode right )
    {
        return DivideHandler.CanDivide( left, right );
    }

    /// <summary>
    /// Every integer pair divides in floating point, so 7 / 2 gives the Double 3.5; a NaN or
    /// infinite double quotient, as from 1 / 0, throws NotSupportedException, while a zero decimal
    /// divisor raises DivideByZeroException from decimal division.
    /// </summary>
    public object Divide( object left, object right )
    {
        return DivideHandler.Divide( left, right );
    }

    public bool CanModulo( TypeCode left, TypeCode right )
    {
        return ModuloHandler.CanModulo( left, right );
    }

    /// <summary>
    /// Floating and decimal operands are rounded to whole numbers before the remainder is taken,
    /// Boolean operands have no entries and throw, and an integer divisor of zero raises
    /// DivideByZeroException.
    /// </summary>
    public object Modulo( object left, object right )
    {
        return ModuloHandler.Modulo( left, right );
    }

    /// <summary>
    /// Covers equality and the ordering tests alike, since all of them go through Compare and the
    /// same table.
    /// </summary>
    public bool CanCompare( TypeCode left, TypeCode right )
    {
        return CompareHandler.CanCompare( left, right );
    }

    /// <summary>
    /// Collapses the handler's long result to three states by its sign alone, because string
    /// comparison can return magnitudes other than one.
    /// </summary>
    public VariantCompareResult Compare( object left, object right, bool ignoreCase )
    {
        long result = CompareHandler.Compare( left, right, ignoreCase );

        if ( result == 0 )
            return VariantCompareResult.Equal;
        else if ( result > 0 )
            return VariantCompareResult.GreaterThan;
        else
            return VariantCompareResult.LessThan;
    }

    /// <summary>
    /// Throws rather than returning false when the pair of runtime types has no comparison entry,
    /// for example a Char or a DBNull against anything.
    /// </summary>
    public bool IsEqual( object left, object right, bool ignoreCase )
    {
        VariantCompareResult result = Compare( left, right, ignoreCase );
        return result == VariantCompareResult.Equal;
    }

    /// <summary>
    /// Plain negation of IsEqual, so it throws on the same unsupported pairs and, since NaN against
    /// a non-decimal number compares Equal, returns false for NaN versus 5.
    /// </summary>
    public bool IsNotEqual( object left, object right, bool ignoreCase )
    {
        return !IsEqual( left, right, ignoreCase );
    }

    /// <summary>
    /// The ordering tests always pass ignoreCase as true, so "apple" is less than "BANANA" by
    /// letters alone and "abc" is neither less nor greater than "ABC".
    /// </summary>
    public bool IsLessThan( object left, object right )
    {
        VariantCompareResult result = Compare( left, right, true );
        return result == VariantCompareResult.LessThan;
    }

    /// <summary>
    /// A NaN Double against a Decimal compares greater, so IsLessThanOrEqual(double.NaN, 1m) is
    /// false, while NaN against any other number compares Equal and makes this true.
    /// </summary>
    public bool IsLessThanOrEqual( object left, object right )
    {
        VariantCompareResult result = Compare( left, right, true );
        return result == VariantCompareResult.LessThan || result == VariantCompareResult.Equal;
    }

    /// <summary>
    /// Any string is greater than any number or date because those pairs map to
    /// CompareStringIsGreaterThan, so IsGreaterThan("", 1000) is true regardless of the text.
    /// </summary>
    public bool IsGreaterThan( object left, object right )
    {
        VariantCompareResult result = Compare( left, right, true );
        return result == VariantCompareResult.GreaterThan;
    }

    /// <summary>
    /// Null compares as zero against numbers, so IsGreaterThanOrEqual(null, 0.0) and
    /// IsGreaterThanOrEqual(0, null) are both true.
    /// </summary>
    public bool IsGreaterThanOrEqual( object left, object right )
    {
        VariantCompareResult result = Compare( left, right, true );
        return result == VariantCompareResult.GreaterThan || result == VariantCompareResult.Equal;
    }

    /// <summary>
    /// Integers are complemented bitwise but a Boolean is negated logically, so NotObject(true) is
    /// false rather than a number.
    /// </summary>
    public object NotObject( object value )
    {
        return NotHandler.Not( value );
    }

    /// <summary>
    /// Most types negate by multiplying by -1 through MultiplyHandler, so result types follow its
    /// widening; for example negating the Int16 -32768 gives the Int32 32768.
    /// </summary>
    public object NegObject( object value )
    {
        return NegateHandler.Negate( value );
    }

    /// <summary>
    /// Numbers are true when non-zero, strings go to the string overload and null is false; Char,
    /// DateTime and every other type code, DBNull included, throw InvalidCastException.
    /// </summary>
    public bool ToBoolean( object value )
    {
        bool result = false;

        if ( value == null )
            return false;

        // A value that does not implement IConvertible cannot report a TypeCode, so it is rejected
        // before the switch.
        IConvertible convertible = value as IConvertible;
        if ( convertible == null )
            throw new InvalidCastException();

        switch ( convertible.GetTypeCode() )
        {
            case TypeCode.SByte:
                // Each integer case reads the value at its own width and tests it against zero, so
                // any non-zero value, negative or positive, converts to true.
                result = convertible.ToSByte( null ) != 0;
                break;

            case TypeCode.Byte:
                result = convertible.ToByte( null ) != 0;
                break;

            case TypeCode.Int16:
                result = convertible.ToInt16( null ) != 0;
                break;

            case TypeCode.UInt16:
                result = convertible.ToUInt16( null ) != 0;
                break;

            case TypeCode.Int32:
                result = convertible.ToInt32( null ) != 0;
                break;

            case TypeCode.UInt32:
                result = convertible.ToUInt32( null ) != 0;
                break;

            case TypeCode.Int64:
                result = convertible.ToInt64( null ) != 0;
                break;

            case TypeCode.UInt64:
                result = convertible.ToUInt64( null ) != 0;
                break;

            case TypeCode.Single:
                // A NaN Single is unequal to zero, so it converts to true; the Double case behaves
                // the same way.
                result = convertible.ToSingle( null ) != 0;
                break;

            case TypeCode.Double:
                result = convertible.ToDouble( null ) != 0;
                break;

            case TypeCode.Decimal:
                // Convert.ToBoolean on a decimal likewise yields true for any non-zero value, for
                // example 0.0001m.
                result = Convert.ToBoolean( convertible.ToDecimal( null ) );
                break;

            case TypeCode.String:
                // convertible.ToString() returns a string, so overload resolution picks
                // ToBoolean(string) and its text rules apply: "True" is true and "abc" is false.
                result = ToBoolean( convertible.ToString() );
                break;

            case TypeCode.Boolean:
                result = convertible.ToBoolean( null );
                break;

            case TypeCode.Char:
                // Char and DateTime get their own messages but the same exception type as the
                // default case.
                throw new InvalidCastException( "Cannot convert a character to a boolean value" );

            case TypeCode.DateTime:
                throw new InvalidCastException( "Cannot convert a date/time to a boolean value" );

            default:
                throw new InvalidCastException( "Cannot convert value to a boolean value" );
        }

        return result;
    }

    /// <summary>
    /// Never throws: null or empty text, "False" and unparseable text give false, "TRUE" in any
    /// case is true, and numeric text is true when non-zero, so "-3" is true and "0" is false.
    /// </summary>
    public bool ToBoolean( string value )
    {
        bool result;

        if ( string.IsNullOrEmpty( value ) )
            result = false;
        else
        {
            // The current thread's culture drives both the case-insensitive match against
            // bool.FalseString and bool.TrueString and, through double.TryParse's default, the
            // number parse, so the decimal and group separators accepted follow that culture.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;

            if ( string.Compare( value, bool.FalseString, true, culture ) == 0 )
                result = false;
            else if ( string.Compare( value, bool.TrueString, true, culture ) == 0 )
                result = true;
            else
            {
                double dbl;
                // Text such as "yes" fails TryParse and falls to false instead of raising an
                // exception.
                if ( double.TryParse( value, out dbl ) )
                    result = dbl != 0.0;
                else
                    result = false;
            }
        }

        return result;
    }

    #endregion

    /// <summary>
    /// Chooses an addition routine from the runtime TypeCodes of both operands; the routine decides
    /// the result type, which can differ from both inputs, so Byte + Byte may come back as Int16.
    /// </summary>
    private static class AddHandler
    {
        /// <summary>
        /// Dictionary.Add rejects duplicate keys and AddToMap also inserts the reversed pair, so
        /// registering both (Byte, Int16) and (Int16, Byte) would throw and leave AddHandler
        /// failing type initialization; each unordered pair must appear once.
        /// </summary>
        static AddHandler()
        {
            _map = new Dictionary<Tuple<TypeCode,TypeCode>, Func<object,object,object>>();
            
            // Byte with a wider integer uses the wider type's routine, so (byte)1 + (short)2 is an
            // Int16 and (byte)1 + 2 is an Int32.
            AddToMap(TypeCode.Byte, TypeCode.Byte, AddByteToByte);
            AddToMap(TypeCode.Byte, TypeCode.Int16, AddInt16ToInt16);
            AddToMap(TypeCode.Byte, TypeCode.Int32, AddInt32ToInt32);
            AddToMap(TypeCode.Byte,TypeCode.Int64, AddInt64ToInt64);

            AddToMap(TypeCode.Int16, TypeCode.Int16, AddInt16ToInt16);
            AddToMap(TypeCode.Int16, TypeCode.Int32, AddInt32ToInt32);
            AddToMap(TypeCode.Int16, TypeCode.Int64, AddInt64ToInt64);

            AddToMap(TypeCode.Int32, TypeCode.Int32, AddInt32ToInt32);
            AddToMap(TypeCode.Int32, TypeCode.Int64, AddInt64ToInt64);

            AddToMap(TypeCode.Int64, TypeCode.Int64, AddInt64ToInt64);

            // Single with Byte or Int16 stays in Single arithmetic, while Single with Int32 or
            // Int64 goes through the Double routine and returns a Double.
            AddToMap(TypeCode.Single, TypeCode.Single, AddSingleToSingle);
            AddToMap(TypeCode.Single, TypeCode.Byte, AddSingleToSingle);
            AddToMap(TypeCode.Single, TypeCode.Int16, AddSingleToSingle);
            AddToMap(TypeCode.Single, TypeCode.Int32, AddDoubleToDouble);
            AddToMap(TypeCode.Single, TypeCode.Int64, AddDoubleToDouble);

            // Double with any numeric partner, Single included, takes the Double routine and its
            // NaN and infinity rules.
            AddToMap(TypeCode.Double, TypeCode.Double, AddDoubleToDouble);
            AddToMap(TypeCode.Double, TypeCode.Byte, AddDoubleToDouble);
            AddToMap(TypeCode.Double, TypeCode.Int16, AddDoubleToDouble);
            AddToMap(TypeCode.Double, TypeCode.Int32, AddDoubleToDouble);
            AddToMap(TypeCode.Double, TypeCode.Int64, AddDoubleToDouble);
            AddToMap(TypeCode.Double, TypeCode.Single, AddDoubleToDouble);

            // Two strings concatenate, but a string with a number is summed numerically, so "1" +
            // "2" is "12" while "1" + 2 is the Double 3.
            AddToMap(TypeCode.String, TypeCode.String, AddStringToString);
            AddToMap(TypeCode.String, TypeCode.Byte, AddStringToNumeric);
            AddToMap(TypeCode.String, TypeCode.Int16, AddStringToNumeric);
            AddToMap(TypeCode.String, TypeCode.Int32, AddStringToNumeric);
            AddToMap(TypeCode.String, TypeCode.Int64, AddStringToNumeric);
            AddToMap(TypeCode.String, TypeCode.Single, AddStringToNumeric);
            AddToMap(TypeCode.String, TypeCode.Double, AddStringToNumeric);

            AddToMap(TypeCode.DateTime, TypeCode.DateTime, AddDateTimeToDateTime);
            AddToMap(TypeCode.DateTime, TypeCode.Byte, AddDateTimeToNumeric);
            AddToMap(TypeCode.DateTime, TypeCode.Int16, AddDateTimeToNumeric);
            AddToMap(TypeCode.DateTime, TypeCode.Int32, AddDateTimeToNumeric);
            AddToMap(TypeCode.DateTime, TypeCode.Int64, AddDateTimeToNumeric);
            AddToMap(TypeCode.DateTime, TypeCode.Single, AddDateTimeToNumeric);
            AddToMap(TypeCode.DateTime, TypeCode.Double, AddDateTimeToNumeric);
            AddToMap(TypeCode.DateTime, TypeCode.String, AddDateTimeToNumeric);

            // DBNull plus any type listed here, null included, is DBNull.Value whatever the other
            // operand holds.
            AddToMap(TypeCode.DBNull, TypeCode.DBNull, AddDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Empty, AddDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Byte, AddDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Int16, AddDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Int32, AddDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Int64, AddDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Single, AddDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Double, AddDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.String, AddDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.DateTime, AddDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Boolean, AddDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Decimal, AddDBNull);

            // Null plus a number or a string returns the other operand, and null plus a DateTime
            // rebuilds the date; null with Boolean or Decimal is registered in those types' own
            // sections.
            AddToMap(TypeCode.Empty, TypeCode.Empty, AddNull);
            AddToMap(TypeCode.Empty, TypeCode.Byte, AddNull);
            AddToMap(TypeCode.Empty, TypeCode.Int16, AddNull);
            AddToMap(TypeCode.Empty, TypeCode.Int32, AddNull);
            AddToMap(TypeCode.Empty, TypeCode.Int64, AddNull);
            AddToMap(TypeCode.Empty, TypeCode.Single, AddNull);
            AddToMap(TypeCode.Empty, TypeCode.Double, AddNull);
            AddToMap(TypeCode.Empty, TypeCode.String, AddNull);
            AddToMap(TypeCode.Empty, TypeCode.DateTime, AddDateTimeToNull);


            // The Boolean routines turn true into -1 and false into 0 before combining, and take
            // the result type from the other operand.
            AddToMap(TypeCode.Boolean, TypeCode.Boolean, AddBooleanToBoolean);
            AddToMap(TypeCode.Boolean, TypeCode.Byte, AddBoolean);
            AddToMap(TypeCode.Boolean, TypeCode.Int16, AddBoolean);
            AddToMap(TypeCode.Boolean, TypeCode.Int32, AddBoolean);
            AddToMap(TypeCode.Boolean, TypeCode.Int64, AddBooleanToInt64);
            AddToMap(TypeCode.Boolean, TypeCode.Single, AddBooleanToSingleOrDouble);
            AddToMap(TypeCode.Boolean, TypeCode.Double, AddBooleanToSingleOrDouble);
            AddToMap(TypeCode.Boolean, TypeCode.String, AddBooleanToString);
            AddToMap(TypeCode.Boolean, TypeCode.DateTime, AddBooleanToDateTime);
            AddToMap(TypeCode.Boolean, TypeCode.Empty, AddBooleanToNull);


            // Decimal with a number, a numeric string or another Decimal stays in decimal
            // arithmetic; with a DateTime the result is a decimal day count, not a date.
            AddToMap(TypeCode.Decimal, TypeCode.Decimal, AddDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.Byte, AddDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.Int16, AddDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.Int32, AddDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.Int64, AddDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.Single, AddDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.Double, AddDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.String, AddDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.DateTime, AddDecimalToDateTime);
            AddToMap(TypeCode.Decimal, TypeCode.Empty, AddDecimalToNull);
            AddToMap(TypeCode.Decimal, TypeCode.Boolean, AddDecimalToBoolean);
        }

        /// <summary>
        /// Keyed by ordered (left, right) TypeCode tuples, with both orders of a mixed pair
        /// pointing to one delegate; filled by the static constructor and only read afterwards by
        /// CanAdd and Add.
        /// </summary>
        private static Dictionary<Tuple<TypeCode, TypeCode>, Func<object, object, object>> _map;

        public static bool CanAdd(TypeCode left_typecode, TypeCode right_typecode)
        {
            var key = GenerateDataTypesKey(left_typecode, right_typecode);
            return _map.ContainsKey(key);
        }

        /// <summary>
        /// The runtime type, not a declared type, picks the entry, so a boxed Int16 and a boxed
        /// Int32 holding the same number can take different routines and return different types.
        /// </summary>
        public static object Add(object left, object right)
        {
            var left_typecode  = left  == null ? TypeCode.Empty : Type.GetTypeCode(left.GetType());
            var right_typecode = right == null ? TypeCode.Empty : Type.GetTypeCode(right.GetType());
             
            var key = GenerateDataTypesKey(left_typecode, right_typecode);
            Func<object, object, object> action;
            if (_map.TryGetValue(key, out action)) return action(left, right);

            // Pairs with no entry, for example anything with Char or UInt32, end here.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Both orders share one delegate, so a routine for a mixed pair must test each argument's
        /// runtime type, as AddDateTimeToNumeric does with left is DateTime, instead of assuming
        /// which side holds which type.
        /// </summary>
        private static void AddToMap(TypeCode left, TypeCode right, Func<object, object, object> func)
        {
            _map.Add( new Tuple<TypeCode,TypeCode>(left, right), func );

            // Add opposite key, but only once. If the same type code is used for both left/right does 
            // not need a commutative key
            if (left != right )
                _map.Add( new Tuple<TypeCode,TypeCode>(right, left), func );
        }

        #region Add implementations

        /// <summary>
        /// Sums in decimal so the byte range can be checked without overflow: 200 + 100 = 300 is
        /// outside 0..255 and comes back as the Int16 300, while 100 + 100 returns the Byte 200.
        /// </summary>
        private static Object AddByteToByte(object left, object right)
        {
            decimal val = Convert.ToDecimal(left) + Convert.ToInt16(right);
            if ( val >= Byte.MinValue && val <= Byte.MaxValue)
                return Convert.ToByte(val);
            else
                return Convert.ToInt16(val);
        }

        /// <summary>
        /// Also serves Byte with Int16 in either order; decimal addition cannot overflow here, and
        /// 30000 + 10000 = 40000 exceeds Int16.MaxValue, so the Int32 40000 is returned.
        /// </summary>
        private static Object AddInt16ToInt16( object left, object right )
        {
            decimal val = Convert.ToDecimal(left) + Convert.ToInt16(right);
            if (val >= Int16.MinValue && val <= Int16.MaxValue)
                return Convert.ToInt16(val);
            else
                return Convert.ToInt32(val);
        }

        /// <summary>
        /// Past Int32 range the result becomes a Double rather than an Int64: int.MaxValue + 1
        /// returns the Double 2147483648.
        /// </summary>
        private static Object AddInt32ToInt32( object left, object right )
        {
            decimal val = Convert.ToDecimal(left) + Convert.ToInt32(right);
            if (val >= Int32.MinValue && val <= Int32.MaxValue)
                return Convert.ToInt32(val);
            else
                return Convert.ToDouble(val);
        }

        /// <summary>
        /// Int64 overflow also falls to Double: long.MaxValue + 1 is computed exactly in decimal as
        /// 9223372036854775808 and returned as a Double.
        /// </summary>
        private static Object AddInt64ToInt64( object left, object right )
        {
            decimal val = Convert.ToDecimal(left) + Convert.ToInt64(right);
            if (val >= Int64.MinValue && val <= Int64.MaxValue)
                return Convert.ToInt64(val);
            else
                return Convert.ToDouble(val);
        }

        /// <summary>
        /// Adds in double and narrows to Single only inside Single's finite range, so a sum such as
        /// 3e38f + 3e38f, or any NaN or infinite Single input, fails the range test and comes back
        /// as a Double.
        /// </summary>
        private static Object AddSingleToSingle( object left, object right )
        {

            double val = Convert.ToDouble(left) + Convert.ToDouble(right);
            if (val >= Single.MinValue && val <= Single.MaxValue)
                return Convert.ToSingle(val);
            else
                return Convert.ToDouble(val);
        }

        /// <summary>
        /// Serves Double with any numeric type and Single with Int32 or Int64. Infinite or NaN
        /// inputs are accepted only when a Single is present and no Double is, and a finite sum
        /// that overflows to infinity throws NotSupportedException.
        /// </summary>
        private static Object AddDoubleToDouble( object left, object right )
        {
            Double left_dbl = Convert.ToDouble(left);
            Double right_dbl = Convert.ToDouble(right);

            if ( Double.IsNegativeInfinity(left_dbl) && Double.IsNegativeInfinity(right_dbl) )
            {
                throw new NotSupportedException();
            }
            //+###.## + +Infinity = +Infinity 
            //-###.## + +Infinity = +Infinity 
            //-Infinity + -###.## = -Infinity 
            //+Infinity + -###.## = +Infinity 
            if ( Double.IsInfinity(left_dbl) || Double.IsInfinity(right_dbl) )
            {
                // A Single paired with a Double is rejected whenever either side is infinite.
                if ( ( left  is Single   && right is Double ) &&
                       ( Double.IsInfinity(left_dbl) || Double.IsInfinity(right_dbl) ) ||
                     ( left  is Double   && right is Single ) &&
                       ( Double.IsInfinity( right_dbl ) || Double.IsInfinity( left_dbl ) ) )
                    throw new NotSupportedException();
                if ( left is Single || right is Single )
                {
                    // Only a Single beside an Int32 or Int64 gets here, since Single with Double
                    // threw above; the infinite operand's sign decides which Double infinity is
                    // returned.
                    if ( Double.IsNegativeInfinity(left_dbl) || Double.IsNegativeInfinity(right_dbl) )
                        return Double.NegativeInfinity;

                    return Double.PositiveInfinity;
                }

                // An infinite Double with a Double or integer partner is not supported.
                throw new NotSupportedException();
            }
                
            // NaN + NaN = NaN
            // +###.## + NaN = NaN 
            // -###.## + NaN = NaN
            // NaN + -###.## = NaN 
            // NaN + +###.## = NaN 
            if ( Double.IsNaN(left_dbl) || Double.IsNaN(right_dbl) )
            {
                // Only a NaN Single beside an integer yields NaN; any pairing that involves a
                // Double throws.
                if ( ( left is Single || right is Single ) &&
                     ( !( left is Double ) && !( right is Double ) ) ) //handle case where Single max value = Double max value
                    return Double.NaN;

                throw new NotSupportedException();
            }

            // Finite operands can still overflow: double.MaxValue + double.MaxValue is positive
            // infinity, fails the range test and throws NotSupportedException.
            double val = Convert.ToDouble(left) + Convert.ToDouble(right);
            //This is to replace the loop because checking MaxValue just gives you one extra digit and you may be off.
            if (val >= Double.MinValue && val <= Double.MaxValue)
                return Convert.ToDouble(val);
        
            else
                throw new NotSupportedException();
        }
        #endregion

        #region Add String implementations
        
        /// <summary>
        /// string.Concat joins the two texts without parsing, so numeric-looking strings are still
        /// concatenated.
        /// </summary>
        private static Object AddStringToString( object left, object right )
        {
            return string.Concat(left, right);
        }

        private static Object AddStringToNumeric( object left, object right )
        {
            Double left_dbl = Convert.ToDouble(left);
            Double right_dbl = Convert.ToDouble(right);

            if ( ( Double.IsNaN(left_dbl) || Double.IsNaN(right_dbl) || Double.IsInfinity(left_dbl) ) || Double.IsInfinity(right_dbl) )
                throw new NotSupportedException();

            return ( left_dbl + right_dbl ) ;
        }

        /// <summary>
        /// Adds the two OLE Automation day numbers, so 2.0 (1 January 1900) plus 3.0 gives 5.0,
        /// which is 4 January 1900; times of day add as fractions.
        /// </summary>
        private static Object AddDateTimeToDateTime( object left, object right )
        {
            DateTime left_dt = Convert.ToDateTime(left);
            DateTime right_dt = Convert.ToDateTime(right);

            double left_dbl = left_dt.ToOADate();
            double right_dbl = right_dt.ToOADate();
            double total_dbl = left_dbl + right_dbl;

            DateTime total;

            // Had to alter OverFlow condition check, it is much faster and easier to simply
            // attempt to generate the DateTime from the new OADate. If it fails, it means
            // the value was too large.
            try
            {
                // FromOADate throws for day numbers outside the DateTime range, and the catch then
                // returns the raw double, so the result is a DateTime or a Double depending on the
                // magnitude.
                total = DateTime.FromOADate(total_dbl);
            }
            catch
            {
                return total_dbl;
            }

            return total;
        }

        /// <summary>
        /// Finds which side holds the DateTime; the other side, a number or numeric string, is read
        /// as a count of days and added to the date's day number, so adding 1 to day 45000.5 gives
        /// 45001.5, the next day at the same time.
        /// </summary>
        private static Object AddDateTimeToNumeric( object left, object right )
        {
            DateTime dt;
            double num;

            if (left is DateTime)
            {
                dt = Convert.ToDateTime(left);
                num = Convert.ToDouble(right);
            }
            else
            {
                num = Convert.ToDouble(left);
                dt = Convert.ToDateTime(right);
            }

            // NaN or infinite offsets are rejected before FromOADate is attempted.
            if ( Double.IsNaN(num) || Double.IsInfinity(num) )
                throw new NotSupportedException();

            double left_dbl = dt.ToOADate();
            double total_dbl = left_dbl + num;

            DateTime total;

            // Had to alter OverFlow condition check, it is much faster and easier to simply
            // attempt to generate the DateTime from the new OADate. If it fails, it means
            // the value was too large.
            try
            {
                total = DateTime.FromOADate(total_dbl);
            }
            catch
            {
                return total_dbl;
            }

            return total;
        }
        #endregion

        #region Add DBNull implementations

        /// <summary>
        /// Returns DBNull without inspecting the other operand, so DBNull + "abc" is DBNull here,
        /// whereas SubDBNull rejects a non-numeric string.
        /// </summary>
        private static Object AddDBNull( object left, object right )
        {
            return DBNull.Value;
        }

        #endregion

        #region Add null implementations

        /// <summary>
        /// Null acts as an identity: the non-null operand comes back as is, so null + "abc" is
        /// "abc", and null + null is the Int16 0.
        /// </summary>
        private static Object AddNull( object left, object right )
        {
            if (left == null && right == null)
                return Int16.Parse( "0" );
            else if (left != null)
                return left;
            else
                return right;
        }

        /// <summary>
        /// Returns the non-null date after a round trip through its OLE Automation day number, so
        /// the result holds only what that double and FromOADate can represent.
        /// </summary>
        private static Object AddDateTimeToNull( object left, object right )
        {
            double total_dbl;

            if (left != null)
                total_dbl = Convert.ToDateTime(left).ToOADate();
            else
                total_dbl = Convert.ToDateTime(right).ToOADate();
                
            return DateTime.FromOADate(total_dbl);

        }

        #endregion

        #region Add Boolean implementations

        /// <summary>
        /// Serves Boolean with Byte, Int16 or Int32. True becomes -1 and false goes through
        /// Convert.ToInt64 as 0, and the sum is taken in Int64. The non-Boolean operand's type
        /// picks the result: true + (byte)5 is the Int16 4, and true + int.MinValue is -2147483649,
        /// outside Int32, so it is returned as a Double.
        /// </summary>
        private static Object AddBoolean( object left, object right )
        {
            Int64 left_val = ( left is Boolean && Convert.ToBoolean( left ) ) ? (Int64) TRUE_NUM : Convert.ToInt64( left );
            Int64 right_val = ( right is Boolean && Convert.ToBoolean( right ) ) ? (Int64) TRUE_NUM : Convert.ToInt64( right );

            Int64 total_val = left_val + right_val;

            // A Byte partner gives Int16 without a range test because -1 + 0 through 0 + 255 all
            // fit; only the Int16 and Int32 branches can widen.
            if ( left is byte || right is byte )
                return Convert.ToInt16( total_val );
            else if ( left is Int16 || right is Int16 )
            {
                if ( total_val >= Int16.MinValue && total_val <= Int16.MaxValue )
                    return Convert.ToInt16( total_val );
                else
                    return Convert.ToInt32( total_val );
            }
            else if ( left is Int32 || right is Int32 )
            {
                if ( total_val >= Int32.MinValue && total_val <= Int32.MaxValue )
                    return Convert.ToInt32( total_val );
                else
                    return Convert.ToDouble( total_val );
            }
            else
                return total_val;
        }

        /// <summary>
        /// Both operands are Booleans, so the Int16 result is -2, -1 or 0; true + true is -2.
        /// </summary>
        private static Object AddBooleanToBoolean( object left, object right )
        {
            short left_val = Convert.ToBoolean( left ) ? (short) TRUE_NUM : (short) FALSE_NUM;
            left_val = (short) ( left_val + ( Convert.ToBoolean( right ) ? TRUE_NUM : FALSE_NUM ) );
            
            return left_val;

        }

        /// <summary>
        /// True added to an Int64 subtracts one. At Int64.MinValue that would wrap, so the Double
        /// path returns -9223372036854775808 minus 1, which rounds back to about
        /// -9.223372036854776E18. False returns the Int64 operand unchanged.
        /// </summary>
        private static Object AddBooleanToInt64( object left, object right )
        {
            if ( left is bool ) // Changed based on customer request CS30504
            {
                if ( Convert.ToBoolean( left ) )
                {
                    Int64 temp = Convert.ToInt64( right );
                    if ( temp == Int64.MinValue )
                        return Convert.ToDouble( right ) + TRUE_NUM; // Changed based on customer request CS30504
                    else
                        return Convert.ToInt64( right ) + (Int64) TRUE_NUM;  // Changed based on customer request CS30504
                }
                else
                    return right;
            }
            else
            {
                if ( Convert.ToBoolean( right ) ) //Null type of INT64, we won't have issues with overflow issues using (-1)
                { 
                    Int64 temp = Convert.ToInt64( left );
                    if ( temp == Int64.MinValue )
                        return Convert.ToDouble( left ) + TRUE_NUM; // Changed based on customer request CS30504
                    else
                        return Convert.ToInt64( left ) + (Int64) TRUE_NUM;  // Changed based on customer request CS30504
                }
                else
                    return left;
            }
        }

        private static Object AddBooleanToString( object left, object right )
        {
            double left_val = ( left is Boolean && Convert.ToBoolean( left ) ) ? TRUE_NUM : Convert.ToDouble( left );
            double right_val = ( right is Boolean && Convert.ToBoolean( right ) ) ? TRUE_NUM : Convert.ToDouble( right );

            return ( left_val + right_val ) ;
        }

        /// <summary>
        /// Rejects a NaN or infinite Double up front, but not a Single. The sum stays Single only
        /// when no Double is involved and it fits the range, so true + 2.5f is the Single 1.5 while
        /// true + 2.5 is the Double 1.5.
        /// </summary>
        private static Object AddBooleanToSingleOrDouble( object left, object right )
        {
            if ( left is double )
            {
                double left_dbl = Convert.ToDouble( left );
                if ( Double.IsNaN(left_dbl) || Double.IsInfinity( left_dbl ) )
                    throw new NotSupportedException();
            }
            else if ( right is double )
            {
                double right_dbl = Convert.ToDouble( right );
                if ( Double.IsNaN(right_dbl) || Double.IsInfinity( right_dbl ) )
                    throw new NotSupportedException();
            }

            double left_val = ( left is Boolean && Convert.ToBoolean( left ) ) ? TRUE_NUM : Convert.ToDouble( left );
            double right_val = ( right is Boolean && Convert.ToBoolean( right ) ) ? TRUE_NUM : Convert.ToDouble( right );

            double total_val = left_val + right_val;

            if ( !( left is double ) && !( right is double ) && total_val >= Single.MinValue && total_val <= Single.MaxValue )
                return Convert.ToSingle( total_val );
            
            return total_val;
        }

        /// <summary>
        /// Null contributes nothing, so the Boolean's own -1 or 0 is returned as an Int16.
        /// </summary>
        private static Object AddBooleanToNull( object left, object right )
        {
            if ( left == null )
                return Convert.ToBoolean( right ) ? (short) TRUE_NUM : (short) FALSE_NUM;
            else
                return Convert.ToBoolean( left ) ? (short) TRUE_NUM : (short) FALSE_NUM;
        }

        #endregion

        #region Add Decimal Implementation

        /// <summary>
        /// Convert.ToDecimal raises OverflowException for NaN, infinite or very large Single and
        /// Double values and FormatException for non-numeric text, and the decimal sum throws on
        /// overflow; 1.5m + "2" is 3.5m.
        /// </summary>
        private static Object AddDecimal( object left, object right )
        {
            decimal left_val = Convert.ToDecimal( left );
            decimal right_val = Convert.ToDecimal( right );

            return ( left_val + right_val ) ;
        }

        /// <summary>
        /// The result stays a decimal day count and is never turned back into a date: a date at day
        /// 2.0 plus 1.5m returns 3.5m.
        /// </summary>
        private static Object AddDecimalToDateTime( object left, object right )
        {
            DateTime dt;
            decimal dec;

            if (left is DateTime)
            {
                dt = Convert.ToDateTime(left);
                dec = Convert.ToDecimal(right);
            }
            else
            {
                dec = Convert.ToDecimal(left);
                dt = Convert.ToDateTime(right);
            }

            decimal dt_as_dec = Convert.ToDecimal(dt.ToOADate());
            decimal total_dbl = dt_as_dec + dec;

            return total_dbl ;
        }

        /// <summary>
        /// Returns the non-null operand as a decimal, with null contributing zero.
        /// </summary>
        private static Object AddDecimalToNull( object left, object right )
        {
            if ( left == null )
                return Convert.ToDecimal( right );
            else
                return Convert.ToDecimal( left );
        }

        /// <summary>
        /// Exactly one side is Boolean here, and true becomes -1m, so 2.5m + true is 1.5m.
        /// </summary>
        private static Object AddDecimalToBoolean( object left, object right )
        {
            decimal left_val = ( left is decimal ) ? Convert.ToDecimal( left ) : ( Convert.ToBoolean( left ) ? (decimal) TRUE_NUM : (decimal) FALSE_NUM );
            decimal right_val = ( right is decimal ) ? Convert.ToDecimal( right ) : ( Convert.ToBoolean( right ) ? (decimal) TRUE_NUM : (decimal) FALSE_NUM );

            return ( left_val + right_val );
        }

        /// <summary>
        /// Adds -1 or 0 days. A date plus true falls one day earlier at the same time, and a date
        /// plus false returns the same moment rebuilt from its day number. A sum outside the
        /// DateTime range is returned as a Double.
        /// </summary>
        private static Object AddBooleanToDateTime( object left, object right )
        {

            double left_val = ( left is Boolean ) ? ( Convert.ToBoolean( left ) ? TRUE_NUM : FALSE_NUM ) : Convert.ToDateTime( left ).ToOADate();
            double right_val = ( right is Boolean ) ? ( Convert.ToBoolean( right ) ? TRUE_NUM : FALSE_NUM ) : Convert.ToDateTime( right ).ToOADate();
            double total_val = left_val + right_val;

            DateTime val;

            try
            {
                val = DateTime.FromOADate( total_val );
            }
            catch
            {
                return total_val;
            }

            return val;
        }

        #endregion
    }

    /// <summary>
    /// Subtraction table with AddHandler's layout; its routines subtract right from left on the
    /// arguments in the order received, which matters because both orders of a pair share one
    /// delegate.
    /// </summary>
    private static class SubtractHandler
    {
        /// <summary>
        /// As in AddHandler, each unordered pair may be registered only once, or the reversed
        /// insertion collides and type initialization fails.
        /// </summary>
        static SubtractHandler()
        {
            _map = new Dictionary<Tuple<TypeCode,TypeCode>, Func<object,object,object>>();

            AddToMap(TypeCode.Byte,TypeCode.Byte, SubByteFromByte);
            AddToMap(TypeCode.Byte,TypeCode.Int16, SubInt16FromInt16);
            AddToMap(TypeCode.Byte,TypeCode.Int32, SubInt32FromInt32);
            AddToMap(TypeCode.Byte,TypeCode.Int64, SubInt64FromInt64);

            AddToMap(TypeCode.Int16,TypeCode.Int16, SubInt16FromInt16);
            AddToMap(TypeCode.Int16,TypeCode.Int32, SubInt32FromInt32);
            AddToMap(TypeCode.Int16,TypeCode.Int64, SubInt64FromInt64);

            AddToMap(TypeCode.Int32,TypeCode.Int32, SubInt32FromInt32);
            AddToMap(TypeCode.Int32,TypeCode.Int64, SubInt64FromInt64);

            AddToMap(TypeCode.Int64,TypeCode.Int64, SubInt64FromInt64);

            AddToMap(TypeCode.Single, TypeCode.Single, SubSingleFromSingle);
            AddToMap(TypeCode.Single, TypeCode.Byte, SubSingleFromSingle);
            AddToMap(TypeCode.Single, TypeCode.Int16, SubSingleFromSingle);
            AddToMap(TypeCode.Single, TypeCode.Int32, SubDoubleFromDouble);
            AddToMap(TypeCode.Single, TypeCode.Int64, SubDoubleFromDouble);

            AddToMap(TypeCode.Double, TypeCode.Double, SubDoubleFromDouble);
            AddToMap(TypeCode.Double, TypeCode.Byte, SubDoubleFromDouble);
            AddToMap(TypeCode.Double, TypeCode.Int16, SubDoubleFromDouble);
            AddToMap(TypeCode.Double, TypeCode.Int32, SubDoubleFromDouble);
            AddToMap(TypeCode.Double, TypeCode.Int64, SubDoubleFromDouble);
            AddToMap(TypeCode.Double, TypeCode.Single, SubDoubleFromDouble);

            // Two strings are both parsed and subtracted as numbers; a string with a number goes
            // through SubStringFromNumeric, which keeps operand order.
            AddToMap(TypeCode.String, TypeCode.String, SubStringFromString);
            AddToMap(TypeCode.String, TypeCode.Byte, SubStringFromNumeric);
            AddToMap(TypeCode.String, TypeCode.Int16, SubStringFromNumeric);
            AddToMap(TypeCode.String, TypeCode.Int32, SubStringFromNumeric);
            AddToMap(TypeCode.String, TypeCode.Int64, SubStringFromNumeric);
            AddToMap(TypeCode.String, TypeCode.Single, SubStringFromNumeric);
            AddToMap(TypeCode.String, TypeCode.Double, SubStringFromNumeric);

            // DateTime minus DateTime gives the difference in days, and a DateTime with a number
            // or numeric string shifts the date.
            AddToMap(TypeCode.DateTime, TypeCode.DateTime, SubDateTimeFromDateTime);
            AddToMap(TypeCode.DateTime, TypeCode.Byte, SubDateTimeFromNumeric);
            AddToMap(TypeCode.DateTime, TypeCode.Int16, SubDateTimeFromNumeric);
            AddToMap(TypeCode.DateTime, TypeCode.Int32, SubDateTimeFromNumeric);
            AddToMap(TypeCode.DateTime, TypeCode.Int64, SubDateTimeFromNumeric);
            AddToMap(TypeCode.DateTime, TypeCode.Single, SubDateTimeFromNumeric);
            AddToMap(TypeCode.DateTime, TypeCode.Double, SubDateTimeFromNumeric);
            AddToMap(TypeCode.DateTime, TypeCode.String, SubDateTimeFromNumeric);

            // A DBNull operand yields DBNull, but SubDBNull first requires a string partner to be
            // numeric.
            AddToMap(TypeCode.DBNull, TypeCode.DBNull, SubDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Empty, SubDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Byte, SubDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Int16, SubDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Int32, SubDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Int64, SubDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Single, SubDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Double, SubDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.String, SubDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.DateTime, SubDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Boolean, SubDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Decimal, SubDBNull);

            // Null counts as zero: x - null keeps x and null - x negates it, with the result typed
            // by the non-null operand's routine.
            AddToMap(TypeCode.Empty, TypeCode.Empty, SubNull);
            AddToMap(TypeCode.Empty, TypeCode.Byte, SubNull);
            AddToMap(TypeCode.Empty, TypeCode.Int16, SubNull);
            AddToMap(TypeCode.Empty, TypeCode.Int32, SubNull);
            AddToMap(TypeCode.Empty, TypeCode.Int64, SubNull);
            AddToMap(TypeCode.Empty, TypeCode.Single, SubNull);
            AddToMap(TypeCode.Empty, TypeCode.Double, SubNull);
            AddToMap(TypeCode.Empty, TypeCode.String, SubNull);
            AddToMap(TypeCode.Empty, TypeCode.DateTime, SubDateTimeFromNull);


            // Boolean operands are -1 or 0 here as in addition, with dedicated routines for Int64,
            // floating, string, date and null partners.
            AddToMap(TypeCode.Boolean, TypeCode.Boolean, SubBooleanFromBoolean);
            AddToMap(TypeCode.Boolean, TypeCode.Byte, SubBoolean);
            AddToMap(TypeCode.Boolean, TypeCode.Int16, SubBoolean);
            AddToMap(TypeCode.Boolean, TypeCode.Int32, SubBoolean);
            AddToMap(TypeCode.Boolean, TypeCode.Int64, SubBooleanFromInt64);
            AddToMap(TypeCode.Boolean, TypeCode.Single, SubBooleanFromSingleOrDouble);
            AddToMap(TypeCode.Boolean, TypeCode.Double, SubBooleanFromSingleOrDouble);
            AddToMap(TypeCode.Boolean, TypeCode.String, SubBooleanFromString);
            AddToMap(TypeCode.Boolean, TypeCode.DateTime, SubBooleanFromDateTime);
            AddToMap(TypeCode.Boolean, TypeCode.Empty, SubBooleanFromNull);

            // Decimal with a number or numeric string subtracts in decimal; with a DateTime the
            // result is a decimal day difference.
            AddToMap(TypeCode.Decimal, TypeCode.Decimal, SubDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.Byte, SubDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.Int16, SubDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.Int32, SubDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.Int64, SubDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.Single, SubDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.Double, SubDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.String, SubDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.DateTime, SubDecimalFromDateTime);
            AddToMap(TypeCode.Decimal, TypeCode.Empty, SubDecimalFromNull);
            AddToMap(TypeCode.Decimal, TypeCode.Boolean, SubDecimalFromBoolean);

        }

        /// <summary>
        /// Ordered TypeCode pairs to routines, filled once by the static constructor and only read
        /// by CanSubtract and Subtract.
        /// </summary>
        private static Dictionary<Tuple<TypeCode,TypeCode>, Func<object,object,object>> _map;

        public static bool CanSubtract( TypeCode left_typecode, TypeCode right_typecode )
        {
            var key = GenerateDataTypesKey( left_typecode, right_typecode );
            return _map.ContainsKey( key );
        }

        /// <summary>
        /// Dispatch mirrors AddHandler.Add: nulls look up as Empty and an unregistered pair throws
        /// NotSupportedException.
        /// </summary>
        public static object Subtract( object left, object right )
        {
            var left_typecode = left == null ? TypeCode.Empty : Type.GetTypeCode( left.GetType() );
            var right_typecode = right == null ? TypeCode.Empty : Type.GetTypeCode( right.GetType() );

            var key = GenerateDataTypesKey( left_typecode, right_typecode );
            Func<object, object, object> action;
            if ( _map.TryGetValue( key, out action ) )
                return action( left, right );

            throw new NotSupportedException();
        }

        /// <summary>
        /// Registers the reverse order with the same delegate; subtraction is not commutative, so
        /// that delegate receives the arguments in their real positions and computes left minus
        /// right from them.
        /// </summary>
        private static void AddToMap( TypeCode left, TypeCode right, Func<object, object, object> func )
        {
            _map.Add( new Tuple<TypeCode, TypeCode>( left, right ), func );

            // Add opposite key, but only once. If the same type code is used for both left/right does 
            // not need a commutative key
            if ( left != right )
                _map.Add( new Tuple<TypeCode, TypeCode>( right, left ), func );
        }

        #region Subtract implementations

        /// <summary>
        /// 5 - 10 = -5 is below Byte.MinValue, so the Int16 -5 comes back; only results in 0..255
        /// stay Byte.
        /// </summary>
        private static Object SubByteFromByte(object left, object right) 
        { 
            decimal val = Convert.ToDecimal(left) - Convert.ToInt16(right); 
            if ( val >= Byte.MinValue && val <= Byte.MaxValue) 
                return Convert.ToByte(val); 
            else 
                return Convert.ToInt16(val); 
        }

        /// <summary>
        /// -30000 - 10000 = -40000 falls below Int16.MinValue and returns as an Int32; SubNull also
        /// calls this after replacing the null side with the Int16 0.
        /// </summary>
        private static Object SubInt16FromInt16(object left, object right) 
        { 
            decimal val = Convert.ToDecimal(left) - Convert.ToInt16(right); 
            if (val >= Int16.MinValue && val <= Int16.MaxValue) 
                return Convert.ToInt16(val); 
            else 
                return Convert.ToInt32(val); 
        }

        /// <summary>
        /// int.MinValue - 1 returns the Double -2147483649 rather than an Int64.
        /// </summary>
        private static Object SubInt32FromInt32(object left, object right) 
        { 
            decimal val = Convert.ToDecimal(left) - Convert.ToInt32(right); 
            if (val >= Int32.MinValue && val <= Int32.MaxValue) 
                return Convert.ToInt32(val); 
            else 
                return Convert.ToDouble(val); 
        }

        /// <summary>
        /// Decimal holds the exact difference, for example long.MinValue - 1, before the range test
        /// sends it to Double.
        /// </summary>
        private static Object SubInt64FromInt64(object left, object right) 
        { 
            decimal val = Convert.ToDecimal(left) - Convert.ToInt64(right); 
            if (val >= Int64.MinValue && val <= Int64.MaxValue) 
                return Convert.ToInt64(val); 
            else
                return Convert.ToDouble(val); 
        }

        /// <summary>
        /// NaN and infinite inputs fail the Single range test, so they return as Double.
        /// </summary>
        private static Object SubSingleFromSingle( object left, object right )
        {

            double val = Convert.ToDouble(left) - Convert.ToDouble(right);
            if (val >= Single.MinValue && val <= Single.MaxValue)
                return Convert.ToSingle(val);
            else
                return Convert.ToDouble(val);
        }

        /// <summary>
        /// Same acceptance rules as AddDoubleToDouble: infinities and NaN survive only with a
        /// Single present and no Double, and a finite difference overflowing to infinity throws.
        /// </summary>
        private static Object SubDoubleFromDouble(object left, object right)
        {
            Double left_dbl = Convert.ToDouble(left);
            Double right_dbl = Convert.ToDouble(right);

            if ( Double.IsNegativeInfinity(left_dbl) && Double.IsNegativeInfinity(right_dbl) )
            {
                throw new NotSupportedException();
            }
            if ( Double.IsInfinity(left_dbl) || Double.IsInfinity(right_dbl) )
            {
                if ( ( left  is Single   && right is Double ) &&
                       ( Double.IsInfinity(left_dbl) || Double.IsInfinity(right_dbl) ) ||
                     ( left  is Double   && right is Single ) &&
                       ( Double.IsInfinity( right_dbl ) || Double.IsInfinity( left_dbl ) ) )
                    throw new NotSupportedException();
                if ( left is Single || right is Single )
                {
                    // The returned infinity follows the sign of the infinite operand, whichever
                    // side it is on.
                    if ( Double.IsNegativeInfinity(left_dbl) || Double.IsNegativeInfinity(right_dbl) )
                        return Double.NegativeInfinity;

                    return Double.PositiveInfinity;
                }

                throw new NotSupportedException();
            }
                
            if ( Double.IsNaN(left_dbl) || Double.IsNaN(right_dbl) )
            {
                if ( ( left is Single || right is Single ) &&
                     ( !( left is Double ) && !( right is Double ) ) ) //handle case where Single max value = Double max value
                    return Double.NaN;

                throw new NotSupportedException();
            }

            double val = Convert.ToDouble(left) - Convert.ToDouble(right);
            //This is to replace the loop because checking MaxValue just gives you one extra digit and you may be off.
            if (val >= Double.MinValue && val <= Double.MaxValue)
                return Convert.ToDouble(val);
        
            else
                throw new NotSupportedException();
            
        }

        #endregion

        #region Subtract String implementations
        
        /// <summary>
        /// Both strings must pass double.TryParse under the current culture; either failing throws
        /// NotSupportedException. "10" - "4" is the Double 6.
        /// </summary>
        private static Object SubStringFromString( object left, object right)
        {
            Double left_dbl;
            Double right_dbl;
            if (!Double.TryParse(Convert.ToString(left), out left_dbl))
                throw new NotSupportedException();
            if (!Double.TryParse(Convert.ToString(right), out right_dbl))
                throw new NotSupportedException();

            return ( left_dbl - right_dbl );
        }

        private static Object SubStringFromNumeric( object left, object right )
        {
            Double left_dbl = Convert.ToDouble(left);
            Double right_dbl = Convert.ToDouble(right);

            if ( ( Double.IsNaN(left_dbl) || Double.IsNaN(right_dbl) || Double.IsInfinity(left_dbl) ) || Double.IsInfinity(right_dbl) )
                throw new NotSupportedException();

            return (  left_dbl - right_dbl  );
        }
        #endregion

        #region Subtract DateTime implementations
        /// <summary>
        /// Returns the difference of the day numbers as a Double and never a DateTime, so 45001.5 -
        /// 45000.0 is 1.5 days.
        /// </summary>
        private static Object SubDateTimeFromDateTime( object left, object right )
        {
            DateTime left_dt = Convert.ToDateTime(left);
            DateTime right_dt = Convert.ToDateTime(right);
        
            double left_dbl = left_dt.ToOADate();
            double right_dbl = right_dt.ToOADate();
            double total_dbl = left_dbl - right_dbl;
            return total_dbl;
        }

        /// <summary>
        /// Date minus number moves the date back that many days. Number minus date also goes to
        /// FromOADate, so 10 minus a date at day 45000 yields the DateTime for day -44990, long
        /// before 1899, rather than a bare number; only results FromOADate rejects return as
        /// Double.
        /// </summary>
        private static Object SubDateTimeFromNumeric(object left, object right)
        {
            DateTime dt;
            double num;

            if (left is DateTime)
            {
                num = Convert.ToDouble(right);
                if (Double.IsNaN(num) || Double.IsInfinity(num))
                    throw new NotSupportedException();
                dt = Convert.ToDateTime(left);
                double left_dbl = dt.ToOADate();
                double total_dbl = left_dbl - num;

                // Had to alter OverFlow condition check, it is much faster and easier to simply
                // attempt to generate the DateTime from the new OADate. If it fails, it means
                // the value was too large.
                try
                {
                    return DateTime.FromOADate(total_dbl);
                }
                catch
                {
                    return total_dbl;
                }

            }
            else
            {
                num = Convert.ToDouble(left);
                if (Double.IsNaN(num) || Double.IsInfinity(num))
                    throw new NotSupportedException();
                dt = Convert.ToDateTime(right);
                double left_dbl = dt.ToOADate();
                double total_dbl = num - left_dbl;

                // Had to alter OverFlow condition check, it is much faster and easier to simply
                // attempt to generate the DateTime from the new OADate. If it fails, it means
                // the value was too large.
                try
                {
                    return DateTime.FromOADate(total_dbl);
                }
                catch
                {
                    return total_dbl;
                }
            }
        }

        #endregion

        #region Subtract DBNull implementations

        private static Object SubDBNull( object left, object right )
        {
            // DBNull.Value is a singleton, so reference equality tells which side holds it; the
            // other side is the one inspected.
            if ( left == DBNull.Value )
            {
                if ( right is string )
                {
                    try
                    {
                        Convert.ToDouble( right );
                    }
                    catch
                    {
                        throw new NotSupportedException();
                    }
                }
            }
            else
            {
                if ( left is string )
                {
                    try
                    {
                        Convert.ToDouble( left );
                    }
                    catch
                    {
                        throw new NotSupportedException();
                    }
                }
            }

            return DBNull.Value;
        }

        #endregion

        #region Subtract null implementations

        /// <summary>
        /// Both null gives the Int16 0. Otherwise the null side becomes the Int16 0 and the
        /// non-null operand's type picks a routine, so null - (byte)5 is the Int16 -5 and null -
        /// "3" is the Double -3. A NaN or infinite floating value skips arithmetic and is returned
        /// as is on the left and negated on the right.
        /// </summary>
        private static Object SubNull( object left, object right )
        {
            object obj;

            if ( left == null && right == null )
                obj = Int16.Parse( "0" );
            else
            {
                TypeCode typecode;

                if ( left != null )
                {
                    right = Int16.Parse( "0" );
                    typecode = Type.GetTypeCode( left.GetType() );
                    if ( typecode == TypeCode.Double )
                    {
                        double temp = (double) left;
                        if ( Double.IsNaN( temp ) || Double.IsInfinity( temp ) )
                            return temp;
                    }
                    else if ( typecode == TypeCode.Single )
                    {
                        float temp = (float) left;
                        // Double.IsInfinity widens the float, which keeps an infinity infinite, so
                        // this matches a Single infinity test.
                        if ( Single.IsNaN( temp ) || Double.IsInfinity( temp ) )
                            return temp;
                    }
                    try
                    {
                        Convert.ToDouble( right );
                    }
                    catch
                    {
                        throw new NotSupportedException();
                    }
                }
                else
                {
                    left = Int16.Parse( "0" );
                    typecode = Type.GetTypeCode( right.GetType() );
                    if ( typecode == TypeCode.Double )
                    {
                        double temp = (double) right;
                        // Null minus an infinity or NaN returns the negated value, so null -
                        // double.PositiveInfinity is negative infinity, and a Single stays Single.
                        if ( Double.IsNaN( temp ) || Double.IsInfinity( temp ) )
                            return ( temp ) * -1;
                    }
                    else if ( typecode == TypeCode.Single )
                    {
                        float temp = (float) right;
                        if ( Single.IsNaN( temp ) || Double.IsInfinity( temp ) )
                            return ( temp ) * -1;
                    }
                    try
                    {
                        Convert.ToDouble( left );
                    }
                    catch
                    {
                        throw new NotSupportedException();
                    }
                }

                // The switch reuses the same-type routines with one operand now an Int16 zero;
                // those routines convert each argument themselves, so an Int16 beside a Byte or
                // Single converts as needed.
                switch( typecode )
                {
                    case TypeCode.Byte:
                        obj = SubByteFromByte( left, right );
                        break;

                    case TypeCode.Int16:
                        obj = SubInt16FromInt16( left, right );
                        break;

                    case TypeCode.Int32:
                        obj = SubInt32FromInt32( left, right );
                        break;

                    case TypeCode.Int64:
                        obj = SubInt64FromInt64( left, right );
                        break;

                    case TypeCode.Single:
                        obj = SubSingleFromSingle( left, right );
                        break;

                    case TypeCode.Double:
                        obj = SubDoubleFromDouble( left, right );
                        break;

                    case TypeCode.Decimal:
                        obj = SubDecimal( left, right );
                        break;

                    case TypeCode.String:
                        left = Convert.ToDouble(left);
                        right = Convert.ToDouble(right);
                        obj = SubDoubleFromDouble( left, right );
                        break;

                    default:
                        throw new NotSupportedException();
                }
            }

            return obj;
        }

        /// <summary>
        /// date - null returns the date unchanged; null - date negates its day number, so a date at
        /// day 45000 becomes the DateTime for day -45000, and a value FromOADate rejects with
        /// ArgumentException comes back as a Double.
        /// </summary>
        private static Object SubDateTimeFromNull( object left, object right )
        {
            if ( left == null )
            {
                double total_dbl = Convert.ToDateTime( right ).ToOADate() * -1;

                DateTime val;

                try
                {
                    val = DateTime.FromOADate( total_dbl );
                }
                catch ( ArgumentException )
                {
                    return total_dbl;
                }

                return val;
            }
            else
                return left;
        }

        #endregion

        #region Subtract Boolean implementations

        /// <summary>
        /// (byte)5 - true is 5 - (-1) = 6 as an Int16, and true - (byte)5 is -6; the Int16 and
        /// Int32 branches widen when the difference leaves their range.
        /// </summary>
        private static Object SubBoolean( object left, object right )
        {
            Int64 left_val =  ( left is Boolean && Convert.ToBoolean( left ) )  ? (Int64) TRUE_NUM  : Convert.ToInt64( left );
            Int64 right_val = ( right is Boolean && Convert.ToBoolean( right ) ) ? (Int64) TRUE_NUM : Convert.ToInt64( right );
            Int64 total_val = left_val - right_val;

            if ( left is byte || right is byte )
                return Convert.ToInt16( total_val );
            else if ( left is Int16 || right is Int16 )
            {
                if ( total_val >= Int16.MinValue && total_val <= Int16.MaxValue )
                    return Convert.ToInt16( total_val );
                else
                    return Convert.ToInt32( total_val );
            }
            else if ( left is Int32 || right is Int32 )
            {
                if ( total_val >= Int32.MinValue && total_val <= Int32.MaxValue )
                    return Convert.ToInt32( total_val );
                else
                    return Convert.ToDouble( total_val );
            }
            else
                return total_val;
        }

        /// <summary>
        /// true - false is -1 and false - true is 1; the subtraction runs in double and is cast
        /// back to Int16.
        /// </summary>
        private static Object SubBooleanFromBoolean( object left, object right )
        {
            short left_val =  Convert.ToBoolean( left )  ? (short) TRUE_NUM  : (short) FALSE_NUM;
	        left_val = (short) ( left_val - ( Convert.ToBoolean( right ) ? TRUE_NUM : FALSE_NUM ) );

            return left_val;
        }

        /// <summary>
        /// Computes in decimal: true - x is -1 - x, false - x is -x, x - true is x + 1 and x -
        /// false is x. In range stays Int64, so true - long.MaxValue is exactly long.MinValue,
        /// while long.MaxValue - true is 2^63 and returns as a Double.
        /// </summary>
        private static Object SubBooleanFromInt64( object left, object right )
        {
            decimal left_val;
            if ( left is bool )
            {
                Int64 temp = Convert.ToInt64( right );
                if ( Convert.ToBoolean( left ) )
                {
                    left_val = ( Convert.ToDecimal( right ) + decimal.One ) * decimal.MinusOne;                   
                }
                else
                {
                    left_val = ( Convert.ToDecimal( right ) * decimal.MinusOne );
                }
            }
            else
            {
                Int64 temp = Convert.ToInt64( left );
                if ( Convert.ToBoolean( right ) ) //Null type of INT64, we won't have issues with overflow issues using (-1)
                { 
                    left_val = ( Convert.ToDecimal( left ) + decimal.One );
                }
                else
                {
                    left_val = Convert.ToDecimal( left );
                }
            }

            if ( left_val >= Int64.MinValue && left_val <= Int64.MaxValue )
                return Convert.ToInt64( left_val );
            else
                return Convert.ToDouble( left_val );
        }

        private static Object SubBooleanFromString( object left, object right )
        {
            double left_val =  ( left is Boolean && Convert.ToBoolean( left ) )  ? (int) TRUE_NUM  : Convert.ToDouble( left );
            double right_val = ( right is Boolean && Convert.ToBoolean( right ) ) ? (int) TRUE_NUM : Convert.ToDouble( right );

            double total_val = left_val - right_val;

            return total_val;
        }

        /// <summary>
        /// Same rules as AddBooleanToSingleOrDouble: a NaN or infinite Double is rejected, and the
        /// difference stays Single only when no Double is present and it fits.
        /// </summary>
        private static Object SubBooleanFromSingleOrDouble( object left, object right )
        {
            if ( left is double )
            {
                double left_dbl = Convert.ToDouble( left );
                if ( Double.IsNaN(left_dbl) || Double.IsInfinity( left_dbl ) )
                    throw new NotSupportedException();
            }
            else if ( right is double )
            {
                double right_dbl = Convert.ToDouble( right );
                if ( Double.IsNaN(right_dbl) || Double.IsInfinity( right_dbl ) )
                    throw new NotSupportedException();
            }

            double left_val = ( left is Boolean && Convert.ToBoolean( left ) ) ? TRUE_NUM : Convert.ToDouble( left );
            double right_val = ( right is Boolean && Convert.ToBoolean( right ) ) ? TRUE_NUM : Convert.ToDouble( right );

            double total_val = left_val - right_val;

            if ( !( left is double ) && !( right is double ) && total_val >= Single.MinValue && total_val <= Single.MaxValue )
                return Convert.ToSingle( total_val );
            
            return total_val;
        }

        /// <summary>
        /// Null counts as zero, so null - true is the Int16 1 and true - null is -1; false gives 0
        /// either way.
        /// </summary>
        private static Object SubBooleanFromNull( object left, object right )
        {
            if ( left == null )
                return Convert.ToBoolean( right ) ? (short) 1 :(short) FALSE_NUM;
            else
                return Convert.ToBoolean( left ) ? (short) TRUE_NUM : (short) FALSE_NUM;
        }

        #endregion

        #region Subtract Decimal implementation

        /// <summary>
        /// Conversion failures surface as OverflowException or FormatException from
        /// Convert.ToDecimal, not as NotSupportedException.
        /// </summary>
        private static Object SubDecimal( object left, object right )
        {
            decimal left_val = Convert.ToDecimal( left );
            decimal right_val = Convert.ToDecimal( right );

            return ( left_val - right_val ) ;
        }

        /// <summary>
        /// The result is a decimal day difference, not a date: a date at day 45000 minus 0.5m is
        /// 44999.5m, and 45001m minus that date is 1m.
        /// </summary>
        private static Object SubDecimalFromDateTime( object left, object right )
        {
            if ( left is DateTime )
            {
                DateTime dt = Convert.ToDateTime( left );
                decimal dec = Convert.ToDecimal( right );
                decimal dt_as_dec = Convert.ToDecimal( dt.ToOADate() );
                decimal total_dbl = dt_as_dec - dec;
                return total_dbl;
            }
            else
            {
                decimal dec = Convert.ToDecimal( left );
                DateTime dt = Convert.ToDateTime( right );
                decimal dt_as_dec = Convert.ToDecimal( dt.ToOADate() );
                decimal total_dbl = dec - dt_as_dec;
                return total_dbl;
            }
        }

        /// <summary>
        /// null - x negates x as a decimal, and x - null returns x as a decimal.
        /// </summary>
        private static Object SubDecimalFromNull( object left, object right )
        {
            if ( left == null )
                return Convert.ToDecimal( right ) * decimal.MinusOne;
            else
                return Convert.ToDecimal( left );
        }

        /// <summary>
        /// 2.5m - true is 2.5 - (-1) = 3.5m, and true - 2.5m is -3.5m.
        /// </summary>
        private static Object SubDecimalFromBoolean( object left, object right )
        {
            decimal left_val = ( left is decimal ) ? Convert.ToDecimal( left ) : ( Convert.ToBoolean( left ) ? (decimal) TRUE_NUM : (decimal) FALSE_NUM );
            decimal right_val = ( right is decimal ) ? Convert.ToDecimal( right ) : ( Convert.ToBoolean( right ) ? (decimal) TRUE_NUM : (decimal) FALSE_NUM );

            return ( left_val - right_val );
        }

        /// <summary>
        /// Subtracting true adds a day, so a date minus true is the next day at the same time. True
        /// minus a date gives -1 minus its day number; that becomes a DateTime when FromOADate
        /// accepts it and stays a Double otherwise.
        /// </summary>
        private static Object SubBooleanFromDateTime( object left, object right )
        {
            double left_val = ( left is Boolean ) ? ( Convert.ToBoolean( left ) ? TRUE_NUM : FALSE_NUM ) : Convert.ToDateTime( left ).ToOADate();
            double right_val = ( right is Boolean ) ? ( Convert.ToBoolean( right ) ? TRUE_NUM : FALSE_NUM ) : Convert.ToDateTime( right ).ToOADate();
            double total_val = left_val - right_val; 

            DateTime val;
            try
            {
                val = DateTime.FromOADate( total_val );
            }
            catch
            {
                return total_val;
            }

            return val;
        }

        #endregion
    }

    /// <summary>
    /// Multiplication table that registers each unordered pair once and shares the delegate between
    /// both orders; DateTime operands multiply as day numbers and the products are never turned
    /// back into dates.
    /// </summary>
    private static class MultiplyHandler
    {
        static MultiplyHandler()
        {
            _map = new Dictionary<Tuple<TypeCode,TypeCode>, Func<object,object,object>>();

            // Integer pairs use the routine of the wider operand type, each returning the
            // narrowest type from its own fixed candidates.
            AddToMap(TypeCode.Byte, TypeCode.Byte, MultiplyByte);
            AddToMap(TypeCode.Byte, TypeCode.Int16, MultiplyInt16);
            AddToMap(TypeCode.Byte, TypeCode.Int32, MultiplyInt32);
            AddToMap(TypeCode.Byte, TypeCode.Int64, MultiplyInt64);

            AddToMap(TypeCode.Int16, TypeCode.Int16, MultiplyInt16);
            AddToMap(TypeCode.Int16, TypeCode.Int32, MultiplyInt32);
            AddToMap(TypeCode.Int16, TypeCode.Int64, MultiplyInt64);

            AddToMap(TypeCode.Int32, TypeCode.Int32, MultiplyInt32);
            AddToMap(TypeCode.Int32, TypeCode.Int64, MultiplyInt64);

            AddToMap(TypeCode.Int64, TypeCode.Int64, MultiplyInt64);

            // Single with Byte or Int16 multiplies through MultiplySingle; with Int32 or Int64 it
            // goes to MultiplyDouble.
            AddToMap( TypeCode.Single, TypeCode.Single, MultiplySingle );
            AddToMap( TypeCode.Single, TypeCode.Byte, MultiplySingle );
            AddToMap( TypeCode.Single, TypeCode.Int16, MultiplySingle );
            AddToMap( TypeCode.Single, TypeCode.Int32, MultiplyDouble );
            AddToMap( TypeCode.Single, TypeCode.Int64, MultiplyDouble ); 

            AddToMap(TypeCode.Double, TypeCode.Double, MultiplyDouble);
            AddToMap(TypeCode.Double, TypeCode.Byte, MultiplyDouble);
            AddToMap(TypeCode.Double, TypeCode.Int16, MultiplyDouble);
            AddToMap(TypeCode.Double, TypeCode.Int32, MultiplyDouble);
            AddToMap(TypeCode.Double, TypeCode.Int64, MultiplyDouble);
            AddToMap(TypeCode.Double, TypeCode.Single, MultiplyDouble);

            AddToMap(TypeCode.Decimal, TypeCode.Decimal, MultiplyDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.Byte, MultiplyDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.Int16, MultiplyDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.Int32, MultiplyDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.Int64, MultiplyDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.Single, MultiplyDecimal);
            AddToMap(TypeCode.Decimal, TypeCode.Double, MultiplyDecimal);

            // A Boolean operand becomes -1 or 0 in the partner's numeric type before a numeric
            // routine runs, so true * 5 is the Int32 -5.
            AddToMap(TypeCode.Boolean, TypeCode.Boolean, MultiplyBoolean);
            AddToMap(TypeCode.Boolean, TypeCode.Byte, MultiplyBooleanAndInt16);
            AddToMap(TypeCode.Boolean, TypeCode.Int16, MultiplyBooleanAndInt16);
            AddToMap(TypeCode.Boolean, TypeCode.Int32, MultiplyBooleanAndInt32);
            AddToMap(TypeCode.Boolean, TypeCode.Int64, MultiplyBooleanAndInt64);
            AddToMap(TypeCode.Boolean, TypeCode.Single, MultiplyBooleanAndSingle);
            AddToMap(TypeCode.Boolean, TypeCode.Double, MultiplyBooleanAndDouble);
            AddToMap(TypeCode.Boolean, TypeCode.Decimal, MultiplyBooleanAndDecimal);
            AddToMap(TypeCode.Boolean, TypeCode.DateTime, MultiplyBooleanAndDateTime);
            AddToMap(TypeCode.Boolean, TypeCode.String, MultiplyBooleanAndString);

            // DBNull times a number, date, Boolean or null is DBNull; times a string it is DBNull
            // only when the string is numeric.
            AddToMap(TypeCode.DBNull, TypeCode.DBNull, MultiplyDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Empty, MultiplyDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Byte, MultiplyDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Int16, MultiplyDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Int32, MultiplyDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Int64, MultiplyDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Single, MultiplyDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Double, MultiplyDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.DateTime, MultiplyDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Boolean, MultiplyDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.Decimal, MultiplyDBNull);
            AddToMap(TypeCode.DBNull, TypeCode.String, MultiplyDBNullAndString);

            // Null times a number is zero in that number's type, while string, DateTime and
            // Boolean partners have their own routines.
            AddToMap(TypeCode.Empty, TypeCode.Empty, MultiplyNull);
            AddToMap(TypeCode.Empty, TypeCode.Byte, MultiplyNull);
            AddToMap(TypeCode.Empty, TypeCode.Int16, MultiplyNull);
            AddToMap(TypeCode.Empty, TypeCode.Int32, MultiplyNull);
            AddToMap(TypeCode.Empty, TypeCode.Int64, MultiplyNull);
            AddToMap(TypeCode.Empty, TypeCode.Single, MultiplyNull);
            AddToMap(TypeCode.Empty, TypeCode.Double, MultiplyNull);
            AddToMap(TypeCode.Empty, TypeCode.String, MultiplyNullAndString );
            AddToMap(TypeCode.Empty, TypeCode.DateTime, MultiplyNullAndDateTime );
            AddToMap(TypeCode.Empty, TypeCode.Boolean, MultiplyNullAndBoolean );
            AddToMap(TypeCode.Empty, TypeCode.Decimal, MultiplyNull );

            // A date with a number or another date multiplies as day numbers; with a Decimal the
            // result is a decimal.
            AddToMap(TypeCode.DateTime, TypeCode.DateTime, MultiplyDateTime);
            AddToMap(TypeCode.DateTime, TypeCode.Byte, MultiplyDateTimeAndDouble);
            AddToMap(TypeCode.DateTime, TypeCode.Int16, MultiplyDateTimeAndDouble);
            AddToMap(TypeCode.DateTime, TypeCode.Int32, MultiplyDateTimeAndDouble);
            AddToMap(TypeCode.DateTime, TypeCode.Int64, MultiplyDateTimeAndDouble);
            AddToMap(TypeCode.DateTime, TypeCode.Single, MultiplyDateTimeAndDouble);
            AddToMap(TypeCode.DateTime, TypeCode.Double, MultiplyDateTimeAndDouble);
            AddToMap(TypeCode.DateTime, TypeCode.Decimal, MultiplyDateTimeAndDecimal);

            // Strings must parse as numbers; a Decimal partner parses the string as decimal, other
            // partners as double.
            AddToMap(TypeCode.String, TypeCode.String, MultiplyString);
            AddToMap(TypeCode.String, TypeCode.Byte, MultiplyDoubleAndString);
            AddToMap(TypeCode.String, TypeCode.Int16, MultiplyDoubleAndString);
            AddToMap(TypeCode.String, TypeCode.Int32, MultiplyDoubleAndString);
            AddToMap(TypeCode.String, TypeCode.Int64, MultiplyDoubleAndString);
            AddToMap(TypeCode.String, TypeCode.Single, MultiplyDoubleAndString);
            AddToMap(TypeCode.String, TypeCode.Double, MultiplyDoubleAndString);
            AddToMap(TypeCode.String, TypeCode.Decimal, MultiplyDecimalAndString);
            AddToMap(TypeCode.String, TypeCode.DateTime, MultiplyDateTimeAndString);
        }

        /// <summary>
        /// Ordered TypeCode pairs to routines, filled once by the static constructor and only read
        /// afterwards.
        /// </summary>
        private static Dictionary<Tuple<TypeCode,TypeCode>, Func<object,object,object>> _map;

        public static bool CanMultiply( TypeCode left_typecode, TypeCode right_typecode )
        {
            var key = GenerateDataTypesKey( left_typecode, right_typecode );
            return _map.ContainsKey( key );
        }

        /// <summary>
        /// Same dispatch as AddHandler.Add; NegateHandler also calls this directly, choosing the
        /// type of its -1 to steer which routine runs.
        /// </summary>
        public static object Multiply( object left, object right )
        {
            var left_typecode = left == null ? TypeCode.Empty : Type.GetTypeCode( left.GetType() );
            var right_typecode = right == null ? TypeCode.Empty : Type.GetTypeCode( right.GetType() );

            var key = GenerateDataTypesKey( left_typecode, right_typecode );
            Func<object, object, object> action;
            if ( _map.TryGetValue( key, out action ) )
                return action( left, right );

            throw new NotSupportedException();
        }

        private static void AddToMap( TypeCode left, TypeCode right, Func<object, object, object> func )
        {
            _map.Add( new Tuple<TypeCode, TypeCode>( left, right ), func );

            if ( left != right )
                _map.Add( new Tuple<TypeCode, TypeCode>( right, left ), func );
        }

        #region Multiply implementations

        /// <summary>
        /// Byte times Byte is at most 65025, so Int32 arithmetic cannot overflow. 10 * 20 stays a
        /// Byte 200, 200 * 2 = 400 becomes an Int16, and 200 * 200 = 40000 exceeds Int16 and
        /// returns as an Int32.
        /// </summary>
        private static Object MultiplyByte( object left, object right )
        {
            int val = Convert.ToInt32( left ) * Convert.ToByte( right );
            if ( val >= Byte.MinValue && val <= Byte.MaxValue )
            {
                return Convert.ToByte( val );
            }
            else if ( val >= Int16.MinValue && val <= Int16.MaxValue )
            {
                return Convert.ToInt16( val );
            }
            else
                return val;
        }

        /// <summary>
        /// Also handles Byte with Int16 and the Boolean paths, which pass an Int16 -1 or 0; any
        /// product of two Int16-range values fits Int32, so 300 * 200 = 60000 returns as an Int32.
        /// </summary>
        private static Object MultiplyInt16(object left, object right)
        {
            int val = Convert.ToInt32( left ) * Convert.ToInt16( right );
            if ( val >= Int16.MinValue && val <= Int16.MaxValue )
            {
                return Convert.ToInt16( val );
            }
            else
                return val;
        }

        /// <summary>
        /// The product is formed in double so it cannot wrap; 65536 * 65536 = 4294967296 exceeds
        /// Int32 and returns as a Double.
        /// </summary>
        private static Object MultiplyInt32(object left, object right)
        {
            double val = Convert.ToDouble( left ) * Convert.ToInt32( right );
            if ( val >= Int32.MinValue && val <= Int32.MaxValue )
            {
                return Convert.ToInt32( val );
            }
            else
                return val;
        }

        /// <summary>
        /// The double product only decides the branch: inside Int64 range the Int64 product is
        /// returned, otherwise the double, so 2^32 * 2^32 gives about 1.8446744073709552E19 as a
        /// Double.
        /// </summary>
        private static Object MultiplyInt64(object left, object right)
        {
            double val = Convert.ToDouble( left ) * Convert.ToInt64( right );
            if ( val >= Int64.MinValue && val <= Int64.MaxValue )
            {
                return Convert.ToInt64( left ) * Convert.ToInt64( right );
            }
            else
                return val;
        }

        /// <summary>
        /// Stays Single inside Single's finite range; an overflowing or NaN product fails the test
        /// and returns as a Double.
        /// </summary>
        private static Object MultiplySingle( object left, object right )
        {
            double val = Convert.ToDouble( left ) * Convert.ToSingle( right );
            if ( val >= Single.MinValue && val <= Single.MaxValue )
            {
                return Convert.ToSingle( val );
            }
            else
                return val;
        }

        /// <summary>
        /// Many routines funnel here with boxed doubles such as day numbers, parsed strings and
        /// Boolean -1 or 0. A NaN or infinite product throws only when an operand's runtime type is
        /// Double, so Single times Int32 overflowing to infinity is returned. Both operands must be
        /// non-null, as their types are read.
        /// </summary>
        private static Object MultiplyDouble(object left, object right)
        {
            double val = Convert.ToDouble( left ) * Convert.ToDouble( right );

            TypeCode typecode_left = Type.GetTypeCode(left.GetType());
            TypeCode typecode_right = Type.GetTypeCode(right.GetType());

            if ( ( typecode_left == TypeCode.Double || typecode_right == TypeCode.Double ) && ( Double.IsNaN(val) || Double.IsInfinity(val) ) )
                throw new NotSupportedException();

            return val;
        }

        private static Object MultiplyDecimal( object left, object right )
        {
            decimal val = Convert.ToDecimal( left ) * Convert.ToDecimal( right );

            return val;
        }

        /// <summary>
        /// Both sides are Booleans; true * true is (-1) * (-1) = 1, returned as an Int16 by
        /// MultiplyInt16.
        /// </summary>
        private static Object MultiplyBoolean( object left, object right )
        {
            short left_val = (bool) left ? (short) TRUE_NUM : (short) FALSE_NUM;
            short right_val = (bool) right ? (short) TRUE_NUM : (short) FALSE_NUM;

            return MultiplyInt16( left_val, right_val );
        }

        /// <summary>
        /// Registered for Byte as well as Int16; only the Boolean side is replaced, by an Int16 -1
        /// or 0, so true * (byte)5 is the Int16 -5.
        /// </summary>
        private static Object MultiplyBooleanAndInt16( object left, object right )
        {
            if ( left is bool )
            {
                left = (bool) left ? (short) TRUE_NUM : (short) FALSE_NUM;
            }
            else
            {
                right = (bool) right ? (short) TRUE_NUM : (short) FALSE_NUM;
            }

            return MultiplyInt16( left, right );
        }

        /// <summary>
        /// true * int.MinValue is 2147483648, beyond Int32, so MultiplyInt32 returns it as a
        /// Double.
        /// </summary>
        private static Object MultiplyBooleanAndInt32( object left, object right )
        {
            if ( left is bool )
            {
                left = (bool) left ? (int) TRUE_NUM : (int) FALSE_NUM;
            }
            else
            {
                right = (bool) right ? (int) TRUE_NUM : (int) FALSE_NUM;
            }

            return MultiplyInt32( left, right );
        }

        /// <summary>
        /// The unboxing casts rely on the partner being a boxed Int64, the only type this routine
        /// is registered with. True with Int64.MinValue returns Int64.MinValue directly instead of
        /// calling MultiplyInt64; other values multiply by -1 or 0 there.
        /// </summary>
        private static Object MultiplyBooleanAndInt64( object left, object right )
        {
            if ( left is bool )
            {
                if ( (bool) left && (Int64) right == Int64.MinValue )
                {
                    return Int64.MinValue;
                }
                left = (bool) left ? (Int64) TRUE_NUM : (Int64) FALSE_NUM;
            }
            else
            {
                if ( (bool)  right && (Int64) left == Int64.MinValue )
                {
                    return Int64.MinValue;
                }
                right = (bool) right ? (Int64) TRUE_NUM : (Int64) FALSE_NUM;
            }

            return MultiplyInt64( left, right );
        }

        /// <summary>
        /// true * 2.5f is the Single -2.5 through MultiplySingle.
        /// </summary>
        private static Object MultiplyBooleanAndSingle( object left, object right )
        {
            if ( left is bool )
            {
                left = (bool) left ? (Single) TRUE_NUM : (Single) FALSE_NUM;
            }
            else
            {
                right = (bool) right ? (Single) TRUE_NUM : (Single) FALSE_NUM;
            }

            return MultiplySingle( left, right );
        }

        /// <summary>
        /// Because the partner is a Double, MultiplyDouble throws for NaN or infinite products, so
        /// false * double.PositiveInfinity, which is 0 times infinity and so NaN, raises
        /// NotSupportedException.
        /// </summary>
        private static Object MultiplyBooleanAndDouble( object left, object right )
        {
            if ( left is bool )
            {
                left = (bool) left ? TRUE_NUM : FALSE_NUM;
            }
            else
            {
                right = (bool) right ? TRUE_NUM : FALSE_NUM;
            }

            return MultiplyDouble( left, right );
        }

        /// <summary>
        /// The Boolean maps straight to decimal -1 or 0, so true * 2.5m is -2.5m.
        /// </summary>
        private static Object MultiplyBooleanAndDecimal( object left, object right )
        {
            if ( left is bool )
            {
                left = (bool) left ? decimal.MinusOne : decimal.Zero;
            }
            else
            {
                right = (bool) right ? decimal.MinusOne : decimal.Zero;
            }

            return MultiplyDecimal( left, right ); 
        }

        /// <summary>
        /// Both sides become doubles, the date as its day number, so true times a date at day 45000
        /// is the Double -45000.
        /// </summary>
        private static Object MultiplyBooleanAndDateTime( object left, object right )
        {
            if ( left is bool )
            {
                left = (bool) left ? TRUE_NUM : FALSE_NUM;
                right = ( (DateTime) right ).ToOADate();
            }
            else
            {
                left = ( (DateTime) left ).ToOADate();
                right = (bool) right ? TRUE_NUM : FALSE_NUM;
            }

            return MultiplyDouble( left, right );
        }

        /// <summary>
        /// The string side must pass double.TryParse, so "3" * true is -3.0, while "True" * true
        /// throws NotSupportedException.
        /// </summary>
        private static Object MultiplyBooleanAndString( object left, object right )
        {
            double dbl;
            if ( left is string )
            {
                if ( double.TryParse( left.ToString(), out dbl ) )
                {
                    return MultiplyDouble( dbl, (bool) right ? TRUE_NUM : FALSE_NUM );
                }
            }
            else
            {
                if ( double.TryParse( right.ToString(), out dbl ) )
                {
                    return MultiplyDouble( (bool) left ? TRUE_NUM : FALSE_NUM, dbl );
                }
            }

            throw new NotSupportedException();
        }

        private static Object MultiplyDBNull( object left, object right )
        {
            return DBNull.Value;
        }

        /// <summary>
        /// "5" times DBNull is DBNull, but a non-numeric string throws NotSupportedException.
        /// </summary>
        private static Object MultiplyDBNullAndString( object left, object right )
        {
            double dbl;
            if ( left is string )
            {
                if ( double.TryParse( left.ToString(), out dbl ) )
                {
                    return DBNull.Value;
                }
            }
            else
            {
                if ( double.TryParse( right.ToString(), out dbl ) )
                {
                    return DBNull.Value;
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Convert.ChangeType makes a zero of the non-null operand's type: null * 3.5 is 0.0, null
        /// * (byte)7 is (byte)0 and null * 2.5m is 0m; two nulls give the Int16 0.
        /// </summary>
        private static Object MultiplyNull( object left, object right )
        {
            if ( left != null )
            {
                return Convert.ChangeType( 0, left.GetType() );
            }
            else if ( right != null )
            {
                return Convert.ChangeType( 0, right.GetType() );
            }
            else
                return (short) FALSE_NUM;
        }

        /// <summary>
        /// A numeric string times null returns FALSE_NUM boxed, which is the Double 0.0;
        /// non-numeric text throws NotSupportedException.
        /// </summary>
        private static Object MultiplyNullAndString( object left, object right )
        {
            double dbl;
            if ( left is string )
            {
                if ( double.TryParse( left.ToString(), out dbl ) )
                {
                    return FALSE_NUM;
                }
            }
            else
            {
                if ( double.TryParse( right.ToString(), out dbl ) )
                {
                    return FALSE_NUM;
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Null times a Boolean is the Int16 0 whatever the Boolean's value.
        /// </summary>
        private static Object MultiplyNullAndBoolean( object left, object right )
        {
            return (short) FALSE_NUM;
        }

        /// <summary>
        /// Null times a date is the Double 0.0, not a date.
        /// </summary>
        private static Object MultiplyNullAndDateTime( object left, object right )
        {
            return 0.0;
        }

        /// <summary>
        /// The date becomes its day number and MultiplyDouble forms the product, so a date at day
        /// 45000.5 times 2 is the Double 90001.
        /// </summary>
        private static Object MultiplyDateTimeAndDouble( object left, object right )
        {
            if ( left is DateTime )
            {
                left = ( (DateTime) left ).ToOADate();
            }
            else
            {
                right = ( (DateTime) right ).ToOADate();
            }

            return MultiplyDouble( left, right );
        }

        /// <summary>
        /// The day number enters MultiplyDecimal as a boxed double and is converted there by
        /// Convert.ToDecimal, so the result is a decimal.
        /// </summary>
        private static Object MultiplyDateTimeAndDecimal( object left, object right )
        {
            if ( left is DateTime )
            {
                left = ( (DateTime) left ).ToOADate();
            }
            else
            {
                right = ( (DateTime) right ).ToOADate();
            }

            return MultiplyDecimal( left, right );
        }

        /// <summary>
        /// The parsed value takes the string's place, so "3" * 4 is the Double 12, and
        /// MultiplyDouble's NaN and infinity check sees a Double operand.
        /// </summary>
        private static Object MultiplyDoubleAndString( object left, object right )
        {
            double dbl;
            if ( left is string )
            {
                if ( double.TryParse( left.ToString(), out dbl ) )
                {
                    return MultiplyDouble( dbl, right );
                }
            }
            else
            {
                if ( double.TryParse( right.ToString(), out dbl ) )
                {
                    return MultiplyDouble( left, dbl );
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Uses decimal.TryParse, whose default style does not accept exponents, so "1e3" * 2m
        /// throws NotSupportedException even though "1e3" * 2.0 succeeds through double parsing.
        /// </summary>
        private static Object MultiplyDecimalAndString( object left, object right )
        {
            decimal dbl;
            if ( left is string )
            {
                if ( decimal.TryParse( left.ToString(), out dbl ) )
                {
                    return MultiplyDecimal( dbl, right );
                }
            }
            else
            {
                if ( decimal.TryParse( right.ToString(), out dbl ) )
                {
                    return MultiplyDecimal( left, dbl );
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Product of two day numbers, returned as a Double.
        /// </summary>
        private static Object MultiplyDateTime( object left, object right )
        {
            return MultiplyDouble( ( (DateTime) left ).ToOADate(), ( (DateTime) right ).ToOADate() );
        }

        /// <summary>
        /// Both strings must parse, so "3" * "4" is the Double 12 and "3" * "x" throws
        /// NotSupportedException.
        /// </summary>
        private static Object MultiplyString( object left, object right )
        {
            double left_val, right_val;

            if ( double.TryParse( left.ToString(), out left_val ) && double.TryParse( right.ToString(), out right_val ) )
            {
                return MultiplyDouble( left_val, right_val );
            }
            else
                throw new NotSupportedException();
        }

        /// <summary>
        /// The string must parse as a double and the date becomes its day number; the product is a
        /// Double.
        /// </summary>
        private static Object MultiplyDateTimeAndString( object left, object right )
        {
            double dbl;
            if ( left is string )
            {
                if ( double.TryParse( left.ToString(), out dbl ) )
                {
                    return MultiplyDouble( dbl, ( (DateTime) right ).ToOADate() );
                }
            }
            else
            {
                if ( double.TryParse( right.ToString(), out dbl ) )
                {
                    return MultiplyDouble( ( (DateTime) left ).ToOADate(), dbl );
                }
            }

            throw new NotSupportedException();
        }

        #endregion
    }

    /// <summary>
    /// Division table with the same registration rules. The null routines return zero only when
    /// null is the dividend and the divisor is non-zero and not NaN, and throw otherwise.
    /// </summary>
    private static class DivideHandler
    {
        static DivideHandler()
        {
            _map = new Dictionary<Tuple<TypeCode,TypeCode>, Func<object,object,object>>();

            // Every integer pairing uses DivideDouble, so (byte)7 / (byte)2 is the Double 3.5 and
            // no integer division happens.
            AddToMap( TypeCode.Byte, TypeCode.Byte, DivideDouble );
            AddToMap( TypeCode.Byte, TypeCode.Int16, DivideDouble );
            AddToMap( TypeCode.Byte, TypeCode.Int32, DivideDouble );
            AddToMap( TypeCode.Byte, TypeCode.Int64, DivideDouble );

            AddToMap( TypeCode.Int16, TypeCode.Int16, DivideDouble );
            AddToMap( TypeCode.Int16, TypeCode.Int32, DivideDouble );
            AddToMap( TypeCode.Int16, TypeCode.Int64, DivideDouble );

            AddToMap( TypeCode.Int32, TypeCode.Int32, DivideDouble );
            AddToMap( TypeCode.Int32, TypeCode.Int64, DivideDouble );
            
            AddToMap( TypeCode.Int64, TypeCode.Int64, DivideDouble ); 

            // Single with Single, Byte or Int16 divides through DivideSingle; with Int32 or Int64
            // the quotient is a Double.
            AddToMap( TypeCode.Single, TypeCode.Single, DivideSingle );
            AddToMap( TypeCode.Single, TypeCode.Byte, DivideSingle );
            AddToMap( TypeCode.Single, TypeCode.Int16, DivideSingle );
            AddToMap( TypeCode.Single, TypeCode.Int32, DivideDouble );
            AddToMap( TypeCode.Single, TypeCode.Int64, DivideDouble ); 

            AddToMap( TypeCode.Double, TypeCode.Double, DivideDouble );
            AddToMap( TypeCode.Double, TypeCode.Byte, DivideDouble );
            AddToMap( TypeCode.Double, TypeCode.Int16, DivideDouble );
            AddToMap( TypeCode.Double, TypeCode.Int32, DivideDouble );
            AddToMap( TypeCode.Double, TypeCode.Int64, DivideDouble );
            AddToMap( TypeCode.Double, TypeCode.Single, DivideDouble );

            AddToMap( TypeCode.Decimal, TypeCode.Decimal, DivideDecimal );
            AddToMap( TypeCode.Decimal, TypeCode.Byte, DivideDecimal );
            AddToMap( TypeCode.Decimal, TypeCode.Int16, DivideDecimal );
            AddToMap( TypeCode.Decimal, TypeCode.Int32, DivideDecimal );
            AddToMap( TypeCode.Decimal, TypeCode.Int64, DivideDecimal );
            AddToMap( TypeCode.Decimal, TypeCode.Single, DivideDecimal );
            AddToMap( TypeCode.Decimal, TypeCode.Double, DivideDecimal );

            // Booleans divide as -1 or 0; Boolean with String is registered in the String section.
            AddToMap( TypeCode.Boolean, TypeCode.Boolean, DivideBoolean );
            AddToMap( TypeCode.Boolean, TypeCode.Byte, DivideBooleanAndDouble );
            AddToMap( TypeCode.Boolean, TypeCode.Int16, DivideBooleanAndDouble );
            AddToMap( TypeCode.Boolean, TypeCode.Int32, DivideBooleanAndDouble );
            AddToMap( TypeCode.Boolean, TypeCode.Int64, DivideBooleanAndDouble );
            AddToMap( TypeCode.Boolean, TypeCode.Single, DivideBooleanAndSingle );
            AddToMap( TypeCode.Boolean, TypeCode.Double, DivideBooleanAndDouble );
            AddToMap( TypeCode.Boolean, TypeCode.Decimal, DivideBooleanAndDecimal );
            AddToMap( TypeCode.Boolean, TypeCode.DateTime, DivideBooleanAndDateTime );

            AddToMap( TypeCode.DBNull, TypeCode.DBNull, DivideDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.Empty, DivideDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.Byte, DivideDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.Int16, DivideDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.Int32, DivideDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.Int64, DivideDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.Single, DivideDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.Double, DivideDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.DateTime, DivideDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.Boolean, DivideDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.Decimal, DivideDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.String, DivideDBNullAndString );

            AddToMap( TypeCode.DateTime, TypeCode.DateTime, DivideDateTime );
            AddToMap( TypeCode.DateTime, TypeCode.Byte, DivideDateTimeAndDouble );
            AddToMap( TypeCode.DateTime, TypeCode.Int16, DivideDateTimeAndDouble );
            AddToMap( TypeCode.DateTime, TypeCode.Int32, DivideDateTimeAndDouble );
            AddToMap( TypeCode.DateTime, TypeCode.Int64, DivideDateTimeAndDouble );
            AddToMap( TypeCode.DateTime, TypeCode.Single, DivideDateTimeAndDouble );
            AddToMap( TypeCode.DateTime, TypeCode.Double, DivideDateTimeAndDouble );
            AddToMap( TypeCode.DateTime, TypeCode.Decimal, DivideDateTimeAndDecimal );

            AddToMap( TypeCode.String, TypeCode.String, DivideString );
            AddToMap( TypeCode.String, TypeCode.Byte, DivideStringAndDouble );
            AddToMap( TypeCode.String, TypeCode.Int16, DivideStringAndDouble );
            AddToMap( TypeCode.String, TypeCode.Int32, DivideStringAndDouble );
            AddToMap( TypeCode.String, TypeCode.Int64, DivideStringAndDouble );
            AddToMap( TypeCode.String, TypeCode.Single, DivideStringAndDouble );
            AddToMap( TypeCode.String, TypeCode.Double, DivideStringAndDouble );
            AddToMap( TypeCode.String, TypeCode.Decimal, DivideStringAndDecimal );
            AddToMap( TypeCode.String, TypeCode.Boolean, DivideStringAndBoolean );
            AddToMap( TypeCode.String, TypeCode.DateTime, DivideStringAndDateTime );

            // Null is registered only against non-null partners, so null / null has no entry and
            // throws NotSupportedException.
            AddToMap( TypeCode.Empty, TypeCode.Byte, DivideNullAsDouble );
            AddToMap( TypeCode.Empty, TypeCode.Int16, DivideNullAsDouble );
            AddToMap( TypeCode.Empty, TypeCode.Int32, DivideNullAsDouble );
            AddToMap( TypeCode.Empty, TypeCode.Int64, DivideNullAsDouble );
            AddToMap( TypeCode.Empty, TypeCode.Single, DivideNullAsSingle );
            AddToMap( TypeCode.Empty, TypeCode.Double, DivideNullAsDouble );
            AddToMap( TypeCode.Empty, TypeCode.Decimal, DivideNullAsDecimal );
            AddToMap( TypeCode.Empty, TypeCode.String, DivideNullAndString );
            AddToMap( TypeCode.Empty, TypeCode.Boolean, DivideNullAndBoolean );
            AddToMap( TypeCode.Empty, TypeCode.DateTime, DivideNullAndDateTime );
        }

        /// <summary>
        /// Ordered TypeCode pairs to routines, filled once by the static constructor and only read
        /// by CanDivide and Divide.
        /// </summary>
        private static Dictionary<Tuple<TypeCode,TypeCode>, Func<object,object,object>> _map;

        public static bool CanDivide( TypeCode left_typecode, TypeCode right_typecode )
        {
            var key = GenerateDataTypesKey( left_typecode, right_typecode );
            return _map.ContainsKey( key );
        }

        public static object Divide( object left, object right )
        {
            var left_typecode = left == null ? TypeCode.Empty : Type.GetTypeCode( left.GetType() );
            var right_typecode = right == null ? TypeCode.Empty : Type.GetTypeCode( right.GetType() );

            var key = GenerateDataTypesKey( left_typecode, right_typecode );
            Func<object, object, object> action;
            if ( _map.TryGetValue( key, out action ) )
                return action( left, right );

            throw new NotSupportedException();
        }

        private static void AddToMap( TypeCode left, TypeCode right, Func<object, object, object> func )
        {
            _map.Add( new Tuple<TypeCode, TypeCode>( left, right ), func );

            if ( left != right )
                _map.Add( new Tuple<TypeCode, TypeCode>( right, left ), func );
        }

        #region Divide implementations

        /// <summary>
        /// Rejects NaN and infinite quotients, then narrows to Single when the quotient fits: 1f /
        /// 4f is 0.25f, 3e38f / 0.5f = 6e38 returns as a Double, and 1f / 0f throws
        /// NotSupportedException.
        /// </summary>
        private static Object DivideSingle( object left, object right )
        {
            double val = Convert.ToDouble( left ) / Convert.ToSingle( right );
            if ( Double.IsNaN( val ) || Double.IsInfinity( val ) )
                throw new NotSupportedException();
            if ( val >= Single.MinValue && val <= Single.MaxValue )
                return Convert.ToSingle( val );
            else
                return val;
        }

        /// <summary>
        /// Shared by most division paths; 7 / 2 gives 3.5, while 1 / 0 (infinity) and 0 / 0 (NaN)
        /// throw NotSupportedException.
        /// </summary>
        private static Object DivideDouble(object left, object right)
        {
            double val = Convert.ToDouble( left ) / Convert.ToDouble( right );
            if ( Double.IsNaN( val ) || Double.IsInfinity( val ) )
                throw new NotSupportedException();

            return val; ;
        }

        /// <summary>
        /// A zero divisor raises DivideByZeroException from decimal division, and a NaN or infinite
        /// floating operand raises OverflowException from Convert.ToDecimal.
        /// </summary>
        private static Object DivideDecimal( object left, object right )
        {
            return Convert.ToDecimal( left ) / Convert.ToDecimal( right );
        }

        /// <summary>
        /// true / true is 1.0; anything divided by false divides by zero and throws
        /// NotSupportedException.
        /// </summary>
        private static Object DivideBoolean( object left, object right )
        {
            left = (bool) left ? TRUE_NUM : FALSE_NUM;
            right = (bool) right ? TRUE_NUM : FALSE_NUM;

            return DivideDouble( left, right );
        }

        /// <summary>
        /// (int)5 / true is -5.0 and true / 4 is -0.25; dividing by false throws
        /// NotSupportedException.
        /// </summary>
        private static Object DivideBooleanAndDouble( object left, object right )
        {
            if ( left is bool )
            {
                left = (bool) left ? TRUE_NUM : FALSE_NUM;
            }
            else
            {
                right = (bool) right ? TRUE_NUM : FALSE_NUM;
            }

            return DivideDouble( left, right );
        }

        /// <summary>
        /// true / 4f is -0.25f; the Boolean goes in as a double -1 or 0 and DivideSingle converts
        /// the divisor to Single.
        /// </summary>
        private static Object DivideBooleanAndSingle( object left, object right )
        {
            if ( left is bool )
            {
                left = (bool) left ? TRUE_NUM : FALSE_NUM;
            }
            else
            {
                right = (bool) right ? TRUE_NUM : FALSE_NUM;
            }

            return DivideSingle( left, right );
        }

        /// <summary>
        /// The Boolean becomes a double -1 or 0 that Convert.ToDecimal takes exactly, so 2.5m /
        /// true is -2.5m and dividing by false raises DivideByZeroException.
        /// </summary>
        private static Object DivideBooleanAndDecimal( object left, object right )
        {

            if ( left is bool )
            {
                left = (bool) left ? TRUE_NUM : FALSE_NUM;
            }
            else
            {
                right = (bool) right ? TRUE_NUM : FALSE_NUM;
            }

            return DivideDecimal( left, right );
        }

        /// <summary>
        /// Dividing a day number by -1 negates it as a Double, and dividing a date by false throws
        /// NotSupportedException.
        /// </summary>
        private static Object DivideBooleanAndDateTime( object left, object right )
        {
            if ( left is bool )
            {
                left = (bool) left ? TRUE_NUM : FALSE_NUM;
                right = ( (DateTime) right ).ToOADate();
            }
            else
            {
                left = ( (DateTime) left ).ToOADate();
                right = (bool) right ? TRUE_NUM : FALSE_NUM;
            }

            return DivideDouble( left, right );
            
        }

        private static Object DivideDBNull( object left, object right )
        {
            return DBNull.Value;
        }

        /// <summary>
        /// The string must parse as a double for the result to be DBNull; otherwise
        /// NotSupportedException is thrown.
        /// </summary>
        private static Object DivideDBNullAndString( object left, object right )
        {
            double dbl;
            if ( left is string )
            {
                if ( double.TryParse( left.ToString(), out dbl ) )
                {
                    return DBNull.Value;
                }
            }
            else
            {
                if ( double.TryParse( right.ToString(), out dbl ) )
                {
                    return DBNull.Value;
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// null / x is 0.0 when x is non-zero and not NaN, so null divided by infinity is also 0.0;
        /// x / null, null / 0 and null / NaN throw NotSupportedException.
        /// </summary>
        private static Object DivideNullAsDouble( object left, object right )
        {
            if ( right != null )
            {
                double dn = Convert.ToDouble( right );

                if ( dn != 0.0 && !Double.IsNaN( dn ) )
                {
                    return 0.0;
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Same rules as the Double version with a Single result: null / 2f is 0f.
        /// </summary>
        private static Object DivideNullAsSingle( object left, object right )
        {
            if ( right != null )
            {
                Single dn = Convert.ToSingle( right );

                if ( dn != 0.0 && !Single.IsNaN( dn ) )
                {
                    return (Single) 0.0;
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// null / 2m is 0m; a zero divisor, or a null on the right, throws NotSupportedException.
        /// </summary>
        private static Object DivideNullAsDecimal( object left, object right )
        {
            if ( right != null && Convert.ToDecimal( right ) != decimal.Zero )
                return decimal.Zero;
            else
                throw new NotSupportedException();
        }

        /// <summary>
        /// null / "4" is 0.0; a zero or non-numeric string throws, and so does "4" / null, because
        /// the string is then on the left.
        /// </summary>
        private static Object DivideNullAndString( object left, object right )
        {
            if ( right is string )
            {
                double dbl;
                if ( double.TryParse( right.ToString(), out dbl ) )
                {
                    if ( dbl != 0.0 )
                        return 0.0;
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Only true is accepted as a divisor of null: null / true is 0.0, while null / false and
        /// true / null throw.
        /// </summary>
        private static Object DivideNullAndBoolean( object left, object right )
        {
            if ( right != null && (bool) right )
                return 0.0;
            else
                throw new NotSupportedException();
        }

        /// <summary>
        /// null divided by a date is 0.0 unless the date's day number is zero; a date divided by
        /// null throws.
        /// </summary>
        private static Object DivideNullAndDateTime( object left, object right )
        {
            if ( right != null && ( (DateTime) right ).ToOADate() != 0 )
                return 0.0;
            else
                throw new NotSupportedException();
        }

        /// <summary>
        /// Ratio of two day numbers as a Double.
        /// </summary>
        private static Object DivideDateTime( object left, object right )
        {
            left = ( (DateTime) left ).ToOADate();
            right = ( (DateTime) right ).ToOADate();

            return DivideDouble( left, right );
        }

        /// <summary>
        /// Date over number divides the day number and number over date divides by it; both give
        /// Doubles through DivideDouble.
        /// </summary>
        private static Object DivideDateTimeAndDouble( object left, object right )
        {
            if ( left is DateTime )
            {
                left = ( (DateTime) left ).ToOADate();
            }
            else
            {
                right = ( (DateTime) right ).ToOADate();
            }

            return DivideDouble( left, right );
        }

        private static Object DivideDateTimeAndDecimal( object left, object right )
        {
            if ( left is DateTime )
            {
                left = ( (DateTime) left ).ToOADate();
            }
            else
            {
                right = ( (DateTime) right ).ToOADate();
            }

            return DivideDecimal( left, right );
        }

        /// <summary>
        /// "7" / "2" is the Double 3.5, and "7" / "0" throws NotSupportedException from
        /// DivideDouble.
        /// </summary>
        private static Object DivideString( object left, object right )
        {
            double left_val, right_val;
            if ( double.TryParse( left.ToString(), out left_val ) && double.TryParse( right.ToString(), out right_val ) )
            {
                return DivideDouble( left_val, right_val );
            }
            else
                throw new NotSupportedException();
        }

        /// <summary>
        /// The parsed value replaces the string in its own position, so "10" / 4 is 2.5 and 4 /
        /// "10" is 0.4.
        /// </summary>
        private static Object DivideStringAndDouble( object left, object right )
        {
            double dbl;
            if ( left is string )
            {
                if ( double.TryParse( left.ToString(), out dbl ) )
                {
                    return DivideDouble( dbl, right );
                }
            }
            else
            {
                if ( double.TryParse( right.ToString(), out dbl ) )
                {
                    return DivideDouble( left, dbl );
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Parses with decimal.TryParse, which rejects exponent notation, and a zero divisor raises
        /// DivideByZeroException from decimal division.
        /// </summary>
        private static Object DivideStringAndDecimal( object left, object right )
        {
            decimal dbl;
            if ( left is string )
            {
                if ( decimal.TryParse( left.ToString(), out dbl ) )
                {
                    return DivideDecimal( dbl, right );
                }
            }
            else
            {
                if ( decimal.TryParse( right.ToString(), out dbl ) )
                {
                    return DivideDecimal( left, dbl );
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// "4" / true is -4.0; "4" / false and non-numeric strings throw NotSupportedException.
        /// </summary>
        private static Object DivideStringAndBoolean( object left, object right )
        {
            double dbl;
            if ( left is string )
            {
                if ( double.TryParse( left.ToString(), out dbl ) )
                {
                    return DivideDouble( dbl, (bool) right ? TRUE_NUM : FALSE_NUM );
                }
            }
            else
            {
                if ( double.TryParse( right.ToString(), out dbl ) )
                {
                    return DivideDouble( (bool) left ? TRUE_NUM : FALSE_NUM, dbl );
                }
            }

            throw new NotSupportedException();
        }

        private static Object DivideStringAndDateTime( object left, object right )
        {
            double dbl;
            if ( left is string )
            {
                if ( double.TryParse( left.ToString(), out dbl ) )
                {
                    return DivideDouble( dbl, ( (DateTime) right ).ToOADate() );
                }
            }
            else
            {
                if ( double.TryParse( right.ToString(), out dbl ) )
                {
                    return DivideDouble( ( (DateTime) left ).ToOADate(), dbl );
                }
            }

            throw new NotSupportedException();
        }

        #endregion

    }

    /// <summary>
    /// Remainder table; unlike the other binary tables it includes SByte and has no Boolean
    /// entries, so true % 2 throws NotSupportedException.
    /// </summary>
    private static class ModuloHandler
    {
        static ModuloHandler()
        {
            _map = new Dictionary<Tuple<TypeCode,TypeCode>, Func<object,object,object>>();

            // Integer pairs use the C# % operator in Int32 or Int64, so the sign follows the
            // dividend: -7 % 3 is -1.
            AddToMap( TypeCode.SByte, TypeCode.SByte, ModuloInt32 );
            AddToMap( TypeCode.SByte, TypeCode.Byte, ModuloInt32 );
            AddToMap( TypeCode.SByte, TypeCode.Int16, ModuloInt32 );
            AddToMap( TypeCode.SByte, TypeCode.Int32, ModuloInt32 );
            AddToMap( TypeCode.SByte, TypeCode.Int64, ModuloInt64 );
            // An integer mixed with a floating or decimal type uses that type's routine, which
            // rounds both operands first.
            AddToMap( TypeCode.SByte, TypeCode.Single, ModuloSingle );
            AddToMap( TypeCode.SByte, TypeCode.Double, ModuloDouble );
            AddToMap( TypeCode.SByte, TypeCode.Decimal, ModuloDecimal );

            AddToMap( TypeCode.Byte, TypeCode.Byte, ModuloInt32 );
            AddToMap( TypeCode.Byte, TypeCode.Int16, ModuloInt32 );
            AddToMap( TypeCode.Byte, TypeCode.Int32, ModuloInt32 );
            AddToMap( TypeCode.Byte, TypeCode.Int64, ModuloInt64 );
            AddToMap( TypeCode.Byte, TypeCode.Single, ModuloSingle );
            AddToMap( TypeCode.Byte, TypeCode.Double, ModuloDouble );
            AddToMap( TypeCode.Byte, TypeCode.Decimal, ModuloDecimal );

            AddToMap( TypeCode.Int16, TypeCode.Int16, ModuloInt32 );
            AddToMap( TypeCode.Int16, TypeCode.Int32, ModuloInt32 );
            AddToMap( TypeCode.Int16, TypeCode.Int64, ModuloInt64 );
            AddToMap( TypeCode.Int16, TypeCode.Single, ModuloSingle );
            AddToMap( TypeCode.Int16, TypeCode.Double, ModuloDouble );
            AddToMap( TypeCode.Int16, TypeCode.Decimal, ModuloDecimal );

            AddToMap( TypeCode.Int32, TypeCode.Int32, ModuloInt32 );
            AddToMap( TypeCode.Int32, TypeCode.Int64, ModuloInt64 );
            AddToMap( TypeCode.Int32, TypeCode.Single, ModuloSingle );
            AddToMap( TypeCode.Int32, TypeCode.Double, ModuloDouble );
            AddToMap( TypeCode.Int32, TypeCode.Decimal, ModuloDecimal );

            AddToMap( TypeCode.Int64, TypeCode.Int64, ModuloInt64 );
            AddToMap( TypeCode.Int64, TypeCode.Single, ModuloSingle );
            AddToMap( TypeCode.Int64, TypeCode.Double, ModuloDouble );
            AddToMap( TypeCode.Int64, TypeCode.Decimal, ModuloDecimal );

            AddToMap( TypeCode.Single, TypeCode.Single, ModuloSingle );
            AddToMap( TypeCode.Single, TypeCode.Double, ModuloDouble );
            AddToMap( TypeCode.Single, TypeCode.Decimal, ModuloDecimal );

            AddToMap( TypeCode.Double, TypeCode.Double, ModuloDouble );
            AddToMap( TypeCode.Double, TypeCode.Decimal, ModuloDecimal );

            AddToMap( TypeCode.Decimal, TypeCode.Decimal, ModuloDecimal );

            AddToMap( TypeCode.DBNull, TypeCode.DBNull, ModuloDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.Empty, ModuloDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.SByte, ModuloDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.Byte, ModuloDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.Int16, ModuloDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.Int32, ModuloDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.Int64, ModuloDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.Single, ModuloDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.Double, ModuloDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.DateTime, ModuloDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.Decimal, ModuloDBNull );
            AddToMap( TypeCode.DBNull, TypeCode.String, ModuloDBNullAndString );

            // DateTime remainders work on day numbers rounded to whole days.
            AddToMap( TypeCode.DateTime, TypeCode.DateTime, ModuloDateTime );
            AddToMap( TypeCode.DateTime, TypeCode.SByte, ModuloDateTimeAndDouble );
            AddToMap( TypeCode.DateTime, TypeCode.Byte, ModuloDateTimeAndDouble );
            AddToMap( TypeCode.DateTime, TypeCode.Int16, ModuloDateTimeAndDouble );
            AddToMap( TypeCode.DateTime, TypeCode.Int32, ModuloDateTimeAndDouble );
            AddToMap( TypeCode.DateTime, TypeCode.Int64, ModuloDateTimeAndDouble );
            AddToMap( TypeCode.DateTime, TypeCode.Single, ModuloDateTimeAndDouble );
            AddToMap( TypeCode.DateTime, TypeCode.Double, ModuloDateTimeAndDouble );
            AddToMap( TypeCode.DateTime, TypeCode.Decimal, ModuloDateTimeAndDecimal );

            AddToMap( TypeCode.String, TypeCode.String, ModuloString );
            AddToMap( TypeCode.String, TypeCode.SByte, ModuloStringAndDouble );
            AddToMap( TypeCode.String, TypeCode.Byte, ModuloStringAndDouble );
            AddToMap( TypeCode.String, TypeCode.Int16, ModuloStringAndDouble );
            AddToMap( TypeCode.String, TypeCode.Int32, ModuloStringAndDouble );
            AddToMap( TypeCode.String, TypeCode.Int64, ModuloStringAndDouble );
            AddToMap( TypeCode.String, TypeCode.Single, ModuloStringAndDouble );
            AddToMap( TypeCode.String, TypeCode.Double, ModuloStringAndDouble );
            AddToMap( TypeCode.String, TypeCode.Decimal, ModuloStringAndDecimal );
            AddToMap( TypeCode.String, TypeCode.DateTime, ModuloStringAndDateTime );

            AddToMap( TypeCode.Empty, TypeCode.SByte, ModuloNullAsDouble );
            AddToMap( TypeCode.Empty, TypeCode.Byte, ModuloNullAsDouble );
            AddToMap( TypeCode.Empty, TypeCode.Int16, ModuloNullAsDouble );
            AddToMap( TypeCode.Empty, TypeCode.Int32, ModuloNullAsDouble );
            AddToMap( TypeCode.Empty, TypeCode.Int64, ModuloNullAsDouble );
            AddToMap( TypeCode.Empty, TypeCode.Single, ModuloNullAsSingle );
            AddToMap( TypeCode.Empty, TypeCode.Double, ModuloNullAsDouble );
            AddToMap( TypeCode.Empty, TypeCode.Decimal, ModuloNullAsDecimal );
            AddToMap( TypeCode.Empty, TypeCode.String, ModuloNullAndString );
            AddToMap( TypeCode.Empty, TypeCode.DateTime, ModuloNullAndDateTime );
        }

        /// <summary>
        /// Ordered TypeCode pairs to routines, filled once by the static constructor and only read
        /// afterwards.
        /// </summary>
        private static Dictionary<Tuple<TypeCode,TypeCode>, Func<object,object,object>> _map;

        public static bool CanModulo( TypeCode left_typecode, TypeCode right_typecode )
        {
            var key = GenerateDataTypesKey( left_typecode, right_typecode );
            return _map.ContainsKey( key );
        }

        public static object Modulo( object left, object right )
        {
            var left_typecode = left == null ? TypeCode.Empty : Type.GetTypeCode( left.GetType() );
            var right_typecode = right == null ? TypeCode.Empty : Type.GetTypeCode( right.GetType() );

            var key = GenerateDataTypesKey( left_typecode, right_typecode );
            Func<object, object, object> action;
            if ( _map.TryGetValue( key, out action ) )
                return action( left, right );

            throw new NotSupportedException();
        }

        private static void AddToMap( TypeCode left, TypeCode right, Func<object, object, object> func )
        {
            _map.Add( new Tuple<TypeCode, TypeCode>( left, right ), func );

            if ( left != right )
                _map.Add( new Tuple<TypeCode, TypeCode>( right, left ), func );
        }

        #region Modulo implementations

        /// <summary>
        /// Exact integer remainder; a zero divisor raises DivideByZeroException rather than
        /// NotSupportedException.
        /// </summary>
        private static Object ModuloInt32( object left, object right )
        {
            return Convert.ToInt32( left ) % Convert.ToInt32( right );
        }

        private static Object ModuloInt64( object left, object right )
        {
            return Convert.ToInt64( left ) % Convert.ToInt64( right );
        }

        /// <summary>
        /// Both operands are rounded to whole numbers with Math.Round's default half-to-even before
        /// %, so 7.5f % 2.5f is 8 % 2 = 0f; a divisor that rounds to zero, such as 0.4f, yields NaN
        /// instead of throwing.
        /// </summary>
        private static Object ModuloSingle( object left, object right )
        {
            return Convert.ToSingle( Math.Round( Convert.ToSingle( left ) ) ) % Convert.ToSingle( Math.Round( Convert.ToSingle( right ) ) );
        }

        /// <summary>
        /// 10.6 % 3.2 is computed as 11 % 3 = 2.0, and half-to-even rounding makes 2.5 % 1.5 become
        /// 2 % 2 = 0.
        /// </summary>
        private static Object ModuloDouble( object left, object right )
        {
            return Math.Round( Convert.ToDouble( left ) ) % Math.Round( Convert.ToDouble( right ) );
        }

        /// <summary>
        /// Decimal rounding also goes half to even, and a divisor that rounds to zero raises
        /// DivideByZeroException.
        /// </summary>
        private static Object ModuloDecimal( object left, object right )
        {
            return Math.Round( Convert.ToDecimal( left ) ) % Math.Round( Convert.ToDecimal( right ) );
        }

        private static Object ModuloDBNull( object left, object right )
        {
            return DBNull.Value;
        }

        private static Object ModuloDBNullAndString( object left, object right )
        {
            double dbl;
            if ( left is string )
            {
                if ( double.TryParse( left.ToString(), out dbl ) )
                {
                    return DBNull.Value;
                }
            }
            else
            {
                if ( double.TryParse( right.ToString(), out dbl ) )
                {
                    return DBNull.Value;
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// null % x is 0.0 for a non-zero, non-NaN x; with null as the divisor
        /// NotSupportedException is thrown.
        /// </summary>
        private static Object ModuloNullAsDouble( object left, object right )
        {
            if ( right != null )
            {
                double dn = Convert.ToDouble( right );

                if ( dn != 0.0 && !Double.IsNaN( dn ) )
                {
                    return 0.0;
                }
            }

            throw new NotSupportedException();
        }

        private static Object ModuloNullAsSingle( object left, object right )
        {
            if ( right != null )
            {
                Single dn = Convert.ToSingle( right );

                if ( dn != 0.0 && !Single.IsNaN( dn ) )
                {
                    return (Single) 0.0;
                }
            }

            throw new NotSupportedException();
        }

        private static Object ModuloNullAsDecimal( object left, object right )
        {
            if ( right != null && Convert.ToDecimal( right ) != decimal.Zero )
                return decimal.Zero;
            else
                throw new NotSupportedException();
        }

        private static Object ModuloNullAndString( object left, object right )
        {
            if ( right is string )
            {
                double dbl;
                if ( double.TryParse( right.ToString(), out dbl ) )
                {
                    if ( dbl != 0.0 )
                        return 0.0;
                }
            }

            throw new NotSupportedException();
        }

        private static Object ModuloNullAndDateTime( object left, object right )
        {
            if ( right != null && ( (DateTime) right ).ToOADate() != 0 )
                return 0.0;
            else
                throw new NotSupportedException();
        }

        /// <summary>
        /// Both dates become day numbers rounded to whole days, so day 45000.6 % day 7.2 is 45001 %
        /// 7 = 5.0.
        /// </summary>
        private static Object ModuloDateTime( object left, object right )
        {
            left = ( (DateTime) left ).ToOADate();
            right = ( (DateTime) right ).ToOADate();

            return ModuloDouble( left, right );
        }

        private static Object ModuloDateTimeAndDouble( object left, object right )
        {
            if ( left is DateTime )
            {
                left = ( (DateTime) left ).ToOADate();
            }
            else
            {
                right = ( (DateTime) right ).ToOADate();
            }

            return ModuloDouble( left, right );
        }

        private static Object ModuloDateTimeAndDecimal( object left, object right )
        {
            if ( left is DateTime )
            {
                left = ( (DateTime) left ).ToOADate();
            }
            else
            {
                right = ( (DateTime) right ).ToOADate();
            }

            return ModuloDecimal( left, right );
        }

        /// <summary>
        /// "7" % "2" is the Double 1; both strings must parse as doubles.
        /// </summary>
        private static Object ModuloString( object left, object right )
        {
            double left_val, right_val;
            if ( double.TryParse( left.ToString(), out left_val ) && double.TryParse( right.ToString(), out right_val ) )
            {
                return ModuloDouble( left_val, right_val );
            }
            else
                throw new NotSupportedException();
        }

        private static Object ModuloStringAndDouble( object left, object right )
        {
            double dbl;
            if ( left is string )
            {
                if ( double.TryParse( left.ToString(), out dbl ) )
                {
                    return ModuloDouble( dbl, right );
                }
            }
            else
            {
                if ( double.TryParse( right.ToString(), out dbl ) )
                {
                    return ModuloDouble( left, dbl );
                }
            }

            throw new NotSupportedException();
        }

        private static Object ModuloStringAndDecimal( object left, object right )
        {
            decimal dbl;
            if ( left is string )
            {
                if ( decimal.TryParse( left.ToString(), out dbl ) )
                {
                    return ModuloDecimal( dbl, right );
                }
            }
            else
            {
                if ( decimal.TryParse( right.ToString(), out dbl ) )
                {
                    return ModuloDecimal( left, dbl );
                }
            }

            throw new NotSupportedException();
        }

        private static Object ModuloStringAndDateTime( object left, object right )
        {
            double dbl;
            if ( left is string )
            {
                if ( double.TryParse( left.ToString(), out dbl ) )
                {
                    return ModuloDouble( dbl, ( (DateTime) right ).ToOADate() );
                }
            }
            else
            {
                if ( double.TryParse( right.ToString(), out dbl ) )
                {
                    return ModuloDouble( ( (DateTime) left ).ToOADate(), dbl );
                }
            }

            throw new NotSupportedException();
        }

        #endregion

    }

    /// <summary>
    /// Comparison table whose delegates return a long of which only the sign matters; the
    /// ignoreCase flag reaches only the string routines.
    /// </summary>
    private static class CompareHandler
    {
        static CompareHandler()
        {
            _map = new Dictionary<Tuple<TypeCode,TypeCode>, Func<object,object,bool,long>>();

            // Integer pairs compare exactly in Int64.
            AddToMap( TypeCode.Byte, TypeCode.Byte, CompareInt64 );
            AddToMap( TypeCode.Byte, TypeCode.Int16, CompareInt64 );
            AddToMap( TypeCode.Byte, TypeCode.Int32, CompareInt64 );
            AddToMap( TypeCode.Byte, TypeCode.Int64, CompareInt64 );

            AddToMap( TypeCode.Int16, TypeCode.Int16, CompareInt64 );
            AddToMap( TypeCode.Int16, TypeCode.Int32, CompareInt64 );
            AddToMap( TypeCode.Int16, TypeCode.Int64, CompareInt64 );

            AddToMap( TypeCode.Int32, TypeCode.Int32, CompareInt64 );
            AddToMap( TypeCode.Int32, TypeCode.Int64, CompareInt64 );

            AddToMap( TypeCode.Int64, TypeCode.Int64, CompareInt64 );

            // Single with integers compares as double; Double against Single goes through the
            // tolerance routine instead.
            AddToMap( TypeCode.Single, TypeCode.Single, CompareDouble );
            AddToMap( TypeCode.Single, TypeCode.Byte, CompareDouble );
            AddToMap( TypeCode.Single, TypeCode.Int16, CompareDouble );
            AddToMap( TypeCode.Single, TypeCode.Int32, CompareDouble );
            AddToMap( TypeCode.Single, TypeCode.Int64, CompareDouble );

            AddToMap( TypeCode.Double, TypeCode.Double, CompareDouble );
            AddToMap( TypeCode.Double, TypeCode.Byte, CompareDouble );
            AddToMap( TypeCode.Double, TypeCode.Int16, CompareDouble );
            AddToMap( TypeCode.Double, TypeCode.Int32, CompareDouble );
            AddToMap( TypeCode.Double, TypeCode.Int64, CompareDouble );
            AddToMap( TypeCode.Double, TypeCode.Single, CompareDoubleAndSingle );

            AddToMap( TypeCode.Decimal, TypeCode.Decimal, CompareDecimal );
            AddToMap( TypeCode.Decimal, TypeCode.Byte, CompareDecimal );
            AddToMap( TypeCode.Decimal, TypeCode.Int16, CompareDecimal );
            AddToMap( TypeCode.Decimal, TypeCode.Int32, CompareDecimal );
            AddToMap( TypeCode.Decimal, TypeCode.Int64, CompareDecimal );
            AddToMap( TypeCode.Decimal, TypeCode.Single, CompareDecimal );
            AddToMap( TypeCode.Decimal, TypeCode.Double, CompareDecimal );

            // Booleans compare as -1 or 0 against numbers, except against a Byte, where true
            // counts as 255.
            AddToMap( TypeCode.Boolean, TypeCode.Boolean, CompareBoolean );
            AddToMap( TypeCode.Boolean, TypeCode.Byte, CompareBooleanAndByte );
            AddToMap( TypeCode.Boolean, TypeCode.Int16, CompareBoolean );
            AddToMap( TypeCode.Boolean, TypeCode.Int32, CompareBoolean );
            AddToMap( TypeCode.Boolean, TypeCode.Int64, CompareBoolean );
            AddToMap( TypeCode.Boolean, TypeCode.Single, CompareBoolean );
            AddToMap( TypeCode.Boolean, TypeCode.Double, CompareBoolean );
            AddToMap( TypeCode.Boolean, TypeCode.Decimal, CompareBoolean );

            // A date against a number compares its day number, and two dates compare with
            // DateTime.Compare.
            AddToMap( TypeCode.DateTime, TypeCode.DateTime, CompareDateTime );
            AddToMap( TypeCode.DateTime, TypeCode.Byte, CompareDateTime );
            AddToMap( TypeCode.DateTime, TypeCode.Int16, CompareDateTime );
            AddToMap( TypeCode.DateTime, TypeCode.Int32, CompareDateTime );
            AddToMap( TypeCode.DateTime, TypeCode.Int64, CompareDateTime );
            AddToMap( TypeCode.DateTime, TypeCode.Single, CompareDateTime );
            AddToMap( TypeCode.DateTime, TypeCode.Double, CompareDateTime );
            AddToMap( TypeCode.DateTime, TypeCode.Decimal, CompareDateTime );
            AddToMap( TypeCode.DateTime, TypeCode.Boolean, CompareDateTimeAndBoolean );

            // A string against a number, Decimal or DateTime is greater regardless of its text;
            // against a Boolean its text is examined.
            AddToMap( TypeCode.String, TypeCode.String, CompareString );
            AddToMap( TypeCode.String, TypeCode.Byte, CompareStringIsGreaterThan );
            AddToMap( TypeCode.String, TypeCode.Int16, CompareStringIsGreaterThan );
            AddToMap( TypeCode.String, TypeCode.Int32, CompareStringIsGreaterThan );
            AddToMap( TypeCode.String, TypeCode.Int64, CompareStringIsGreaterThan );
            AddToMap( TypeCode.String, TypeCode.Single, CompareStringIsGreaterThan );
            AddToMap( TypeCode.String, TypeCode.Double, CompareStringIsGreaterThan );
            AddToMap( TypeCode.String, TypeCode.Decimal, CompareStringIsGreaterThan );
            AddToMap( TypeCode.String, TypeCode.Boolean, CompareStringAndBoolean );
            AddToMap( TypeCode.String, TypeCode.DateTime, CompareStringIsGreaterThan );

            //if left type is empty, left type is null, all numeric types handled
            AddToMap( TypeCode.Empty, TypeCode.Empty, CompareNullAndNumeric );
            AddToMap( TypeCode.Empty, TypeCode.Byte, CompareNullAndNumeric );
            AddToMap( TypeCode.Empty, TypeCode.Int16, CompareNullAndNumeric );
            AddToMap( TypeCode.Empty, TypeCode.Int32, CompareNullAndNumeric );
            AddToMap( TypeCode.Empty, TypeCode.Int64, CompareNullAndNumeric );
            AddToMap( TypeCode.Empty, TypeCode.Single, CompareNullAndNumeric );
            AddToMap( TypeCode.Empty, TypeCode.Double, CompareNullAndNumeric );
            AddToMap( TypeCode.Empty, TypeCode.Decimal, CompareNullAndNumeric );
            AddToMap( TypeCode.Empty, TypeCode.String, CompareNullAndString );
            AddToMap( TypeCode.Empty, TypeCode.Boolean, CompareNullAndBoolean );
            AddToMap( TypeCode.Empty, TypeCode.DateTime, CompareNullAndDateTime );
        }

        private static Dictionary<Tuple<TypeCode,TypeCode>, Func<object,object,bool,long>> _map;

        public static bool CanCompare( TypeCode left_typecode, TypeCode right_typecode )
        {
            var key = GenerateDataTypesKey( left_typecode, right_typecode );
            return _map.ContainsKey( key );
        }

        /// <summary>
        /// Unregistered pairs, such as anything with Char or DBNull, throw NotSupportedException
        /// instead of comparing unequal.
        /// </summary>
        public static long Compare( object left, object right, bool ignoreCase )
        {
            var left_typecode = left == null ? TypeCode.Empty : Type.GetTypeCode( left.GetType() );
            var right_typecode = right == null ? TypeCode.Empty : Type.GetTypeCode( right.GetType() );

            var key = GenerateDataTypesKey( left_typecode, right_typecode );
            Func<object, object, bool, long> action;
            if ( _map.TryGetValue( key, out action ) )
                return action( left, right, ignoreCase );

            throw new NotSupportedException();
        }

        private static void AddToMap( TypeCode left, TypeCode right, Func<object, object, bool, long> func )
        {
            _map.Add( new Tuple<TypeCode, TypeCode>( left, right ), func );

            if ( left != right )
                _map.Add( new Tuple<TypeCode, TypeCode>( right, left ), func );
        }

        #region Compare implementations

        /// <summary>
        /// Converts both sides to Int64, which holds every registered integer type exactly.
        /// </summary>
        private static long CompareInt64( object left, object right, bool ignoreCase )
        {
            long left_val = Convert.ToInt64( left );
            long right_val = Convert.ToInt64( right );

            return left_val.CompareTo( right_val );
        }

        /// <summary>
        /// If either conversion throws, as it does for a NaN or infinite Double or one beyond
        /// decimal range, the pair falls back to CompareDouble, where a NaN ranks above any
        /// decimal.
        /// </summary>
        private static long CompareDecimal( object left, object right, bool ignoreCase )
        {
            decimal left_val, right_val;

            //There are some types which will cause Convert.ToDecimal to choke, while it won't choke if it's
            //converted to Double first. These types are Double, Single, and Boolean.
            try
            {
                left_val = Convert.ToDecimal( left );
                right_val = Convert.ToDecimal( right );
            }
            catch
            {
                return CompareDouble( left, right, ignoreCase );
            }

            return left_val.CompareTo( right_val );
        }

        /// <summary>
        /// Applies rules in order. NaN against a Decimal is greater, and a Decimal against NaN is
        /// smaller. Any other NaN compares equal to its partner. Matching infinities are equal, and
        /// otherwise an infinity decides. Finite values use double.CompareTo, so NaN versus 5 is
        /// Equal.
        /// </summary>
        private static long CompareDouble( object left, object right, bool ignoreCase )
        {
            TypeCode left_typecode = Type.GetTypeCode( left.GetType() );
            TypeCode right_typecode = Type.GetTypeCode( right.GetType() );

            double left_val = Convert.ToDouble( left );
            double right_val = Convert.ToDouble( right );

            if ( Double.IsNaN( left_val ) && right_typecode == TypeCode.Decimal )
                return 1;
            else if ( left_typecode == TypeCode.Decimal && Double.IsNaN( right_val ) )
                return -1;
            else if ( Double.IsNaN( left_val ) || Double.IsNaN( right_val ) )
                return 0;

            if ( ( Double.IsNegativeInfinity( left_val ) && Double.IsNegativeInfinity( right_val ) ) || ( Double.IsPositiveInfinity( left_val ) && Double.IsPositiveInfinity( right_val ) ) )
                return 0;
            else if ( Double.IsNegativeInfinity( left_val ) || Double.IsPositiveInfinity( right_val ) )
                return -1;
            else if ( Double.IsNegativeInfinity( right_val ) || Double.IsPositiveInfinity( left_val ) )
                return 1;

            return left_val.CompareTo( right_val );
        }

        /// <summary>
        /// Registered only for Double against Single. An infinity equals the Double extreme of the
        /// same sign, so float.PositiveInfinity equals double.MaxValue. Other finite values within
        /// SINGLE_TOLERANCE of each other are equal.
        /// </summary>
        private static long CompareDoubleAndSingle( object left, object right, bool ignoreCase )
        {
            TypeCode left_typecode = Type.GetTypeCode( left.GetType() );
            TypeCode right_typecode = Type.GetTypeCode( right.GetType() );

            double left_val = Convert.ToDouble( left );
            double right_val = Convert.ToDouble( right );

            if ( Double.IsNaN( left_val ) && right_typecode == TypeCode.Decimal )
                return 1;
            else if ( left_typecode == TypeCode.Decimal && Double.IsNaN( right_val ) )
                return -1;
            else if ( Double.IsNaN( left_val ) || Double.IsNaN( right_val ) )
                return 0;

            if ( ( Double.IsNegativeInfinity( left_val ) && right_val == Double.MinValue ) || ( left_val == Double.MinValue && Double.IsNegativeInfinity( right_val ) ) )
                return 0;
            else if ( ( Double.IsPositiveInfinity( left_val ) && right_val == Double.MaxValue ) || ( left_val == Double.MaxValue && Double.IsPositiveInfinity( right_val ) ) )
                return 0;
            else if ( ( Double.IsNegativeInfinity( left_val ) && Double.IsNegativeInfinity( right_val ) ) || ( Double.IsPositiveInfinity( left_val ) && Double.IsPositiveInfinity( right_val ) ) )
                return 0;
            else if ( Double.IsNegativeInfinity( left_val ) || Double.IsPositiveInfinity( right_val ) )
                return -1;
            else if ( Double.IsNegativeInfinity( right_val ) || Double.IsPositiveInfinity( left_val ) )
                return 1;


            // Zero or float.Epsilon on either side skips the tolerance and compares exactly, so 0f
            // against 1e-8 is LessThan rather than Equal.
            if ( left_val == float.Epsilon || right_val == float.Epsilon || ( left_val == 0.0 && right_val != double.Epsilon ) || ( right_val == 0.0 && left_val != double.Epsilon ) )
            {
                return CompareDouble( left_val, right_val, ignoreCase );
            }
            else
            {
                double tolerance;
                double difference;

                if ( left_typecode == TypeCode.Single && right_typecode == TypeCode.Double )
                {
                    // The difference is taken in double after widening the float, so it measures
                    // the gap between the two stored values.
                    float temp = Convert.ToSingle( left );
                    tolerance = SINGLE_TOLERANCE;
                    difference = Math.Abs( temp - right_val );
                }
                else if ( left_typecode == TypeCode.Double && right_typecode == TypeCode.Single )
                {
                    float temp = Convert.ToSingle( right );
                    tolerance = SINGLE_TOLERANCE;
                    difference = Math.Abs( left_val - temp );
                }
                else
                {
                    tolerance = DOUBLE_TOLERANCE;
                    difference = Math.Abs( left_val - right_val );
                }


                // some low precision floating points may equal due to tolerances off so ensure we return
                // the correct inequality values 
                if ( difference < tolerance )
                    return 0;
                else if ( left_val > right_val )
                    return 1;
                else
                    return -1;
            }
        }

        /// <summary>
        /// Each Boolean side becomes -1 or 0 as a double before CompareDouble, so true equals -1
        /// and is less than 0, and false equals 0.
        /// </summary>
        private static long CompareBoolean( object left, object right, bool ignoreCase )
        {
            if ( Type.GetTypeCode( left.GetType() ) == TypeCode.Boolean )
            {
                left = (bool) left ? TRUE_NUM : FALSE_NUM;
            }
            if ( Type.GetTypeCode( right.GetType() ) == TypeCode.Boolean )
            {
                right = (bool) right ? TRUE_NUM : FALSE_NUM;
            }

            return CompareDouble( left, right, ignoreCase );
        }

        /// <summary>
        /// Same as CompareBoolean but true becomes 255, so true equals (byte)255 and exceeds every
        /// smaller byte.
        /// </summary>
        private static long CompareBooleanAndByte( object left, object right, bool ignoreCase )
        {
            if ( Type.GetTypeCode( left.GetType() ) == TypeCode.Boolean )
            {
                left = (bool) left ? TRUE_NUM_BYTE : FALSE_NUM;
            }
            if ( Type.GetTypeCode( right.GetType() ) == TypeCode.Boolean )
            {
                right = (bool) right ? TRUE_NUM_BYTE : FALSE_NUM;
            }

            return CompareDouble( left, right, ignoreCase );
        }

        /// <summary>
        /// Two dates compare by DateTime.Compare; otherwise the date side becomes its day number
        /// and CompareDouble decides, so a date at day 45000.5 is greater than the number 45000.
        /// </summary>
        private static long CompareDateTime( object left, object right, bool ignoreCase )
        {
            if ( Type.GetTypeCode( left.GetType() ) == TypeCode.DateTime )
            {
                if ( Type.GetTypeCode( right.GetType() ) == TypeCode.DateTime )
                    return DateTime.Compare( (DateTime) left, (DateTime) right );
                else
                    left = ( (DateTime) left ).ToOADate();
            }

            if ( Type.GetTypeCode( right.GetType() ) == TypeCode.DateTime )
            {
                right = ( (DateTime) right ).ToOADate();
            }

            return CompareDouble( left, right, ignoreCase );
        }

        /// <summary>
        /// The date becomes its day number and CompareBoolean turns the Boolean into -1 or 0, so
        /// any date with a positive day number is greater than both true and false.
        /// </summary>
        private static long CompareDateTimeAndBoolean( object left, object right, bool ignoreCase )
        {
            if ( Type.GetTypeCode( left.GetType() ) == TypeCode.DateTime )
            {
                left = ( (DateTime) left ).ToOADate();
            }
            else if ( Type.GetTypeCode( right.GetType() ) == TypeCode.DateTime )
            {
                right = ( (DateTime) right ).ToOADate();
            }
            
            return CompareBoolean( left, right, ignoreCase );
        }

        /// <summary>
        /// string.Compare with a bool flag compares culturally under the current culture, ignoring
        /// case when the caller's flag is set.
        /// </summary>
        private static long CompareString( object left, object right, bool ignoreCase )
        {
            return string.Compare( left.ToString(), right.ToString(), ignoreCase );
        }

        /// <summary>
        /// Only type decides: the string side is greater, so "" against 1000 gives 1 and 1000
        /// against "" gives -1.
        /// </summary>
        private static long CompareStringIsGreaterThan( object left, object right, bool ignoreCase )
        {
            if ( Type.GetTypeCode( left.GetType() ) == TypeCode.String )
            {
                return 1;
            }

            return -1;
        }

        /// <summary>
        /// A numeric string is greater than the Boolean. A string that parses as a date is compared
        /// as that date against the Boolean's -1 or 0. Other text is compared culturally with -1 or
        /// 0 as the current culture formats it, so "True" is not equal to true.
        /// </summary>
        private static long CompareStringAndBoolean( object left, object right, bool ignoreCase )
        {
            if ( Type.GetTypeCode( left.GetType() ) == TypeCode.String )
            {
                double temp;
                DateTime temp2;
                if ( double.TryParse( left.ToString(), out temp ) )
                {
                    return CompareStringIsGreaterThan( left, right, ignoreCase );
                }
                else if ( DateTime.TryParse( left.ToString(), out temp2 ) )
                {
                    return CompareDateTimeAndBoolean(temp2, right, ignoreCase);
                }
                else
                    return CompareString( left, (bool) right ? TRUE_NUM : FALSE_NUM, ignoreCase );
            }
                        
            else
            {
                double temp;
                DateTime temp2;
                if ( double.TryParse( right.ToString(), out temp ) )
                {
                    return CompareStringIsGreaterThan( left, right, ignoreCase );
                }
                else if ( DateTime.TryParse( right.ToString(), out temp2 ) )
                {
                    return CompareDateTimeAndBoolean(left, temp2, ignoreCase);
                }
                else
                    return CompareString((bool) left ? TRUE_NUM : FALSE_NUM, right, ignoreCase);
            }
        }

        /// <summary>
        /// Each null becomes the Int16 0, so null equals 0 and 0.0, is less than 5, and two nulls
        /// are equal.
        /// </summary>
        private static long CompareNullAndNumeric( object left, object right, bool ignoreCase )
        {
            if ( left == null )
            {
                left = Int16.Parse( "0" );
            }
            if ( right == null )
            {
                right = Int16.Parse( "0" );
            }

            return CompareDouble( left, right, ignoreCase );
        }

        /// <summary>
        /// Null becomes 0, so null equals false and is greater than true.
        /// </summary>
        private static long CompareNullAndBoolean( object left, object right, bool ignoreCase )
        {
            if ( left == null )
            {
                left = Int16.Parse( "0" );
            }
            if ( right == null )
            {
                right = Int16.Parse( "0" );
            }

            return CompareBoolean( left, right, ignoreCase );
        }

        /// <summary>
        /// Null becomes 0 and the date becomes its day number, so null is less than any date with a
        /// positive day number.
        /// </summary>
        private static long CompareNullAndDateTime( object left, object right, bool ignoreCase )
        {
            if ( left == null )
            {
                left = Int16.Parse( "0" );
            }
            if ( right == null )
            {
                right = Int16.Parse( "0" );
            }

            return CompareDateTime( left, right, ignoreCase );
        }

        /// <summary>
        /// Both sides are cast to string, null included, and a null or empty side becomes
        /// String.Empty, so null equals "" and is less than "a".
        /// </summary>
        private static long CompareNullAndString( object left, object right, bool ignoreCase )
        {
            string left_val = (string) left;
            string right_val = (string) right;

            if ( string.IsNullOrEmpty( left_val ) )
                left_val = String.Empty;
            if ( string.IsNullOrEmpty( right_val ) )
                right_val = String.Empty;
                
            return string.Compare( left_val, right_val, ignoreCase );
        }

        #endregion

    }

    /// <summary>
    /// Unary table keyed by one TypeCode, so no reverse registration is needed; unregistered types
    /// such as SByte or UInt32 throw NotSupportedException.
    /// </summary>
    private static class NotHandler
    {
        static NotHandler()
        {
            _map = new Dictionary<TypeCode,Func<object, object>>();

            AddToMap( TypeCode.Byte, NotByte );
            AddToMap( TypeCode.Int16, NotInt16 );
            AddToMap( TypeCode.Int32, NotInt32 );
            AddToMap( TypeCode.Int64, NotInt64 );
            AddToMap( TypeCode.Single, NotFloatingPoint );
            AddToMap( TypeCode.Double, NotFloatingPoint );
            AddToMap( TypeCode.Decimal, NotFloatingPoint );
            AddToMap( TypeCode.Boolean, NotBoolean );
            AddToMap( TypeCode.DateTime, NotDateTime );
            AddToMap( TypeCode.String, NotString );
            AddToMap( TypeCode.Char, NotChar );
            AddToMap( TypeCode.DBNull, NotDBNull );
            AddToMap( TypeCode.Empty, NotNull );
        }

        private static Dictionary<TypeCode,Func<object,object>> _map;

        public static object Not( object value )
        {
            var type = value == null ? TypeCode.Empty : Type.GetTypeCode( value.GetType() );

            Func<object, object> action;
            if ( _map.TryGetValue( type, out action ) )
                return action( value );

            throw new NotSupportedException();
        }

        private static void AddToMap( TypeCode type, Func<object, object> func )
        {
            _map.Add( type, func );
        }

        #region Not implementations

        /// <summary>
        /// XOR with 255 flips all eight bits and keeps the Byte type, so 5 becomes 250.
        /// </summary>
        private static Object NotByte( object value )
        {
            return Convert.ToByte( (byte) value ^ byte.MaxValue );
        }

        /// <summary>
        /// ~ promotes the short to int and Convert.ToInt16 brings the result back; the complement
        /// of any Int16 fits, so 5 becomes -6.
        /// </summary>
        private static Object NotInt16( object value )
        {
            return Convert.ToInt16( ~(short) value );
        }

        private static Object NotInt32( object value )
        {
            return ~(int) value;
        }

        private static Object NotInt64( object value )
        {
            return ~(long) value;
        }

        /// <summary>
        /// Single, Double and Decimal are rounded to Int32 by Convert, half to even, then
        /// complemented: 2.5 becomes 2 and then -3, 3.5 becomes 4 and then -5. NaN or a value
        /// outside Int32 range raises OverflowException.
        /// </summary>
        private static Object NotFloatingPoint( object value )
        {
            return NotInt32(Convert.ToInt32(value));
        }

        /// <summary>
        /// Logical not, so true gives false rather than the bitwise complement of -1.
        /// </summary>
        private static Object NotBoolean( object value )
        {
            return ! (bool) value;
        }

        /// <summary>
        /// The day number is rounded to Int32 and complemented, so a date at day 45000.25 gives the
        /// Int32 -45001, not a date.
        /// </summary>
        private static Object NotDateTime( object value )
        {
            return ~Convert.ToInt32( ( (DateTime) value ).ToOADate() );
        }

        /// <summary>
        /// Numeric text is treated like a floating value, so "3" gives -4. Otherwise bool.TryParse
        /// accepts "true" or "false" in any case and the logical opposite is returned. Anything
        /// else throws NotSupportedException.
        /// </summary>
        private static Object NotString( object value )
        {
            double dbl;
            if ( double.TryParse( value.ToString(), out dbl ) )
            {
                return NotInt32( Convert.ToInt32( dbl ) );
            }
            else
            {
                bool b;
                if ( bool.TryParse( value.ToString(), out b ) )
                {
                    return NotBoolean( b );
                }
                else
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// ~ on a char yields an Int32, so 'A' (65) becomes -66.
        /// </summary>
        private static Object NotChar( object value )
        {
            return ~(char) value;
        }

        private static Object NotDBNull( object value )
        {
            return DBNull.Value;
        }

        /// <summary>
        /// Null is treated as 0, whose complement is the Int16 -1.
        /// </summary>
        private static Object NotNull( object value )
        {
            return (short) - 1;
        }

        #endregion
    }

    /// <summary>
    /// Unary table for arithmetic negation; most entries multiply by -1 through MultiplyHandler, so
    /// results follow its widening rules.
    /// </summary>
    private static class NegateHandler
    {
        static NegateHandler()
        {
            _map = new Dictionary<TypeCode,Func<object, object>>();

            AddToMap( TypeCode.Byte, NegByte );
            AddToMap( TypeCode.Int16, NegInt16 );
            AddToMap( TypeCode.Int32, NegInt32 );
            AddToMap( TypeCode.Int64, NegInt64 );
            AddToMap( TypeCode.Single, NegSingle );
            AddToMap( TypeCode.Double, NegDouble );
            AddToMap( TypeCode.Decimal, NegDecimal );
            AddToMap( TypeCode.Boolean, NegBoolean );
            AddToMap( TypeCode.DateTime, NegDateTime );
            AddToMap( TypeCode.String, NegString );
            AddToMap( TypeCode.DBNull, NegDBNull );
            AddToMap( TypeCode.Empty, NegNull ); 
        }

        private static Dictionary<TypeCode,Func<object,object>> _map;

        public static object Negate( object value )
        {
            var type = value == null ? TypeCode.Empty : Type.GetTypeCode( value.GetType() );

            Func<object, object> action;
            if ( _map.TryGetValue( type, out action ) )
                return action( value );

            throw new NotSupportedException();
        }

        private static void AddToMap( TypeCode type, Func<object, object> func )
        {
            _map.Add( type, func );
        }
        #region Negate implementations

        /// <summary>
        /// Zero is returned early so it stays a Byte, since the multiplication would return it as
        /// an Int16; any other byte goes through the Byte/Int16 routine, so 5 becomes the Int16 -5.
        /// </summary>
        private static Object NegByte( object value )
        {
            if ( (byte) value == 0 )
                return (byte) 0;

            return MultiplyHandler.Multiply( value, (short) -1 );
        }

        /// <summary>
        /// -32768 times -1 is 32768, beyond Int16, so the result is the Int32 32768.
        /// </summary>
        private static Object NegInt16( object value )
        {
            return MultiplyHandler.Multiply( value, (short) -1 );
        }

        /// <summary>
        /// int.MinValue negates to 2147483648 and MultiplyInt32 returns it as a Double.
        /// </summary>
        private static Object NegInt32( object value )
        {
            return MultiplyHandler.Multiply( value, (-1) );
        }

        /// <summary>
        /// Int64.MinValue returns the Double 9.223372036854775808E18 directly; other values
        /// multiply by an Int64 -1 through MultiplyInt64 and stay Int64.
        /// </summary>
        private static Object NegInt64( object value )
        {
            Int64 int_val = Convert.ToInt64( value );
            
            if ( int_val == Int64.MinValue )
                return Convert.ToDouble( value ) * (double) TRUE_NUM; // Changed based on customer request CS30504
            
            return MultiplyHandler.Multiply( value, (Int64) TRUE_NUM );
        }

        /// <summary>
        /// NaN and the infinities are handled before multiplying because MultiplySingle would
        /// return them as Double; this keeps them Single.
        /// </summary>
        private static Object NegSingle( object  value )
        {
            float flt_val = (float) value;

            if ( float.IsNaN( flt_val ) )
            {
                return float.NaN;
            }
            else if ( float.IsNegativeInfinity( flt_val ) )
            {
                return float.PositiveInfinity;
            }
            else if ( float.IsPositiveInfinity( flt_val ) )
            {
                return float.NegativeInfinity;
            }

            return MultiplyHandler.Multiply( value, (Single) TRUE_NUM );
        }

        /// <summary>
        /// The special values are handled first because MultiplyDouble throws NotSupportedException
        /// for a NaN or infinite product with a Double operand.
        /// </summary>
        private static Object NegDouble( object  value )
        {
            double dbl_val = (double) value;

            if ( double.IsNaN( dbl_val ) )
            {
                return double.NaN;
            }
            else if ( double.IsNegativeInfinity( dbl_val ) )
            {
                return double.PositiveInfinity;
            }
            else if ( double.IsPositiveInfinity( dbl_val ) )
            {
                return double.NegativeInfinity;
            }

            return MultiplyHandler.Multiply( value, (double) TRUE_NUM );
        }

        private static Object NegDecimal( object value )
        {
            return MultiplyHandler.Multiply( value, decimal.MinusOne );
        }

        /// <summary>
        /// Goes through the Boolean/Int16 routine, so negating true is (-1) * (-1), the Int16 1,
        /// and negating false is the Int16 0.
        /// </summary>
        private static Object NegBoolean( object value )
        {
            return MultiplyHandler.Multiply( value, (short) TRUE_NUM );
        }

        /// <summary>
        /// Multiplies the day number by a Double -1 and rebuilds a date, so a date at day 45000
        /// becomes the date for day -45000. If FromOADate rejects the value the negated Double is
        /// returned, and if the multiplication itself throws, dbl still holds its 0.0 start and
        /// that is returned.
        /// </summary>
        private static Object NegDateTime( object value )
        {
            DateTime val;
            double dbl = 0.0;
            try 
            {
                dbl = (double) MultiplyHandler.Multiply( value, (double) TRUE_NUM );
                val = DateTime.FromOADate( dbl );
            }
            catch
            {
                return dbl;
            }

            return val;
        }

        /// <summary>
        /// Numeric text is negated as a Double, so "3" gives -3.0; text parsing to NaN or infinity
        /// throws NotSupportedException from MultiplyDouble, and non-numeric text throws here.
        /// </summary>
        private static Object NegString( object value )
        {
            double dbl;
            if ( double.TryParse( value.ToString(), out dbl ) )
            {
                return MultiplyHandler.Multiply( dbl, (double) TRUE_NUM );
            }
            else
                throw new NotSupportedException();
        }

        private static Object NegDBNull( object value )
        {
            return DBNull.Value;
        }

        /// <summary>
        /// Null negates to the Int16 0.
        /// </summary>
        private static Object NegNull( object value )
        {
            return (short) FALSE_NUM;
        }

        #endregion
    }
}
}
