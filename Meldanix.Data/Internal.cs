using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Data
{
    /// <summary>
    /// This structure encapsulates 1) The column type for values returned by a stored procedure;
    /// 2) The length of the data when the column type is a string.
    /// 3) The value provided for the input parameter.
    /// 4) A boolean indicated whether or not the parameter is a dynamic SQL parameter (unlike
    /// stored procedures, dynamic SQL parameters are not
    /// validated at creation time, so we want to make sure we can tell the difference at a later time)
    /// </summary>
    [Obsolete("ParameterInfo is exclusively used for hand-rolled SQL. Consider using " +
        "Meldanix.Data's query API"
    )]
    public struct ParameterInfo
    {
        private DataType _dataType;
        private long _length;
        private object _value;
        private bool _isDynamicParameter;
        private bool _isInList;

        /// <summary>
        /// The column length of a parameter whose type has no length (a number, a date).
        /// </summary>
        public const long ParameterSize0 = 0;

        [Obsolete("ParameterInfo is exclusively used for hand-rolled SQL. Consider using " +
            "Meldanix.Data's query API"
            )]
        public ParameterInfo(DataType dataType, long columnLength)
            : this(dataType, columnLength, null, true, false)
        {
        }

        /// <summary>
        /// A dynamic parameter of a type that has no column length (a number, a date): length 0.
        /// </summary>
        [Obsolete("ParameterInfo is exclusively used for hand-rolled SQL. Consider using " +
            "Meldanix.Data's query API"
            )]
        public ParameterInfo(DataType dataType)
            : this(dataType, 0)
        {
        }

        [Obsolete("ParameterInfo is exclusively used for hand-rolled SQL. Consider using " +
            "Meldanix.Data's query API"
            )]
        public ParameterInfo(DataType dataType, long columnLength, object value)
            : this(dataType, columnLength, value, false, false)
        {
        }

        /// <summary>
        /// A value parameter of a type that has no column length (a number, a date): length 0.
        /// </summary>
        [Obsolete("ParameterInfo is exclusively used for hand-rolled SQL. Consider using " +
            "Meldanix.Data's query API"
            )]
        public ParameterInfo(DataType dataType, object value)
            : this(dataType, ParameterSize0, value, false, false)
        {
        }

        /// <summary>
        /// The public constructors fix the last two flags: the length-only form marks the parameter
        /// dynamic with no value, the value form marks it non-dynamic. Neither sets the in-list
        /// flag.
        /// </summary>
        internal ParameterInfo(DataType dataType, long columnLength, object value, bool isDynamic, bool isInList)
        {
            _dataType = dataType;
            _length = columnLength;
            _value = value;
            _isDynamicParameter = isDynamic;
            _isInList = isInList;
        }

        internal DataType DataType { get { return _dataType; } }
        internal long ColumnLength { get { return _length; } }
        internal bool IsDynamic { get { return _isDynamicParameter; } }
        internal bool IsInList { get { return _isInList; } }

        [Obsolete("ParameterInfo is exclusively used for hand-rolled SQL. Consider using " +
            "Meldanix.Data's query API"
            )]
        public object Value
        {
            get { return _value; }
        }

        [Obsolete("ParameterInfo is exclusively used for hand-rolled SQL. Consider using " +
            "Meldanix.Data's query API"
            )]
        public static bool operator ==(ParameterInfo first, ParameterInfo second)
        {
            return first.Equals(second);
        }

        [Obsolete("ParameterInfo is exclusively used for hand-rolled SQL. Consider using " +
            "Meldanix.Data's query API"
            )]
        public static bool operator !=(ParameterInfo first, ParameterInfo second)
        {
            return !first.Equals(second);
        }


        [Obsolete("ParameterInfo is exclusively used for hand-rolled SQL. Consider using " +
            "Meldanix.Data's query API"
            )]
        public override bool Equals(object obj)
        {
            // Any non-ParameterInfo argument, including null, compares unequal. _isInList takes no
            // part in equality or the hash, so two values differing only in that flag are equal.
            if (obj is ParameterInfo)
            {
                ParameterInfo pi = (ParameterInfo)obj;
                if (_dataType == pi._dataType &&
                    _isDynamicParameter == pi._isDynamicParameter &&
                    _length == pi._length && object.Equals(_value, pi._value))
                {
                    return true;
                }
            }
            return false;
        }

        [Obsolete("ParameterInfo is exclusively used for hand-rolled SQL. Consider using " +
            "Meldanix.Data's query API"
            )]
        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so each field hash is scaled by 29 before
            // being combined. A null value contributes 0.
            return _dataType.GetHashCode() * 29 ^
                   _isDynamicParameter.GetHashCode() * 29 ^
                   _length.GetHashCode() * 29 ^
                   ((_value != null) ? _value.GetHashCode() * 29 : 0);
        }
    }

    /// <summary>
    /// A default(TopRowValue) has IsInitialized false and Value 0; callers should check
    /// IsInitialized before reading Value.
    /// </summary>
    internal struct TopRowValue
    {
        private int _value;
        private bool _isInitialized;

        public TopRowValue(int value)
        {
            // Zero and negative counts are rejected, so an initialized instance always holds a
            // value of at least 1.
            if (value <= 0)
            {
                throw new ArgumentOutOfRangeException("value", "The MAXROWCOUNT value for the number of rows " +
                    "returned must be positive");
            }
            _value = value;
            _isInitialized = true;
        }

        public int Value
        {
            get
            {
                // The assert only fires in debug builds; in release an uninitialized instance
                // returns 0 without complaint.
                Debug.Assert(_isInitialized, "The associated MaxRows value was never initialized.");
                return _value;
            }
        }

        public bool IsInitialized
        {
            get { return _isInitialized; }
        }
    }
}
